/*
 * Drives a player or jet-car rigidbody in a plane from mouse or keyboard input, with a timed burst
 * and a held boost bonus. FixedUpdate reads input on each physics step and turns it into forces
 * scaled by force, the owned upgrades and Slowed. It then handles the burst and the bonus, and
 * sizes the thrust particles. A burst starts a repeating LoadBurst that counts BurstTimer up to 3
 * before another burst is allowed. ActivateBonus opens a timed window in which holding Boost
 * applies extra force. A SpaceShip component switches the clamps, multipliers and sound events to
 * vehicle values.
 */
using UnityEngine;

public class Propeller : MonoBehaviour
{
    [Range(0, 5000)]
    public float force;
    Rigidbody rig;
    Stats stats;
    public ParticleSystem propellerParticle;
    [HideInInspector]
    public float particleMinSize, particleMaxSize;
    public TrailRenderer trail;
    Vector3 particleStartScale;
    [HideInInspector]
    public float MaxSpeed;
    [HideInInspector]
    public bool BurstReady = true;
    [HideInInspector]
    public float CurrentSpeed;
    /// <summary>
    /// Set when a SpaceShip component is present; it selects the vehicle clamps, force multipliers,
    /// sound events and boost particles.
    /// </summary>
    bool Vehicle;
    [HideInInspector]
    public bool Moving;
    bool MouseMoving;
    bool KeyboardMoving;
    /// <summary>
    /// Holds the last clamped and scaled mouse offset. Only mouse input writes it, so keyboard
    /// bursts skip it but the particle sizing reuses the last mouse value.
    /// </summary>
    Vector3 fixedDelta;
    public bool HeavilyDamaged;
    public bool Lights = true;
    BurstLights burstLights;
    /// <summary>
    /// Tracks burst recharge: it is -1 right after a burst, and the burst is ready again at 3.
    /// </summary>
    [HideInInspector]
    public int BurstTimer;
    public float BurstBonusDuration = 5f;
    bool UseBoostSFX;
    /// <summary>
    /// True while an ActivateBonus window is open; it blocks normal bursts and enables held boost.
    /// </summary>
    bool BurstBonus;
    /// <summary>
    /// True from a burst until the first LoadBurst call 0.25 s later; only during that time does
    /// mouse thrust obey MaxSpeed.
    /// </summary>
    bool BurstRecently;
    /// <summary>
    /// Set to 7 when Slowed and to 10 otherwise, on every thrust step.
    /// </summary>
    float DefaultForce = 10f;
    SpaceShip ship;
    public FMOD.Studio.EventInstance Burst, Boost;
    public bool Slowed;

    // Start is called before the first frame update
    void Start()
    {
        //------Reset Player Variables
        if (BurstBonusDuration < 1)
        {
            BurstBonusDuration = 5;
        }
        BurstReady = true;
        ship = GetComponent<SpaceShip>();
        if(ship != null)
        {
            Vehicle = true;
        }
        if (propellerParticle != null)
        {
            particleMinSize = propellerParticle.main.startSize.constantMin;
            particleMaxSize = propellerParticle.main.startSize.constantMax;
        }
        stats = GetComponent<Stats>();
        rig = GetComponent<Rigidbody>();
        // The centre of mass is placed at the origin with a small preset inertia tensor. Vehicles
        // swap the tensor for a computed one on thrust whenever its magnitude is below 5.
        rig.centerOfMass = new Vector3(0, 0, 0);
        rig.inertiaTensor = new Vector3(0.04f, 0.03f, 0.07f);
        Invoke("LateStart", 1f);
        if (Vehicle)
        {
            Burst = FMODUnity.RuntimeManager.CreateInstance("event:/Sfx/Vehicles/Jetcar/EngineBurst");
            Boost = FMODUnity.RuntimeManager.CreateInstance("event:/Sfx/Vehicles/Jetcar/EngineBoost");
        }
        else
        {
            Burst = FMODUnity.RuntimeManager.CreateInstance("event:/Sfx/Vehicles/Jetpack/Burst");
            Boost = FMODUnity.RuntimeManager.CreateInstance("event:/Sfx/Vehicles/Jetpack/Boost");
        }
    }

