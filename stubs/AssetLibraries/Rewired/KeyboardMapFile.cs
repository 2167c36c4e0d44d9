// Stand-in for Rewired (input): reads and writes keyboard bindings in the stand-in's plain text form, one line per
// binding: "playerId actionName keyName" (a UnityEngine.KeyCode name, or None), '#' starts a comment. The default
// map (keyboard_map.txt, embedded in this assembly) and the saved user data both use it.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Rewired.Utils.Classes.Data
{
    public sealed class KeyboardMapFile
    {
        public struct Binding
        {
            public int playerId;
            public string actionName;
            public KeyCode key;
        }

        public readonly List<Binding> bindings = new List<Binding>();
        // Other lines of the form "playerId word value" (the user data keeps "hasKeyboard" this way).
        public readonly List<string[]> settings = new List<string[]>();

        public static KeyboardMapFile LoadDefault()
        {
            using (var stream = typeof(KeyboardMapFile).Assembly.GetManifestResourceStream("Rewired.keyboard_map.txt"))
            using (var reader = new StreamReader(stream))
                return Parse(reader.ReadToEnd());
        }

        public static KeyboardMapFile Parse(string text)
        {
            var file = new KeyboardMapFile();
            foreach (var raw in text.Split('\n'))
            {
                string line = raw.Trim();
                int hash = line.IndexOf('#');
                if (hash >= 0) line = line.Substring(0, hash).Trim();
                if (line.Length == 0) continue;
                var parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                int playerId;
                if (parts.Length != 3 || !int.TryParse(parts[0], out playerId))
                {
                    Debug.LogWarning("Rewired: bad keyboard map line: " + line);
                    continue;
                }
                if (parts[1] == "hasKeyboard") { file.settings.Add(parts); continue; }
                KeyCode key;
                if (!Enum.TryParse(parts[2], true, out key))
                {
                    Debug.LogWarning("Rewired: unknown key name: " + parts[2]);
                    continue;
                }
                file.bindings.Add(new Binding { playerId = playerId, actionName = parts[1], key = key });
            }
            return file;
        }

        public string Write()
        {
            var w = new StringWriter();
            w.WriteLine("# Rewired stand-in user data: playerId actionName keyName, and playerId hasKeyboard true|false");
            foreach (var s in settings) w.WriteLine(string.Join(" ", s));
            foreach (var b in bindings) w.WriteLine(b.playerId + " " + b.actionName + " " + b.key);
            return w.ToString();
        }
    }
}
