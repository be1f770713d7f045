// Part of the headless stand-in for the Unity engine: Animator, its parameters kept and the states played recorded (no clips run).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public float speed = 1f;

        /// <summary>The stand-in's record of the last Play call: the state, its layer and the normalised start time.</summary>
        public string playedState { get; private set; }
        public int playedLayer { get; private set; }
        public float playedNormalizedTime { get; private set; }

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
        public void SetInteger(string name, int value) { ints[name] = value; }
        public int GetInteger(string name) { return ints.TryGetValue(name, out int v) ? v : 0; }

        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
        public void Play(string stateName, int layer, float normalizedTime)
        {
            playedState = stateName;
            playedLayer = layer;
            playedNormalizedTime = normalizedTime;
        }
    }
}
