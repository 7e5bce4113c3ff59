// Stand-in for Unity's animation and effects (Animator, AnimatorOverrideController, Animation, ParticleSystem, TrailRenderer, LineRenderer):
// nothing is animated or drawn; states, parameters and play flags are kept, and a state or clip runs for its length (1 s for a stand-in clip) in game time.
// A trigger named like one of the controller's clips plays that clip in its state (the stand-in's layer and tag on the clip) until its length
// has passed, and sends its events to the Animator's object at their times.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public partial class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public partial class AnimatorOverrideController : RuntimeAnimatorController
    {
    }

    public partial class AnimationClip : Object
    {
        public float length = 1f;
        public AnimationEvent[] events = new AnimationEvent[0];
        public int layer;
        public string tag;
    }

    public partial class AnimationEvent
    {
        public float time;
        public string functionName;
        public string stringParameter;
    }

    public struct AnimatorStateInfo
    {
        internal int fullHash;
        internal int shortHash;
        internal float startTime;
        internal float speed;
        internal int tag;
        internal float clipLength;   // a clip's state ends after it; 0 for a state that does not end

        public int fullPathHash { get { return fullHash; } }
        public int nameHash { get { return fullHash; } }
        public int shortNameHash { get { return shortHash; } }
        public int tagHash { get { return tag; } }
        public float length { get { return clipLength > 0f ? clipLength : 1f; } }
        public float normalizedTime { get { return (Time.time - startTime) * speed / length; } }

        public bool IsName(string name)
        {
            int hash = Animator.StringToHash(name);
            return hash == fullHash || hash == shortHash;
        }
    }

    public partial class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;
        public bool logWarnings = true;
        public int layerCount { get { return layers.Length; } }

        readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
        AnimatorStateInfo[] layers = new AnimatorStateInfo[1];

        // Unity's hash of a name: the CRC-32 of its characters.
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return (int)~crc;
        }

        public void SetTrigger(string name) { parameters[StringToHash(name)] = true; PlayClip(name); }
        public void SetTrigger(int id) { parameters[id] = true; }
        public void ResetTrigger(string name) { parameters[StringToHash(name)] = false; }
        public void ResetTrigger(int id) { parameters[id] = false; }
        public void SetBool(string name, bool value) { parameters[StringToHash(name)] = value; }
        public void SetBool(int id, bool value) { parameters[id] = value; }
        public bool GetBool(string name) { object value; return parameters.TryGetValue(StringToHash(name), out value) && (bool)value; }
        public void SetInteger(string name, int value) { parameters[StringToHash(name)] = value; }
        public void SetInteger(int id, int value) { parameters[id] = value; }
        public void SetFloat(string name, float value) { parameters[StringToHash(name)] = value; }
        public void SetFloat(int id, float value) { parameters[id] = value; }

        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
        public void Play(int stateNameHash) { Play(stateNameHash, -1, 0f); }
        public void Play(int stateNameHash, int layer) { Play(stateNameHash, layer, 0f); }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            stateName = stateName ?? "";   // an unset state name plays no state, as Unity only warns
            int dot = stateName.LastIndexOf('.');
            Enter(layer, dot < 0 ? StringToHash("Base Layer." + stateName) : StringToHash(stateName),
                StringToHash(stateName.Substring(dot + 1)), normalizedTime);
        }

        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            Enter(layer, stateNameHash, stateNameHash, normalizedTime);
        }

        /// <summary>
        /// transitionDuration is ignored in this stub, so the state starts at once as with Play,
        /// unlike Unity, which blends into it over that duration.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration) { Play(stateName, -1, 0f); }
        public void CrossFade(string stateName, float transitionDuration, int layer) { Play(stateName, layer, 0f); }
        public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime) { Play(stateName, layer, normalizedTime); }

        void Enter(int layer, int fullHash, int shortHash, float normalizedTime)
        {
            if (layer < 0) layer = 0;
            if (layer >= layers.Length) System.Array.Resize(ref layers, layer + 1);
            float s = speed == 0f ? 1f : speed;
            layers[layer] = new AnimatorStateInfo { fullHash = fullHash, shortHash = shortHash, speed = speed, startTime = Time.time - normalizedTime / s };
        }

        static readonly List<Animator> s_Playing = new List<Animator>();
        AnimationClip clip;
        float clipStart;
        int nextEvent;

        void PlayClip(string name)
        {
            if (runtimeAnimatorController == null) return;
            foreach (AnimationClip c in runtimeAnimatorController.animationClips)
                if (c.name == name)
                {
                    clip = c;
                    clipStart = Time.time;
                    Enter(c.layer, StringToHash("Base Layer." + name), StringToHash(name), 0f);
                    layers[c.layer].tag = c.tag == null ? 0 : StringToHash(c.tag);
                    layers[c.layer].clipLength = c.length;
                    nextEvent = 0;
                    if (!s_Playing.Contains(this)) s_Playing.Add(this);
                }
        }

        // Each frame (StandInRunner): the events of the playing clips that their time has reached.
        internal static void SendEvents()
        {
            foreach (Animator a in s_Playing.ToArray())
            {
                while (a != null && a.isActiveAndEnabled && a.nextEvent < a.clip.events.Length && a.clip.events[a.nextEvent].time <= (Time.time - a.clipStart) * a.speed)
                {
                    AnimationEvent e = a.clip.events[a.nextEvent++];
                    a.gameObject.SendMessage(e.functionName, e.stringParameter, SendMessageOptions.DontRequireReceiver);
                }
                if (a == null || !a.isActiveAndEnabled || a.nextEvent >= a.clip.events.Length) s_Playing.Remove(a);
            }
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (layerIndex >= layers.Length) return new AnimatorStateInfo();
            AnimatorStateInfo state = layers[layerIndex];
            return state.clipLength > 0f && state.normalizedTime >= 1f ? new AnimatorStateInfo() : state;
        }
    }

    public partial class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public float speed = 1f;
        internal bool playing;
        float baseTime;
        float startTime;

        public float length { get { return clip.length; } }

        // While playing, time runs on from where it was set, in game time at speed.
        public float time
        {
            get { return playing ? baseTime + (Time.time - startTime) * speed : baseTime; }
            set { baseTime = value; startTime = Time.time; }
        }

        internal bool running
        {
            get { float t = time; return playing && t >= 0f && t <= length; }
        }
    }

    public partial class Animation : Behaviour
    {
        public AnimationClip clip;
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                if (!states.TryGetValue(name, out state))
                {
                    // An unknown name gets a new state with a fresh 1-second clip in this stub, so
                    // this indexer and GetClip never give null, unlike Unity, which gives null for
                    // a name without a clip.
                    states[name] = state = new AnimationState { name = name, clip = new AnimationClip { name = name } };
                }
                return state;
            }
        }

        public AnimationClip GetClip(string name) { return this[name].clip; }

        public bool Play() { return clip != null && Play(clip.name); }

        // Stops the other states (one layer here, so both modes stop them all); a state whose time lies outside its clip
        // starts from its beginning (its end at negative speed).
        public bool Play(string animation, PlayMode mode) { return Play(animation); }

        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            foreach (AnimationState other in states.Values) if (other != state) { other.playing = false; other.time = 0f; }
            float t = state.time;
            if (t < 0f || t > state.length) t = state.speed < 0f ? state.length : 0f;
            state.playing = true;
            state.time = t;
            // Play always returns true in this stub, unlike Unity, which returns false when there
            // is no clip of that name to play.
            return true;
        }

        public void Stop()
        {
            foreach (AnimationState state in states.Values) { state.playing = false; state.time = 0f; }
        }

        public void Stop(string name)
        {
            AnimationState state = this[name];
            state.playing = false;
            state.time = 0f;
        }

        public bool IsPlaying(string name) { return states.ContainsKey(name) && states[name].running; }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState state in states.Values) if (state.running) return true;
                return false;
            }
        }
    }

    public partial class ParticleSystem : Component
    {
        public float duration = 1f;
        public float startLifetime = 1f;
        public bool loop = true;
        bool playing;
        float startTime;

        public bool isPlaying { get { return playing; } }

        public void Play() { Play(true); }
        public void Play(bool withChildren) { Each(withChildren, p => { p.playing = true; p.startTime = Time.time; }); }
        public void Stop() { Stop(true); }
        /// <summary>
        /// Stop ends the system at once for IsAlive in this stub, unlike Unity, whose default Stop
        /// only ends emission, so IsAlive stays true until the particles already emitted die.
        /// </summary>
        public void Stop(bool withChildren) { Each(withChildren, p => p.playing = false); }
        /// <summary>
        /// Clear does nothing in this stub, unlike Unity, which removes the particles already
        /// emitted.
        /// </summary>
        public void Clear() { }
        public void Clear(bool withChildren) { }

        // Alive while playing: looping, or within duration plus particle lifetime.
        public bool IsAlive() { return IsAlive(true); }
        public bool IsAlive(bool withChildren)
        {
            foreach (ParticleSystem p in withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this })
            {
                if (p.playing && (p.loop || Time.time - p.startTime < p.duration + p.startLifetime)) return true;
            }
            return false;
        }

        public void Simulate(float t, bool withChildren, bool restart)
        {
            Each(withChildren, p => { if (restart) p.startTime = Time.time; p.startTime -= t; p.playing = true; });
        }

        void Each(bool withChildren, System.Action<ParticleSystem> action)
        {
            if (!withChildren) { action(this); return; }
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) action(p);
        }
    }

    public partial class TrailRenderer : Renderer
    {
        public float time = 5f;
    }

    public partial class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];

        public void SetVertexCount(int count) { System.Array.Resize(ref positions, count); }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }
}
