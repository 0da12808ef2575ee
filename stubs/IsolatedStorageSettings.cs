// Stand-in for the phone's IsolatedStorageSettings: the pairs live in a file of the application's isolated
// store, are loaded at the first use and saved when the application closes.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace System.IO.IsolatedStorage
{
    public class IsolatedStorageSettings : Dictionary<string, object>
    {
        public static IsolatedStorageSettings ApplicationSettings { get; } = Load();

        public bool Contains(string key)
        {
            return ContainsKey(key);
        }

        // Each pair is a line of key, type and value, so a value comes back with the type it was saved with.
        public void Save()
        {
            WriteLines("settings", this.Select(pair => pair.Key + "\t" + pair.Value.GetType() + "\t" + pair.Value));
        }

        private static IsolatedStorageSettings Load()
        {
            var settings = new IsolatedStorageSettings();
            foreach (string[] pair in ReadLines("settings").Select(line => line.Split('\t')))
                settings[pair[0]] = Convert.ChangeType(pair[2], Type.GetType(pair[1]));
            return settings;
        }

        internal static string[] ReadLines(string file)
        {
            using IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();
            if (!store.FileExists(file))
                return new string[0];
            using var reader = new StreamReader(store.OpenFile(file, FileMode.Open));
            return reader.ReadToEnd().Split('\n', StringSplitOptions.RemoveEmptyEntries);
        }

        internal static void WriteLines(string file, IEnumerable<string> lines)
        {
            using IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();
            using var writer = new StreamWriter(store.OpenFile(file, FileMode.Create));
            writer.Write(string.Join("\n", lines));
        }
    }
}
