// Small replacement for the anti-cheat toolkit's ObscuredInt and ObscuredPrefs: values are held and
// saved plainly; nothing is obscured.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredInt
    {
        readonly int value;

        ObscuredInt(int value)
        {
            this.value = value;
        }

        public static implicit operator ObscuredInt(int value) => new ObscuredInt(value);
        public static implicit operator int(ObscuredInt value) => value.value;
        public static ObscuredInt operator ++(ObscuredInt value) => new ObscuredInt(value.value + 1);
        public override string ToString() => value.ToString();
    }

    /// <summary>Values live in memory; Save writes them to a plain file in the working folder, read back at first use.</summary>
    public static class ObscuredPrefs
    {
        const string FileName = "prefs.txt";
        static Dictionary<string, int> values;

        static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, int>();
                    if (File.Exists(FileName))
                        foreach (string[] pair in File.ReadAllLines(FileName).Select(line => line.Split('=')))
                            values[pair[0]] = int.Parse(pair[1]);
                }
                return values;
            }
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void SetInt(string key, int value) => Values[key] = value;
        public static int GetInt(string key) => Values.TryGetValue(key, out int value) ? value : 0;
        public static void SetBool(string key, bool value) => SetInt(key, value ? 1 : 0);
        public static bool GetBool(string key) => GetInt(key) == 1;
        /// <summary>
        /// DeleteAll in this stub empties only the in-memory values, and the file keeps the old
        /// ones until Save rewrites it; the real ObscuredPrefs.DeleteAll removes the stored
        /// preferences at once.
        /// </summary>
        public static void DeleteAll() => values = new Dictionary<string, int>();

        public static void Save()
        {
            File.WriteAllLines(FileName, Values.Select(pair => pair.Key + "=" + pair.Value));
        }
    }
}