    //Sound instances are freed with their object
    void OnDestroy()
    {
        Burst.release();
        Boost.release();
    }

    void LateStart()
    {
        // Physics can no longer move the body along Z, but the thrust branches still ease
        // transform z toward 0 directly.
        rig.constraints = RigidbodyConstraints.FreezePositionZ;
        GetBurstLight();
    }

    /// <summary>
    /// Runs only when Lights is on. It keeps the last child BurstLights of type Car for a vehicle
    /// or Player otherwise. If none matches, it falls back to the first BurstLights found among the
    /// children.
    /// </summary>
    void GetBurstLight()
    {
        if (Lights)
        {
            if (GetComponent<SpaceShip>() != null)
            {
                Vehicle = true;
            }
            BurstLights[] _burstLights = GetComponentsInChildren<BurstLights>();
            foreach (BurstLights light in _burstLights)
            {
                if (Vehicle)
                {
                    if (light.Type == BurstLights.LightTypes.Car)
                    {
                        burstLights = light;
                    }
                }
                else if (light.Type == BurstLights.LightTypes.Player)
                {
                    burstLights = light;
                }
            }
            if (burstLights == null)
            {
                burstLights = GetComponentInChildren<BurstLights>();
            }
        }
    }

    void FixedUpdate()
    {
        //Move player with mouse
        CurrentSpeed = rig.velocity.magnitude * 3.6f;
        Vector3 mousePos = Input.mousePosition;
        // The z value is the distance from the camera that ScreenToWorldPoint uses.
        mousePos.z = 1;
        // SpeedUpgrade doubles thrust force, and BurstUpgrade halves the burst recharge interval.
        bool SpeedUpgrade = UpgradesManager.instance.PropellerU[0].Owned;
        bool BurstUpgrade = UpgradesManager.instance.PropellerU[1].Owned;
        // Mouse steering is skipped while keyboard steering was active, and keyboard steering
        // below is skipped while the mouse steers, so only one source drives each step.
        if (Input.GetMouseButton(0) && GameManager.instance.InputsON && rig.isKinematic == false && KeyboardMoving == false)
        {   
            if(Vehicle)
            {
                // Restores the computed inertia tensor whenever its magnitude is below 5, as the
                // preset from Start is.
                if(rig.inertiaTensor.magnitude < 5)
                {
                    rig.ResetInertiaTensor();
                }
            }
            ActivateParticle(true);
            ActivateTrail(true);
            MouseMoving = true;
            Moving = true;
            transform.position = new Vector3(transform.position.x, transform.position.y, Mathf.Lerp(transform.position.z, 0, 0.1f));
            Vector3 playerPos = new Vector3(Camera.main.ScreenToWorldPoint(mousePos).x, Camera.main.ScreenToWorldPoint(mousePos).y, 0);
            Vector3 middlePos = new Vector3(Screen.width / 2, Screen.height / 2, 0);
            // delta runs from the cursor's world point to the screen centre's world point, so the
            // negative force below pushes toward the cursor.
            Vector3 delta = Camera.main.ScreenToWorldPoint(middlePos) - playerPos;
            float deltaX = delta.x;
            float deltaY = delta.y;

            //------Vehicle Clamp
            float maxX; float maxY;
            if (Vehicle)
            {
                maxX = 0.3f;
                maxY = 0.15f;
            }
            //------Normal Propeller Clamp
            else
            {
                maxX = 0.8f;
                maxY = 0.4f;
            }
            // Each axis is clamped to ±max. For example, a vehicle with deltaX 0.5 keeps 0.3,
            // which the 1.5 scale turns into 0.45.
            if (deltaX > 0 && deltaX > maxX)
            {
                deltaX = maxX;
            }
            if (deltaX < 0 && deltaX < -maxX)
            {
                deltaX = -maxX;
            }
            if (deltaY > 0 && deltaY > maxY)
            {
                deltaY = maxY;
            }
            if (deltaY < 0 && deltaY < -maxY)
            {
                deltaY = -maxY;
            }
            if (Vehicle)
            {
                fixedDelta = new Vector3(deltaX * 1.5f, deltaY * 3.25f, 0.0f);
            }
            else
            {
                fixedDelta = new Vector3(deltaX * 1.03f, deltaY * 2.07f, 0.0f);
            }
            //Set a max speed limit to the player
            if (CurrentSpeed < MaxSpeed || BurstRecently == false || BurstBonus)
            {
                // The speed cap compares CurrentSpeed, the velocity magnitude times 3.6, against
                // MaxSpeed. It only applies while BurstRecently is set and no bonus is open;
                // otherwise mouse thrust is applied at any speed.
                if (Slowed)
                {
                    DefaultForce = 7;
                }
                else
                {
                    DefaultForce = 10;
                }
                if (SpeedUpgrade)
                {
                    // Example: with force 100, not Slowed and the upgrade owned, a cursor to the
                    // right gives fixedDelta (-0.45,0,0), and -0.45 * -(100*20) = 900 pushes
                    // right.
                    rig.AddForce(fixedDelta * -(force * (DefaultForce * 2f)));
                }
                else
                {
                    rig.AddForce(fixedDelta * -(force * DefaultForce));
                }
            }
        }
        else
        {
            MouseMoving = false;
        }

        //Keyboard Input
        if ((Mathf.Abs(Input.GetAxis("Horizontal")) > 0 || Mathf.Abs(Input.GetAxis("Vertical")) > 0) && MouseMoving == false)
        {   
            if (GameManager.instance.InputsON && rig.isKinematic == false)
            {
                if(Vehicle)
                {
                    if (rig.inertiaTensor.magnitude < 5)
                    {
                        rig.ResetInertiaTensor();
                    }
                }
                ActivateParticle(true);
                ActivateTrail(true);
                KeyboardMoving = true;
                Moving = true;
                transform.position = new Vector3(transform.position.x, transform.position.y, Mathf.Lerp(transform.position.z, 0, 0.1f));
                // Keyboard thrust always obeys MaxSpeed, unlike the mouse branch.
                if (CurrentSpeed < MaxSpeed)
                {
                    if (Slowed)
                    {
                        DefaultForce = 7;
                    }
                    else
                    {
                        DefaultForce = 10;
                    }
                    if (SpeedUpgrade)
                    {
                        // Axis values scale the force, so analog input gives partial thrust.
                        rig.AddForce(Vector3.right * Input.GetAxis("Horizontal") * (force * (DefaultForce * 2f)));
                        rig.AddForce(Vector3.up * Input.GetAxis("Vertical") * (force * (DefaultForce * 2f)));
                    }
                    else
                    {
                        rig.AddForce(Vector3.right * Input.GetAxis("Horizontal") * (force * DefaultForce));
                        rig.AddForce(Vector3.up * Input.GetAxis("Vertical") * (force * DefaultForce));
                    }
                }
            }
        }
        else
        {
            KeyboardMoving = false;
        }

        //Stop
        if (Input.GetMouseButton(0) == false && Input.GetAxisRaw("Horizontal") == 0 && Input.GetAxisRaw("Vertical") == 0)
        {
            // Raw axes are checked here, so Moving clears as soon as the keys are released, even
            // while the smoothed axes above still apply thrust this step. Only OnDisable turns the
            // trail off.
            Moving = false;
            ActivateParticle(false);
            //---Boost Thruster Particles
            if(Vehicle)
            {
                ship.StopBoostParticle();
            }
            if (SoundManager.instance.isEventPlaying(Boost))
            {
                SoundManager.instance.Stop(Boost, true);
            }
        }

        //Burst
        if (Input.GetButtonDown("Boost") && BurstReady && BurstBonus == false && Moving && Slowed == false && HeavilyDamaged==false)
        {
            SoundManager.instance.Play(Burst, transform, rig);
            BurstReady = false;
            // Starting at -1, four LoadBurst calls are needed to reach 3. On foot they come at
            // 0.25, 1.25, 2.25 and 3.25 s, or at 0.25, 0.75, 1.25 and 1.75 s with BurstUpgrade.
            // Vehicles step every 1.5 s, or 0.75 s with the upgrade.
            BurstTimer = -1;
            BurstRecently = true;
            int burstMultiplier = 1;
            if (BurstUpgrade)
            {
                burstMultiplier = 2;
            }
            else
            {
                burstMultiplier = 1;
            }
            // If the lights were not found yet, this only looks them up; the lights are first
            // updated on the next LoadBurst.
            if (burstLights == null)
            {
                GetBurstLight();
            }
            else
            {
                burstLights.UpdateLights(BurstTimer);
            }
            // Cancelling before InvokeRepeating keeps a single recharge timer running.
            CancelInvoke("LoadBurst");
            if (MouseMoving)
            {
                if(Vehicle)
                {
                    ship.PlayBoostParticle();
                    Invoke("StopParticleBoost", 1f);
                    // Applies an impulse along the mouse direction: 15×force for vehicles and
                    // 30×force on foot. Keyboard bursts below use 10 and 15 per axis.
                    rig.AddForce(fixedDelta * -(force * 15), ForceMode.Impulse);
                    InvokeRepeating("LoadBurst", 0.25f, 1.5f / burstMultiplier);
                }
                else
                {
                    rig.AddForce(fixedDelta * -(force * 30), ForceMode.Impulse);
                    InvokeRepeating("LoadBurst", 0.25f, 1f / burstMultiplier);
                }
            }
            else
            {
                if(Vehicle)
                {
                    ship.PlayBoostParticle();
                    Invoke("StopParticleBoost", 1f);
                    rig.AddForce(Vector3.right * Input.GetAxis("Horizontal") * (force * 10), ForceMode.Impulse);
                    rig.AddForce(Vector3.up * Input.GetAxis("Vertical") * (force * 10), ForceMode.Impulse);
                    InvokeRepeating("LoadBurst", 0.25f, 1.5f / burstMultiplier);
                }
                else
                {
                    rig.AddForce(Vector3.right * Input.GetAxis("Horizontal") * (force * 15), ForceMode.Impulse);
                    rig.AddForce(Vector3.up * Input.GetAxis("Vertical") * (force * 15), ForceMode.Impulse);
                    InvokeRepeating("LoadBurst", 0.25f, 1f / burstMultiplier);
                }
            }
        }
        else if(Input.GetButtonDown("Boost") && BurstReady && Moving && HeavilyDamaged)
        {
            // With enough charge but HeavilyDamaged, the burst is refused and the focused
            // character shows message entry 35 instead.
            GameManager.instance.targetChar.SaySomething(TextDatabase.instance.CharacterMessages[35]);
        }
        //Burst Bonus
        if (Input.GetButton("Boost") && BurstBonus && Moving && Slowed == false && HeavilyDamaged == false)
        {
            // ActivateBonus sets UseBoostSFX, so the Boost event is started or re-activated once
            // per bonus window, not on every step.
            if (UseBoostSFX)
            {
                if (SoundManager.instance.isEventPlaying(Boost))
                {
                    SoundManager.instance.ChangeParameter(Boost, "Active", 1);
                }
                else
                {
                    SoundManager.instance.ChangeParameter(Boost, "Active", 1);
                    SoundManager.instance.Play(Boost, transform, rig);
                }
                UseBoostSFX = false;
            }
            // Held bonus thrust is a continuous force on each step: 8× or 17× force along
            // fixedDelta for the mouse, and 10× or 17× per axis for the keyboard.
            if (MouseMoving)
            {
                if (Vehicle)
                {
                    ship.PlayBoostParticle();
                    rig.AddForce(fixedDelta * -(force * 8f));
                }
                else
                {
                    rig.AddForce(fixedDelta * -(force * 17));
                }
            }
            else
            {
                if (Vehicle)
                {
                    ship.PlayBoostParticle();
                    rig.AddForce(Vector3.right * Input.GetAxis("Horizontal") * (force * 10));
                    rig.AddForce(Vector3.up * Input.GetAxis("Vertical") * (force * 10));
                }
                else
                {
                    rig.AddForce(Vector3.right * Input.GetAxis("Horizontal") * (force * 17));
                    rig.AddForce(Vector3.up * Input.GetAxis("Vertical") * (force * 17));
                }
            }
        }
        else
        {
            // Releasing Boost, or the bonus ending, only sets Active to 0 on a playing Boost.
            // Stopping the event is left to the no-input check and to ActivateBonus.
            if (SoundManager.instance.isEventPlaying(Boost))
            {
                SoundManager.instance.ChangeParameter(Boost, "Active", 0);
            }
        }

        //Change particle size depending on the Propeller's power
        if (propellerParticle != null)
        {
            ParticleSystem.MainModule setps = propellerParticle.main;
            // The value is clamped to 0.3..1. For example, a magnitude of 0.5 gives half of
            // particleMaxSize, and 0 rises to 0.3.
            float pps = fixedDelta.magnitude;
            if(pps > 1)
            {
                pps = 1;
            }
            else if(pps < 0.3f)
            {
                pps = 0.3f;
            }
            setps.startSizeMultiplier = particleMaxSize * pps;
        }
    }

