// Stands in for the app's backend: its state, kept as JSON files in a data folder seeded from the shipped Data/ set.
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace NIRSbrineLix.Backend
{
    public class Store
    {
        private readonly object _lock = new object();

        public Store(string folder, string seedFolder)
        {
            Folder = Path.GetFullPath(folder);
            foreach (var seed in Directory.GetFiles(seedFolder, "*", SearchOption.AllDirectories))
            {
                var target = Path.Combine(Folder, Path.GetRelativePath(seedFolder, seed));
                if (!File.Exists(target))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    File.Copy(seed, target);
                }
            }
        }

        public string Folder { get; }

        public JToken Load(string path, JToken empty = null)
        {
            lock (_lock)
            {
                var file = FilePath(path);
                if (!File.Exists(file))
                {
                    return empty ?? new JArray();
                }
                using var reader = new JsonTextReader(new StringReader(File.ReadAllText(file))) { DateParseHandling = DateParseHandling.None };
                return JToken.Load(reader);
            }
        }

        public T Update<T>(string path, JToken empty, Func<JToken, T> change)
        {
            lock (_lock)
            {
                var token = Load(path, empty);
                var result = change(token);
                var file = FilePath(path);
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, token.ToString(Formatting.Indented));
                return result;
            }
        }

        public JArray List(string path) => (JArray)Load(path, new JArray());

        public int NextId(string counter) => Update("state/counters.json", new JObject(), t =>
        {
            var id = ((int?)t[counter] ?? 0) + 1;
            t[counter] = id;
            return id;
        });

        public byte[] Bytes(string folder, string name)
        {
            var file = FilePath(Path.Combine(folder, name));
            return File.Exists(file) ? File.ReadAllBytes(file) : throw Http.NotFound(folder + "/" + name);
        }

        /// <summary>The folder of one signed-in account's state.</summary>
        public static string Account(string account) =>
            "state/accounts/" + new string(account.Select(c => char.IsLetterOrDigit(c) || c == '.' || c == '@' || c == '-' ? c : '_').ToArray());

        private string FilePath(string path)
        {
            var file = Path.GetFullPath(Path.Combine(Folder, path));
            return file.StartsWith(Folder + Path.DirectorySeparatorChar) ? file : throw Http.NotFound(path);
        }
    }
}
