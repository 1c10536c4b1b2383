// Stand-in for the Unity engine: the components, assets and values that the game's scripts use.
using System;
using System.IO;

namespace UnityEngine
{
    public struct Vector2
    {
        public static Vector2 zero;
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static bool operator ==(Vector3 a, Vector3 b)
        {
            return (a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z) < 1e-10f;
        }

        public static bool operator !=(Vector3 a, Vector3 b)
        {
            return !(a == b);
        }
    }

    public struct Quaternion
    {
        public static Quaternion identity;
    }

    public class Rigidbody2D : Component
    {
        public float gravityScale = 1;
        public Vector2 velocity;
        public float angularVelocity;
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public int sortingOrder;
    }

    public class Collider2D : Behaviour
    {
    }

    public class PolygonCollider2D : Collider2D
    {
    }

    public class CapsuleCollider2D : Collider2D
    {
    }

    public class CircleCollider2D : Collider2D
    {
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// SetInteger ignores its arguments and stores nothing in this stub, unlike Unity, where it
        /// sets an Animator parameter.
        /// </summary>
        public void SetInteger(string name, int value)
        {
        }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        private float _end;

        public bool isPlaying
        {
            get { return Time.time < _end; }
        }

        public void Play()
        {
            _end = Time.time + clip.length;
            Console.WriteLine("plays " + clip.name);
        }

        public void Stop()
        {
            _end = 0;
            Console.WriteLine("stops " + clip.name);
        }
    }

    public static class Resources
    {
        /// <summary>
        /// This stub reads only a .wav file under a Resources folder beside the program and builds
        /// an AudioClip from it, so any other T gives null, unlike Unity, which loads assets of any
        /// type.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".wav");
            if (!File.Exists(file))
            {
                return null;
            }
            var wav = File.ReadAllBytes(file);
            return new AudioClip { name = Path.GetFileName(path), length = BitConverter.ToInt32(wav, 40) / (float)BitConverter.ToInt32(wav, 28) } as T;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.SocialPlatforms
{
    public class Local
    {
    }
}
