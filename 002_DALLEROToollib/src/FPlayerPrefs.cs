/*
 * Static front end over one shared FPrefs instance, shaped like a key/value preferences API. Every
 * getter and setter forwards to that instance. Load and Save(string) also record the filename in
 * path, so a later parameterless Save writes back to the same file.
 */
using System.Text;
using UnityEngine;

namespace DALLERO.Toollib
{
    /// <summary>
    /// 配置文件工具类
    /// </summary>
    public class FPlayerPrefs
    {
        /// <summary>
        /// 文件名
        /// </summary>
        public static string path = "";
        
        /// <summary>
        /// 当前配置文件
        /// </summary>
        protected static FPrefs prefs = new FPrefs();

        /// <summary>
        /// 加载配置文件
        /// </summary>
        public static bool Load(string filename)
        {
            path = filename;
            return prefs.Load(filename);
        }

        /// <summary>
        /// 保存配置文件
        /// </summary>
        public static void Save()
        {
            // Uses the filename stored by the last Load or Save(string); before either runs, path
            // is still empty.
            Save(path);
        }

        /// <summary>
        /// 保存配置文件
        /// </summary>
        public static void Save(string filename)
        {
            path = filename;
            prefs.Save(filename);
        }

        /// <summary>
        /// 是否包含改关键字
        /// </summary>
        public static bool HasKey(string key)
        {
            return prefs.HasKey(key);
        }

        public static void SetInt(string key, int value)
        {
            prefs.SetInt(key, value);
        }

        public static int GetInt(string key)
        {
            // A missing or unparsable key yields 0 here, because this passes 0 as the default.
            return prefs.GetInt(key, 0);
        }

        public static void SetFloat(string key, float value)
        {
            prefs.SetFloat(key, value);
        }

        public static float GetFloat(string key)
        {
            return prefs.GetFloat(key, 0);
        }

        public static void SetString(string key, string value)
        {
            prefs.SetString(key, value);
        }

        public static string GetString(string key)
        {
            return prefs.GetString(key, string.Empty);
        }

        public static void DeleteKey(string key)
        {
            prefs.DeleteKey(key);
        }

        public static void DeleteAll()
        {
            // Empties memory only; the file keeps its entries until the next Save overwrites it.
            prefs.Clear();
        }
    }
}
