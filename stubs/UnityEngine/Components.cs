// Stand-in for the Unity engine (not Unity): colliders, the flat-floor CharacterController, rigid
// bodies, Animator, AudioSource, SpriteRenderer, Camera and Input. No physics solver, art or sound.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Behaviour { }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public Vector3 center;
    }

    // One flat floor at y = 0 stops downward motion
    public class CharacterController : Collider
    {
        public bool isGrounded { get; private set; }

        public void Move(Vector3 motion)
        {
            if (!enabled) return;
            Vector3 next = transform.position + motion;
            isGrounded = motion.y <= 0 && next.y <= 0;
            if (isGrounded) next.y = 0;
            transform.position = next;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 torque;

        /// <summary>
        /// Velocity grows by force times deltaTime with no mass, unlike Unity, whose default force
        /// mode also divides by the body's mass.
        /// </summary>
        public void AddForce(Vector3 force) => velocity += force * Time.deltaTime;
        public void AddTorque(Vector3 force) => torque += force;
        public void MovePosition(Vector3 position) => transform.position = position;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        public void AddForce(Vector2 force) => velocity += force * Time.deltaTime;
    }

    public class Collision
    {
        public GameObject gameObject { get; }

        public Collision(GameObject other) { gameObject = other; }
    }

    // Play and CrossFade set the current state's name
    public class Animator : Behaviour
    {
        public string currentState = "";
        public readonly HashSet<string> triggers = new HashSet<string>();
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void Play(string stateName) => currentState = stateName;
        /// <summary>
        /// The fade time is ignored and the state switches at once, unlike Unity, which blends over
        /// transitionDuration.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration) => currentState = stateName;
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
        public void SetTrigger(string name) => triggers.Add(name);
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public float pitch = 1f;

        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class SpriteRenderer : Behaviour
    {
        public Color color = Color.white;
        public bool flipX;
    }

    public class Camera : Behaviour { }

    public enum KeyCode
    {
        None, Space, E, D, A, B, C, LeftShift, Escape, LeftArrow, RightArrow, Mouse0, Mouse1
    }

    // The host sets keys down and up; a Down or Up holds only in the frame in which the key changed
    public static class Input
    {
        internal static readonly List<(KeyCode key, bool down)> pending = new List<(KeyCode, bool)>();
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();

        internal static void Reset()
        {
            pending.Clear();
            held.Clear();
        }

        internal static void BeginFrame()
        {
            down.Clear();
            up.Clear();
            foreach (var (key, press) in pending)
            {
                if (press && held.Add(key)) down.Add(key);
                else if (!press && held.Remove(key)) up.Add(key);
            }
            pending.Clear();
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

        /// <summary>
        /// Returns exactly -1, 0 or 1 from the keys held, unlike Unity's default Horizontal axis,
        /// which eases toward these values over several frames.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            if (axisName != "Horizontal") return 0f;
            float right = GetKey(KeyCode.D) || GetKey(KeyCode.RightArrow) ? 1f : 0f;
            float left = GetKey(KeyCode.A) || GetKey(KeyCode.LeftArrow) ? 1f : 0f;
            return right - left;
        }
    }
}
