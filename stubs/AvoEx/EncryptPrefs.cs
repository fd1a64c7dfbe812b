// Replaces AvoEx's EncryptPrefs: a real key-value store kept in one file (FilePath), the whole
// dictionary as JSON encrypted with AES (fixed key, random IV per save, IV written first).
// Every Set writes the file at once, so values outlive a restart; DeleteAll empties the store.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

namespace AvoEx
{
    public static class EncryptPrefs
    {
        // Where the store lives; the player keeps the default, tests point it at a temp file.
        public static string FilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".pokerclient", "prefs.dat");

        static readonly byte[] aesKey = SHA256.HashData(Encoding.UTF8.GetBytes("EncryptPrefs stand-in key"));

        public static void SetInt(string key, int value)
        {
            SetString(key, value.ToString());
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string value;
            int result;
            if (Load().TryGetValue(key, out value) && int.TryParse(value, out result))
            {
                return result;
            }
            return defaultValue;
        }

        public static void SetString(string key, string value)
        {
            var prefs = Load();
            prefs[key] = value;
            Save(prefs);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return Load().TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void DeleteAll()
        {
            Save(new Dictionary<string, string>());
        }

        static Dictionary<string, string> Load()
        {
            if (!File.Exists(FilePath))
            {
                return new Dictionary<string, string>();
            }
            byte[] data = File.ReadAllBytes(FilePath);
            using (var aes = Aes.Create())
            {
                aes.Key = aesKey;
                byte[] plain = aes.DecryptCbc(data.AsSpan(16), data.AsSpan(0, 16));
                return JsonConvert.DeserializeObject<Dictionary<string, string>>(Encoding.UTF8.GetString(plain));
            }
        }

        static void Save(Dictionary<string, string> prefs)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            using (var aes = Aes.Create())
            {
                aes.Key = aesKey;
                byte[] iv = RandomNumberGenerator.GetBytes(16);
                byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(prefs)), iv);
                var data = new byte[16 + cipher.Length];
                iv.CopyTo(data, 0);
                cipher.CopyTo(data, 16);
                File.WriteAllBytes(FilePath, data);
            }
        }
    }
}
