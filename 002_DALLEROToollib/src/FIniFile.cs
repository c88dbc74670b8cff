using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

namespace DALLERO.Toollib
{
    /// <summary>
    /// Ini文件类
    /// </summary>
    public class FIniFile
    {
        /// <summary>
        /// 将section->key->value数据保存到内存中
        /// </summary>
        protected Dictionary<string, Dictionary<string, string>> iniData = new Dictionary<string, Dictionary<string, string>>();

        /// <summary>
        /// Holds an empty table until Load or the Add and Write methods fill it.
        /// </summary>
        public FIniFile()
        {}

        /// <summary>
        /// 加载ini文件
        /// </summary>
        /// <param name="filename">表文件名</param>
        /// <returns>是否成功</returns>
        public bool Load(string filename)
        {
            // Clears before opening, so a failed load still leaves the table empty rather than
            // holding the previous file.
            Clear();

            // OpenOrCreate makes a missing file be created empty, so Load returns true with no
            // sections instead of failing.
            FileStream fileStream = new FileStream(filename, FileMode.OpenOrCreate, FileAccess.Read);
            if (fileStream == null)
                return false;

            StreamReader streamRead = new StreamReader(fileStream, Encoding.UTF8);
            if (streamRead == null)
                return false;

            string line = "";
            string section = "";
            while (true)
            {
                line = streamRead.ReadLine();
                if (line == null)
                    break;

                // ReadLine has already removed the line break, so these replaces only strip stray
                // carriage returns left inside the text.
                line = line.Replace("\r\n", "");
                line = line.Replace("\n", "");
                line = line.Replace("\r", "");
                if (line == "")
                    continue;

                // 注释
                if (line[0] == ';')
                    continue;

                if (line[0] == '#')
                    continue;

                if (line[0] == '[')
                {
                    // A section header without a closing bracket aborts the whole load with false,
                    // and the sections read so far stay in memory.
                    int len = line.IndexOf(']');
                    if (len == -1)
                    {
                        streamRead.Close();
                        fileStream.Close();
                        return false;
                    }

                    // Text after the closing bracket is ignored; "[a]x" gives section "a".
                    section = line.Substring(1, len - 1);
                    AddSection(section);
                }
                else
                {
                    // 读取key, value
                    string[] arr = line.Split(new char[] { '=' }, 2);
                    if (arr.Length >= 2)
                    {
                        // Key and value are not trimmed, so "k = v" stores key "k " and value "
                        // v". A repeated key keeps the last value.
                        AddKey(section, arr[0], arr[1]);   
                    }
                }
            }

            streamRead.Close();
            fileStream.Close();
            return true;
        }

        /// <summary>
        /// 增加段
        /// </summary>
        /// <param name="pSection"></param>
        public void AddSection(string pSection)
        {
            if (iniData.ContainsKey(pSection) == false)
                iniData[pSection] = new Dictionary<string, string>();
        }

        /// <summary>
        /// 增加键
        /// </summary>
        /// <param name="pSection"></param>
        /// <param name="pKey"></param>
        /// <param name="pValue"></param>
        public void AddKey(string pSection, string pKey, string pValue)
        {
            // Writing a key makes its section if needed, so callers never have to add the section
            // first.
            AddSection(pSection);
            iniData[pSection][pKey] = pValue;
        }

        /// <summary>
        /// 是否有指定键
        /// </summary>
        /// <param name="pSection"></param>
        /// <param name="pKey"></param>
        /// <returns></returns>
        public bool HasKey(string pSection, string pKey)
        {
            if (iniData.ContainsKey(pSection) == false)
                return false;

            return iniData[pSection].ContainsKey(pKey);
        }

        /// <summary>
        /// 删除某键
        /// </summary>
        public bool DelKey(string pSection, string pKey)
        {
            if (HasKey(pSection, pKey) == false)
                return false;

            return iniData[pSection].Remove(pKey);
        }

        /// <summary>
        /// 读取Bool型值
        /// </summary>
        /// <param name="pSection"></param>
        /// <param name="pKey"></param>
        /// <param name="Default"></param>
        /// <returns></returns>
        public bool ReadBool(string pSection, string pKey, bool Default)
        {
            if (HasKey(pSection, pKey) == false)
                return Default;

            // Only the exact text "1" reads as true; "true", "yes" or "0" all give false, and the
            // default is used only when the key is absent.
            return iniData[pSection][pKey] == "1" ? true : false;
        }

