/*
 * Reads per-level settings through the inherited key lookup, either by building a key from a fixed
 * prefix, the current level number and a suffix, or by passing a full key through.
 */
using System.Xml.Serialization;
using ObdaRex.Serialization;

namespace ObdaRex.Configuration
{
    public class LevelConfiguration : GenericLoader
    {
        private const string DEF_PRE_KEY = "LEVEL";

        public int LevelNum
        {
            get;set;
        }

        public LevelConfiguration()
        {
            LevelNum = 1;
        }

        public string GetConfValue(string _key)
        {
            // With LevelNum 3 and key "SPEED" this looks up "LEVEL3_SPEED".
            return GetValueForKey(DEF_PRE_KEY + LevelNum + "_" + _key);
        }

        public string GetConfValueWithFullKey(string _fullKey)
        {
            return GetValueForKey(_fullKey);
        }
    }
}
