// Stand-in for the Unity engine, written for this project: its built-in components. Physics,
// sound, animation and rendering are not rebuilt; each component holds what the scripts set.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class Material : Object
    {
    }

    public class AudioSource : Component
    {
        private float _volume = 1f;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float pitch { get; set; } = 1f;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Kept within 0..1.
        /// </summary>
        public float volume
        {
            get { return _volume; }
            set { _volume = Mathf.Max(0f, Mathf.Min(1f, value)); }
        }

        /// <summary>
        /// In this stub Play only sets the flag, so isPlaying stays true until Stop. In Unity it
        /// turns false when a non-looping clip ends.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Animator : Component
    {
        public Dictionary<string, int> integers { get; private set; } = new Dictionary<string, int>();

        public void SetInteger(string name, int value)
        {
            integers[name] = value;
        }

        internal override Component Copy(GameObject owner)
        {
            Animator copy = (Animator)base.Copy(owner);
            copy.integers = integers.ToDictionary(p => p.Key, p => p.Value);
            return copy;
        }
    }

    public enum ForceMode
    {
        Force,
        Impulse
    }

    /// <summary>
    /// Holds the last force and torque added; nothing moves it.
    /// </summary>
    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; }
        public bool detectCollisions { get; set; } = true;
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public Vector3 force { get; private set; }
        public Vector3 torque { get; private set; }

        public void AddForce(Vector3 force)
        {
            this.force = force;
        }

        /// <summary>
        /// The mode is ignored here. In Unity an Impulse changes the velocity at once, while a
        /// Force acts over the physics step.
        /// </summary>
        public void AddForce(float x, float y, float z, ForceMode mode)
        {
            force = new Vector3(x, y, z);
        }

        public void AddTorque(Vector3 torque)
        {
            this.torque = torque;
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
    }

    /// <summary>
    /// What OnCollisionEnter is told: the object that hit.
    /// </summary>
    public class Collision
    {
        public GameObject gameObject { get; set; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public float startSize { get; set; } = 1f;

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class SkinnedMeshRenderer : Component
    {
        public Material material { get; set; }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text { get; set; }
        public Color color { get; set; } = new Color(0.196f, 0.196f, 0.196f, 1f);
    }

    public class Image : Component
    {
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
    }

    public class RawImage : Component
    {
        public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);
    }
}
