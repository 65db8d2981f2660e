/*
 * Runs a vehicle that characters can board. Characters walk into its trigger, get pulled into
 * seats over many short ticks, and then steer it through the Propeller and Rotations components it
 * switches on and off. Start creates the FMOD sound instances, the health bar and the per-type
 * stats. LateStart runs one second later and takes the colliders, seats and animator from the
 * spawned model, so code that uses col, spawn, spawnpoint or anim needs that delay to have passed.
 * Seats are tracked in Driver, Adults and Kid and in the character field of each SpawnInCar. The
 * flags entering, cooldown, isMotorOff and collisionCooldown are cleared by delayed Invoke calls.
 * Hitting heavier bodies knocks the car back, stalls it for a second and, with a driver aboard,
 * lowers its health, which in turn weakens propeller force.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using FMODUnity;
using FMOD.Studio;

public class SpaceShip : MonoBehaviour {

    /// <summary>
    /// Start casts CarType into this enum, so CarType must be 0, 1 or 2; any other value matches no
    /// case in CheckCarType, which then leaves the health and force defaults in place.
    /// </summary>
    public enum ID {
        SpaceRider = 0,
        VoidRunner = 1,
        DeepSpaceCruiser = 2,
    }

    /// <summary>
    /// Adult passengers other than the driver; Adults[0] is promoted to Driver when the driver is
    /// ejected (see ChangeSeats).
    /// </summary>
    public List<Character> Adults = new List<Character>();

    /// <summary>
    /// Set true in PlayerEnter and false in PlayerExit whenever any occupant leaves.
    /// </summary>
    [HideInInspector] public bool inShip;

    [HideInInspector] public Propeller propeller;

    private Rotations rotations;

    private Transform spawnpoint;

    private int seats = 2;

    private Stats stats;

    [HideInInspector] public Character FocusedCharacter;

    /// <summary>
    /// One driver slot and one kid slot; null means the slot is empty.
    /// </summary>
    public Character Driver, Kid;

    /// <summary>
    /// Propeller speed is divided by this to give the 0-100 percentage fed to the engine and
    /// collision sounds.
    /// </summary>
    public float MaxSpeed;

    /// <summary>
    /// Rotations of the character last seen in the trigger by OnTriggerStay; moveToPos aims it at
    /// the seat during the pull.
    /// </summary>
    private Rotations DriverRotations;

    /// <summary>
    /// True for two seconds after an exit; while set, Action does nothing and OnTriggerStay shows
    /// no prompt.
    /// </summary>
    private bool cooldown;

    private bool hornCooldown;

    [HideInInspector] public Rigidbody rig;

    /// <summary>
    /// Colliders of the spawned model, filled in LateStart; exits use them to switch off collisions
    /// with the ejected character.
    /// </summary>
    private Collider[] col;

    private Collider[] DriverCollider;

    private Collider[] KidCollider;

    private bl_MiniMapItem minimapitem;

    public ParticleSystem colisionparticle;

    private SpawnObject spawn;

    public ParticleSystem EjectParticle;

    /// <summary>
    /// Set on boarding and on heavy hits, and cleared by MotorCooldown; while set, Update neither
    /// enables steering nor handles exit input.
    /// </summary>
    private bool isMotorOff;

    private Animator anim;

    /// <summary>
    /// Number of pull ticks so far, capped at 120 in moveToPos and reset in Driving.
    /// </summary>
    private float atractCounter;

    private bool once;

    /// <summary>
    /// True from Action until Driving seats the character, or until the character leaves the
    /// trigger.
    /// </summary>
    private bool entering;

    private EventInstance OpenDoor;
    private EventInstance CloseDoor;
    private EventInstance EngineSFX;
    private EventInstance CollisionSFX;
    private EventInstance HornSFX;
    private EventInstance BoostSFX;

    private SoundManager Sound;

    public int CarType;

    [HideInInspector]
    public Highlight highlight;

    /// <summary>
    /// Seat chosen for the current pull; set once per pull and cleared after seating.
    /// </summary>
    private Transform Target;
    private bool Showing;

    public float MaxForce = 1500f;

    public float MaxHealth = 100f;
    public float health = 100f;

    public GameObject CarBar;

    [HideInInspector] public GameObject Bar;
    [HideInInspector] public Bar BarHealth;


    /// <summary>
    /// Makes OnCollisionEnter handle at most one heavy hit per second.
    /// </summary>
    private bool collisionCooldown;

    public ID id;

    /// <summary>
    /// The order of steps matters: propeller must be fetched before CheckCarType sets its force,
    /// and BarHealth must exist before CheckCarType calls ChangeBar, which is why CheckCarType runs
    /// last.
    /// </summary>
    void Start() {
        // Spawns the model for this CarType; LateStart reads its colliders and seats a second
        // later.
        GetComponentInChildren<SpawnObject>().Spawn(CarType);
        id = (ID)CarType;
        Sound = SoundManager.instance;
        OpenDoor = RuntimeManager.CreateInstance("event:/Sfx/Vehicles/Jetcar/Hatch");
        CloseDoor = RuntimeManager.CreateInstance("event:/Sfx/Vehicles/Jetcar/Hatch");
        EngineSFX = RuntimeManager.CreateInstance("event:/Sfx/Vehicles/Jetcar/Engines");
        CollisionSFX = RuntimeManager.CreateInstance("event:/Sfx/Collisions/Collisions");
        BoostSFX = RuntimeManager.CreateInstance("event:/Sfx/Space/EnergySphere");
        HornSFX = RuntimeManager.CreateInstance("event:/Sfx/Vehicles/Jetcar/Horn");
        hornCooldown = true;
        rotations = GetComponent<Rotations>();
        minimapitem = GetComponent<bl_MiniMapItem>();
        rig = GetComponent<Rigidbody>();
        stats = GetComponent<Stats>();
        propeller = GetComponent<Propeller>();
        propeller.enabled = false;
        propeller.MaxSpeed = MaxSpeed;
        highlight = GetComponentInChildren<Highlight>();
        // Until LateStart has run, spawn, col and anim are still null.
        Invoke("LateStart", 1);
        TimeManager.instance.TimedObjs.Add(gameObject);
        // Saves the starting inertia tensor so that Driving can put it back after each boarding.
        inertiaTensor = rig.inertiaTensor;

        // The bar is parented under the GameManager object and made its first sibling, which in a
        // Unity UI hierarchy draws it beneath the later siblings.
        Bar = Instantiate(CarBar, Vector3.zero, Quaternion.identity);
        Bar.transform.SetParent(GameManager.instance.transform, false);
        Bar.transform.SetAsFirstSibling();
        BarHealth = Bar.GetComponentInChildren<Bar>();
        CheckCarType();
    }

    //Sound instances and the health bar go with the car
    void OnDestroy() {
        // release() lets FMOD free each instance once it has stopped.
        OpenDoor.release();
        CloseDoor.release();
        EngineSFX.release();
        CollisionSFX.release();
        BoostSFX.release();
        HornSFX.release();
        Destroy(Bar);
    }


    /// <summary>
    /// Adds one tick for each slot group (driver, extra adults, kid) to either TimeInCar or
    /// TimeFloating, so every call adds 3 ticks in total; for example, a driver alone adds 1 to
    /// TimeInCar and 2 to TimeFloating.
    /// </summary>
    public void TimeStep() {
        if (Driver != null) {
            GameManager.instance.TimeInCar += 1;
        } else {
            GameManager.instance.TimeFloating += 1;
        }
        if (Adults.Count > 0) {
            GameManager.instance.TimeInCar += 1;
        } else {
            GameManager.instance.TimeFloating += 1;
        }
        if (Kid != null) {
            GameManager.instance.TimeInCar++;
        } else {
            GameManager.instance.TimeFloating++;
        }
    }

    /// <summary>
    /// Everything here comes from the spawned model, so this must run after SpawnObject.Spawn in
    /// Start.
    /// </summary>
    private void LateStart() {
        spawn = GetComponentInChildren<SpawnObject>();
        col = spawn.Instance.GetComponentsInChildren<Collider>();
        spawnpoint = GetComponentInChildren<SpawnInCar>().transform;
        anim = Model.GetComponentInChildren<Animator>();
    }
    /// <summary>
    /// Each frame this updates the engine sound, gives steering to whichever focused occupant can
    /// drive, handles exit input and keeps the health bar under the car on screen.
    /// </summary>
    public void Update() {
        // Below 0.1 the engine is not started, and a playing engine has its Speed set to 0.
        if (rig.velocity.magnitude > 0.1f) {
            float speed;
            if (propeller.enabled) {
                speed = ((propeller.CurrentSpeed / MaxSpeed) * 100);
            } else {
                // Without the propeller, rigidbody speed is turned from m/s into km/h (×3.6)
                // before scaling; for example, 10 m/s with MaxSpeed 72 gives 36 km/h, which is 50.
                speed = (((rig.velocity.magnitude * 3.6f) / MaxSpeed) * 100);
            }
            // Until the first propeller upgrade is owned, the Speed parameter is capped at 90.
            if (!UpgradesManager.instance.PropellerU[0].Owned && speed > 90) {
                speed = 90;
            }
            Sound.ChangeParameter(EngineSFX, "Speed", (int)speed);
            // Type is set only when the event starts, as CarType + 1.
            if (!Sound.isEventPlaying(EngineSFX)) {
                Sound.ChangeParameter(EngineSFX, "Type", CarType + 1);
                Sound.Play(EngineSFX, transform, rig);
            }
        } else {
            if (Sound.isEventPlaying(EngineSFX)) {
                Sound.ChangeParameter(EngineSFX, "Speed", 0);
            }
        }
        // The driver steers only while focused; otherwise the propeller is shut off unless a
        // focused adult passenger takes over in the next block.
        if (Driver != null && !isMotorOff && !entering) {
            if (Driver.Focused) {
                rotations.character = Driver;
                if (!propeller.enabled) {
                    propeller.enabled = true;
                }
                if (!rotations.enabled) {
                    rotations.enabled = true;
                }
                if (Input.GetButtonDown("Horn") || Input.GetMouseButtonDown(2)) {
                    if (hornCooldown) {
                        hornCooldown = false;
                        SoundManager.instance.Play(HornSFX, transform, rig);
                        Invoke("CoolDownHorn", 2);
                    }
                }
                // Releasing Action, the right mouse button or Return ejects a focused driver.
                if (Input.GetButtonUp("Action") || Input.GetMouseButtonUp(1) || Input.GetKeyUp(KeyCode.Return)) {
                    PlayerExit(Driver);
                }
            } else {
                if (!(Adults.Count > 0 && FocusedInside())) {
                    propeller.enabled = false;
                }
            }
        }
        // Whichever adult passenger is focused, steering is handed to Adults[0].
        if (Adults.Count > 0 && !isMotorOff && !entering) {
            if (FocusedInside()) {
                rotations.character = Adults[0];
                if (!propeller.enabled) {
                    propeller.enabled = true;
                }
                if (!rotations.enabled) {
                    rotations.enabled = true;
                }
            }
        }
        // Exit input for passengers: a focused kid leaves, and so does the adult returned by
        // FocusedInside(0), which is the last focused one in Adults.
        if (Input.GetButtonUp("Action") || Input.GetMouseButtonUp(1) || Input.GetButtonUp("Return")) {
            if (Kid != null && Kid.Focused && !isMotorOff && !entering) {
                PlayerExit(Kid);
            }
            if (Adults.Count > 0 && !isMotorOff && !entering) {
                if (FocusedInside()) {
                    PlayerExit(FocusedInside(0));
                }
            }
        }
        if (BarHealth != null) {
            if (BarHealth.Showing) {
                // The offset is 2.5% of screen height, downward; on a 1080-pixel screen the bar
                // sits 27 pixels below the car's screen point.
                float barOffset = -2.5f * Screen.height / 100;
                Vector3 onScreenPosition = Camera.main.WorldToScreenPoint(transform.position);
                Vector3 newPosition = new Vector3(onScreenPosition.x, onScreenPosition.y + barOffset, onScreenPosition.z);
                Bar.transform.position = newPosition;
            }
        }
    }

    /// <summary>
    /// Update re-arms the horn through this two seconds after it sounds.
    /// </summary>
    private void CoolDownHorn() {
        hornCooldown = true;
    }

    /// <summary>
    /// Last step of boarding, called from Driving. It keeps the motor stalled for 1.5 s until
    /// MotorCooldown runs, hides the minimap icon, shows health and sets up the propeller
    /// particles.
    /// </summary>
    public void PlayerEnter() {
        // Cancels any pending MotorCooldown so that only the 1.5 s one fires.
        CancelInvoke("MotorCooldown");
        once = false;
        isMotorOff = true;
        minimapitem.HideItem();
        Invoke("MotorCooldown", 1.5f);
        rotations.character = Driver;
        inShip = true;
        BarHealth.ChangeBar(health, MaxHealth);
        AsignParticles();
        GameManager.instance.CanSwitchCharacters = true;

    }
    /// <summary>
    /// Opens the hatch and turns off collisions between the car's solid colliders and the
    /// character; ColliderCooldown turns them back on after one second. It then launches the
    /// character out, frees their seat and blocks re-entry for two seconds.
    /// </summary>
    public void PlayerExit(Character character) {
        Sound.ChangeParameter(OpenDoor, "Movement", 0);
        Sound.ChangeParameter(OpenDoor, "Oxygen", 1);
        Sound.Play(OpenDoor, transform, rig);
        anim.SetFloat("Speed", 2);
        anim.SetBool("Open", true);
        EjectParticle.Play();
        CancelInvoke("MotorCooldown");
        inShip = false;
        character.InShip(false);
        Collider[] col2 = character.GetComponentsInChildren<Collider>();
        // Trigger colliders are skipped because they never block movement.
        for (int i = 0; i < col.Length; i++) {
            if (!col[i].isTrigger) {
                for (int j = 0; j < col2.Length; j++) {
                    Physics.IgnoreCollision(col[i], col2[j]);
                }
            }
        }
        // The string form of StartCoroutine passes character as the coroutine's single argument.
        StartCoroutine("ColliderCooldown", character);
        EjectPlayer(character);

        minimapitem.ShowItem();
        cooldown = true;
        propeller.enabled = false;
        once = false;
        Invoke("Cooldown", 2f);

    }
    /// <summary>
    /// Does nothing unless the highlight is already showing and no boarding is in progress.
    /// </summary>
    public void ShowSign() {
        if (highlight.Showing) {
            if (!entering) {
                GameManager.instance.Indicator.LoadInfo("Space Car", "", 0, "Enter");
                GameManager.instance.Indicator.Show(transform.position, gameObject);
            }
        }
    }

    /// <summary>
    /// Acts only while the highlight is showing.
    /// </summary>
    public void HideSign() {
        if (highlight.Showing) {
            HideLate();
            highlight.Show(false);
        }
    }

    private void HideLate() {
        GameManager.instance.Indicator.Hide();
    }



    /// <summary>
    /// If neither boarding nor the exit cooldown is active and the player target is within 2 units,
    /// this locks character switching and starts pulling targetChar into a seat. The prompt is
    /// hidden whenever the flags allow, even when the target is too far.
    /// </summary>
    public void Action() {

        if (!entering && !cooldown) {
            if (Vector3.Distance(GameManager.instance.target.position, transform.position) < 2) {
                GameManager.instance.CanSwitchCharacters = false;
                entering = true;
                ForcedInteraction(GameManager.instance.targetChar);
            }
            GameManager.instance.Indicator.Hide();
        }
    }

    /// <summary>
    /// Restarts the pull for the given character: ForcedAtraction fires after 0.1 s and then every
    /// 0.016 s until moveToPos cancels it.
    /// </summary>
    public void ForcedInteraction(Character ForcedCharacter) {
        CancelInvoke("ForcedAtraction");
        FocusedCharacter = ForcedCharacter;
        InvokeRepeating("ForcedAtraction", 0.1f, 0.016f);
    }

    private void ForcedAtraction() {
        moveToPos(FocusedCharacter);
    }
    /// <summary>
    /// One tick of boarding. Each tick moves the character toward the seat. When it is within 0.2
    /// units and 5 degrees, or after 120 ticks (about 1.9 s if every repeat fires on time), the
    /// repeat is cancelled and Driving seats the character.
    /// </summary>
    private void moveToPos(Character character) {

        // Opens the hatch only while it is closed, and turns off the model's collider so the
        // character can pass into the car.
        if (!anim.GetBool("Open")) {
            Sound.ChangeParameter(OpenDoor, "Movement", 0);
            Sound.ChangeParameter(OpenDoor, "Oxygen", 0);
            Sound.Play(OpenDoor, transform, rig);
            anim.SetFloat("Speed", 1);
            anim.SetBool("Open", true);
            propeller.enabled = false;
            anim.gameObject.GetComponent<Collider>().enabled = false;
        }

        if (character == null) {
            character = GameManager.instance.targetChar;
        }
        // The seat is chosen once per pull, and GetSpawnpoint may reserve it for this character.
        if (Target == null) {
            Target = GetSpawnpoint(character);
        }
        float distance = Vector3.Distance(Target.transform.position, character.transform.position);
        float ang = Quaternion.Angle(Target.transform.rotation, character.transform.rotation);


        if (atractCounter < 120) {
            atractCounter++;
            if (distance > 0.2 || ang > 5) {

                // Kinematic, so that physics does not fight the manual movement.
                character.rig.isKinematic = true;
                // A factor of 0.03 covers 3% of the remaining gap per tick; a character 2 units
                // away is 1.94 units away after one tick.
                character.transform.position = Vector3.Lerp(character.transform.position, Target.transform.position, 0.03f);
                DriverRotations.target = Target.transform;
            } else {
                CancelInvoke("ForcedAtraction");
                Driving(character, Target);
                Target = null;
            }
        } else {
            // Timeout: the character is seated even if not yet aligned.
            CancelInvoke("ForcedAtraction");
            Driving(character, Target);
            Target = null;
        }

    }

    /// <summary>
    /// Puts the arriving character into a slot, snaps and parents them to the seat, closes the
    /// hatch and hands off to PlayerEnter.
    /// </summary>
    private void Driving(Character character, Transform pos) {
        entering = false;
        // An adult becomes Driver when that slot is empty and otherwise joins Adults; a kid only
        // fills an empty Kid slot.
        if (Driver == null) {
            if (character.type == Character.Type.Adult) {
                Driver = character;

            }
        } else {
            if (character.type == Character.Type.Adult) {
                Adults.Add(character);
            }
        }

        if (Kid == null) {
            if (character.type == Character.Type.Kid) {
                Kid = character;

            }
        }
        // Achievement 5 is completed whenever a driver is aboard, and achievement 4 when a driver,
        // a kid and an extra adult are all aboard; the list check stops a second completion.
        if (Driver != null) {
            if (!AchievementsDatabase.instance.CheckIfInList(AchievementsDatabase.instance.AchievementsData[5])) {
                AchievementsDatabase.instance.CompleteAchievement(AchievementsDatabase.instance.AchievementsData[5]);
            }
        }

        if (Driver != null && Kid != null) {
            if (Adults.Count > 0) {
                if (!AchievementsDatabase.instance.CheckIfInList(AchievementsDatabase.instance.AchievementsData[4])) {
                    AchievementsDatabase.instance.CompleteAchievement(AchievementsDatabase.instance.AchievementsData[4]);
                }
            }
        }
        highlight.Show(false);
        Sound.ChangeParameter(CloseDoor, "Movement", 1);
        Sound.ChangeParameter(CloseDoor, "Oxygen", 0);
        Sound.Play(CloseDoor, transform, rig);
        CloseDoor.start();

        atractCounter = 0;
        anim.SetFloat("Speed", 1);
        anim.SetBool("Open", false);
        anim.gameObject.GetComponent<Collider>().enabled = true;
        character.transform.position = pos.position;
        character.transform.rotation = pos.rotation;
        // Parenting to the seat carries the character along with the car.
        character.transform.SetParent(pos);
        character.InShip(true);
        // Clears the turn target set on the character's Rotations during the pull.
        character.GetComponent<Rotations>().target = null;
        if (character.Focused) {
            Camera.main.GetComponent<CameraFollow>().ChangeTarget(character.transform);
        }
        PlayerEnter();
        entering = false;
        rig.inertiaTensor = inertiaTensor;

    }

    /// <summary>
    /// A dead occupant leaves through the normal exit path.
    /// </summary>
    public void DeadInside(Character character) {
        PlayerExit(character);
    }

    /// <summary>
    /// Boost pickups only work with a driver aboard, and the pickup removes itself through its
    /// BoostParticle. Characters entering the trigger are added to the list that OnTriggerStay
    /// checks.
    /// </summary>
    public void OnTriggerEnter(Collider other) {
        if (other.CompareTag("Boost")) {
            if (Driver != null) {
                Sound.Play(BoostSFX, transform, rig);
                propeller.ActivateBonus();
                other.GetComponent<BoostParticle>().Remove();
            }
        }
        if (other.CompareTag("Player")) {
            Character FocusedCharacter = other.GetComponent<Character>();

            if (FocusedCharacter != null) {

                FocusedInteractableCharacters.Add(FocusedCharacter);
            }
        }
    }

    /// <summary>
    /// Outside the exit cooldown, this shows the Enter prompt and highlight when the trigger holds
    /// a focused, idle character and the player target is within 2 units. That character must also
    /// be alive and not already driving. With a focused driver aboard, the prompt is left as it is;
    /// in every other failing case it is hidden.
    /// </summary>
    public void OnTriggerStay(Collider other) {
        if (other.CompareTag("Player")) {
            if (!cooldown) {
                float distance = Vector3.Distance(GameManager.instance.target.position, transform.position);
                FocusedCharacter = other.gameObject.GetComponent<Character>();
                if (FocusedCharacter != null) {
                    DriverRotations = FocusedCharacter.rotations;
                }
                if (FocusedInteractableInside() && FocusedCharacter != null) {
                    if (!FocusedCharacter.stats.Dead) {
                        if (!FocusedCharacter.Driving) {
                            if (distance < 2) {
                                // Set before the driver check, so a character stays linked to an
                                // occupied car as well.
                                FocusedCharacter.NearUsableObj = this.gameObject;
                                if (Driver != null) {
                                    if (!Driver.Focused) {
                                        if (FocusedCharacter.type == Character.Type.Adult) {
                                            ShowSign();
                                            highlight.Show(true);
                                        } else {
                                            ShowSign();
                                            highlight.Show(true);
                                        }
                                    }
                                } else {
                                    ShowSign();
                                    highlight.Show(true);
                                }
                            } else {
                                HideSign();
                            }

                        } else {
                            HideSign();
                        }
                    } else {
                        HideSign();
                    }
                } else {
                    HideSign();
                }
            }
        }
    }


    /// <summary>
    /// Resets interaction state for a character leaving the trigger: drops it from the focus list,
    /// clears its usable object, hides the prompt and highlight, ends any boarding and closes the
    /// hatch animation.
    /// </summary>
    public void OnTriggerExit(Collider other) {
        if (other.CompareTag("Player")) {
            Character FocusedCharacter = other.GetComponent<Character>();

            if (FocusedCharacter != null) {
                FocusedInteractableCharacters.Remove(FocusedCharacter);
                FocusedCharacter.NearUsableObj = null;
            }
            highlight.Show(false);
            GameManager.instance.Indicator.Hide();
            entering = false;
            FocusedCharacter = null;
            // this. is needed because the local declared above has the same name as the field.
            this.FocusedCharacter = null;
            anim.SetFloat("Speed", 1);
            anim.SetBool("Open", false);
            once = false;
        }
    }

    /// <summary>
    /// True if any character in the trigger is focused and not Interacting; it stops at the first
    /// match and returns false for an empty list.
    /// </summary>
    private bool FocusedInteractableInside() {
        bool focusedInside = false;
        if (FocusedInteractableCharacters.Count > 0) {
            for (int i = 0; i < FocusedInteractableCharacters.Count; i++) {
                if (FocusedInteractableCharacters[i].Focused) {
                    if (!FocusedInteractableCharacters[i].Interacting) {
                        focusedInside = true;
                        break;
                    }
                }
            }
        }
        return focusedInside;
    }

    /// <summary>
    /// Characters inside the trigger, kept up to date by OnTriggerEnter and OnTriggerExit.
    /// </summary>
    public List<Character> FocusedInteractableCharacters = new List<Character>();

    /// <summary>
    /// Only bodies heavier than the car, and at most one per second, trigger the crash response:
    /// knock-back, a one-second stall, and health loss with a driver aboard. NPCs push harder (750
    /// against 275).
    /// </summary>
    public void OnCollisionEnter(Collision collision) {
        float forcemag = 275;
        if (collision.gameObject.CompareTag("NPC")) {
            forcemag = 750;
        }
        Rigidbody otherRb = collision.gameObject.GetComponent<Rigidbody>();
        if (otherRb != null) {
            if (otherRb.mass > rig.mass) {
                if (!collisionCooldown) {
                    collisionCooldown = true;
                    float speed = ((propeller.CurrentSpeed / MaxSpeed) * 100);
                    Sound.ChangeParameter(CollisionSFX, "Force", (int)speed);
                    Sound.ChangeParameter(CollisionSFX, "Between", 1);
                    Sound.Play(CollisionSFX, transform, rig);
                    colisionparticle.Play();
                    rotations.enabled = false;
                    propeller.enabled = false;
                    isMotorOff = true;
                    CancelInvoke("MotorCooldown");
                    Invoke("MotorCooldown", 1);
                    Invoke("CollisionCooldown", 1);
                    // The direction from the car to the first contact point is reversed, so the
                    // car is pushed away from the impact; ForceMode.Acceleration ignores the car's
                    // mass.
                    Vector3 dir = collision.contacts[0].point - transform.position;
                    dir = -dir.normalized;
                    rig.AddForce(dir * forcemag, ForceMode.Acceleration);
                    if (Driver != null) {
                        if (Driver.stats != null) {
                            // Damage is the car's current speed truncated to an int; for example,
                            // 7.8 gives 7.
                            int dmg = (int)rig.velocity.magnitude;
                            // The driver dies only in a middle band: propeller speed above 5 and
                            // below 80% of MaxSpeed, rigidbody speed under 10, and driver health
                            // not above the damage.
                            if (propeller.CurrentSpeed > 5 && propeller.CurrentSpeed < MaxSpeed * 0.8) {
                                if (rig.velocity.magnitude < 10) {
                                    if (!(Driver.stats.health > dmg)) {
                                        Driver.Driving = false;
                                        Driver.stats.Death();
                                        DeadInside(Driver);
                                    }
                                }
                            } else if (propeller.CurrentSpeed > MaxSpeed * 0.8) {
                                Random.Range(0, 100);
                            }
                            // The car loses dmg health on every heavy hit with a driver who has
                            // stats.
                            ChangeCarHealth(-dmg);
                        }
                    }
                }
            }
            // Hitting a player character that has a rigidbody, with a focused driver at 35% or
            // more of MaxSpeed, only plays the lighter sound (Between 0).
            if (collision.gameObject.tag == "Player") {
                if (Driver != null) {
                    if (Driver.Focused) {
                        float speed = ((propeller.CurrentSpeed / MaxSpeed) * 100);
                        if (speed >= 35) {
                            Sound.ChangeParameter(CollisionSFX, "Force", (int)speed);
                            Sound.ChangeParameter(CollisionSFX, "Between", 0);
                            Sound.Play(CollisionSFX, transform, rig);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// A coroutine form of the exit. It also turns off the given character's propeller and
    /// rotations. After two seconds it clears cooldown and turns the character's controls and the
    /// car's rotations back on.
    /// </summary>
    IEnumerator CrashNumbed(Character character) {
        if (Driver != null) {
            if (Driver.stats != null) {
                anim.SetFloat("Speed", 2);
                anim.SetBool("Open", true);
                EjectParticle.Play();
                CancelInvoke("MotorCooldown");
                inShip = false;
                Driver.InShip(false);
                character.propeller.enabled = false;
                character.rotations.enabled = false;
                Collider[] col2 = character.GetComponentsInChildren<Collider>();
                for (int i = 0; i < col.Length; i++) {
                    if (!col[i].isTrigger) {
                        for (int j = 0; j < col2.Length; j++) {
                            Physics.IgnoreCollision(col[i], col2[j]);
                        }
                    }
                }
                StartCoroutine("ColliderCooldown", character);
                EjectPlayer(Driver);
                minimapitem.ShowItem();
                cooldown = true;
                propeller.enabled = false;
                once = false;
                yield return new WaitForSeconds(2);
                Cooldown();
                character.propeller.enabled = true;
                character.rotations.enabled = true;
                rotations.enabled = true;
            }
        }
    }


    /// <summary>
    /// Launches the character along the car's up axis with an impulse of 55, frees their seat and
    /// empties their slot. A leaving driver is replaced by Adults[0] when there is one, and
    /// MotorCooldown runs either way.
    /// </summary>
    public void EjectPlayer(Character character) {
        float force = 55;
        if (character.Focused) {
            // If the ejected character is focused, the camera follows them out.
            Camera.main.GetComponent<CameraFollow>().ChangeTarget(character.transform);
        }
        character.rig.AddForce(transform.up * force, ForceMode.Impulse);
        ResetSeats(character);
        if (character.type == Character.Type.Adult) {
            if (Driver != null) {
                if (character == Driver) {
                    Driver = null;
                    if (Adults.Count > 0) {
                        ChangeSeats();
                    }
                    MotorCooldown();
                } else {
                    Adults.Remove(character);
                }
            }
        } else {
            Kid = null;
        }
    }
    /// <summary>
    /// Ends a stall. &amp;&amp; binds tighter than ||, so the propeller comes on with a driver, or
    /// with adult passengers of whom one is focused; rotations are enabled in both branches.
    /// </summary>
    public void MotorCooldown() {
        if (Driver != null || Adults.Count > 0 && FocusedInside()) {
            isMotorOff = false;
            propeller.enabled = true;
            rotations.enabled = true;
        } else {
            isMotorOff = false;
            propeller.enabled = false;
            rotations.enabled = true;
        }
    }


    /// <summary>
    /// Crash response for outside callers. It plays the same sound and applies the same stall and
    /// knock-back as a heavy hit, but uses the caller's force and damages the occupants rather than
    /// the car. Because it sets collisionCooldown, a heavy hit in the next second is ignored.
    /// </summary>
    public void ForcedCollision(Collision collision, float force, int dmg) {
        collisionCooldown = true;
        float speed = ((propeller.CurrentSpeed / MaxSpeed) * 100);
        Sound.ChangeParameter(CollisionSFX, "Force", (int)speed);
        Sound.ChangeParameter(CollisionSFX, "Between", 1);
        Sound.Play(CollisionSFX, transform, rig);
        colisionparticle.Play();
        rotations.enabled = false;
        propeller.enabled = false;
        isMotorOff = true;
        CancelInvoke("MotorCooldown");
        Invoke("MotorCooldown", 1);
        Invoke("CollisionCooldown", 1);
        Vector3 dir = collision.contacts[0].point - transform.position;
        dir = -dir.normalized;
        rig.AddForce(dir * force, ForceMode.Acceleration);
        if (dmg > 0) {
            DamageAllCharacters(dmg);
        }
    }

    /// <summary>
    /// Applies the same damage to the driver, each non-null adult passenger and the kid.
    /// </summary>
    public void DamageAllCharacters(int dmg) {
        if (Driver != null) { Driver.stats.ChangeHealth(-(dmg)); }
        if (Adults.Count > 0) {
            foreach (Character A in Adults) {
                if (A != null) {
                    A.stats.ChangeHealth(-(dmg));
                }
            }
        }
        if (Kid != null) { Kid.stats.ChangeHealth(-(dmg)); }
    }
    /// <summary>
    /// After one second, turns collisions between the car's solid colliders and the character back
    /// on, then closes the hatch; a character with no colliders by then only gets the hatch closed.
    /// </summary>
    IEnumerator ColliderCooldown(Character character) {
        yield return new WaitForSeconds(1.0f);
        Collider[] col2 = character.GetComponentsInChildren<Collider>();
        if (col2.Length != 0) {
            for (int i = 0; i < col.Length; i++) {
                if (!col[i].isTrigger) {
                    for (int j = 0; j < col2.Length; j++) {
                        Physics.IgnoreCollision(col[i], col2[j], false);
                    }
                }
            }
        }
        Sound.ChangeParameter(CloseDoor, "Movement", 1);
        Sound.Play(CloseDoor, transform, rig);
        anim.SetFloat("Speed", 1);
        anim.SetBool("Open", false);
    }

    /// <summary>
    /// Re-allows boarding; scheduled two seconds after an exit.
    /// </summary>
    public void Cooldown() {
        cooldown = false;
    }


    /// <summary>
    /// Hooks the first particle system and the first trail on layer 11 under the SpawnObject into
    /// the propeller, with the particle's largest start size, then collects the boost particles.
    /// </summary>
    public void AsignParticles() {
        ParticleSystem[] particles = spawn.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem P in particles) {
            if (P.gameObject.layer == 11) {
                propeller.particleMaxSize = P.main.startSize.constantMax;
                propeller.propellerParticle = P;
                break;
            }
        }
        TrailRenderer[] trails = spawn.GetComponentsInChildren<TrailRenderer>();
        foreach (TrailRenderer T in trails) {
            if (T.gameObject.layer == 11) {
                propeller.trail = T;
                break;
            }
        }
        AsingBoostParticle();
    }

    /// <summary>
    /// Filled by AsingBoostParticle; PlayBoostParticle searches again if the list is empty.
    /// </summary>
    public List<ParticleSystem> BoostParticles = new List<ParticleSystem>();

    /// <summary>
    /// Appends every particle system tagged Boost under Model to BoostParticles each time it runs.
    /// </summary>
    public void AsingBoostParticle() {
        ParticleSystem[] particles = Model.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem P in particles) {
            if (P.tag == "Boost") {
                BoostParticles.Add(P);
            }
        }
    }

    /// <summary>
    /// Picks a seat transform. With no driver, an adult gets the seat flagged driver; any other
    /// character takes a free seat of its own type and reserves it by setting its character. The
    /// loops do not break, so the last match wins, and if nothing matches the car's own transform
    /// is returned.
    /// </summary>
    public Transform GetSpawnpoint(Character character) {
        Transform ReturnValue = transform;
        SpawnInCar[] seats = spawn.GetComponentsInChildren<SpawnInCar>();
        if (Driver == null) {
            if (character.type == Character.Type.Adult) {
                foreach (SpawnInCar I in seats) {
                    if (I.driver) {
                        ReturnValue = I.transform;
                    }
                }
            } else {
                foreach (SpawnInCar T in seats) {
                    if (T.character == null) {
                        if (character.type == T.type) {
                            T.character = character;
                            ReturnValue = T.transform;
                        }
                    }
                }
            }
        } else {
            foreach (SpawnInCar T in seats) {
                if (T.character == null) {
                    if (character.type == T.type) {
                        T.character = character;
                        ReturnValue = T.transform;
                    }
                }
            }
        }

        return ReturnValue;
    }
    /// <summary>
    /// Clears every seat reserved for this character.
    /// </summary>
    private void ResetSeats(Character character) {
        SpawnInCar[] seats = spawn.GetComponentsInChildren<SpawnInCar>();
        foreach (SpawnInCar I in seats) {
            if (I.character != null) {
                if (I.character == character) {
                    I.character = null;
                }
            }
        }
    }

    /// <summary>
    /// Moves the character into the seat flagged driver, reserves it and parents the character
    /// there.
    /// </summary>
    private void AssignDrivingSeat(Character character) {
        SpawnInCar[] seats = spawn.GetComponentsInChildren<SpawnInCar>();
        foreach (SpawnInCar I in seats) {
            if (I.driver) {
                I.character = character;
                character.transform.SetParent(I.transform);
                character.transform.position = I.transform.position;
            }
        }
    }

    /// <summary>
    /// True if any adult passenger is focused; false when Adults is empty.
    /// </summary>
    public bool FocusedInside() {
        bool returnValue = false;
        for (int i = 0; i < Adults.Count; i++) {
            if (Adults[i].Focused) {
                returnValue = true;
            }
        }
        return returnValue;
    }

    /// <summary>
    /// Returns the last focused adult in Adults, or null if none is focused.
    /// </summary>
    public Character FocusedInside(int j) {
        Character returnValue = null;
        for (int i = 0; i < Adults.Count; i++) {
            if (Adults[i].Focused) {
                returnValue = Adults[i];
            }
        }
        return returnValue;
    }
    /// <summary>
    /// Needs Adults to be non-empty. Promotes Adults[0] to Driver: moves them from their passenger
    /// seat into the driving seat, drops them from Adults and restarts the motor after one second.
    /// </summary>
    private void ChangeSeats() {
        Character character = Adults[0];
        ResetSeats(character);
        AssignDrivingSeat(character);
        Driver = character;
        propeller.enabled = false;
        rotations.character = Driver;
        Invoke("MotorCooldown", 1f);
        Adults.Remove(character);
    }


    /// <summary>
    /// Re-arms heavy-hit handling one second after a crash.
    /// </summary>
    private void CollisionCooldown() {
        collisionCooldown = false;
    }

    /// <summary>
    /// Starts every boost particle that is not already playing, searching Model first if the list
    /// is empty.
    /// </summary>
    public void PlayBoostParticle() {
        if (BoostParticles.Count < 1) {
            AsingBoostParticle();
        }
        foreach (ParticleSystem P in BoostParticles) {
            if (!P.isPlaying) {
                P.Play();
            }
        }
    }

    public void StopBoostParticle() {
        foreach (ParticleSystem P in BoostParticles) {
            if (P.isPlaying) {
                P.Stop();
            }
        }
    }

    /// <summary>
    /// Adds value to health, halved when the fourth propeller upgrade is owned, and sets propeller
    /// force by tier. Force is full at half health or more, MaxForce/1.25 below half, /1.5 below a
    /// fifth and /1.75 at or below a tenth. For example, a SpaceRider (1250) at 40 of 100 health
    /// gets 1000.
    /// </summary>
    public void ChangeCarHealth(float value) {
        if (UpgradesManager.instance.PropellerU[3].Owned) {
            health += (value / 2);
        } else {
            health += value;
        }
        propeller.force = MaxForce;
        // This branch skips the bar update; CheckCarType calls ChangeBar after it. HeavilyDamaged
        // is cleared only when health overshoots the cap.
        if (health > MaxHealth) {
            health = MaxHealth;
            propeller.HeavilyDamaged = false;
        } else {
            if (health < MaxHealth / 2) {
                propeller.force = MaxForce / (1.25f);
                if (health < MaxHealth / 5) {
                    propeller.force = MaxForce / (1.5f);
                    // Floor: health is held at a tenth of MaxHealth (10 for 100), and every hit
                    // that reaches it repeats the message.
                    if (health <= MaxHealth / 10) {
                        propeller.HeavilyDamaged = true;
                        propeller.force = MaxForce / (1.75f);
                        health = MaxHealth / 10;
                        GameManager.instance.targetChar.SaySomething(TextDatabase.instance.CharacterMessages[23]);
                    }
                }
            }
            BarHealth.ChangeBar(health, MaxHealth);
        }
    }

    /// <summary>
    /// Sets MaxHealth and MaxForce per type (100/1250, 150/1500, 200/1750), fills health to the new
    /// cap through ChangeCarHealth and redraws the bar. ChangeCarHealth runs before MaxForce
    /// changes, so the force is set again afterwards.
    /// </summary>
    public void CheckCarType() {
        switch (id) {
            case ID.SpaceRider:
                MaxHealth = 100f;
                ChangeCarHealth(MaxHealth);
                BarHealth.ChangeBar(health, MaxHealth);
                MaxForce = 1250f;
                propeller.force = MaxForce;
                break;
            case ID.VoidRunner:
                MaxHealth = 150f;
                ChangeCarHealth(MaxHealth);
                BarHealth.ChangeBar(health, MaxHealth);
                MaxForce = 1500f;
                propeller.force = MaxForce;
                break;
            case ID.DeepSpaceCruiser:
                MaxHealth = 200f;
                ChangeCarHealth(MaxHealth);
                BarHealth.ChangeBar(health, MaxHealth);
                MaxForce = 1750f;
                propeller.force = MaxForce;
                break;
        }
    }

    /// <summary>
    /// Root of the visual model; anim and the boost particles are looked up under it.
    /// </summary>
    public GameObject Model;

    public Vector3 inertiaTensor;


}
