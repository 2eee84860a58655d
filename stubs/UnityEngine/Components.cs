// Stand-in for the Unity engine's rendering, audio, animation, navigation and particle components: they hold their data, nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    // Every camera is taken as orthographic.
    public class Camera : Behaviour {
        public static Camera main => Engine.All<Camera>().FirstOrDefault(camera => camera.enabled && camera.gameObject.tag == "MainCamera");
        public static Camera current { get; internal set; }
        public float orthographicSize = 5;
        float? fixedAspect;
        public float aspect { get => fixedAspect ?? (float)Screen.width / Screen.height; set => fixedAspect = value; }

        // z is the distance in front of the camera.
        public Vector3 ViewportToWorldPoint(Vector3 position) =>
            transform.position + transform.rotation * new Vector3((position.x - 0.5f) * 2 * orthographicSize * aspect, (position.y - 0.5f) * 2 * orthographicSize, position.z);
    }

    public class Light : Behaviour {
        public Texture cookie;
    }

    public class Canvas : Behaviour { }

    public class Texture : Object {
        public int width, height;
    }

    public class Texture2D : Texture {
        readonly Color[] pixels;

        public Texture2D(int width, int height) {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public Color GetPixel(int x, int y) => pixels[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)];
        public void SetPixel(int x, int y, Color color) => pixels[y * width + x] = color;
    }

    public class Sprite : Object { }

    public class Material : Object {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public int renderQueue = 2000;
        public void SetTexture(string name, Texture value) => textures[name] = value;
        public Texture GetTexture(string name) => textures.TryGetValue(name, out Texture texture) ? texture : null;
    }

    // material is the first shared material, without the engine's per-renderer copy.
    public class Renderer : Component {
        public bool enabled = true;
        public Material[] sharedMaterials = new Material[0];
        public Material sharedMaterial {
            get => sharedMaterials.FirstOrDefault();
            set => sharedMaterials = sharedMaterials.Skip(1).Prepend(value).ToArray();
        }
        public Material material { get => sharedMaterial; set => sharedMaterial = value; }
    }

    public class MeshRenderer : Renderer { }

    public class MeshFilter : Component {
        public Mesh mesh;
    }

    public class Mesh : Object {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Vector3[] normals = new Vector3[0];
        public Vector2[] uv = new Vector2[0];

        public void SetUVs(int channel, List<Vector2> uvs) => uv = uvs.ToArray();

        public void RecalculateNormals() {
            Vector3[] sums = new Vector3[vertices.Length];
            for (int i = 0; i + 2 < triangles.Length; i += 3) {
                int a = triangles[i], b = triangles[i + 1], c = triangles[i + 2];
                Vector3 face = Vector3.Cross(vertices[b] - vertices[a], vertices[c] - vertices[a]);
                sums[a] += face;
                sums[b] += face;
                sums[c] += face;
            }
            normals = sums.Select(sum => sum.normalized).ToArray();
        }
    }

    public class TextMesh : Component {
        public string text;
    }

    public class AudioClip : Object {
        public float length;
    }

    // Keeps what it was asked to play.
    public class AudioSource : Behaviour {
        public AudioClip clip;
        public float time;
        public readonly List<AudioClip> playedOneShots = new List<AudioClip>();
        public void PlayOneShot(AudioClip clip) => playedOneShots.Add(clip);
    }

    public class Animator : Behaviour {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
    }

    public class ParticleSystem : Component {
        internal List<ParticleCollisionEvent> collisions = new List<ParticleCollisionEvent>();
        public bool isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public struct ParticleCollisionEvent {
        public Component colliderComponent { get; internal set; }
    }

    public static class ParticlePhysicsExtensions {
        public static int GetCollisionEvents(this ParticleSystem ps, GameObject go, List<ParticleCollisionEvent> collisionEvents) {
            collisionEvents.Clear();
            collisionEvents.AddRange(ps.collisions.Where(collision => collision.colliderComponent.gameObject == go));
            return collisionEvents.Count;
        }
    }

    public class TooltipAttribute : Attribute {
        public TooltipAttribute(string tooltip) { }
    }

    public class TextAreaAttribute : Attribute { }

    public class AddComponentMenu : Attribute {
        public AddComponentMenu(string menuName) { }
    }

    public class RequireComponent : Attribute {
        public RequireComponent(Type requiredComponent) { }
    }

    public class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.AI {
    // Walks straight to its destination, without a navigation mesh.
    public class NavMeshAgent : Behaviour {
        public float speed = 3.5f;
        public bool isStopped;
        public Vector3 destination { get; private set; }
        bool hasPath;

        public bool SetDestination(Vector3 target) {
            destination = target;
            hasPath = true;
            return true;
        }

        internal void Move() {
            if (isStopped || !hasPath) return;
            Vector3 way = destination - transform.position;
            float step = speed * Time.deltaTime;
            transform.position = way.magnitude <= step ? destination : transform.position + way.normalized * step;
        }
    }
}

namespace UnityEngine.EventSystems {
    public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI {
    public class Image : EventSystems.UIBehaviour {
        public Sprite sprite;
    }

    public class RawImage : EventSystems.UIBehaviour {
        public Texture texture;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Button : EventSystems.UIBehaviour {
        public Image image;
    }
}
