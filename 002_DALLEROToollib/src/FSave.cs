/*
 * Persists a subclass's public fields to an INI file by reflection, using the field name as the
 * address: a field named save_Section_Key maps to key Key in section [Section]. OpenFile loads the
 * file through FIniFile and overwrites each matching field, using the field's current value as the
 * fallback. SaveFile builds a fresh FIniFile from the fields and writes it out. Scalars and arrays
 * need both the section and key parts, while Rect, Vector2, Vector3 and Quaternion use only the
 * section and store each component under a fixed key.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace DALLERO.Toollib
{
    /// <summary>
    /// 存储管理类-利用反射实现
    /// </summary>
    [Serializable]
    public class FSave
    {
        /// <summary>
        /// Set by OpenFile(string) and used by the parameterless OpenFile and SaveFile; hidden from
        /// the Unity inspector.
        /// </summary>
        [HideInInspector]   // 文件名
        public string FileName = "";

        public FSave() {}

        public virtual bool OpenFile()
        {
            // Uses the name stored by the last OpenFile(string) call; the public FileName field
            // can also be set directly.
            return OpenFile(FileName);
        }

        /// <summary>
        /// 打开文件名为filename的文件
        /// </summary>
        /// <param name="filename">要打开的文件名</param>
        public virtual bool OpenFile(string filename)
        {
            // The name is stored before the empty check, so OpenFile("") also resets FileName to
            // empty.
            FileName = filename;
            // An empty name fails before any file access.
            if (filename == "")
                return false;

            FIniFile pIni = new FIniFile();
            // FIniFile.Load creates a missing file and then succeeds, so a first run returns true
            // and leaves every field at its initial value. It returns false only for a section
            // line without ']'.
            if (!pIni.Load(filename))
                return false;

            // 处理保存变量
            foreach (System.Reflection.FieldInfo field in GetType().GetFields())
            {
                // 属性名以save_开头的才进行存储
                if (field.Name.Length > "save_".Length && field.Name.Substring(0, "save_".Length) == "save_")
                {
                    // 解析属性名
                    string[] strKeys = field.Name.Split("_".ToCharArray());
                    // The current field value is passed as the default, so a missing key or
                    // unparsable text leaves the field as it was. Names split on '_':
                    // save_Audio_Volume gives section "Audio" and key "Volume". Extra parts, as in
                    // save_A_b_c, are ignored, and save_Pos has too few parts for scalar types.
                    if (field.FieldType == typeof(int) && strKeys.Length >= 3)
                    {
                        field.SetValue(this, pIni.ReadInt(strKeys[1], strKeys[2], (int)field.GetValue(this)));
                    }

                    if (field.FieldType == typeof(string) && strKeys.Length >= 3)
                    {
                        field.SetValue(this, pIni.ReadString(strKeys[1], strKeys[2], (string)field.GetValue(this)));
                    }

                    if (field.FieldType == typeof(float) && strKeys.Length >= 3)
                    {
                        field.SetValue(this, pIni.ReadFloat(strKeys[1], strKeys[2], (float)field.GetValue(this)));
                    }

                    if (field.FieldType == typeof(bool) && strKeys.Length >= 3)
                    {
                        field.SetValue(this, pIni.ReadBool(strKeys[1], strKeys[2], (bool)field.GetValue(this)));
                    }

                    // For example, save_Window reads keys left, top, width and height from section
                    // [Window]; each missing component keeps its current value.
                    if (field.FieldType == typeof(Rect) && strKeys.Length >= 2)
                    {
                        Rect r = (Rect)field.GetValue(this);
                        float left = pIni.ReadFloat(strKeys[1], "left", r.xMin);
                        float top = pIni.ReadFloat(strKeys[1], "top", r.yMin);
                        float width = pIni.ReadFloat(strKeys[1], "width", r.width);
                        float height = pIni.ReadFloat(strKeys[1], "height", r.height);
                        field.SetValue(this, new Rect(left, top, width, height));
                    }

                    if (field.FieldType == typeof(Vector2) && strKeys.Length >= 2)
                    {
                        Vector2 v = (Vector2)field.GetValue(this);
                        float x = pIni.ReadFloat(strKeys[1], "x", v.x);
                        float y = pIni.ReadFloat(strKeys[1], "y", v.y);
                        field.SetValue(this, new Vector2(x, y));
                    }

                    if (field.FieldType == typeof(Vector3) && strKeys.Length >= 2)
                    {
                        Vector3 v = (Vector3)field.GetValue(this);
                        float x = pIni.ReadFloat(strKeys[1], "x", v.x);
                        float y = pIni.ReadFloat(strKeys[1], "y", v.y);
                        float z = pIni.ReadFloat(strKeys[1], "z", v.z);
                        field.SetValue(this, new Vector3(x, y, z));
                    }

                    // The four components are taken as stored; the quaternion is not normalised.
                    if (field.FieldType == typeof(Quaternion) && strKeys.Length >= 2)
                    {
                        Quaternion q = (Quaternion)field.GetValue(this);
                        float x = pIni.ReadFloat(strKeys[1], "x", q.x);
                        float y = pIni.ReadFloat(strKeys[1], "y", q.y);
                        float z = pIni.ReadFloat(strKeys[1], "z", q.z);
                        float w = pIni.ReadFloat(strKeys[1], "w", q.w);
                        field.SetValue(this, new Quaternion(x, y, z, w));
                    }
                    
                    // A missing key or empty text yields an empty array; "3,4,5" yields {3, 4, 5}.
                    if (field.FieldType == typeof(int[]) && strKeys.Length >= 3)
                    {
                        string intstr = pIni.ReadString(strKeys[1], strKeys[2], "");
                        if (intstr == "")
                        {
                            field.SetValue(this, new int[] {});
                            // continue skips the remaining type checks for this field, none of
                            // which could match an int[].
                            continue;
                        }
                        string[] intvals = intstr.Split(",".ToCharArray());
                        int[] ints = new int[intvals.Length];
                        for (int i = 0; i < intvals.Length; i++)
                        {
                            // int.Parse is not guarded here, so an element such as "x", or the
                            // empty item in "3,,5", throws out of OpenFile after earlier fields
                            // have already been updated.
                            ints[i] = int.Parse(intvals[i]);
                        }
                        field.SetValue(this, ints);
                    }

                    if (field.FieldType == typeof(float[]) && strKeys.Length >= 3)
                    {
                        string str = pIni.ReadString(strKeys[1], strKeys[2], "");
                        if (str == "")
                        {
                            field.SetValue(this, new float[]{});
                            continue;
                        }
                        string[] vals = str.Split(",".ToCharArray());
                        float[] flts = new float[vals.Length];
                        for (int i = 0; i < vals.Length; i++)
                        {
                            // The invariant culture matches the way SaveFile writes float arrays,
                            // so '.' is the decimal mark and ',' only separates items.
                            flts[i] = float.Parse(vals[i], CultureInfo.InvariantCulture);
                        }
                        field.SetValue(this, flts);
                    }

                    if (field.FieldType == typeof(bool[]) && strKeys.Length >= 3)
                    {
                        string boolstr = pIni.ReadString(strKeys[1], strKeys[2], "");
                        if (boolstr == "")
                        {
                            field.SetValue(this, new bool[] { });
                            continue;
                        }
                        string[] boolvals = boolstr.Split(",".ToCharArray());
                        bool[] bools = new bool[boolvals.Length];
                        for (int i = 0; i < boolvals.Length; i++)
                        {
                            // Any item other than "1", including "true", becomes false.
                            bools[i] = boolvals[i] == "1" ? true : false;
                        }
                        field.SetValue(this, bools);
                    }
                }
            }
            // True means the file was read, not that any field found a key.
            return true;
        }

        public virtual bool SaveFile()
        {
            // Writes to the same FileName that OpenFile used, so an OpenFile then SaveFile pair
            // round-trips through one file.
            return SaveFile(FileName);
        }

        /// <summary>
        /// Creates the parent directory of filename when it is missing, so the later
        /// FileMode.Create does not fail for a new folder.
        /// </summary>
        public static void check(string filename)
        {
            FileInfo info = new FileInfo(filename);
            if (info.Directory.Exists == false)
                info.Directory.Create();
        }

        /// <summary>
        /// 保存到文件名为filename的文件
        /// </summary>
        public virtual bool SaveFile(string filename)
        {
            // Unlike OpenFile(string), this overload does not update FileName.
            if (filename == "")
                return false;

            // The FIniFile below starts empty and its Save truncates the target, so entries in an
            // existing file that no save_ field maps to are lost.
            check(filename);

            // 打开句柄
            FIniFile pIni = new FIniFile();

            // 处理保存变量
            foreach (System.Reflection.FieldInfo field in GetType().GetFields())
            {
                // 属性名以save_开头的才进行存储
                if (field.Name.Length > "save_".Length && field.Name.Substring(0, "save_".Length) == "save_")
                {
                    // 解析属性名
                    string[] strKeys = field.Name.Split("_".ToCharArray());
                    // Each scalar lands in section strKeys[1] under key strKeys[2]; if two fields
                    // map to the same pair, only one value survives.
                    if (field.FieldType == typeof(int) && strKeys.Length >= 3)
                    {
                        pIni.WriteInt(strKeys[1], strKeys[2], (int)field.GetValue(this));
                    }
                    
                    if (field.FieldType == typeof(string) && strKeys.Length >= 3)
                    {
                        pIni.WriteString(strKeys[1], strKeys[2], (string)field.GetValue(this));
                    }

                    if (field.FieldType == typeof(float) && strKeys.Length >= 3)
                    {
                        // Written with the current culture, which ReadFloat also parses with;
                        // float arrays use the invariant culture instead.
                        pIni.WriteFloat(strKeys[1], strKeys[2], (float)field.GetValue(this));
                    }

                    if (field.FieldType == typeof(bool) && strKeys.Length >= 3)
                    {
                        pIni.WriteBool(strKeys[1], strKeys[2], (bool)field.GetValue(this));
                    }
                    
                    if (field.FieldType == typeof(Rect) && strKeys.Length >= 2)
                    {
                        Rect r = (Rect)field.GetValue(this);
                        // Rect is stored as its minimum corner plus its size, the same four keys
                        // OpenFile reads back.
                        pIni.WriteFloat(strKeys[1], "left", r.xMin);
                        pIni.WriteFloat(strKeys[1], "top", r.yMin);
                        pIni.WriteFloat(strKeys[1], "width", r.width);
                        pIni.WriteFloat(strKeys[1], "height", r.height);
                    }

                    // Vector2, Vector3 and Quaternion all use keys x, y, z in one section, so two
                    // fields sharing a section name overwrite each other.
                    if (field.FieldType == typeof(Vector2) && strKeys.Length >= 2)
                    {
                        Vector2 v = (Vector2)field.GetValue(this);
                        pIni.WriteFloat(strKeys[1], "x", v.x);
                        pIni.WriteFloat(strKeys[1], "y", v.y);
                    }

                    if (field.FieldType == typeof(Vector3) && strKeys.Length >= 2)
                    {
                        Vector3 v = (Vector3)field.GetValue(this);
                        pIni.WriteFloat(strKeys[1], "x", v.x);
                        pIni.WriteFloat(strKeys[1], "y", v.y);
                        pIni.WriteFloat(strKeys[1], "z", v.z);
                    }

                    if (field.FieldType == typeof(Quaternion) && strKeys.Length >= 2)
                    {
                        Quaternion q = (Quaternion)field.GetValue(this);
                        pIni.WriteFloat(strKeys[1], "x", q.x);
                        pIni.WriteFloat(strKeys[1], "y", q.y);
                        pIni.WriteFloat(strKeys[1], "z", q.z);
                        pIni.WriteFloat(strKeys[1], "w", q.w);
                    }
                    
                    if (field.FieldType == typeof(int[]) && strKeys.Length >= 3)
                    {
                        // Items are joined with a trailing ',' that is then cut, so {3, 4, 5}
                        // becomes "3,4,5," and then "3,4,5". An empty array gives "", which
                        // OpenFile reads back as an empty array. A null array field makes the
                        // foreach throw.
                        int[] ints = (int[])field.GetValue(this);
                        string intstr = "";
                        foreach (int i in ints)
                        {
                            intstr += i.ToString();
                            intstr += ",";
                        }
                        if (intstr != "")
                            intstr = intstr.Substring(0, intstr.Length - 1);
                        pIni.WriteString(strKeys[1], strKeys[2], intstr);
                    }
                    
                    if (field.FieldType == typeof(float[]) && strKeys.Length >= 3)
                    {
                        float[] floats = (float[])field.GetValue(this);
                        string floatstr = "";
                        foreach (float i in floats)
                        {
                            // Written with a '.' decimal mark whatever the culture, so the comma
                            // stays the list separator.
                            floatstr += i.ToString(CultureInfo.InvariantCulture);
                            floatstr += ",";
                        }
                        if (floatstr != "")
                            floatstr = floatstr.Substring(0, floatstr.Length - 1);
                        pIni.WriteString(strKeys[1], strKeys[2], floatstr);
                    }

                    if (field.FieldType == typeof(bool[]) && strKeys.Length >= 3)
                    {
                        bool[] bools = (bool[])field.GetValue(this);
                        string boolstr = "";
                        foreach (bool i in bools)
                        {
                            // Bools are stored as "1" or "0", so {true, false} becomes "1,0".
                            boolstr += (i ? "1" : "0");
                            boolstr += ",";
                        }
                        if (boolstr != "")
                            boolstr = boolstr.Substring(0, boolstr.Length - 1);
                        pIni.WriteString(strKeys[1], strKeys[2], boolstr);
                    }
                }
            }

            // The result is FIniFile.Save's; the parent directory was already ensured by check.
            return pIni.Save(filename);
        }
    }
}
