// Stand-in for Unity's UnityEngine.GameObject: holds a Transform and components, can be switched on and off.

using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        private readonly List<Component> m_components = new List<Component>();
        private Transform m_transform;
        private bool m_activeSelf = true;
        private bool m_isPlaceholder;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            m_transform = new Transform();
            m_transform.Attach(this);
            m_components.Add(m_transform);
        }

        public Transform transform
        {
            get { return m_transform; }
        }

        public bool activeSelf
        {
            get { return m_activeSelf; }
        }

        // Active itself and under active parents, and not destroyed.
        public bool activeInHierarchy
        {
            get
            {
                if (IsDestroyed || !m_activeSelf)
                {
                    return false;
                }
                Transform parent = m_transform.parent;
                return ReferenceEquals(parent, null) || parent.gameObject.activeInHierarchy;
            }
        }

        // Set by AssetManager on the objects it makes for missing prefabs: GetComponent<T> then adds T when missing.
        public bool IsPlaceholder
        {
            get { return m_isPlaceholder; }
            internal set { m_isPlaceholder = value; }
        }

        public void SetActive(bool value)
        {
            // Only stores the flag here; Unity also calls OnEnable or OnDisable on the object's
            // behaviours when this changes their state.
            m_activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            AddComponentInstance(component);
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component component in m_components)
            {
                if (component is T found && !component.IsDestroyed)
                {
                    return found;
                }
            }
            // Unity's GetComponent never adds a component; making one for a placeholder happens
            // only in this stub.
            if (m_isPlaceholder && CanCreate(typeof(T)))
            {
                Component created = (Component)Activator.CreateInstance(typeof(T));
                AddComponentInstance(created);
                return created as T;
            }
            return null;
        }

        internal override void OnDestroyRequested()
        {
            MarkDestroyed();
            foreach (Transform child in new List<Transform>(m_transform.Children))
            {
                Destroy(child.gameObject);
            }
            foreach (Component component in m_components)
            {
                if (component is MonoBehaviour behaviour)
                {
                    FrameLoop.SendOnDestroy(behaviour);
                }
                component.MarkDestroyed();
            }
            m_transform.Detach();
        }

        internal void RemoveComponent(Component component)
        {
            m_components.Remove(component);
        }

        private void AddComponentInstance(Component component)
        {
            component.Attach(this);
            if (component is Transform newTransform)
            {
                // A RectTransform asked for takes the place of the plain Transform.
                newTransform.TakeOver(m_transform);
                m_components.Remove(m_transform);
                m_transform.MarkDestroyed();
                m_transform = newTransform;
                m_components.Insert(0, newTransform);
                return;
            }
            m_components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                FrameLoop.Register(behaviour);
            }
        }

        private static bool CanCreate(Type type)
        {
            return typeof(Component).IsAssignableFrom(type) && !type.IsAbstract
                && type.GetConstructor(Type.EmptyTypes) != null;
        }
    }
}