    /// <summary>
    /// Invoked one second after a vehicle burst to end its boost particles.
    /// </summary>
    void StopParticleBoost()
    {
        ship.StopBoostParticle();
    }

    public void ActivateBonus()
    {
        //---Turn Boost Off if the Player is in use (Fix for abuse)
        if(SoundManager.instance.EventHasThisParameterValue(Boost, "Active", 0))
        {
            SoundManager.instance.Stop(Boost, false);
            SoundManager.instance.ChangeParameter(Boost, "Active", 1);
        }
        // Cancelling the pending cooldown makes a new bonus restart the full window rather than
        // end early.
        CancelInvoke("BurstBonusCooldown");
        BurstBonus = true;
        UseBoostSFX = true;
        // The bonus reads the third propeller upgrade, while burst recharge reads the second.
        // Owning it doubles the window, for example from 5 s to 10 s.
        bool BurstUpgrade = UpgradesManager.instance.PropellerU[2].Owned;
        int burstMultiplier = 1;
        if (BurstUpgrade)
        {
            burstMultiplier = 2;
        }
        else
        {
            burstMultiplier = 1;
        }
        if (burstLights == null)
        {
            GetBurstLight();
            if (burstLights != null)
            {
                burstLights.BoostLigths(true);
            }
        }
        else
        {
            burstLights.BoostLigths(true);
        }
        Invoke("BurstBonusCooldown", BurstBonusDuration * burstMultiplier);
    }
    /// <summary>
    /// Closes the bonus window: it mutes Active on a playing Boost, stops the vehicle boost
    /// particles and switches the boost lights off.
    /// </summary>
    void BurstBonusCooldown()
    {
        //---Stop Boost if Active
        if (SoundManager.instance.isEventPlaying(Boost))
        {
            SoundManager.instance.ChangeParameter(Boost, "Active", 0);
        }
        if (Vehicle)
        {
            ship.StopBoostParticle();
        }
        BurstBonus = false;
        if (burstLights != null)
        {
            burstLights.BoostLigths(false);
        }
    }

