using System.Collections.Generic;
using System.IO;
using ObdaRex.Serialization;
using UnityEngine;

namespace ObdaRex
{
    /// <summary>
    /// A key-value table that can also be written back, to the save folder.
    /// </summary>
    public class GenericKVManager : GenericLoader
    {
        private readonly bool fromSaveFolder;

        /// <param name="_fromSaveFolder">Load(path) reads the file written by Save from the save
        /// folder instead of the shipped Resources.</param>
        public GenericKVManager(bool _fromSaveFolder)
        {
            fromSaveFolder = _fromSaveFolder;
        }

        public new void Load(string _path)
        {
            if (!fromSaveFolder)
            {
                base.Load(_path);
                return;
            }
            values.Clear();
            string file = Path.Combine(Application.persistentDataPath, _path);
            if (File.Exists(file))
                Parse(File.ReadAllText(file));
        }

        public void Save(string _fileName)
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in values)
                lines.Add(pair.Key + "=" + pair.Value);
            File.WriteAllLines(Path.Combine(Application.persistentDataPath, _fileName), lines);
        }
    }
}
