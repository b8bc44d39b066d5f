// The engine stand-in's prefab reader and Instantiate (no Unity counterpart of their own): a
// prefab file is a GameObject tree kept as an asset; Instantiate clones a tree with its
// components and their serialized fields, pointing references inside the tree at the clones.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace UnityEngine.StandIn
{
    public static class Prefabs
    {
        /// <summary>Builds the tree of a prefab file as an asset: no messages, not in any scene.</summary>
        internal static GameObject Build(JsonElement root)
        {
            return Engine.LoadAsset(() =>
            {
                List<KeyValuePair<Component, JsonElement>> fills = new List<KeyValuePair<Component, JsonElement>>();
                GameObject prefab = Create(root, null, fills);
                foreach (KeyValuePair<Component, JsonElement> fill in fills)
                {
                    Component component = fill.Key;
                    Serialization.Fill(component, fill.Value, (json, type) => Reference(prefab, json, type));
                    JsonElement enabled;
                    if (component is Behaviour && fill.Value.TryGetProperty("enabled", out enabled))
                    {
                        ((Behaviour)component).enabled = enabled.GetBoolean();
                    }
                }
                return prefab;
            });
        }

        /// <summary>existing: an object inside an embedded prefab that json overrides, as a nested prefab's objects take overrides in Unity.</summary>
        static GameObject Create(JsonElement json, Transform parent, List<KeyValuePair<Component, JsonElement>> fills, GameObject existing = null)
        {
            JsonElement value;
            GameObject go;
            bool embedded = existing != null || json.TryGetProperty("prefab", out _);
            if (json.TryGetProperty("prefab", out value))
            {
                go = Clone(Resources.Load<GameObject>(value.GetString()), new Dictionary<Object, Object>());
            }
            else
            {
                go = existing ?? new GameObject("GameObject");
            }
            if (json.TryGetProperty("name", out value))
            {
                go.name = value.GetString();
            }
            if (json.TryGetProperty("active", out value))
            {
                go.active = value.GetBoolean();
            }
            if (json.TryGetProperty("tag", out value))
            {
                go.tag = value.GetString();
            }
            if (json.TryGetProperty("layer", out value))
            {
                go.layer = value.GetInt32();
            }
            if (parent != null && existing == null)
            {
                go.transform.SetParent(parent, false);
            }
            if (json.TryGetProperty("components", out value))
            {
                foreach (JsonElement componentJson in value.EnumerateArray())
                {
                    string typeName = componentJson.GetProperty("type").GetString();
                    Type type = Resources.FindType(typeName);
                    if (type == null)
                    {
                        Debug.LogWarning("The referenced script (" + typeName + ") on this Behaviour is missing!");
                        continue;
                    }
                    // On an embedded prefab, a component it already has takes the values as overrides.
                    Component component = typeof(Transform).IsAssignableFrom(type) ? go.transform
                        : embedded && go.GetComponent(type) != null ? go.GetComponent(type) : go.AddComponent(type);
                    fills.Add(new KeyValuePair<Component, JsonElement>(component, componentJson));
                }
            }
            if (json.TryGetProperty("children", out value))
            {
                foreach (JsonElement child in value.EnumerateArray())
                {
                    // Inside an embedded prefab, a child named like one of its objects overrides that object.
                    JsonElement name;
                    Transform same = embedded && !child.TryGetProperty("prefab", out _) && child.TryGetProperty("name", out name) ? go.transform.Find(name.GetString()) : null;
                    Create(child, go.transform, fills, same == null ? null : same.gameObject);
                }
            }
            return go;
        }

        /// <summary>{"ref": "child/path", "component": "Type"} inside the tree, or {"asset": "path"}.</summary>
        static object Reference(GameObject root, JsonElement json, Type type)
        {
            JsonElement value;
            if (json.TryGetProperty("asset", out value))
            {
                return Asset(json, type);
            }
            if (!json.TryGetProperty("ref", out value))
            {
                return null;
            }
            string path = value.GetString();
            Transform target = string.IsNullOrEmpty(path) ? root.transform : root.transform.Find(path);
            if (target == null)
            {
                Debug.LogWarning("Prefab " + root.name + ": no object at '" + path + "'");
                return null;
            }
            if (json.TryGetProperty("component", out value))
            {
                Type componentType = Resources.FindType(value.GetString());
                return componentType == null ? null : target.gameObject.GetComponent(componentType);
            }
            if (type == typeof(GameObject) || type == typeof(Object))
            {
                return target.gameObject;
            }
            return target.gameObject.GetComponent(type);
        }

        internal static object Asset(JsonElement json, Type type)
        {
            JsonElement value;
            return json.TryGetProperty("asset", out value) ? Resources.Load(value.GetString(), type) : null;
        }

        /// <summary>Object.Instantiate: a GameObject or component is cloned with its whole tree.</summary>
        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            if (original is ScriptableObject)
            {
                ScriptableObject copy = ScriptableObject.CreateInstance(original.GetType());
                Serialization.CopyFields(original, copy, o => o);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = null;
            Engine.Build(() =>
            {
                clone = Clone(source, map);
                clone.name = source.name + "(Clone)";
                if (parent != null)
                {
                    clone.transform.SetParent(parent, worldPositionStays);
                }
                if (position.HasValue)
                {
                    clone.transform.position = position.Value;
                    clone.transform.rotation = rotation.Value;
                }
            });
            return map[original];
        }

        /// <summary>A copy of the tree with its components' serialized fields; map pairs originals with copies.</summary>
        static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject clone = CloneTree(source, map);
            foreach (KeyValuePair<Object, Object> pair in map.ToArray())
            {
                Component from = pair.Key as Component;
                if (from != null)
                {
                    // Serialization.Fields takes only public fields. So a component's non-public
                    // field marked [SerializeField] keeps its constructor value in the clone, and
                    // the same holds for the ScriptableObject copy above. Unity's Instantiate
                    // copies such fields.
                    Serialization.CopyFields(from, pair.Value, o => o != null && map.ContainsKey(o) ? map[o] : o);
                    if (from is Behaviour)
                    {
                        ((Behaviour)pair.Value).enabled = ((Behaviour)from).enabled;
                    }
                }
            }
            return clone;
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name);
            go.active = source.active;
            go.tag = source.tag;
            go.layer = source.layer;
            map[source] = go;
            foreach (Component component in source.Live)
            {
                map[component] = component is Transform ? go.transform : go.AddComponent(component.GetType());
            }
            foreach (Transform child in source.transform.children)
            {
                CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            }
            return go;
        }
    }
}
