/*
 * Holds flat key=value string pairs in memory and reads or writes them as UTF-8 text, one pair per
 * line. Typed setters store values as text, with bools as "1"/"0" and numbers via ToString. Typed
 * getters parse that text back and return the caller's default when the key is absent or the text
 * does not parse. Load discards whatever was held before.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

namespace DALLERO.Toollib
{
    /// <summary>
    /// 配置文件类
    /// 参考 http://docs.unity3d.com/ScriptReference/PlayerPrefs.html
    /// </summary>
    public class FPrefs
    {
        /// <summary>
        /// 将key->value数据保存到内存中
        /// </summary>
        protected Dictionary<string, string> prefData = new Dictionary<string, string>();

        /// <summary>
        /// 加载ini文件
        /// </summary>
        /// <param name="filename">表文件名</param>
        /// <returns>是否成功</returns>
        public bool Load(string filename)
        {
            Clear();

            // OpenOrCreate creates a missing file empty, so Load then succeeds with no keys
            // instead of returning false.
            FileStream fileStream = new FileStream(filename, FileMode.OpenOrCreate, FileAccess.Read);
            if (fileStream == null)
                return false;

            StreamReader streamRead = new StreamReader(fileStream, Encoding.UTF8);
            if (streamRead == null)
                return false;

            string line = "";
            while (true)
            {
                line = streamRead.ReadLine();
                if (line == null)
                    break;

                line = line.Replace("\r\n", "");
                line = line.Replace("\n", "");
                line = line.Replace("\r", "");

                if (line == "")
                    continue;

                // 注释
                if (line[0] == ';')
                    continue;

                // Only the first character is tested, so a line such as " ;x=1" with a leading
                // space is read as a pair with key " ;x".
                if (line[0] == '#')
                    continue;

                // 读取key, value
                string[] arr = line.Split(new char[] { '=' }, 2);
                // Splitting with a count of 2 cuts only at the first '=', so "a=b=c" gives key "a"
                // and value "b=c". Lines with no '=' are dropped. Neither side is trimmed, so "a =
                // 1" gives key "a " and value " 1".
                if (arr.Length >= 2)
                {
                    // If a key appears twice, the later line overwrites the earlier one.
                    SetKey(arr[0], arr[1]);   
                }
            }
            streamRead.Close();
            fileStream.Close();
            return true;
        }

        /// <summary>
        /// 保存ini文件
        /// </summary>
        /// <param name="filename">ini文件名</param>
        /// <returns>是否成功</returns>
        public bool Save(string filename)
        {
            FileStream fileStream = new FileStream(filename, FileMode.Create);
            if (fileStream == null)
                return false;

            StreamWriter streamWrite = new StreamWriter(fileStream, Encoding.UTF8);
            if (streamWrite == null)
                return false;

            // No comment lines or blank lines are written, so a load followed by a save drops any
            // comments the file had.
            foreach (string key in prefData.Keys)
            {
                // Values holding a line break do not round-trip through Load.
                streamWrite.Write(key + "=" + prefData[key] + '\n');
            }

            streamWrite.Close();
            fileStream.Close();
            return true;
        }

        /// <summary>
        /// 是否有指定键
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool HasKey(string key)
        {
            return prefData.ContainsKey(key);
        }

        public void SetBool(string key, bool value)
        {
            SetKey(key, value ? "1" : "0");
        }

        public bool GetBool(string key, bool Default)
        {
            if (prefData.ContainsKey(key) == false)
                return Default;

            // Only the exact text "1" counts as true; "true" or "yes" read as false, not as the
            // default.
            return prefData[key] == "1";
        }

        public void SetString(string key, string value)
        {
            SetKey(key, value);
        }

        public string GetString(string key, string Default)
        {
            if (prefData.ContainsKey(key) == false)
                return Default;

            return prefData[key];
        }

        public void SetFloat(string key, float value)
        {
            SetKey(key, value.ToString());
        }

        public float GetFloat(string key, float Default)
        {
            if (prefData.ContainsKey(key) == false)
                return Default;

            try
            {
                // Parsed with the current culture, which matches the ToString used by SetFloat.
                return float.Parse(prefData[key]);
            }
            catch (Exception)
            {
                return Default;
            }
        }

        public void SetInt(string key, int value)
        {
            SetKey(key, value.ToString());
        }

        public int GetInt(string key, int Default)
        {
            if (prefData.ContainsKey(key) == false)
                return Default;

            try
            {
                // Text that is not an integer, or is out of int range such as "99999999999", falls
                // back to Default.
                return int.Parse(prefData[key]);
            }
            catch (Exception)
            {
                return Default;
            }
        }

        public void SetKey(string key, string value)
        {
            prefData[key] = value;
        }

        /// <summary>
        /// 清除数据
        /// </summary>
        public void Clear()
        {
            prefData.Clear();
        }

        public void DeleteKey(string key)
        {
            // Deleting a key that is absent does nothing.
            if (prefData.ContainsKey(key))
                prefData.Remove(key);
        }
    }
}
