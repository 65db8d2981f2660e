using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FMODUnity;


/// <summary>
/// Shared host for a challenge. It owns the result sounds, adds the reward to the target character,
/// and starts or stops the sibling challenge through Show and Hide messages.
/// </summary>
public class MiniGame : MonoBehaviour {

    public enum Type { SkillChallenge, TimingChallenge, MemoryChallenge, none };
    public Type WorkType;

    private bool Showing;
    private bool active;
    [HideInInspector]
    public Transform characterPos;
    private Vector3 CanvasPos;
    [HideInInspector]
    public Interactable interactable;

    private RandomElements randomElements;

    public FMOD.Studio.EventInstance SuccesSfx;
    public FMOD.Studio.EventInstance FailSfx;
    public FMOD.Studio.EventInstance DeviceSfx;


    private void Start()
    {
        SuccesSfx = FMODUnity.RuntimeManager.CreateInstance("event:/UI/MiniGames/SuccessPress");
        FailSfx = FMODUnity.RuntimeManager.CreateInstance("event:/UI/MiniGames/FailPress");
        DeviceSfx = FMODUnity.RuntimeManager.CreateInstance("event:/UI/MiniGames/DeviceWorking");
        randomElements = GetComponentInChildren<RandomElements>();
    }

    //Sound instances are freed with their object
    void OnDestroy()
    {
        SuccesSfx.release();
        FailSfx.release();
        DeviceSfx.release();
    }

    public void Mostrar()
    {
        StartCoroutine("M");
    }

    IEnumerator M()
    {
        yield return new WaitForSeconds(1f);
        if (randomElements != null)
        {
            randomElements.On();
        }
        SoundManager.instance.Play(DeviceSfx);
        active = true;
        Showing = true;
        // SendMessage reaches every component on this object with a Show method, so the attached
        // challenge starts after the 1 s delay.
        gameObject.SendMessage("Show");
    }

    public void Esconder()
    {
        if (randomElements != null)
        {
            randomElements.Off();
        }
        active = false;
        // The device sound and the Hide message are sent only while the object is still active,
        // and then it is deactivated.
        if (gameObject.activeSelf)
        {
            SoundManager.instance.Stop(DeviceSfx, false);
            gameObject.SendMessage("Hide");
            gameObject.SetActive(false);
        }
        // Showing stays true for 1 s after hiding.
        Invoke("Late", 1f);
    }

    void Late()
    {
        Showing = false;
    }

    public void Success(float value)
    {
        // The "Type" parameter picks the variant of the same event: 1 for normal challenges, 2 for
        // basket shots.
        SuccesSfx.setParameterByName("Type", 1, false);
        SoundManager.instance.Play(SuccesSfx);
        GameManager.instance.targetChar.stats.WorkExperience += value;
    }

    public void Fail()
    {
        FailSfx.setParameterByName("Type", 1, false);
        SoundManager.instance.Play(FailSfx);     
    }

    bool basket;
    int BasketPoints;
    int BasketFails;

    public void BasketFail()
    {
        BasketFails++;
        FailSfx.setParameterByName("Type", 2, false);
        SoundManager.instance.Play(FailSfx);
    }

    public void BasketSucces()
    {
        SuccesSfx.setParameterByName("Type", 2, false);
        SoundManager.instance.Play(SuccesSfx);
        BasketPoints++;
        // BasketPoints is never reset here, so these achievement calls repeat on every later shot
        // past each threshold.
        if (BasketPoints >= 30)
        {
            AchievementsDatabase.instance.CompleteAchievement(29);
        }
        if (BasketPoints >= 100)
        {
            AchievementsDatabase.instance.CompleteAchievement(30);
        }

    }
}