        /// <summary>
        /// 读取int型值
        /// </summary>
        /// <param name="pSection"></param>
        /// <param name="pKey"></param>
        /// <param name="Default"></param>
        /// <returns></returns>
        public int ReadInt(string pSection, string pKey, int Default)
        {
            if (HasKey(pSection, pKey) == false)
                return Default;

            try
            {
                // Parses with the current culture; unparsable or out-of-range text falls back to
                // the default.
                return int.Parse(iniData[pSection][pKey]);
            }
            catch (Exception)
            {
                return Default;
            }
        }

        /// <summary>
        /// 读取float型值
        /// </summary>
        /// <param name="pSection"></param>
        /// <param name="pKey"></param>
        /// <param name="Default"></param>
        /// <returns></returns>
        public float ReadFloat(string pSection, string pKey, float Default)
        {
            if (HasKey(pSection, pKey) == false)
                return Default;

            try
            {
                // Uses the current culture, so a file written where the decimal mark is a comma
                // may not parse elsewhere and will give the default.
                return float.Parse(iniData[pSection][pKey]);
            }
            catch (Exception)
            {
                return Default;
            }
        }

        /// <summary>
        /// 读取string型值
        /// </summary>
        /// <param name="pSection"></param>
        /// <param name="pKey"></param>
        /// <param name="Default"></param>
        /// <returns></returns>
        public string ReadString(string pSection, string pKey, string Default)
        {
            if (HasKey(pSection, pKey) == false)
                return Default;

            return iniData[pSection][pKey];
        }

        /// <summary>
        /// 写入Bool型值
        /// </summary>
        /// <param name="pSection"></param>
        /// <param name="pKey"></param>
        /// <param name="Value"></param>
        public void WriteBool(string pSection, string pKey, bool Value)
        {
            // Stored as "1"/"0" to match ReadBool.
            AddKey(pSection, pKey, Value ? "1" : "0");
        }

        /// <summary>
        /// 写入int型值
        /// </summary>
        /// <param name="pSection"></param>
        /// <param name="pKey"></param>
        /// <param name="Value"></param>
        public void WriteInt(string pSection, string pKey, int Value)
        {
            AddKey(pSection, pKey, Value.ToString());
        }

        /// <summary>
        /// 写入float型值
        /// </summary>
        /// <param name="pSection"></param>
        /// <param name="pKey"></param>
        /// <param name="Value"></param>
        public void WriteFloat(string pSection, string pKey, float Value)
        {
            // ToString uses the current culture, matching ReadFloat only when both run under the
            // same culture.
            AddKey(pSection, pKey, Value.ToString());
        }

        /// <summary>
        /// 写入string型值
        /// </summary>
        /// <param name="pSection"></param>
        /// <param name="pKey"></param>
        /// <param name="Value"></param>
        public void WriteString(string pSection, string pKey, string Value)
        {
            AddKey(pSection, pKey, Value);
        }

        /// <summary>
        /// 保存ini文件
        /// </summary>
        /// <param name="filename">ini文件名</param>
        /// <returns>是否成功</returns>
        public bool Save(string filename)
        {
            // FileMode.Create truncates an existing file, so the file holds only what is in memory
            // now.
            FileStream fileStream = new FileStream(filename, FileMode.Create);
            if (fileStream == null)
                return false;

            StreamWriter streamWrite = new StreamWriter(fileStream, Encoding.UTF8);
            if (streamWrite == null)
                return false;

            foreach (string section in iniData.Keys)
            {
                // Lines end in a bare '\n' whatever the platform. Keys and values are written raw,
                // so a key holding '=' or a line break will not read back the same.
                streamWrite.Write("[" + section + "]" + '\n');
                foreach (string key in iniData[section].Keys)
                {
                    streamWrite.Write(key + "=" + iniData[section][key] + '\n');
                }
                // 空行
                streamWrite.Write('\n');
            }

            streamWrite.Close();
            fileStream.Close();
            return true;
        }

        /// <summary>
        /// 清除数据
        /// </summary>
        public void Clear()
        {
            // Affects memory only; the file changes only on Save.
            iniData.Clear();
        }
    }
}
