/*
 * Stores all score values as strings in one dictionary, behind a lazily created singleton. Typed
 * add, update and increase overloads convert values to text on the way in, and typed getters parse
 * them on the way out. The getters return 0 or false when a key is missing or its text does not
 * parse. An increase reads the current value through the matching getter, adds to it and writes it
 * back, so a missing key starts from 0, or from an empty string for the string overload.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace DimensionDrive.Core.Score {
        public class ScoreManager
    {
        class Nested
        {
            internal static readonly ScoreManager instance = new ScoreManager();
        }

        public static ScoreManager Instance
        {
            get
            {
                return Nested.instance;
            }
        }

        /// <summary>
        /// Values keep the text produced by ToString, and the getters parse that text back.
        /// </summary>
        Dictionary<string, string> score;
        const int LEVELS_NUM = 8;
        string defaultValue = "no_value";

        ScoreManager()
        {
            score = new Dictionary<string, string>();
        }

        public void SaveHighScores()
        {
     
        }

        /// <summary>
        /// Inserts a new key or overwrites an existing one; a null value is stored as defaultValue.
        /// </summary>
        public void addValue(string _key, string _value)
        {
            if (!score.ContainsKey(_key))
                score.Add(_key, (_value != null) ? _value : defaultValue);
            else
                score[_key] = (_value != null) ? _value : defaultValue;
        }

        public void addValue(string _key, float _value)
        {
            string valueStr = _value.ToString();

            addValue(_key, valueStr);
        }

        public void addValue(string _key, int _value)
        {
            string valueStr = _value.ToString();
            addValue(_key, valueStr);
        }

        public void addValue(string _key, bool _value)
        {
            string valueStr = _value.ToString();
            addValue(_key, valueStr);
        }
        /// <summary>
        /// Same insert-or-overwrite as addValue, but a null value is stored as given.
        /// </summary>
        public void updateValue(string _key, string _value)
        {
            if (score.ContainsKey(_key))
                score[_key] = _value;
            else
                score.Add(_key, _value);
        }

        public void updateValue(string _key, float _value)
        {
            updateValue(_key, _value.ToString());
        }

        public void updateValue(string _key, int _value)
        {
            string valueStr = _value.ToString();
            updateValue(_key, valueStr);
        }

        public void updateValue(string _key, bool _value)
        {
            string valueStr = _value.ToString();
            updateValue(_key, valueStr);
        }


        /// <summary>
        /// The string overload appends text instead of adding numbers.
        /// </summary>
        public void increaseValue(string _key, string _value)
        {
            string tmpStr = stringForKey(_key) + _value;
            updateValue(_key, tmpStr);
        }

        public void increaseValue(string _key, float _value)
        {
            float tmp = floatForKey(_key) + _value;
            updateValue(_key, tmp);
        }

        public void increaseValue(string _key, int _value)
        {
            int tmp = intForKey(_key) + _value;
            updateValue(_key, tmp);
        }

        /// <summary>
        /// A missing key reads as an empty string, which the parsing getters turn into 0 or false.
        /// </summary>
        public string stringForKey(string _key)
        {
            string result = string.Empty;

            if (score.ContainsKey(_key))
                result = score[_key];
            else
                result = string.Empty;

            return result;
        }

        public float floatForKey(string _key)
        {
            float result = 0.0f;

            try
            {
                result = float.Parse(stringForKey(_key));
            }
            catch (Exception)
            {
                result = 0.0f;
            }

            return result;
        }

        /// <summary>
        /// A stored float such as 2.5 fails int.Parse here and reads as 0; the failure is logged
        /// together with the raw text.
        /// </summary>
        public int intForKey(string _key)
        {
            int result = 0;

            try
            {
                result = int.Parse(stringForKey(_key));
            }
            catch (Exception)
            {
                Debug.Log("e: -------" + stringForKey(_key));
                result = 0;
            }

            return result;
        }

        public bool boolForKey(string _key)
        {
            bool result = false;

            try
            {
                result = bool.Parse(stringForKey(_key));
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }
    }
}