    /// <summary>
    /// Each call clears BurstRecently, advances BurstTimer and updates the lights. At 3 the burst
    /// is ready and the repeating timer is cancelled.
    /// </summary>
    public void LoadBurst()
    {
        BurstRecently = false;
        BurstTimer++;
        if (burstLights != null)
        {
            burstLights.UpdateLights(BurstTimer);
        }
        if (BurstTimer >= 3)
        {
            BurstReady = true;
            CancelInvoke("LoadBurst");
        }
    }

    /// <summary>
    /// Play or Stop is called only on a state change, so calling this on every step does not
    /// restart the particle system.
    /// </summary>
    void ActivateParticle(bool On)
    {
        if(propellerParticle != null)
        {
            if (On)
            {
                if (!propellerParticle.isPlaying)
                {
                    propellerParticle.Play();
                }
            }
            else
            {
                if (propellerParticle.isPlaying)
                {
                    propellerParticle.Stop();
                }
            }
        }
    }

    void ActivateTrail(bool On)
    {
        if (trail != null)
        {
            if (On)
            {
                // Gated on emitting, with emitting and enabled toggled together.
                if (!trail.emitting)
                {
                    trail.emitting = true;
                    trail.enabled = true;
                }
            }
            else
            {
                if (trail.emitting)
                {
                    trail.emitting = false;
                    trail.enabled = false;
                }
            }
        }
    }

    void OnDisable()
    {
        ActivateTrail(false);
        ActivateParticle(false);
    }
}
