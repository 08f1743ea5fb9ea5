/*
 * Reads and writes text files under Application.persistentDataPath, always adding a .txt
 * extension. The two-argument saveText encrypts the text with Rijndael and base64 before writing.
 * loadObject reads a whole file and decrypts it, so it pairs only with that encrypting save. The
 * longer saveText overload writes raw text and can append, stamp a unique name or use a full path.
 */
using UnityEngine;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace QuavaRix
{
    public class PersistenceManager
    {
    
        private static string _persistentPath;
        private static string defaultFileExtension = ".txt";
    
        static PersistenceManager()
        {
            // Cached once; every path below is built from this folder.
            _persistentPath = Application.persistentDataPath;
        }
    
        public static string loadObject(string objectRelativePathFileName)
        {
            if (string.IsNullOrEmpty(objectRelativePathFileName) || string.IsNullOrEmpty(_persistentPath))
                return null;
    
            FileInfo fileInfo = null;
            TextReader tr = null;
    
            string endChar = _persistentPath.Substring(_persistentPath.Length - 1, 1);
            // Adds a slash unless the folder already ends with one: "/data" and "stats" give
            // "/data/stats.txt".
            string fullFilename = _persistentPath + ((endChar == "/") ? string.Empty : "/") +
                                  objectRelativePathFileName;
            fullFilename += PersistenceManager.defaultFileExtension;
    
            fileInfo = new FileInfo(fullFilename);
            if (fileInfo != null && fileInfo.Exists)
                tr = fileInfo.OpenText();
            if (tr == null)
            {
                System.Console.WriteLine("PersistenceManager:loadObject - Error trying to open " + fullFilename);
                return null;
            }
            string fileText = tr.ReadToEnd();
    
            tr.Close();    
            // The file must hold base64 text from the encrypting saveText; plain text makes
            // FromBase64String throw.
            return Decrypt(fileText);
        }
    
        /// <summary>
        /// Rijndael in ECB mode with PKCS7 padding, returned as base64; Decrypt uses the same key
        /// and settings, so both must change together.
        /// </summary>
        public static string Encrypt(string toEncrypt)
        {
            var key = Encoding.UTF8.GetBytes("12345678901234567890123456789012");
            var toEncryptArray = Encoding.UTF8.GetBytes(toEncrypt);
    		
            var rDel = new RijndaelManaged();
            rDel.Key = key;
            rDel.Mode = CipherMode.ECB;
            rDel.Padding = PaddingMode.PKCS7;
    
            var cTransform = rDel.CreateEncryptor();
            var resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
    
            return Convert.ToBase64String(resultArray, 0, resultArray.Length);
        }
    	
        public static string Decrypt(string toDecrypt)
        {
            var key = Encoding.UTF8.GetBytes("12345678901234567890123456789012");
            // The newline that WriteLine adds after the saved text is whitespace, which base64
            // decoding skips.
            var toDecryptArray = Convert.FromBase64String(toDecrypt);
    		
    		
            var rDel = new RijndaelManaged();
            rDel.Key = key;
            rDel.Mode = CipherMode.ECB;
            rDel.Padding = PaddingMode.PKCS7;
    
            ICryptoTransform cTransform = rDel.CreateDecryptor();
            var resultArray = cTransform.TransformFinalBlock(toDecryptArray, 0, toDecryptArray.Length);
    
            return Encoding.UTF8.GetString(resultArray);
        }
    
        public static bool saveText(string stringToSave, string fileName)
        {
            // The only save path that encrypts; it always overwrites and always uses the
            // persistent folder.
            return saveText(Encrypt(stringToSave), fileName, false, false, false);
        }
    
        public static bool saveText(string stringToSave, string relativePathFileName, bool appendToFile, bool uniqueFilename, bool resources = false)
        {
            if (string.IsNullOrEmpty(relativePathFileName) || string.IsNullOrEmpty(_persistentPath))
                return false;
    
            FileInfo fileInfo = null;
            TextWriter writer = null;
    
            var endChar = _persistentPath.Substring(_persistentPath.Length - 1, 1);
            string fullFilename = _persistentPath + ((endChar == "/") ? string.Empty : "/") +
                                  relativePathFileName;
            // With resources set, the name is used as a full path, though .txt is still appended.
            if (resources)
                fullFilename = relativePathFileName;
    
            if (uniqueFilename)
            {
                var now = DateTime.Now;
                // Date separators '/' become '-' so they do not create folders; the date format
                // and separator depend on the current culture.
                string dateFilenameModifier = now.ToShortDateString() + " at " + now.ToLocalTime().ToFileTimeUtc().ToString();
                dateFilenameModifier = dateFilenameModifier.Replace('/', '-');
                fullFilename = fullFilename + "_" + dateFilenameModifier;
            }
            fullFilename += PersistenceManager.defaultFileExtension;
            fileInfo = new FileInfo(fullFilename);
            if (fileInfo == null)
                return false;
            // Append keeps the existing content; otherwise CreateText replaces the file.
            if (appendToFile)
                writer = fileInfo.AppendText();
            else
                writer = fileInfo.CreateText();
            if (writer == null)
            {
                System.Console.WriteLine("persistenceManager:loadObject - " + relativePathFileName + " not found or not readable");
                return false;
            }
    
            writer.WriteLine(stringToSave);
    
            writer.Flush();
            writer.Close();
    
            return true;
        }
    }
}
