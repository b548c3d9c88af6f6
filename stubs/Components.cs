// Stands in for the Unity engine's components, assets and physics: plain state that the host can
// show, sounds and movies written to the console, and a plain rigid body and raycast.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object { }
    public class Mesh : Object { }
    public class AnimationClip : Object { }

    public class MovieTexture : Texture
    {
        public bool isPlaying;
        public void Play() { isPlaying = true; Console.WriteLine("movie: " + name); }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
    }

    public class Font : Object
    {
        public Material material = new Material();
    }

    public class Renderer : Component
    {
        public Material material = new Material();

        // Each renderer of a clone gets its own material, as renderer.material does in the engine.
        internal override Component Copy()
        {
            var copy = (Renderer)base.Copy();
            copy.material = new Material { name = material.name, color = material.color, mainTexture = material.mainTexture };
            return copy;
        }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class GUIText : Behaviour
    {
        public string text = "";
        public Font font = new Font();
    }

    public class GUITexture : Behaviour
    {
        public Rect pixelInset;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public void Play() { PlayOneShot(clip); }
        public void PlayOneShot(AudioClip clip) { Console.WriteLine("sound: " + clip.name); }
    }

    public class AnimationState
    {
        public float time;
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationState this[string name] { get { return states.GetValueOrDefault(name); } }
        public void AddClip(AnimationClip clip, string newName) { states[newName] = new AnimationState(); }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0, 0, 1, 1);
        public float depth;
        public Color backgroundColor;

        public static Camera main
        {
            get { return Engine.objects.Where(o => o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }

        // The screen is 800 x 600 pixels, 40 to a unit, centred on the camera and looking along +z.
        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(transform.position + new Vector3((position.x - 400) / 40, (position.y - 300) / 40, 0), Vector3.forward);
        }
    }

    public class SphereCollider : Component
    {
        public float radius = 0.5f;
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public float mass = 1;
        public Vector3 velocity;
    }

    public class ConstantForce : Behaviour
    {
        public Vector3 force, relativeForce;
    }

    public class FixedJoint : Component
    {
        public Rigidbody connectedBody;
        public float breakTorque = float.PositiveInfinity;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float nearest = float.PositiveInfinity;
            foreach (var sphere in Engine.objects.Select(o => o.GetComponent<SphereCollider>()).Where(s => s != null))
            {
                Vector3 offset = ray.origin - sphere.transform.position;
                float b = Vector3.Dot(offset, ray.direction);
                float disc = b * b - Vector3.Dot(offset, offset) + sphere.radius * sphere.radius;
                if (disc < 0) continue;
                float t = -b - (float)Math.Sqrt(disc);
                if (t < 0) t = -b + (float)Math.Sqrt(disc);
                if (t < 0 || t >= nearest) continue;
                nearest = t;
                hitInfo.point = ray.origin + ray.direction * t;
                hitInfo.transform = sphere.transform;
            }
            return hitInfo.transform != null;
        }

        // A body that is not kinematic falls and is pushed by the constant forces of its object and of
        // the parts welded to it, each welded part adding a unit of mass; the parts move with it as its
        // children. Nothing collides or turns.
        internal static void Step()
        {
            foreach (var body in Engine.objects.Select(o => o.GetComponent<Rigidbody>()).Where(b => b != null && !b.isKinematic))
            {
                var parts = Engine.objects.Where(o => o.GetComponent<FixedJoint>()?.connectedBody == body).ToList();
                Vector3 force = Vector3.zero;
                foreach (var f in parts.Append(body.gameObject).Select(o => o.GetComponent<ConstantForce>()).Where(f => f != null))
                    force += f.force + f.relativeForce;
                body.velocity += (force / (body.mass + parts.Count) + gravity) * Time.deltaTime;
                body.transform.position += body.velocity * Time.deltaTime;
            }
        }
    }
}
