/*
 * Provides a scene-wide helper that wraps FMOD Studio event instances: it starts them, stops them
 * with or without fade-out, reads or sets a named parameter, and checks playback state. Awake
 * keeps the first instance as the static singleton and destroys the GameObject of any later copy.
 */
using UnityEngine;
using FMODUnity;
using FMOD.Studio;

public class SoundManager : MonoBehaviour
{
    #region singleton
    public static SoundManager instance;
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }
    #endregion

    void Start()
    {
    }

    public void ChangeParameter(EventInstance Event, string parameterName, int parameterValue)
    {
        Event.setParameterByName(parameterName, parameterValue);    
    }
    public void Play(EventInstance Event)
    {
        Event.start();
    }
    public void Play(EventInstance Event, Transform pos, Rigidbody rig)
    {
        FMODUnity.RuntimeManager.AttachInstanceToGameObject(Event, pos, rig);
        // Attaching makes the event follow the transform, and setting 3D attributes before start
        // gives it the current position right away.
        Event.set3DAttributes(FMODUnity.RuntimeUtils.To3DAttributes(pos));
        Event.start();
    }
    public bool EventHasThisParameterValue(EventInstance Event, string parameter, int value)
    {
        bool Value = false;
        float checkValue;
        Event.getParameterByName(parameter, out checkValue);
        // The float is compared exactly with the int, so only a value set to that whole number
        // matches.
        if (checkValue == value)
        {
            Value = true;
        }
        return Value;
    }
    public float ParameterValue(EventInstance Event, string parameter)
    {
        float Value = 0;
        Event.getParameterByName(parameter, out Value);
        return Value;
    }
    public bool isEventPlaying(EventInstance Event)
    {
        bool Playing = false;
        FMOD.Studio.PLAYBACK_STATE state;
        Event.getPlaybackState(out state);
        // Only PLAYING counts; states such as STARTING or STOPPING return false.
        if (state == PLAYBACK_STATE.PLAYING)
        {
            Playing = true;
        }
        return Playing;
    }
    public void Stop(EventInstance Event, bool Fade)
    {
        if (Fade)
        {
            Event.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
        }
        else
        {
            Event.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
        }
    }
}
