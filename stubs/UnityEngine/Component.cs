// Stand-in for Unity's Component, Behaviour and MonoBehaviour (UnityEngine), for running the game without the engine.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, started, enabledNow;

        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        public override string name { get => go?.name; set { if (go != null) go.name = value; } }

        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>(bool includeInactive = false) => go.GetComponentInParent<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;

        public bool enabled
        {
            get => enabledField;
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                if (go == null || go.isAsset || !awoken || destroyed) return;
                if (value && go.activeInHierarchy) Engine.Enable(this);
                else if (!value) Engine.Disable(this);
            }
        }

        public bool isActiveAndEnabled => enabledNow && !destroyed;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            if (go == null || go.isAsset || !go.activeInHierarchy || destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = this, routine = routine };
            co.stack.Push(routine);
            Engine.coroutines.Add(co);
            Engine.Step(co);
            return co;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) Engine.StopCoroutines(this, co => co == routine);
        }

        public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutines(this, co => co.routine == routine);

        public void StopAllCoroutines() => Engine.StopCoroutines(this, null);
    }
}
