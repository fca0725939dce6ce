// Stand-in for Unity's prefab assets and instantiation (UnityEngine), for running the game without the engine.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Prefabs
    {
        const int MaxFillDepth = 3;
        static Dictionary<string, List<Type>> componentTypes;
        static readonly Dictionary<Type, List<FieldInfo>> serialized = new Dictionary<Type, List<FieldInfo>>();

        // Builds a template from the text format: "path: Type, Type", "#tag X", "#inactive", "#position X Y Z"
        // (the local position of the object above), "#field Name"
        // (the object above is what the serialized fields of that name in its hierarchy refer to),
        // "#set Name Value" (a serialized number, bool, string or enum field of the object above; "null" leaves
        // a reference field unassigned).
        public static GameObject Parse(string assetName, string[] lines)
        {
            var byPath = new Dictionary<string, GameObject>();
            GameObject last = null;
            foreach (var raw in lines)
            {
                var line = raw.Trim();
                if (line.Length == 0) continue;
                if (line.StartsWith("#tag ")) { if (last != null) last.tag = line.Substring(5).Trim(); continue; }
                if (line == "#inactive") { if (last != null) last.activeSelfField = false; continue; }
                if (line.StartsWith("#position ") && last != null) { var p = Array.ConvertAll(line.Substring(10).Trim().Split(' '), v => float.Parse(v, System.Globalization.CultureInfo.InvariantCulture)); last.transform.localPosition = new Vector3(p[0], p[1], p[2]); continue; }
                if (line.StartsWith("#set ") && last != null)
                {
                    var parts = line.Substring(5).Trim().Split(new[] { ' ' }, 2);
                    (last.setValues ??= new List<KeyValuePair<string, string>>()).Add(new KeyValuePair<string, string>(parts[0], parts.Length > 1 ? parts[1] : ""));
                    continue;
                }
                if (line.StartsWith("#field ")) { if (last != null) (last.wiredFields ??= new List<string>()).Add(line.Substring(7).Trim()); continue; }
                int colon = line.IndexOf(':');
                if (colon < 0) { Debug.LogWarning("Prefab " + assetName + ": bad line '" + line + "'"); continue; }
                last = Node(assetName, line.Substring(0, colon).Trim(), byPath);
                foreach (var typeName in line.Substring(colon + 1).Split(','))
                {
                    var type = Resolve(typeName.Trim(), assetName);
                    if (type != null) last.AddComponent(type);
                }
            }
            return Node(assetName, "", byPath);
        }

        static GameObject Node(string assetName, string path, Dictionary<string, GameObject> byPath)
        {
            if (byPath.TryGetValue(path, out var go)) return go;
            int slash = path.LastIndexOf('/');
            go = new GameObject(path.Length == 0 ? assetName : path.Substring(slash + 1), true, true);
            if (path.Length > 0) go.transform.SetParent(Node(assetName, slash < 0 ? "" : path.Substring(0, slash), byPath).transform, false);
            byPath[path] = go;
            return go;
        }

        static Type Resolve(string name, string assetName)
        {
            if (name.Length == 0) return null;
            if (componentTypes == null)
            {
                componentTypes = new Dictionary<string, List<Type>>();
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try { types = asm.GetTypes(); }
                    catch (ReflectionTypeLoadException e) { types = e.Types; }
                    foreach (var t in types)
                    {
                        if (t == null || t.IsAbstract || t.ContainsGenericParameters || !typeof(Component).IsAssignableFrom(t)) continue;
                        foreach (var key in new[] { t.Name, t.FullName })
                        {
                            if (!componentTypes.TryGetValue(key, out var list)) componentTypes[key] = list = new List<Type>();
                            if (!list.Contains(t)) list.Add(t);
                        }
                    }
                }
            }
            if (!componentTypes.TryGetValue(name, out var found))
            {
                Debug.LogError("Prefab " + assetName + ": unknown component type '" + name + "'");
                return null;
            }
            if (found.Count > 1) Debug.LogWarning("Prefab " + assetName + ": '" + name + "' is ambiguous, taking " + found[0].FullName);
            return found[0];
        }

        public static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            var go = original as GameObject ?? (original as Component)?.gameObject;
            if (go == null) return original.CloneAsset();
            var map = new Dictionary<Object, Object>();
            var root = Copy(go, map, true);
            root.name = go.name + "(Clone)";
            // For a template, field values held by its components are not copied to the clone:
            // only the #set values and the filling apply, whereas Unity copies every serialized
            // field of the prefab.
            if (go.isAsset)
            {
                foreach (var c in root.GetComponentsInChildren<Component>(true))
                {
                    if (c.gameObject.setValues != null) SetValues(c);
                    Fill(c, root, 0);
                }
            }
            else
            {
                foreach (var pair in map)
                    if (pair.Key is Component src && !(src is Transform)) CopyFields(src, (Component)pair.Value, map);
            }
            if (parent != null) root.transform.SetParent(parent, worldPositionStays);
            if (position.HasValue) root.transform.position = position.Value;
            if (rotation.HasValue) root.transform.rotation = rotation.Value;
            if (go.activeSelf) root.SetActive(true);
            return map[original];
        }

        // A new hierarchy like src; the root stays inactive, so no lifecycle runs while it is built.
        static GameObject Copy(GameObject src, Dictionary<Object, Object> map, bool isRoot)
        {
            var go = new GameObject(src.name, false, false) { tag = src.tag, layer = src.layer, wiredFields = src.wiredFields, setValues = src.setValues };
            map[src] = go;
            var s = (RectTransform)src.transform;
            var d = (RectTransform)go.transform;
            map[s] = d;
            d.localPosition = s.localPosition;
            d.localRotation = s.localRotation;
            d.localScale = s.localScale;
            d.anchorMin = s.anchorMin;
            d.anchorMax = s.anchorMax;
            d.pivot = s.pivot;
            d.sizeDelta = s.sizeDelta;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = go.AddRaw(c.GetType());
                if (c is Behaviour b) ((Behaviour)copy).enabledField = b.enabledField;
                map[c] = copy;
            }
            foreach (var child in src.transform.children)
            {
                var cgo = Copy(child.gameObject, map, false);
                cgo.transform.SetParent(go.transform, false);
            }
            if (!isRoot) go.activeSelfField = src.activeSelfField;
            return go;
        }

        static List<FieldInfo> SerializedFields(Type type)
        {
            if (serialized.TryGetValue(type, out var list)) return list;
            list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component)
                && !typeof(Transform).IsAssignableFrom(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))) list.Add(f);
            serialized[type] = list;
            return list;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields(src.GetType()))
            {
                var v = f.GetValue(src);
                // Only a field that holds a single Object is remapped to its copy; an array or
                // list is shared with the source as it is, and its elements keep pointing into the
                // source hierarchy, whereas Unity copies the collection and remaps its elements.
                if (v is Object o && map.TryGetValue(o, out var mapped)) v = mapped;
                f.SetValue(dst, v);
            }
        }

        // Stands in for the editor wiring: fills the serialized fields still unassigned.
        static void Fill(Component c, GameObject root, int depth)
        {
            foreach (var f in SerializedFields(c.GetType()))
            {
                var t = f.FieldType;
                var element = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
                if (element != null && (element == typeof(GameObject) || typeof(Component).IsAssignableFrom(element)))
                {
                    var wired = new List<GameObject>();
                    FindWired(c.gameObject, f.Name, element, wired);
                    if (wired.Count == 0) FindWired(root, f.Name, element, wired);
                    if (wired.Count > 0 && (f.GetValue(c) as System.Collections.ICollection)?.Count is null or 0)
                    {
                        var items = wired.ConvertAll(w => element == typeof(GameObject) ? (object)w : w.GetComponent(element));
                        var collection = t.IsArray ? Array.CreateInstance(element, items.Count) : (System.Collections.IList)Activator.CreateInstance(t);
                        for (int i = 0; i < items.Count; i++)
                            if (t.IsArray) collection[i] = items[i]; else collection.Add(items[i]);
                        f.SetValue(c, collection);
                        continue;
                    }
                }
                if (f.GetValue(c) != null || c.gameObject.setValues?.Exists(x => x.Key == f.Name) == true) continue;
                object v = null;
                if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
                {
                    var named = FindNamed(c.gameObject, f.Name, t) ?? FindNamed(root, f.Name, t);
                    if (named != null) v = t == typeof(GameObject) ? (object)named : named.GetComponent(t);
                    else if (!t.IsAbstract && depth < MaxFillDepth)
                    {
                        // Unity leaves an unassigned reference field null; here a new active child
                        // named after the field is made and filled in turn, down to MaxFillDepth
                        // levels.
                        var child = new GameObject(f.Name, false, false) { autoFilled = true };
                        child.transform.SetParent(c.transform, false);
                        child.activeSelfField = true;
                        v = t == typeof(GameObject) ? (object)child : child.AddComponent(t);
                        foreach (var nc in child.components.ToArray()) Fill(nc, root, depth + 1);
                    }
                }
                else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(t);
                else if (typeof(Object).IsAssignableFrom(t) && t != typeof(Object) && !t.IsAbstract)
                {
                    try
                    {
                        var asset = (Object)Activator.CreateInstance(t, true);
                        asset.name = f.Name;
                        v = asset;
                    }
                    catch (MissingMethodException) { }
                }
                if (v != null) f.SetValue(c, v);
            }
        }

        static void SetValues(Component c)
        {
            foreach (var pair in c.gameObject.setValues)
            {
                var f = SerializedFields(c.GetType()).Find(x => x.Name == pair.Key);
                if (f == null) continue;
                var t = f.FieldType;
                f.SetValue(c, pair.Value == "null" && !t.IsValueType ? null : t.IsEnum ? Enum.Parse(t, pair.Value)
                    : Convert.ChangeType(pair.Value, t, System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        // Objects the filling made are not found by name: each filled field gets its own.
        static GameObject FindNamed(GameObject go, string name, Type type)
        {
            if (go.autoFilled) return null;
            if ((go.name == name || go.wiredFields != null && go.wiredFields.Contains(name)) && (type == typeof(GameObject) || go.GetComponent(type) != null)) return go;
            foreach (var t in go.transform.children)
            {
                var found = FindNamed(t.gameObject, name, type);
                if (found != null) return found;
            }
            return null;
        }

        static void FindWired(GameObject go, string name, Type type, List<GameObject> found)
        {
            if (go.wiredFields != null && go.wiredFields.Contains(name) && (type == typeof(GameObject) || go.GetComponent(type) != null)) found.Add(go);
            foreach (var t in go.transform.children) FindWired(t.gameObject, name, type, found);
        }
    }
}
