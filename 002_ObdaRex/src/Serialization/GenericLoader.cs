using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace ObdaRex.Serialization
{
    /// <summary>
    /// Key-value table read from a text asset: one "key=value" pair a line. A key that is not in
    /// the table answers NO_VALUE.
    /// </summary>
    public class GenericLoader
    {
        public const string NO_VALUE = "NO-VALUE";

        protected Dictionary<string, string> values = new Dictionary<string, string>();

        /// <summary>
        /// Loads the Resources text asset at _path (the extension, if any, is not part of an asset path).
        /// </summary>
        public void Load(string _path)
        {
            string assetPath = Path.ChangeExtension(_path, null);
            Load(assetPath, Resources.Load(assetPath) as TextAsset);
        }

        public void Load(string _name, TextAsset _asset)
        {
            values.Clear();
            if (_asset == null)
            {
                Debug.LogError("Key-value file not found: " + _name);
                return;
            }
            foreach (string line in _asset.text.Split('\n'))
            {
                int separator = line.IndexOf('=');
                if (separator > 0)
                    values[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).TrimEnd('\r');
            }
        }

        public string GetValueForKey(string _key)
        {
            string value;
            return values.TryGetValue(_key, out value) ? value : NO_VALUE;
        }
    }
}
