using System;
using System.Text;
namespace Common.DataOperation
{
    public class Codec
    {
        //Base64是一种常用的基于64个可打印字符来标识全部二进制数据的表示方法。 

        //Base64编码的范围包括26个大写英文字母，26个小写英文字母，10个数字（和加号（+）和斜杠
        //（/）一共64个信息字符），最后加一个用于指示补齐特性的等号共65个字符构成的文本形式信息。
        #region 解码
        public static string Decode(string Value, string Charset)
        {
            // Null or empty input is returned as it is, so null gives back null instead of
            // throwing.
            if (string.IsNullOrEmpty(Value))
                return Value;
            else
            {
                if (string.IsNullOrEmpty(Charset))
                {
                    Charset = System.Text.Encoding.Default.BodyName;
                }
                // Input that is not valid Base64 makes FromBase64String throw a FormatException.
                Byte[] bytes = System.Convert.FromBase64String(Value);
                // A charset name that the runtime does not know makes GetEncoding throw an
                // ArgumentException.
                return System.Text.Encoding.GetEncoding(Charset).GetString(bytes);
            }
        }
        #endregion
        #region 编码
        /// <summary>
        /// 编码。
        /// </summary>
        /// <param name="Value">要编码的字符串</param>
        /// <param name="Charset">编码</param>
        /// <returns></returns>
        public static string Encode(string Value, string Charset)
        {
            if (string.IsNullOrEmpty(Value))
                return Value;
            else
            {
                if (string.IsNullOrEmpty(Charset))
                {
                    Charset = System.Text.Encoding.Default.BodyName;
                }
                byte[] bytes = System.Text.Encoding.GetEncoding(Charset).GetBytes(Value);
                return System.Convert.ToBase64String(bytes);
            }
        }
        #endregion

        /// <summary>
        /// UTF8转 unicode编码
        /// </summary>
        /// <param name="utf8_str"></param>
        /// <returns></returns>
        public static string UTF8ToGB2312(string utf8_str)
        {
            string gb2312_str = utf8_str;
            string UnicodeStr = String.Empty;

            Encoding utf8, gb2312;
            utf8 = Encoding.UTF8;
            gb2312 = Encoding.GetEncoding("gb2312");
            byte[] Utf8Bytes = utf8.GetBytes(gb2312_str);
            // The text is turned into UTF-8 bytes, converted to GB2312 bytes, and then decoded
            // back into a .NET string. Characters that GB2312 cannot represent are replaced by the
            // encoding's fallback character, so the result can lose data.
            byte[] Gb2312Bytes = Encoding.Convert(utf8, gb2312, Utf8Bytes);
            char[] GBChars = new char[gb2312.GetCharCount(Gb2312Bytes, 0, Gb2312Bytes.Length)];
            gb2312.GetChars(Gb2312Bytes, 0, Gb2312Bytes.Length, GBChars, 0);
            UnicodeStr = new string(GBChars);
            return UnicodeStr;

        }

        /// <summary>
        /// 字符串转化为Unicode编码
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static string StringToUnicode(string input)
        {
            // Encode the string in UTF-16 as big-endian.
            // (This encoding assigns the same names 
            // as Unicode.)
            System.Text.Encoding unicodeEncoding = System.Text.Encoding.BigEndianUnicode;
            char[] chars = input.ToCharArray();
            string result = "";
            char cTemp;
            byte[] strValue;
            foreach (char c in chars)
            {
                cTemp = c;
                // Carriage returns and line feeds are copied as they are, so line breaks stay in
                // the output.
                if (cTemp.Equals('\r') || cTemp.Equals('\n'))
                {
                    result += cTemp;
                    continue;
                }
                strValue = unicodeEncoding.GetBytes(new char[] { cTemp });
                result += "\\u" + string.Format("{0:X2}", strValue[0]) + string.Format("{0:X2}", strValue[1]);
            }
            return result;
        }
        public static string UrlEncode(string str)
        {
            // HttpUtility encodes with UTF-8 and turns spaces into '+'.
            return System.Web.HttpUtility.UrlEncode(str);
        }
        public static string UrlDecode(string str)
        {
            return System.Web.HttpUtility.UrlDecode(str);
        }
    }
}
