// Stand-in for the Unity engine's objects: game objects, their components and transforms, and the scripts' base classes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class Object {
        public string name;
        internal bool destroyed;

        static bool Alive(Object o) => (object)o != null && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        // A destroyed object equals null, as in the engine.
        public static bool operator ==(Object a, Object b) => (object)a == null || (object)b == null ? !Alive(a) && !Alive(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj) => Engine.destroyQueue.Add(obj);

        public static T FindObjectOfType<T>() where T : Object => Engine.All<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.All<T>().ToArray();

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent = null) {
            GameObject copy = Copy(original, parent);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            if (copy.activeInHierarchy) Engine.Notify(copy, true);
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent) {
            // Components are copied field by field, so references to objects inside the copied
            // hierarchy still point at the originals, unlike the engine, which points them at the
            // clones.
            GameObject copy = (GameObject)original.MemberwiseClone();
            copy.components = new List<Component>();
            foreach (Component component in original.components) {
                Component clone = (Component)component.MemberwiseClone();
                if (clone is MonoBehaviour script) script.awoken = script.started = false;
                copy.Attach(clone);
            }
            copy.transform.children = new List<Transform>();
            copy.transform.Attach(parent);
            GameObject.scene.Add(copy);
            foreach (Transform child in original.transform.children) Copy(child.gameObject, copy.transform);
            return copy;
        }
    }

    public class GameObject : Object {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        public int layer;
        public string tag = "Untagged";
        public Transform transform => (Transform)components[0];
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        // A UI object names typeof(RectTransform) among its components.
        public GameObject(string name = "New Game Object", params Type[] components) {
            this.name = name;
            Attach(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            scene.Add(this);
            foreach (Type type in components.Where(type => type != typeof(RectTransform))) AddComponent(type);
        }

        internal void Attach(Component component) {
            component.gameObject = this;
            components.Add(component);
        }

        internal IEnumerable<GameObject> Hierarchy() => transform.children.SelectMany(child => child.gameObject.Hierarchy()).Prepend(this);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type) {
            Component component = (Component)Activator.CreateInstance(type);
            Attach(component);
            if (activeInHierarchy) Engine.Wake(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value) {
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy) Engine.Notify(this, value);
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() =>
            gameObject.Hierarchy().Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToArray();
    }

    public class Behaviour : Component {
        bool isEnabled = true;
        public bool enabled {
            get => isEnabled;
            set {
                if (isEnabled == value) return;
                isEnabled = value;
                if (!gameObject.activeInHierarchy) return;
                if (value) Engine.Wake(this); else Engine.Call(this, "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour {
        internal bool awoken, started;
    }

    public class ScriptableObject : Object { }

    public class Transform : Component {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        // Keeps the world position and rotation, as the engine does.
        public Transform parent {
            get => parentTransform;
            // World scale is not kept here, unlike the engine, which also changes localScale on
            // reparenting to keep the world scale.
            set {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                Attach(value);
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        internal void Attach(Transform newParent) {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }

        Vector3 lossyScale => parent ? Vector3.Scale(parent.lossyScale, localScale) : localScale;

        public Vector3 position {
            get => parent ? parent.TransformPoint(localPosition) : localPosition;
            set {
                if (!parent) { localPosition = value; return; }
                Vector3 local = Quaternion.Inverse(parent.rotation) * (value - parent.position), scale = parent.lossyScale;
                localPosition = new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
            }
        }

        public Quaternion rotation {
            get => parent ? parent.rotation * localRotation : localRotation;
            set => localRotation = parent ? Quaternion.Inverse(parent.rotation) * value : value;
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
        public Vector3 TransformPoint(Vector3 point) => position + rotation * Vector3.Scale(lossyScale, point);
    }

    // One anchor point in the parent's rect, and a rect of sizeDelta around the pivot.
    public class RectTransform : Transform {
        public Vector2 sizeDelta;
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);

        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);

        Vector3 anchor => parent is RectTransform p ? new Vector3(p.rect.x + anchorMin.x * p.rect.width, p.rect.y + anchorMin.y * p.rect.height, 0) : Vector3.zero;

        public Vector3 anchoredPosition3D {
            get => localPosition - anchor;
            set => localPosition = value + anchor;
        }

        public void GetWorldCorners(Vector3[] fourCornersArray) {
            Rect r = rect;
            fourCornersArray[0] = TransformPoint(new Vector3(r.x, r.y, 0));
            fourCornersArray[1] = TransformPoint(new Vector3(r.x, r.y + r.height, 0));
            fourCornersArray[2] = TransformPoint(new Vector3(r.x + r.width, r.y + r.height, 0));
            fourCornersArray[3] = TransformPoint(new Vector3(r.x + r.width, r.y, 0));
        }
    }
}
