// Stand-in for the Unity engine: ParticleSystem, its playing state and playback time (no particles are
// drawn). Play, Stop and Simulate act on child systems too, as Unity's withChildren default does.
using System;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        private bool playing;
        private float playbackTime;
        private int maxParticlesValue = 1000;
        private Vector3 shapeScale = new Vector3(1f, 1f, 1f);

        public bool isPlaying
        {
            get { return playing; }
        }

        /// <summary>Playback position in seconds; grows with scaled time while playing.</summary>
        public float time
        {
            get { return playbackTime; }
        }

        public uint randomSeed { get; set; }

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public ShapeModule shape
        {
            get { return new ShapeModule(this); }
        }

        /// <summary>Starts playing: from where it was paused, or from 0 after Stop.</summary>
        public void Play()
        {
            foreach (ParticleSystem ps in Systems(true))
            {
                ps.playing = true;
            }
        }

        /// <summary>Stops playing; the next Play starts from 0.</summary>
        public void Stop()
        {
            foreach (ParticleSystem ps in Systems(true))
            {
                ps.playing = false;
                ps.playbackTime = 0f;
            }
        }

        public void Simulate(float t)
        {
            Simulate(t, true, true);
        }

        /// <summary>Fast-forwards by t seconds (from 0 if restart) and leaves the system paused.</summary>
        public void Simulate(float t, bool withChildren, bool restart)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                if (restart)
                {
                    ps.playbackTime = 0f;
                }
                ps.playbackTime += t;
                ps.playing = false;
            }
        }

        // This system, and with children the systems below it, active or not.
        private ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }

        internal override void EngineTick(float deltaTime)
        {
            if (playing)
            {
                playbackTime += deltaTime;
            }
        }

        /// <summary>A view of the system's main settings: writes go to the system.</summary>
        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public int maxParticles
            {
                get { return system.maxParticlesValue; }
                set { system.maxParticlesValue = value; }
            }
        }

        /// <summary>A view of the system's emitter shape: writes go to the system.</summary>
        public struct ShapeModule
        {
            private readonly ParticleSystem system;

            internal ShapeModule(ParticleSystem system)
            {
                this.system = system;
            }

            [Obsolete("Please use scale instead")]
            public Vector3 box
            {
                get { return system.shapeScale; }
                set { system.shapeScale = value; }
            }
        }
    }
}
