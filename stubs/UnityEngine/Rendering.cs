// Stand-in for UnityEngine.LineRenderer, ParticleSystem, AnimationCurve and Keyframe: they keep their values; curves evaluate for real; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component { }

    public class LineRenderer : Renderer
    {
        [SerializeField] private List<Vector3> positions = new List<Vector3> { Vector3.zero, Vector3.zero };
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    /// <summary>Plays from the start, as with Unity's play on awake.</summary>
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; } = true;
        public bool isPaused { get; private set; }
        public void Play() { isPlaying = true; isPaused = false; }
        public void Pause() { isPlaying = false; isPaused = true; }
    }

    [Serializable]
    public struct Keyframe
    {
        /// <summary>
        /// Keyframe here has no inWeight, outWeight or weightedMode, unlike Unity's, so Evaluate
        /// always uses the plain unweighted Hermite form, whereas Unity changes the curve's shape
        /// when weighted tangents are set.
        /// </summary>
        public float time, value, inTangent, outTangent;
    }

    /// <summary>Hermite interpolation between the keys, clamped to the first and last key.</summary>
    [Serializable]
    public class AnimationCurve
    {
        [SerializeField] private Keyframe[] m_Keys;

        public AnimationCurve() : this(new Keyframe[0]) { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        public Keyframe[] keys
        {
            get { return (Keyframe[])m_Keys.Clone(); }
            set { m_Keys = (value ?? new Keyframe[0]).OrderBy(k => k.time).ToArray(); }
        }

        public float Evaluate(float time)
        {
            if (m_Keys.Length == 0) return 0f;
            if (time <= m_Keys[0].time) return m_Keys[0].value;
            Keyframe last = m_Keys[m_Keys.Length - 1];
            if (time >= last.time) return last.value;
            int i = 1;
            while (m_Keys[i].time < time) i++;
            Keyframe a = m_Keys[i - 1], b = m_Keys[i];
            float dt = b.time - a.time, t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
            return (2 * t3 - 3 * t2 + 1) * a.value + (t3 - 2 * t2 + t) * a.outTangent * dt + (-2 * t3 + 3 * t2) * b.value + (t3 - t2) * b.inTangent * dt;
        }
    }
}
