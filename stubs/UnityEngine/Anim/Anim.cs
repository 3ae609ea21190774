// Stand-in for UnityEngine animation and particles: Animator and ParticleSystem record what they are told; a
// trigger is reported.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // Parameter values as last set, and every trigger fired in order.
        public Dictionary<string, object> parameters = new Dictionary<string, object>();
        public List<string> triggers = new List<string>();

        // a trigger starts an animation that the screen would show: it is reported
        public void SetTrigger(string name)
        {
            triggers.Add(name);
            Engine.Report("animation: " + gameObject.name + " " + name);
        }

        public void SetBool(string name, bool value) { parameters[name] = value; }

        public void SetInteger(string name, int value) { parameters[name] = value; }
    }

    public class ParticleSystem : Component
    {
        public struct MinMaxGradient
        {
            public Color color;

            public MinMaxGradient(Color color) { this.color = color; }
        }

        // A view onto its system, as in Unity: setting through a copy changes the system.
        public struct MainModule
        {
            ParticleSystem ps;

            public MainModule(ParticleSystem ps) { this.ps = ps; }

            public MinMaxGradient startColor
            {
                get { return ps.startColor; }
                set { ps.startColor = value; }
            }
        }

        public MinMaxGradient startColor = new MinMaxGradient(Color.white);

        public MainModule main { get { return new MainModule(this); } }

        // Set by Play; there are no particles to run out, so it stays set.
        public bool isPlaying;

        public void Play() { isPlaying = true; }
    }
}
