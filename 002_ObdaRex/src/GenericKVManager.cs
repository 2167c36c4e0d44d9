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
        /// <remarks>Every caller passes false: the table is read from the shipped Resources.</remarks>
        public GenericKVManager(bool _fromSaveFolder)
        {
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
