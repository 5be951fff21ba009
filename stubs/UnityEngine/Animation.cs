// Unity engine stand-in: Animator, AnimatorStateInfo, RuntimeAnimatorController, AnimationClip.
// No poses are computed: states, their time and transitions are kept as Unity keeps them (a state whose clip is unknown lasts 1 s).
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1 }

    public class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
        public bool isLooping { get { return wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong; } }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public struct AnimatorStateInfo
    {
        internal int m_FullPath, m_Name;
        internal float m_NormalizedTime;
        internal bool m_Loop;

        public bool IsName(string name) { int h = Animator.StringToHash(name); return h == m_FullPath || h == m_Name; }
        public int nameHash { get { return m_FullPath; } }
        public float normalizedTime { get { return m_NormalizedTime; } }
        public bool loop { get { return m_Loop; } }
    }

    internal interface IEngineTick { void Tick(float deltaTime); }

    public class Animator : Behaviour, IEngineTick
    {
        sealed class State { public int fullPath, shortName; public float time, length = 1f; public bool loop; }

        [SerializeField] RuntimeAnimatorController m_Controller;
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        State current, next;
        float transitionLeft;

        public RuntimeAnimatorController runtimeAnimatorController { get { return m_Controller; } set { m_Controller = value; } }
        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }

        public static int StringToHash(string name) { return (int)Crc32.Compute(Encoding.UTF8.GetBytes(name ?? "")); }

        State MakeState(string name)
        {
            string shortName = name.Substring(name.LastIndexOf('.') + 1);
            var s = new State { fullPath = StringToHash(name), shortName = StringToHash(shortName) };
            if (m_Controller != null)
                foreach (AnimationClip clip in m_Controller.animationClips)
                    if (clip != null && clip.name == shortName) { s.length = clip.length > 0f ? clip.length : 1f; s.loop = clip.isLooping; }
            return s;
        }

        void Enter(State s, float transitionDuration, float normalizedTime)
        {
            if (!float.IsInfinity(normalizedTime) && !float.IsNaN(normalizedTime)) s.time = normalizedTime * s.length;
            if (transitionDuration <= 0f || current == null) { current = s; next = null; transitionLeft = 0f; }
            else { next = s; transitionLeft = transitionDuration * current.length; }
        }

        /// <summary>
        /// The layer argument is ignored here and in the state queries below: one current state and
        /// one transition are kept for the whole Animator, where Unity keeps them per layer.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) { Enter(MakeState(stateName), 0f, normalizedTime); }
        public void Play(int stateNameHash, int layer) { Play(stateNameHash, layer, float.NegativeInfinity); }
        public void Play(int stateNameHash, int layer, float normalizedTime) { Enter(new State { fullPath = stateNameHash, shortName = stateNameHash }, 0f, normalizedTime); }
        public void CrossFade(string stateName, float transitionDuration) { CrossFade(stateName, transitionDuration, -1, float.NegativeInfinity); }
        public void CrossFade(string stateName, float transitionDuration, int layer) { CrossFade(stateName, transitionDuration, layer, float.NegativeInfinity); }
        public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime) { Enter(MakeState(stateName), transitionDuration, normalizedTime); }

        static AnimatorStateInfo Info(State s)
        {
            if (s == null) return new AnimatorStateInfo();
            return new AnimatorStateInfo { m_FullPath = s.fullPath, m_Name = s.shortName, m_Loop = s.loop, m_NormalizedTime = s.time / s.length };
        }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return Info(current); }
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return Info(next); }
        public bool IsInTransition(int layerIndex) { return next != null; }

        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
        /// <summary>
        /// Nothing in this class ever stores into floats, so GetFloat always gives 0 here; Unity
        /// returns the parameter's current value from the controller.
        /// </summary>
        public float GetFloat(int id) { return floats.TryGetValue(id, out float v) ? v : 0f; }

        // Advances the states by deltaTime (Unity's manual update; the engine calls it each frame).
        public void Update(float deltaTime)
        {
            float dt = deltaTime * speed;
            if (current != null) current.time += dt;
            if (next != null)
            {
                next.time += dt;
                transitionLeft -= dt;
                if (transitionLeft <= 0f) { current = next; next = null; }
            }
            if (current != null && current.loop && current.time > current.length) current.time %= current.length;
        }

        void IEngineTick.Tick(float deltaTime) { if (enabled && gameObject.activeInHierarchy) Update(deltaTime); }
    }
}
