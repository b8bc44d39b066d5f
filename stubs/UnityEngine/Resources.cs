// Stand-in for Unity's Resources: reads Assets/Resources/<path>.json (a table fills a
// ScriptableObject, a prefab builds a GameObject tree kept as an asset), text files of any
// extension as TextAsset, and gives blank placeholders for art.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class ResourceRequest : AsyncOperation
    {
        internal Object loaded;

        public Object asset
        {
            get { return loaded; }
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        /// <summary>The Resources folder; the host points it at Assets/Resources of the repository.</summary>
        public static string Root = Path.Combine("Assets", "Resources");

        internal static void ClearCache()
        {
            cache.Clear();
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null)
            {
                return null;
            }
            string key = systemTypeInstance.FullName + ":" + path;
            Object asset;
            if (!cache.TryGetValue(key, out asset) || asset == null)
            {
                asset = LoadUncached(path, systemTypeInstance);
                cache[key] = asset;
            }
            return asset;
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            return LoadAsync(path, typeof(T));
        }

        public static ResourceRequest LoadAsync(string path, Type type)
        {
            ResourceRequest request = new ResourceRequest { loaded = Load(path, type) };
            Engine.NextFrame(request.Complete);
            return request;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Nothing is unloaded here, unlike Unity; the operation only completes at the end of
            // the next frame.
            AsyncOperation operation = new AsyncOperation();
            Engine.NextFrame(operation.Complete);
            return operation;
        }

        static bool IsArt(Type type)
        {
            return typeof(Texture).IsAssignableFrom(type) || typeof(Sprite).IsAssignableFrom(type)
                || typeof(Material).IsAssignableFrom(type) || typeof(AudioClip).IsAssignableFrom(type);
        }

        static Object LoadUncached(string path, Type type)
        {
            string name = Path.GetFileName(path);
            // Art is never read from disk: any path, even one with no file behind it, gives a new
            // blank object of the requested type, named after the path's last part. Unity would
            // return the real asset, or null when nothing is there.
            if (IsArt(type))
            {
                Object placeholder = (Object)Activator.CreateInstance(type);
                placeholder.name = name;
                return placeholder;
            }
            string file = Path.Combine(Root, path + ".json");
            if (type == typeof(TextAsset))
            {
                string directory = Path.GetDirectoryName(Path.Combine(Root, path));
                string found = Directory.Exists(directory) ? Directory.GetFiles(directory, name + ".*").OrderBy(f => f).FirstOrDefault() : null;
                return found == null ? null : new TextAsset(File.ReadAllText(found)) { name = name };
            }
            if (!File.Exists(file))
            {
                return null;
            }
            using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
            {
                JsonElement root = document.RootElement;
                if (root.TryGetProperty("components", out _) || root.TryGetProperty("children", out _))
                {
                    GameObject prefab = Prefabs.Build(root);
                    if (type == typeof(Object) || type == typeof(GameObject))
                    {
                        return prefab;
                    }
                    return prefab.GetComponent(type);
                }
                if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
                {
                    ScriptableObject table = ScriptableObject.CreateInstance(type);
                    table.name = name;
                    Serialization.Fill(table, root, (json, fieldType) => Prefabs.Asset(json, fieldType));
                    return table;
                }
            }
            return null;
        }

        /// <summary>A type named in a prefab: a game class by its name, an engine one by its full name.</summary>
        internal static Type FindType(string name)
        {
            Type type;
            if (!types.TryGetValue(name, out type))
            {
                IEnumerable<Type> all = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(a =>
                {
                    try { return a.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
                });
                Type[] candidates = all.Where(t => typeof(Object).IsAssignableFrom(t)).ToArray();
                type = candidates.FirstOrDefault(t => t.FullName == name) ?? candidates.FirstOrDefault(t => t.Name == name);
                types[name] = type;
            }
            return type;
        }
    }
}
