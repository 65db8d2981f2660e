// Stand-in for the FMOD for Unity integration (FMOD, FMOD.Studio, FMODUnity): events keep their parameters and
// playback state, buses their volume; no sound is made. default(EventInstance) / default(Bus) are invalid handles.
using System.Collections.Generic;
using UnityEngine;

namespace FMOD
{
    public enum RESULT { OK, ERR_EVENT_NOTFOUND, ERR_INVALID_HANDLE }
    public struct VECTOR { public float x, y, z; }
    public struct ATTRIBUTES_3D { public VECTOR position, velocity, forward, up; }
}

namespace FMOD.Studio
{
    public enum PLAYBACK_STATE { PLAYING, SUSTAINING, STOPPED, STARTING, STOPPING }
    public enum STOP_MODE { ALLOWFADEOUT, IMMEDIATE }

    public struct EventInstance
    {
        internal class State
        {
            public string Path;
            public PLAYBACK_STATE Playback = PLAYBACK_STATE.STOPPED;
            public Dictionary<string, float> Parameters = new Dictionary<string, float>();
        }
        internal static readonly List<State> All = new List<State>();
        internal State s;

        public bool isValid() => s != null;
        RESULT Do(System.Action<State> a) { if (s == null) return RESULT.ERR_INVALID_HANDLE; a(s); return RESULT.OK; }
        public RESULT start() => Do(x => x.Playback = PLAYBACK_STATE.PLAYING);
        public RESULT stop(STOP_MODE mode) => Do(x => x.Playback = PLAYBACK_STATE.STOPPED);
        public RESULT release() => Do(x => All.Remove(x)); // the instance is no longer among the live ones
        public RESULT setParameterByName(string name, float value, bool ignoreseekspeed = false) => Do(x => x.Parameters[name] = value);
        public RESULT set3DAttributes(ATTRIBUTES_3D attributes) => Do(x => { }); // no listener: the position is not kept
        public RESULT getPlaybackState(out PLAYBACK_STATE state)
        {
            state = s?.Playback ?? PLAYBACK_STATE.STOPPED;
            return s == null ? RESULT.ERR_INVALID_HANDLE : RESULT.OK;
        }
        public RESULT getParameterByName(string name, out float value)
        {
            value = 0;
            if (s == null) return RESULT.ERR_INVALID_HANDLE;
            return s.Parameters.TryGetValue(name, out value) ? RESULT.OK : RESULT.ERR_EVENT_NOTFOUND;
        }
    }

    public struct Bus
    {
        internal class State { public string Path; public float Volume = 1f; }
        internal State s;
        public RESULT setVolume(float volume) { if (s == null) return RESULT.ERR_INVALID_HANDLE; s.Volume = volume; return RESULT.OK; }
        // Events are routed by folder: "bus:/Sfx" holds "event:/Sfx/...", the master bus "bus:/" holds all.
        public RESULT stopAllEvents(STOP_MODE mode)
        {
            if (s == null) return RESULT.ERR_INVALID_HANDLE;
            string folder = "event:/" + s.Path.Substring(5);
            foreach (EventInstance.State e in EventInstance.All)
                if (folder == "event:/" || e.Path.StartsWith(folder + "/")) e.Playback = PLAYBACK_STATE.STOPPED;
            return RESULT.OK;
        }
    }
}

namespace FMODUnity
{
    using FMOD;
    using FMOD.Studio;

    public static class RuntimeManager
    {
        static readonly Dictionary<string, Bus.State> buses = new Dictionary<string, Bus.State>();

        public static EventInstance CreateInstance(string path)
        {
            var s = new EventInstance.State { Path = path };
            EventInstance.All.Add(s);
            return new EventInstance { s = s };
        }

        public static Bus GetBus(string path)
        {
            if (!buses.TryGetValue(path, out Bus.State s)) buses[path] = s = new Bus.State { Path = path };
            return new Bus { s = s };
        }

        // No listener: there is nothing to follow.
        public static void AttachInstanceToGameObject(EventInstance instance, Transform transform, Rigidbody rigidBody) { }

        // Engine.Reset: buses and event instances of the last scene are gone.
        internal static void Reset() { buses.Clear(); EventInstance.All.Clear(); }
    }

    public static class RuntimeUtils
    {
        static VECTOR V(Vector3 v) => new VECTOR { x = v.x, y = v.y, z = v.z };

        public static ATTRIBUTES_3D To3DAttributes(Transform transform, Rigidbody rigidbody = null) =>
            new ATTRIBUTES_3D { position = V(transform.position), forward = V(transform.forward), up = V(transform.up),
                velocity = rigidbody != null ? V(rigidbody.velocity) : default };
    }
}
