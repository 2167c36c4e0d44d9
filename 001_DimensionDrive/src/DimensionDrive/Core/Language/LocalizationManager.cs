/*
 * Loads per-language key/value text from the "localization" asset bundle into a GenericKVManager
 * and answers text lookups from it. LoadLanguage records the requested language, then either
 * starts a coroutine that loads the bundle and calls OnLoadNewLang afterwards, or calls it at once
 * if the bundle is already loaded. OnLoadNewLang maps the current language to an asset name
 * through GetLangFile and hands that asset to dataManager. ReloadDictionary swaps in an empty
 * dataManager and resets the language to NONE so the same-language guard in LoadLanguage does not
 * skip the reload.
 */
using UnityEngine;
using System.Collections;
using System.Xml.Serialization;
using DimensionDrive.Core.AssetBundles;
using ObdaRex;
using UnityEngine.UI;

namespace DimensionDrive.Core.Language
{
    /// <summary>
    /// Need XML serializable
    /// </summary>
    [XmlRoot("ArrayList")]
    public class LocalizationManager : SingletonAsComponent<LocalizationManager>
    {
        /// <summary>
        /// Holds all languages
        /// </summary>
        public enum Languages : ushort
        {
            ENGLISH = 0,
            SPANISH = 1,
            JAPANESE = 2,
            /// <summary>
            /// NONE stands for "nothing loaded yet"; GetLangFile falls back to the English file for
            /// it.
            /// </summary>
            NONE = 3
        }

        //Data
        // Get a GKVM
        private GenericKVManager dataManager;

        private const string ENG_FILE = "lang_en";
        private const string ESP_FILE = "lang_es";
        private const string JAP_FILE = "lang_jp";
        //Language file
        private Languages currentLanguage;

        private LocalizationManager()
        {
            this.dataManager = new GenericKVManager(false);
            // Starting at NONE lets the first LoadLanguage call pass the same-language guard,
            // whatever language it asks for.
            this.currentLanguage = Languages.NONE;
        }

        //Static, only one Manager
        public static LocalizationManager Instance
        {
            get
            {
                return (LocalizationManager)LocalizationManager.SingletonInstance;
            }
            set
            {
                LocalizationManager.SingletonInstance = value;
            }
        }


        void Awake()
        {
            // Keeps this manager and its loaded dictionary alive across scene loads.
            DontDestroyOnLoad(gameObject);

        }


        public void LoadLanguage(Languages _langToLoad)
        {
            // Calling LoadLanguage(SPANISH) twice makes the second call return here without
            // reloading anything.
            if (this.currentLanguage == _langToLoad)
            { //Only load the language if it is not the current one
                return;
            }

            // Set before any loading starts because the async callback reads it later through
            // GetLangFile, so the file chosen is for whichever language was requested last.
            this.currentLanguage = _langToLoad;

            // The bundle name must match the one used in OnLoadNewLang.
            if (!AssetsBundleManager.Instance.IsAssetBundleLoaded("localization"))
                StartCoroutine(AssetsBundleManager.Instance.LoadABAsync("localization", OnLoadNewLang, false));
            else
                OnLoadNewLang();
        }

        private void OnLoadNewLang()
        {
            string fileName = GetLangFile();
            TextAsset foundText = AssetsBundleManager.Instance.LoadAssetFromAB<TextAsset>("localization", fileName);
            dataManager.Load(fileName, foundText);
        }

       

        private string GetLangFile()
        {
            string fileName;
            switch (currentLanguage)
            {
                case Languages.ENGLISH:
                    fileName = ENG_FILE;
                    break;
                case Languages.SPANISH:
                    fileName = ESP_FILE;
                    break;
                case Languages.JAPANESE:
                    fileName = JAP_FILE;
                    break;
                default:
                    // Reached for NONE, so a load with no language set still yields English.
                    fileName = ENG_FILE;
                    break;
            }
            return fileName;
        }


        public string GetTextForKey(string _key)
        {
           
            // What comes back for an unknown key, or before the async load has finished, depends
            // on GenericKVManager.
            return this.dataManager.GetValueForKey( _key);
        }

        public void ReloadDictionary()
        {
            ReloadDictionary(currentLanguage);
        }

        public void ReloadDictionary(Languages _language)
        {
            // The fresh manager and the NONE reset must both happen before LoadLanguage, or asking
            // for the current language would return early.
            dataManager = new GenericKVManager(false);//force reload
            currentLanguage = Languages.NONE;
            LoadLanguage(_language);
        }


        public void ReplaceTDDbyText(GameObject[] _textObjs)
        {
            for (int i = 0; i < _textObjs.Length; i++)
            {
                // The key is the object's name trimmed, so an object named " MM_PLAY " looks up
                // "MM_PLAY"; each object must carry a Text component.
                _textObjs[i].GetComponent<Text>().text = LocalizationManager.Instance.GetTextForKey(_textObjs[i].name.Trim());
            }
        }



    }

}
