// Stand-in for Unity's Animator and ParticleSystem (UnityEngine): they keep the parameters and the playing
// flag set on them and animate or emit nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly HashSet<string> triggers = new HashSet<string>();

        public void Play(string stateName, int layer, float normalizedTime)
        {
        }

        public void SetBool(string name, bool value) { bools[name] = value; }

        public void SetTrigger(string name) { triggers.Add(name); }
    }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }

        public void Stop() { isPlaying = false; }

        public void Clear()
        {
        }

        public void Emit(int count)
        {
        }

        public void Simulate(float t, bool withChildren, bool restart)
        {
        }
    }
}
