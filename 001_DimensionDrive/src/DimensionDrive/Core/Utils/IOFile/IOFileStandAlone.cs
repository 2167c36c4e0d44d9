/*
 * Stores each save as one file in a Save folder under Unity's persistentDataPath. A string is
 * wrapped in SaveData and written with BinaryFormatter. Loading reads it back through a binder
 * that accepts only the SaveData type, and a missing file loads as an empty string. Every method
 * rebuilds the same folder path, so file names are relative to that folder.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

namespace DimensionDrive.Core.Utils.IOFile {
    public class IOFileStandAlone : IFileController
    {
        private const string SAVE_GAME_FOLDER = "Save";
        
        // ==========================================================================================
        // PUBLIC METHODS
        // ==========================================================================================
        
        #region PUBLIC METHODS

        public string LoadFile(string fileName)
        {
            string path = Application.persistentDataPath + "/" + SAVE_GAME_FOLDER + "/";
            
            string strBuffer = string.Empty;
            
            // A file that does not exist yet, for example on first run, is reported as empty text
            // rather than as an error.
            if (!File.Exists(path + fileName)) {
                return strBuffer;
            }
            
            BinaryFormatter bf = new BinaryFormatter();
            // Any type name in the stream other than SaveData's full name makes Deserialize throw
            // SerializationException.
            bf.Binder = new SaveDataBinder();
            FileStream file = File.Open(path + fileName, FileMode.Open);
            
            strBuffer = ((SaveData)bf.Deserialize(file)).json;
            file.Close();

            return strBuffer;
        }

        public void DeleteFile(string fileName) {
            
            string path = Application.persistentDataPath + "/" + SAVE_GAME_FOLDER + "/";
            
            // Without a Save folder there is nothing to delete; File.Delete itself does not throw
            // for a missing file.
            if (!Directory.Exists(path)) {
                return;
            }

            File.Delete(path + fileName);
        }

        public void SaveFile(string fileName, string dataStr)
        {
            string path = Application.persistentDataPath + "/" + SAVE_GAME_FOLDER + "/";
            
            // Creates the folder on first save; CreateDirectory also builds any missing parents.
            CheckDirExists(path);
            
            SaveData bf = new SaveData {
                json = dataStr
            };
            
            BinaryFormatter g_bf = new BinaryFormatter();
            // File.Create truncates an existing file, so each save replaces the previous one
            // whole.
            FileStream file = File.Create(path + fileName);
            g_bf.Serialize(file, bf);
            file.Close();
        }
        
        #endregion

        // ==========================================================================================
        // PRIVATE METHODS
        // ==========================================================================================
        
        #region PRIVATE METHODS
        
        private static void CheckDirExists(string path) {
            if (Directory.Exists(path)) {
                return;
            }

            Directory.CreateDirectory(path);
        }

        private sealed class SaveDataBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // Matching ignores assemblyName and compares only the full type name.
                if (typeName == typeof(SaveData).FullName) {
                    return typeof(SaveData);
                }

                throw new SerializationException("Unexpected type in save file: " + typeName);
            }
        }
        #endregion
    }
}
