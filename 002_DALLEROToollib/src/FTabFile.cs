/*
 * Holds a tab-separated table as rows of string cells keyed by 0-based row index, loaded from a
 * Unity TextAsset or a text file and written back by Save. The first line is both a data row and
 * the header: its cells become the column names. The first cell of every line, header included,
 * becomes that row's name, so row 0 is the header and column 0 is the name column. Name-based
 * getters and writers resolve names to indices with FindRow and FindCol and share one bounds
 * check, returning the default or false instead of throwing. WriteTab builds a blank grid, and
 * WriteRow and WriteCol fill its name cells.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

namespace DALLERO.Toollib
{
    /// <summary>
    /// Tab文件文件类，tab文件内部使用Unicode编码格式
    /// 第一行为列的名称
    /// 第一列为行的名称
    /// </summary>
    public class FTabFile
    {
        /// <summary>
        /// 将行->行数据保存到内存中
        /// </summary>
        protected Dictionary<int, List<string>> tabData = new Dictionary<int, List<string>>();

        /// <summary>
        /// 行的名称
        /// </summary>
        protected List<string> rowList = new List<string>();

        /// <summary>
        /// 列的名称
        /// </summary>
        protected List<string> colList = new List<string>();

        /// <summary>
        /// 加Asset表文件
        /// </summary>
        /// <param name="tabAsset">表文件</param>
        /// <returns>是否成功</returns>
        public bool LoadFromAsset(TextAsset tabAsset)
        {
            // All three lists are cleared first, so a null asset leaves an empty table and returns
            // false.
            tabData.Clear();
            rowList.Clear();
            colList.Clear();

            if (tabAsset == null)
                return false;

            int row = 0;
            string str = tabAsset.text;
            // CRLF is folded to LF before splitting on '\n'. Text that ends with a newline
            // therefore gives a final row with a single empty cell: "a\tb\nc\td\n" yields three
            // rows, the last being [""] with row name "".
            str = str.Replace("\r\n", "\n");
            foreach (string s in str.Split('\n'))
            {
                // A fresh list for each line, so rows never share cells.
                List<string> cols = new List<string>();
                string str2 = s;
                str2 = str2.Replace("\r\n", "");
                str2 = str2.Replace("\n", "");
                foreach (string s2 in str2.Split('\t'))
                {
                    // Column names include the header's first cell, so a column's index in colList
                    // equals its cell index: with header "id\thp\tmp", FindCol("hp") is 1.
                    if (row == 0)
                        colList.Add(s2);
                    cols.Add(s2);
                }
                // Split always returns at least one item, so cols[0] exists even for an empty
                // line.
                rowList.Add(cols[0]);
                // Row keys run 0, 1, 2 and on with no gaps, which the bounds checks rely on when
                // they compare an index against tabData.Count.
                tabData[row++] = cols;
            }

            return true;
        }

        /// <summary>
        /// 加载文件表文件
        /// </summary>
        /// <param name="filename">表文件名</param>
        /// <returns>是否成功</returns>
        public bool Load(string filename)
        {
            tabData.Clear();
            rowList.Clear();
            colList.Clear();

            // A missing file fails here instead of being created, unlike the loaders in FIniFile
            // and FPrefs.
            if (File.Exists(filename) == false)
                return false;
            FileStream fileStream = new FileStream(filename, FileMode.Open, FileAccess.Read);
            if (fileStream == null)
                return false;

            // Besides UTF-8, the reader honours a byte-order mark, which is how the UTF-16 files
            // that Save writes can be read back.
            StreamReader streamRead = new StreamReader(fileStream, Encoding.UTF8);
            if (streamRead == null)
                return false;

            int row = 0;
            string strTemp = "";
            while (true)
            {
                List<string> list = new List<string>();

                // 读取一行
                strTemp = streamRead.ReadLine();
                // ReadLine returns null only at end of file; unlike LoadFromAsset, a trailing
                // newline adds no empty row here.
                if (strTemp == null)
                    break;

                // 去掉换行符
                strTemp = strTemp.Replace("\r\n", "");
                strTemp = strTemp.Replace("\n", "");

                foreach (string str in strTemp.Split('\t'))
                {
                    // Same layout as LoadFromAsset: row 0's cells become column names and every
                    // row keeps all its cells, so rows may differ in length.
                    if (row == 0)
                        colList.Add(str);
                    list.Add(str);
                }
                // 加入行的名称
                rowList.Add(list[0]);
                // 建立行的索引
                tabData[row++] = list;
            }
   
            streamRead.Close();
            fileStream.Close();

            return true;
        }

        /// <summary>
        /// 取得对应行的位置，找不到返回-1
        /// </summary>
        /// <param name="rowname">行的名称</param>
        /// <returns>行的位置</returns>
        public int FindRow(string rowname)
        {
            // Linear search with case-sensitive ordinal comparison. The first match wins when
            // names repeat, and the header row's first cell is matched too.
            for (int i = 0; i < rowList.Count; i++)
            {
                if (rowname.Equals(rowList[i]))
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// 取得对应列的位置，找不到返回-1
        /// </summary>
        /// <param name="colname"></param>
        /// <returns></returns>
        public int FindCol(string colname)
        {
            // Same search over column names; a -1 flows into the index overloads, whose bounds
            // check turns it into the default or false.
            for (int i = 0; i < colList.Count; i++)
            {
                if (colname.Equals(colList[i]))
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// 保存tab文件
        /// </summary>
        /// <param name="filename">tab文件名</param>
        /// <returns>是否成功</returns>
        public bool Save(string filename)
        {
            // FileMode.Create replaces any existing file.
            FileStream fileStream = new FileStream(filename, FileMode.Create);
            if (fileStream == null)
                return false;

            // Encoding.Unicode writes UTF-16 little-endian with a byte-order mark, not the UTF-8
            // the loaders assume when no mark is present.
            StreamWriter streamWrite = new StreamWriter(fileStream, Encoding.Unicode);
            if (streamWrite == null)
                return false;

            // Rows come out in the dictionary's enumeration order. Row and column names are not
            // written separately; they are only the first column and the first row.
            foreach (int i in tabData.Keys)
            {
                List<string> list = tabData[i];
                string data = "";
                for (int j = 0; j < list.Count; j++)
                {
                    data += list[j];
                    // Cells are joined by tabs with none after the last, and every row, including
                    // the last, ends in '\n'.
                    if (j != list.Count - 1)
                        data += '\t';
                }
                data += '\n';
                streamWrite.Write(data);
            }

            streamWrite.Close();
            fileStream.Close();

            // Returns true once written; exceptions from opening the file are not caught.
            return true;
        }

        /// <summary>
        /// 取得行的个数
        /// </summary>
        /// <returns>行的个数</returns>
        public int GetRow()
        {
            // Counts row names, not stored rows. After WriteTab without WriteRow the two can
            // differ, because WriteTab leaves rowList alone.
            return rowList.Count;
        }

        /// <summary>
        /// 取得字段的个数
        /// </summary>
        /// <returns>行字段的个数</returns>
        public int GetCol()
        {
            // Counts the header's cells; later rows may hold more or fewer cells.
            return colList.Count;
        }

        /// <summary>
        /// 通过行列名称来获取一格中的字符串
        /// </summary>
        /// <param name="nRow">行位置</param>
        /// <param name="szColumn">列名称</param>
        /// <param name="lpDefault">默认值</param>
        /// <returns>一格中的字符串</returns>
        public string GetString(int nRow, string szColumn, string lpDefault)
        {
            // An unknown column name gives -1, which the index overload answers with lpDefault.
            int j = FindCol(szColumn);
            return GetString(nRow, j, lpDefault);
        }

        /// <summary>
        /// 通过行列名称来获取一格中的字符串
        /// </summary>
        /// <param name="nRow">行位置</param>
        /// <param name="nCol">列位置</param>
        /// <param name="lpDefault">默认值</param>
        /// <returns>一格中的字符串</returns>
        public string GetString(int nRow, int nCol, string lpDefault)
        {
            // The row is checked against the stored row count and the column against that row's
            // own length, since rows may be ragged.
            if (nRow < 0 || nRow >= tabData.Count)
                return lpDefault;

            if (nCol < 0 || nCol >= tabData[nRow].Count)
                return lpDefault;

            // Returns the stored text itself; a cell never written since WriteTab holds "".
            return tabData[nRow][nCol];
        }

        /// <summary>
        /// 通过行列名称来获取一格中的字符串
        /// </summary>
        /// <param name="szRow">行名称</param>
        /// <param name="szColumn">列名称</param>
        /// <param name="lpDefault">默认值</param>
        /// <returns>一格中的字符串</returns>
        public string GetString(string szRow, string szColumn, string lpDefault)
        {
            // Both names are resolved first, and a miss on either gives -1 and so the default.
            int i = FindRow(szRow);
            int j = FindCol(szColumn);
            return GetString(i, j, lpDefault);
        }

        /// <summary>
        /// 通过行列名称来获取一格中的整数
        /// </summary>
        /// <param name="nRow">行位置</param>
        /// <param name="szColumn">列名称</param>
        /// <param name="lpDefault">默认值</param>
        /// <returns>一格中的整数</returns>
        public int GetInteger(int nRow, string szColumn, int lpDefault)
        {
            // Row index 0 is the header line, so the first data row is 1.
            int j = FindCol(szColumn);
            return GetInteger(nRow, j, lpDefault);
        }

        /// <summary>
        /// 通过行列名称来获取一格中的整数
        /// </summary>
        /// <param name="nRow">行位置</param>
        /// <param name="nCol">列位置</param>
        /// <param name="lpDefault">默认值</param>
        /// <returns>一格中的整数</returns>
        public int GetInteger(int nRow, int nCol, int lpDefault)
        {
            if (nRow < 0 || nRow >= tabData.Count)
                return lpDefault;

            if (nCol < 0 || nCol >= tabData[nRow].Count)
                return lpDefault;

            int nRet = 0;
            try
            {
                // int.Parse uses the current culture; text like "12.5", "" or a number beyond int
                // range throws and yields lpDefault.
                nRet = int.Parse(tabData[nRow][nCol]);
            }
            catch (Exception)
            {
                return lpDefault;
            }

            return nRet;
        }

        /// <summary>
        /// 通过行列名称来获取一格中的整数
        /// </summary>
        /// <param name="szRow">行名称</param>
        /// <param name="szColumn">列名称</param>
        /// <param name="lpDefault">默认值</param>
        /// <returns>一格中的整数</returns>
        public int GetInteger(string szRow, string szColumn, int lpDefault)
        {
            int i = FindRow(szRow);
            int j = FindCol(szColumn);
            return GetInteger(i, j, lpDefault);
        }

        /// <summary>
        /// 通过行列名称来获取一格中的浮点数
        /// </summary>
        /// <param name="nRow">行位置</param>
        /// <param name="szColumn">列名称</param>
        /// <param name="lpDefault">默认值</param>
        /// <returns>一格中的浮点数</returns>
        public float GetFloat(int nRow, string szColumn, float lpDefault)
        {
            int j = FindCol(szColumn);
            return GetFloat(nRow, j, lpDefault);
        }

        /// <summary>
        /// 通过行列名称来获取一格中的浮点数
        /// </summary>
        /// <param name="nRow">行位置</param>
        /// <param name="nCol">列位置</param>
        /// <param name="lpDefault">默认值</param>
        /// <returns>一格中的浮点数</returns>
        public float GetFloat(int nRow, int nCol, float lpDefault)
        {
            if (nRow < 0 || nRow >= tabData.Count)
                return lpDefault;

            if (nCol < 0 || nCol >= tabData[nRow].Count)
                return lpDefault;

            float nRet = 0;
            try
            {
                // Parsed with the current culture, the same one WriteFloat formats with.
                nRet = float.Parse(tabData[nRow][nCol]);
            }
            catch (Exception)
            {
                return lpDefault;
            }

            return nRet;
        }

        /// <summary>
        /// 通过行列名称来获取一格中的浮点数
        /// </summary>
        /// <param name="szRow">行名称</param>
        /// <param name="szColumn">列名称</param>
        /// <param name="lpDefault">默认值</param>
        /// <returns>一格中的浮点数</returns>
        public float GetFloat(string szRow, string szColumn, float lpDefault)
        {
            int i = FindRow(szRow);
            int j = FindCol(szColumn);
            return GetFloat(i, j, lpDefault);
        }

        /// <summary>
        /// 通过行列名称来获取一格中的布尔数
        /// </summary>
        /// <param name="nRow">行位置</param>
        /// <param name="nCol">列位置</param>
        /// <param name="lpDefault">默认值</param>
        /// <returns>一格中的布尔数</returns>
        public bool GetBool(int nRow, int nCol, bool lpDefault)
        {
            if (nRow < 0 || nRow >= tabData.Count)
                return lpDefault;

            if (nCol < 0 || nCol >= tabData[nRow].Count)
                return lpDefault;

            // Only the exact text "1" is true; "0", "true" or an empty cell all read as false.
            return tabData[nRow][nCol] == "1" ? true : false;
        }

        /// <summary>
        /// 通过行列名称来获取一格中的布尔数
        /// </summary>
        /// <param name="nRow">行位置</param>
        /// <param name="szColumn">列名称</param>
        /// <param name="lpDefault">默认值</param>
        /// <returns>一格中的布尔数</returns>
        public bool GetBool(int nRow, string szColumn, bool lpDefault)
        {
            int j = FindCol(szColumn);
            // Unknown column names read as lpDefault rather than false.
            return GetBool(nRow, j, lpDefault);
        }

        /// <summary>
        /// 通过行列名称来获取一格中的布尔数
        /// </summary>
        /// <param name="szRow">行名称</param>
        /// <param name="szColumn">列名称</param>
        /// <param name="lpDefault">默认值</param>
        /// <returns>一格中的布尔数</returns>
        public bool GetBool(string szRow, string szColumn, bool lpDefault)
        {
            int i = FindRow(szRow);
            int j = FindCol(szColumn);
            return GetBool(i, j, lpDefault);
        }

        /// <summary>
        /// 通过行列名称来写入一格中的布尔数
        /// </summary>
        /// <param name="nRow">行位置</param>
        /// <param name="nCol">列位置</param>
        /// <param name="value">值</param>
        /// <returns></returns>
        public bool WriteBool(int nRow, int nCol, bool value)
        {
            if (nRow < 0 || nRow >= tabData.Count)
                return false;

            if (nCol < 0 || nCol >= tabData[nRow].Count)
                return false;

            // Writers only change cells that already exist, so the table never grows through them,
            // and a bad index returns false.
            tabData[nRow][nCol] = value ? "1" : "0";
            return true;
        }

        /// <summary>
        /// 通过行列名称来写入一格中的布尔数
        /// </summary>
        /// <param name="nRow">行位置</param>
        /// <param name="szColumn">列名称</param>
        /// <param name="value">值</param>
        /// <returns></returns>
        public bool WriteBool(int nRow, string szColumn, bool value)
        {
            int j = FindCol(szColumn);
            // An unknown column makes WriteBool return false and change nothing.
            return WriteBool(nRow, j, value);
        }

        /// <summary>
        /// 通过行列名称来写入一格中的布尔数
        /// </summary>
        /// <param name="szRow">行名称</param>
        /// <param name="szColumn">列名称</param>
        /// <param name="value">值</param>
        /// <returns></returns>
        public bool WriteBool(string szRow, string szColumn, bool value)
        {
            int i = FindRow(szRow);
            int j = FindCol(szColumn);
            // Only first-column cells are searched, so a row name that appears elsewhere in the
            // table is not found.
            return WriteBool(i, j, value);
        }


        /// <summary>
        /// 通过行列名称来写入一格中的整型数
        /// </summary>
        /// <param name="nRow">行位置</param>
        /// <param name="nCol">列位置</param>
        /// <param name="value">值</param>
        /// <returns></returns>
        public bool WriteInt(int nRow, int nCol, int value)
        {
            if (nRow < 0 || nRow >= tabData.Count)
                return false;

            if (nCol < 0 || nCol >= tabData[nRow].Count)
                return false;

            // Stored as the plain decimal text that GetInteger parses back.
            tabData[nRow][nCol] = value.ToString();
            return true;
        }

        /// <summary>
        /// 通过行列名称来写入一格中的整型数
        /// </summary>
        /// <param name="nRow">行位置</param>
        /// <param name="szColumn">列名称</param>
        /// <param name="value">值</param>
        /// <returns></returns>
        public bool WriteInt(int nRow, string szColumn, int value)
        {
            int j = FindCol(szColumn);
            return WriteInt(nRow, j, value);
        }

        /// <summary>
        /// 通过行列名称来写入一格中的整型数
        /// </summary>
        /// <param name="szRow">行名称</param>
        /// <param name="szColumn">列名称</param>
        /// <param name="value">值</param>
        /// <returns></returns>
        public bool WriteInt(string szRow, string szColumn, int value)
        {
            int i = FindRow(szRow);
            int j = FindCol(szColumn);
            return WriteInt(i, j, value);
        }

        /// <summary>
        /// 通过行列名称来写入一格中的浮点数
        /// </summary>
        /// <param name="nRow">行位置</param>
        /// <param name="nCol">列位置</param>
        /// <param name="value">值</param>
        /// <returns></returns>
        public bool WriteFloat(int nRow, int nCol, float value)
        {
            if (nRow < 0 || nRow >= tabData.Count)
                return false;

            if (nCol < 0 || nCol >= tabData[nRow].Count)
                return false;

            // Uses the current culture's decimal mark, which matches GetFloat's parsing.
            tabData[nRow][nCol] = value.ToString();
            return true;
        }

        /// <summary>
        /// 通过行列名称来写入一格中的浮点数
        /// </summary>
        /// <param name="nRow">行位置</param>
        /// <param name="szColumn">列名称</param>
        /// <param name="value">值</param>
        /// <returns></returns>
        public bool WriteFloat(int nRow, string szColumn, float value)
        {
            int j = FindCol(szColumn);
            return WriteFloat(nRow, j, value);
        }

        /// <summary>
        /// 通过行列名称来写入一格中的浮点数
        /// </summary>
        /// <param name="szRow">行名称</param>
        /// <param name="szColumn">列名称</param>
        /// <param name="value">值</param>
        /// <returns></returns>
        public bool WriteFloat(string szRow, string szColumn, float value)
        {
            int i = FindRow(szRow);
            int j = FindCol(szColumn);
            return WriteFloat(i, j, value);
        }

        /// <summary>
        /// 通过行列名称来写入一格中的字符串
        /// </summary>
        /// <param name="nRow">行位置</param>
        /// <param name="nCol">列位置</param>
        /// <param name="value">值</param>
        /// <returns></returns>
        public bool WriteString(int nRow, int nCol, string value)
        {
            if (nRow < 0 || nRow >= tabData.Count)
                return false;

            if (nCol < 0 || nCol >= tabData[nRow].Count)
                return false;

            // The value is stored as given; one holding a tab or line break becomes extra cells or
            // rows when the saved file is loaded again.
            tabData[nRow][nCol] = value;
            return true;
        }

        /// <summary>
        /// 通过行列名称来写入一格中的字符串
        /// </summary>
        /// <param name="nRow">行位置</param>
        /// <param name="szColumn">列名称</param>
        /// <param name="value">值</param>
        /// <returns></returns>
        public bool WriteString(int nRow, string szColumn, string value)
        {
            int j = FindCol(szColumn);
            return WriteString(nRow, j, value);
        }
        /// <summary>
        /// 通过行列名称来写入一格中的字符串
        /// </summary>
        /// <param name="szRow">行名称</param>
        /// <param name="szColumn">列名称</param>
        /// <param name="value">值</param>
        /// <returns></returns>
        public bool WriteString(string szRow, string szColumn, string value)
        {
            int i = FindRow(szRow);
            // WriteTab does not rebuild rowList, so after WriteTab call WriteRow before writing by
            // row name.
            int j = FindCol(szColumn);
            return WriteString(i, j, value);
        }

        /// <summary>
        /// 写入行数据
        /// </summary>
        /// <param name="rowNames"></param>
        public void WriteRow(string[] rowNames)
        {
            // Replaces the row names and writes each one into column 0 of rows 0 to n-1. Those
            // rows must already exist with at least one cell, as after WriteTab, or the indexing
            // throws.
            rowList.Clear();
            foreach (string row in rowNames)
                rowList.Add(row);

            // rowNames[0] also overwrites cell (0,0), the same cell colNames[0] writes, so
            // whichever of WriteRow and WriteCol runs last decides it.
            for (int i = 0; i < rowNames.Length; i++)
                tabData[i][0] = rowNames[i];
        }

        /// <summary>
        /// 写入列数据
        /// </summary>
        /// <param name="colNames"></param>
        public void WriteCol(string[] colNames)
        {
            // Replaces the column names and writes them into row 0, which must already hold at
            // least colNames.Length cells.
            colList.Clear();
            foreach (string col in colNames)
                colList.Add(col);

            for (int i = 0; i < colNames.Length; i++)
                tabData[0][i] = colNames[i];
        }

        /// <summary>
        /// 写入tab数据
        /// </summary>
        public void WriteTab(int nRow, int nCol)
        {
            // Rebuilds the table as nRow rows of nCol empty cells, dropping all earlier data but
            // keeping rowList and colList, so lookups use the old names until WriteRow and
            // WriteCol run. For example, WriteTab(3, 2), WriteCol({"id", "hp"}) and
            // WriteRow({"id", "a", "b"}) give rows ["id","hp"], ["a",""] and ["b",""].
            tabData.Clear();
            // An nRow of 0 or less leaves an empty table.
            for (int i = 0; i < nRow; i++ )
            {
                List<String> temp=new List<string>();
                for (int j = 0; j < nCol; j++) temp.Add("");
                // Each row gets its own list, so writing one cell never affects another row.
                tabData[i]=temp;
            }
        }
    }
}
