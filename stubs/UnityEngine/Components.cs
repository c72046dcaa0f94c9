// Stands in for the Unity engine's components, with only what the scripts of src/ and the example call:
// no rendering, placeholder physics and animation.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main => GameObject.all.FirstOrDefault(g => g.tag == "MainCamera" && g.activeInHierarchy)?.GetComponent<Camera>();
    }

    // Each state that Play starts is a placeholder clip of 1 s at speed 1; then the entry state is back.
    public class Animator : Behaviour
    {
        public float speed = 1;
        internal float left;
        string state;
        Dictionary<string, bool> bools = new();

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.GetValueOrDefault(name);

        public void Play(string stateName)
        {
            state = stateName;
            left = 1;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new(left > 0 ? state : "Entry");
    }

    public struct AnimatorStateInfo
    {
        string state;
        public AnimatorStateInfo(string state) => this.state = state;
        public bool IsName(string name) => name == state;
    }

    // A box of size around the transform's position.
    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        public Vector3 size = new(1, 1, 1);

        internal bool Overlaps(Collider o)
        {
            Vector3 d = transform.position - o.transform.position, s = (size + o.size) * 0.5f;
            return Math.Abs(d.x) < s.x && Math.Abs(d.y) < s.y && Math.Abs(d.z) < s.z;
        }
    }

    public class BoxCollider : Collider
    {
    }

    public class CharacterController : Collider
    {
        public void Move(Vector3 motion)
        {
            if (enabled)
                transform.position += motion;
        }
    }

    // Mass 1; a force acts for one physics step of 0.02 s.
    public class Rigidbody : Component
    {
        internal Vector3 velocity;
        /// <summary>
        /// No gravity acts here, unlike Unity, where a Rigidbody falls by default.
        /// </summary>
        public void AddRelativeForce(Vector3 force) => velocity += transform.rotation * force * 0.02f;
    }

    public class AudioSource : Behaviour
    {
        // Stand-in only: the host hears each sound that starts.
        public static Action<AudioSource> started;
        bool on;
        public bool isPlaying => on && enabled && gameObject.activeInHierarchy;

        public void Play()
        {
            if (!enabled || !gameObject.activeInHierarchy)
                return;
            on = true;
            started?.Invoke(this);
        }

        public void Stop() => on = false;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class CanvasGroup : Behaviour
    {
        float a = 1;

        public float alpha
        {
            get => a;
            set => a = Math.Clamp(value, 0f, 1f);
        }
    }
}
