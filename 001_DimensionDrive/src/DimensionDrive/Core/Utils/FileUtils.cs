/*
 * Static front for save files: each call goes to one lazily created IOFileStandAlone, so callers
 * never hold a file controller. It also offers an XOR routine that turns a string back into itself
 * when applied twice with the same key.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using DimensionDrive.Core.Utils.IOFile;
using UnityEngine;

namespace DimensionDrive.Core.Utils {
    [Serializable]
    public class SaveData {
        public string json; 
    }
    
    public static class FileUtils
    {
		/// <summary>
		/// Shared by every EncryptDecript call; after it changes, text transformed with the old
		/// value no longer round-trips.
		/// </summary>
		public static int key = 1979;
		
        private static IFileController _fileController; 
        
        public static string EncryptDecript(string textToEncrypt)
        {
            var input = new StringBuilder(textToEncrypt);
            var output = new StringBuilder(textToEncrypt.Length);

            for (int i = 0; i < textToEncrypt.Length; i++)
            {
                char ch = input[i];
                // Example: 'A' (65) XOR 1979 gives char 2042, and 2042 XOR 1979 gives 65 again.
                ch = (char)(ch ^ key);
                output.Append(ch);
            }

            return  output.ToString();
        }
        
        private static IFileController FileController
        {
            get
            {
                if (_fileController == null)
                {
                    _fileController = new IOFileStandAlone();
                }

                return _fileController;
            }
        }

        #region STATIC METHODS

        public static void DeleteFile(string fileName) {
            FileController.DeleteFile(fileName);
        }
        
        public static void SaveFile(string fileName, string dataStr) {
            FileController.SaveFile(fileName, dataStr);
        }

        /// <summary>
        /// Saves dataStr under fileName, then runs onSaved when one is given.
        /// </summary>
        public static void SaveFile(string dataStr, Action onSaved, string fileName) {
            // This overload takes the data first and the file name last, and passes them on in
            // fileName, dataStr order. The callback runs only after the save call returns.
            SaveFile(fileName, dataStr);
            if (onSaved != null) {
                onSaved();
            }
        }

        public static string LoadFile(string fileName) {
            return FileController.LoadFile(fileName);  
        }

        #endregion
    }
}
