// Stand-in for Unity's scene objects, which are not rebuilt: game objects with their components,
// transforms with a parent, and the vectors they use.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool Destroyed;

        public static implicit operator bool(Object obj)
        {
            return !ReferenceEquals(obj, null) && !obj.Destroyed;
        }

        /// <summary>
        /// Copies a game object with its components; the copy's fields that pointed at the original or
        /// at its components point at the copy's.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject;
            // Unlike Unity, only a GameObject can be copied here, and its child objects are not.
            // The copy keeps the original's name without "(Clone)", and the cloned Transform keeps
            // the original's parent instead of sitting at the scene root.
            GameObject copy = new GameObject(source.name);
            copy.Components.Clear();
            Dictionary<object, object> copies = new Dictionary<object, object> { { source, copy } };
            foreach (Component component in source.Components)
            {
                copies[component] = component.MemberwiseClone();
                copy.Components.Add((Component)copies[component]);
            }
            foreach (Component component in copy.Components)
            {
                for (Type type = component.GetType(); type != null; type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(component);
                        if (value != null && copies.ContainsKey(value))
                            field.SetValue(component, copies[value]);
                    }
                }
            }
            return copy as T;
        }

        public static void Destroy(Object obj)
        {
            GameObject destroyed = obj as GameObject;
            if (destroyed != null && !obj.Destroyed)
                destroyed.Components.OfType<MonoBehaviour>().Where(b => b.Awoken).ToList().ForEach(b => Engine.Call(b, "OnDestroy"));
            // Unity defers destruction to the end of the frame and destroys children too. Here the
            // object is unlisted at once, and its children stay listed.
            obj.Destroyed = true;
            Engine.Objects.Remove(obj as GameObject);
        }
    }

    public class GameObject : Object
    {
        public readonly List<Component> Components = new List<Component>();
        public bool activeSelf = true;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            if (!components.Any(t => typeof(Transform).IsAssignableFrom(t)))
                AddComponent(typeof(Transform));
            foreach (Type type in components)
            {
                AddComponent(type);
            }
            Engine.Objects.Add(this);
        }

        public Transform transform
        {
            get { return GetComponent<Transform>(); }
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public static GameObject Find(string name)
        {
            return Engine.Objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            Components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            return Components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>() where T : class
        {
            return GetComponent<T>() ?? Engine.Objects.Where(o => o.activeInHierarchy && o.IsBelow(this)).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
        }

        bool IsBelow(GameObject root)
        {
            for (Transform up = transform.parent; up != null; up = up.parent)
            {
                if (up.gameObject == root)
                    return true;
            }
            return false;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>() where T : class
        {
            return gameObject.GetComponentInChildren<T>();
        }
    }

    public class Transform : Component
    {
        public Transform parent;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            // Only the parent's own localScale applies to the offset, with no rotation and no
            // ancestors' scale, both of which Unity's world position includes.
            get { return parent == null ? localPosition : parent.position + Vector3.Scale(parent.localScale, localPosition); }
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            // worldPositionStays is ignored, so localPosition never changes. Unity keeps
            // localPosition only when that argument is false.
            this.parent = parent;
        }

        public void Translate(Vector3 translation)
        {
            localPosition = localPosition + translation;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }

    public class Camera : Component
    {
        public static Camera main
        {
            // No MainCamera tag is needed here, unlike Unity: the first active object with a
            // Camera is returned.
            get { return Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 up
        {
            get { return new Vector3(0, 1, 0); }
        }

        public static Vector3 Scale(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }
    }
}
