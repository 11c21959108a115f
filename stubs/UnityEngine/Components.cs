// Stand-in for the game engine's built-in components and assets: GUI textures and texts, audio,
// cameras, bodies, plane colliders and their raycasts, render settings. Nothing is drawn or heard;
// each keeps the state that the scripts set and read.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture2D : Object { public Texture2D(string name) { this.name = name; } }
    public class Font : Object { }
    public class GUISkin : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
        public Material(string name) { this.name = name; }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        /// <summary>
        /// Reading material gives back the shared material itself, so setting its color recolours
        /// every renderer that shares it; Unity instead gives this renderer its own copy on the
        /// first read.
        /// </summary>
        public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
    }

    public class GUITexture : Behaviour
    {
        public Rect pixelInset;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);

        /// <summary>The rect on the screen, in pixels from the lower left.</summary>
        public Rect screenRect
        {
            get
            {
                return new Rect(transform.position.x * Screen.width + pixelInset.x, transform.position.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
            }
        }

        public bool HitTest(Vector3 point) { return screenRect.Contains(point); }
    }

    public class GUIText : Behaviour
    {
        public string text;
        public Vector2 pixelOffset;
        public Font font;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;
        public float volume = 1;
        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }
        public void Stop() { isPlaying = false; }
    }

    public class Camera : Behaviour
    {
        public float depth;

        /// <summary>
        /// Found here by the object name Main Camera, where Unity returns the first enabled camera
        /// tagged MainCamera, whatever its name.
        /// </summary>
        public static Camera main
        {
            get
            {
                GameObject go = GameObject.Find("Main Camera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        float focal { get { return Screen.height / 2f / (float)System.Math.Tan(System.Math.PI / 6); } }

        public Ray ScreenPointToRay(Vector3 p)
        {
            return new Ray(transform.position, new Vector3((p.x - Screen.width / 2f) / focal, (p.y - Screen.height / 2f) / focal, 1));
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 d = p - transform.position;
            return new Vector3(Screen.width / 2f + focal * d.x / d.z, Screen.height / 2f + focal * d.y / d.z, d.z);
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1;
        public bool sleeping;

        /// <summary>
        /// The velocity changes at once, as one fixed step of the force; Unity applies a force at
        /// the next physics step.
        /// </summary>
        public void AddForce(Vector3 force) { velocity = velocity + force / mass * Time.fixedDeltaTime; sleeping = false; }
        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
        public void AddTorque(float x, float y, float z) { angularVelocity = angularVelocity + new Vector3(x, y, z) / mass * Time.fixedDeltaTime; sleeping = false; }
        public void Sleep() { velocity = Vector3.zero; angularVelocity = Vector3.zero; sleeping = true; }
        public void WakeUp() { sleeping = false; }
    }

    /// <summary>An endless plane through its object's position.</summary>
    public class Collider : Component
    {
        public Vector3 normal = Vector3.up;
    }

    public class Collision
    {
        public GameObject gameObject;
        public Vector3 relativeVelocity;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
        {
            hit = default(RaycastHit);
            float best = distance;
            bool found = false;
            foreach (GameObject g in Engine.objects.ToArray())
            {
                if (g.destroyed || !g.active || (layerMask & (1 << g.layer)) == 0) continue;
                var c = g.GetComponent<Collider>();
                if (c == null) continue;
                float facing = Vector3.Dot(ray.direction, c.normal);
                if (facing == 0) continue;
                float t = Vector3.Dot(g.transform.position - ray.origin, c.normal) / facing;
                if (t < 0 || t > best) continue;
                best = t;
                found = true;
                hit.point = ray.origin + ray.direction * t;
                hit.normal = c.normal;
                hit.transform = g.transform;
            }
            return found;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask)
        {
            return Raycast(new Ray(origin, direction), out hit, distance, layerMask);
        }
    }

    public static class RenderSettings
    {
        public static bool fog;
        public static float fogDensity;
        public static Color fogColor;
    }
}
