// Stands in for UnityEngine.Resources: data assets read from <GAME_RESOURCES>/<name>.json with Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> Loaded = new Dictionary<string, Object>();

        static string Folder
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable("GAME_RESOURCES");
                if (!string.IsNullOrEmpty(folder))
                {
                    return folder;
                }
                foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                {
                    for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                    {
                        string candidate = Path.Combine(dir.FullName, "002_Com", "Resources");
                        if (Directory.Exists(candidate))
                        {
                            return candidate;
                        }
                    }
                }
                return "Resources";
            }
        }

        // Like Unity, one asset object per name: later loads hand back the same object.
        public static T Load<T>(string path) where T : Object
        {
            if (!Loaded.TryGetValue(path, out Object asset))
            {
                string file = Path.Combine(Folder, path + ".json");
                if (!File.Exists(file))
                {
                    return null;
                }
                asset = (Object)JsonConvert.DeserializeObject(File.ReadAllText(file), typeof(T), new PlaceholderConverter(typeof(T)));
                asset.name = Path.GetFileName(path);
                Loaded[path] = asset;
            }
            return asset as T;
        }

        /// <summary>
        /// Not Unity API: forgets the cached assets, so the next Load reads the file again and
        /// builds a new object.
        /// </summary>
        internal static void Reset()
        {
            Loaded.Clear();
        }

        // A Sprite, AudioClip or other engine object inside a data asset is written as its name
        // and becomes a blank placeholder object of that name.
        class PlaceholderConverter : JsonConverter
        {
            readonly Type _root;

            public PlaceholderConverter(Type root)
            {
                _root = root;
            }

            public override bool CanConvert(Type objectType)
            {
                return objectType != _root && typeof(Object).IsAssignableFrom(objectType);
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                if (reader.TokenType == JsonToken.Null)
                {
                    return null;
                }
                Object placeholder = (Object)Activator.CreateInstance(objectType);
                placeholder.name = (string)reader.Value;
                return placeholder;
            }

            public override bool CanWrite
            {
                get { return false; }
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                throw new NotSupportedException();
            }
        }
    }
}
