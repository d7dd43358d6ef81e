// Stand-in for Unity's GameObject: the scene's objects, their components, activation and Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static List<GameObject> scene = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        private bool active = true;

        public Transform transform { get; private set; }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public GameObject() : this("New Game Object") { }

        // A UI object asks for a RectTransform in place of the plain Transform.
        public GameObject(string name, params Type[] componentTypes)
        {
            this.name = name;
            transform = Array.IndexOf(componentTypes, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            scene.Add(this);
        }

        public static GameObject Find(string name)
        {
            // Unity also resolves a slash-separated path of names; here only a whole-name match is
            // found.
            return scene.Find(g => g.name == name && g.activeInHierarchy);
        }

        /// <summary>
        /// Unlike Unity, activation changes send no OnEnable or OnDisable to the components.
        /// </summary>
        public void SetActive(bool value) { active = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);

            if (component is MonoBehaviour behaviour)
            {
                // Unity delays Awake and OnEnable while the object is inactive; here both run at
                // once.
                Engine.SendMessage(behaviour, "Awake");
                Engine.SendMessage(behaviour, "OnEnable");
                Engine.pendingStart.Add(behaviour);
            }

            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }

            return default(T);
        }

        // Like Unity, only objects active in the hierarchy are searched.
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy)
            {
                return default(T);
            }

            T found = GetComponent<T>();

            for (int i = 0; found == null && i < transform.childCount; i++)
            {
                found = transform.GetChild(i).gameObject.GetComponentInChildren<T>();
            }

            return found;
        }

        internal override void DestroyNow()
        {
            foreach (Component component in components.ToArray())
            {
                Destroy(component);
            }

            while (transform.childCount > 0)
            {
                transform.GetChild(0).gameObject.DestroyNow();
            }

            transform.parent = null;
            scene.Remove(this);
            base.DestroyNow();
        }

        // A copy of the object with its children, added to the scene as "name(Clone)".
        internal GameObject Copy()
        {
            GameObject copy = CopyTree(null);
            copy.name = name + "(Clone)";
            return copy;
        }

        private GameObject CopyTree(Transform parent)
        {
            // Unity's Instantiate copies every component; here only the transform tree is copied,
            // so scripts and other components are left behind.
            GameObject copy = new GameObject(name);
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;

            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.CopyTree(copy.transform);
            }

            return copy;
        }

        // A Resources asset lives outside the scene: Find never returns it.
        internal void MakeAsset()
        {
            scene.Remove(this);

            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.MakeAsset();
            }
        }
    }
}
