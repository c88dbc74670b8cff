/*
 * Escapes a string for the GB2312 code page: characters that encode to more than one byte become
 * percent-escaped uppercase hex pairs, and single-byte characters pass through unchanged.
 */
using System;
using System.Text;
using UnityEngine;

namespace DALLERO.Toollib
{
    public class DisposeChinese
    {
        public static string ChineseString(string str)
        {
            string Ch = "";
            Encoding encoding = Encoding.GetEncoding("gb2312");
            if (str.Length > 0)
                for (int i = 0; i < str.Length; i++)
                {
                    string t = str[i].ToString();
                    byte[] bytes = encoding.GetBytes(t);
                    if (bytes.Length > 1)
                    {
                        // Only the first two bytes are used, so bytes 0xB0 and 0xA1 give "%B0%A1".
                        string hex = "%" + bytes[0].ToString("x") + "%" + bytes[1].ToString("x");
                        Ch += hex.ToUpper();
                    }
                    else
                        Ch += t;
                }
            return Ch;
        }
    }
}
