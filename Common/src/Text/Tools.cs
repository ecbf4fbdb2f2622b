/*
 * Shared helpers for a web application: width-aware string truncation where wide characters count
 * double, random codes from a cryptographic generator, query-string lookup, and reading and
 * writing object properties by name through reflection. It also writes page scripts and filters
 * input. DataConvert fills objects through these reflection helpers: SetPropertyValue matches a
 * name ignoring case and converts the value to the property's type, and GetPropertyNames lists the
 * properties the XML mappers may fill. The script helpers need a current HttpContext and either
 * register the script on a WebForms Page or write it straight into the response.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;

namespace Common.Text
{
    //属于公共类
    public static class Tools
    {
        public static string SubStrEx(string stringToSub, int length)
        {
            Regex regex = new Regex("[\u4e00-\u9fa5]+", RegexOptions.Compiled);
            char[] stringChar = stringToSub.ToCharArray();
            StringBuilder sb = new StringBuilder();
            int nLength = 0;
            for (int i = 0; i < stringChar.Length; i++)
            {
                if (regex.IsMatch((stringChar[i]).ToString()))
                {
                    nLength += 2;
                }
                else
                {
                    nLength = nLength + 1;
                }
                // Characters are kept while the running total stays within length. For "中文ab" and
                // length 4: 中 makes 2, 文 makes 4, a makes 5 and stops the loop, so the result is
                // "中文...".
                if (nLength > length)
                {
                    break;
                }
                else
                {
                    sb.Append(stringChar[i]);
                }
            }
            // Comparing with the input tells whether anything was cut; a string that fits gets no
            // ellipsis.
            if (sb.ToString() != stringToSub)
            {
                sb.Append("...");
            }

            return sb.ToString();
        }


        /// <summary>
        /// 截去字符串
        /// </summary>
        /// <param name="str">字符串</param>
        /// <param name="length">长度 (单个字符长度计1)</param>
        /// <returns>截取后的字符串</returns>
        public static string SubStr(string str, int length)
        {
            StringBuilder sb = new StringBuilder();
            int num = length;
            char[] getstring = str.ToCharArray();
            for (int i = 0; i < getstring.Length; i++)
            {
                // Code points 0–127 cost 1 and all others cost 2. The character that would push
                // the budget below zero is dropped and the loop ends, with no ellipsis. For "a中b"
                // and length 2: a leaves 1, 中 leaves -1, so the result is "a".
                if (getstring[i] >= 0 &&
                   getstring[i] <= 127)
                    length--;
                else
                    length -= 2;
                if (length < 0)
                    break;
                sb.Append(getstring[i]);
            }
            return sb.ToString();
        }

        /// <summary>
        /// 获取汉字的位数。
        /// </summary>
        /// <param name="str">字符串</param>
        /// <returns>位数</returns>
        internal static int GetCompleteLength(string str)
        {
            int length = 0;
            char[] getString = str.ToCharArray();
            for (int i = 0; i < getString.Length; i++)
            {
                // Same width rule as SubStr, so GetCompleteLength("ab中") is 4.
                if (getString[i] >= 0 && getString[i] <= 127)
                    length += 1;
                else
                    length += 2;
            }
            return length;
        }

        /// <summary>
        /// 获取随机码，数字和字符混合的随机码
        /// </summary>
        internal static string GetTaken()
        {
            int number;
            char code;

            StringBuilder codes = new StringBuilder();

            int length = 6;//codes长度
            for (int i = 0; i < length; i++)
            {
                // Each character comes from a fresh non-negative random int: an even number gives
                // a digit, an odd number gives a letter.
                number = NextSecureInt();
                if (number % 2 == 0)
                {
                    // An even number mod 10 is itself even, so digits come out as 0, 2, 4, 6 or 8;
                    // at the first position a 0 becomes '1', so the code never starts with '0'.
                    if (i == 0 && number % 10 == 0)
                    {
                        code = (char)('1' + (char)(number % 10));
                    }
                    else
                    {
                        code = (char)('0' + (char)(number % 10));
                    }
                }
                else
                {
                    // The number is odd here and 26 is even, so the offset is odd and the letter
                    // is one of B, D, F and so on up to Z.
                    code = (char)('A' + (char)(number % 26));
                }
                codes.Append(code.ToString());
            }

            string vcode = "";

            vcode = codes.ToString();

            return vcode;
        }

        /// <summary>
        /// 获取数字的随机码
        /// </summary>
        internal static string GetRandomNum()
        {
            int number;

            StringBuilder codes = new StringBuilder();

            int length = 6;//codes长度
            for (int i = 0; i < length; i++)
            {
                // Each digit is the random int mod 10, so all ten digits can appear, including a
                // leading 0; the result is always six characters.
                number = NextSecureInt() % 10;
                codes.Append(number.ToString());
            }

            string vcode = "";

            vcode = codes.ToString();

            return vcode;
        }

        /// <summary>
        /// 获取非负的安全随机数
        /// </summary>
        private static int NextSecureInt()
        {
            // A new generator is created and disposed for every call.
            byte[] buffer = new byte[4];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(buffer);
            }
            // Masking with int.MaxValue clears the sign bit, so the result lies between 0 and
            // int.MaxValue.
            return BitConverter.ToInt32(buffer, 0) & int.MaxValue;
        }

        /// <summary>
        /// 获取后面跟的参数
        /// </summary>
        internal static string UrlPro(string para, string url)
        {
            // Tries "?para=" before "&para="; the first form found wins.
            string[] paras = new string[2]
            {
                "?" + para + "=",
                "&" + para + "=",
            };

            // "0" is what the caller gets when neither form of the parameter appears.
            string result = "0";
            Int32 suoIndex = 0;
            int i = 0;
            for (i = 0; i < paras.Length; i++)
            {
                suoIndex = url.IndexOf(paras[i]);
                if (suoIndex != -1)
                {
                    break;
                }
            }

            // When the loop finds nothing, suoIndex still holds -1 from the last attempt.
            if (suoIndex == -1)
            {
                result = "0";
            }
            else
            {
                // The value runs up to the next '&' or the end of the url.
                int end = url.IndexOf('&', suoIndex + paras[i].Length);
                // For para "id" and url "page.aspx?id=5&x=1", "?id=" is found at 9, the value
                // starts at 13 and ends before the '&' at 14, giving "5". Matching is
                // case-sensitive and the value is returned undecoded.
                result = url.Substring(suoIndex + paras[i].Length, (end == -1 ? url.Length : end) - suoIndex - paras[i].Length);
            }
            return result;
        }

        #region 实体操作




        /// <summary>
        /// 设置实体里面的指定属性值
        /// </summary>
        /// <param name="obj">要改变的实体</param>
        /// <param name="propertyName">制定属性</param>
        /// <param name="propertyValue">新属性值</param>
        /// <returns>设置成功/失败</returns>
        public static bool SetPropertyValue<T>(T obj, string propertyName, object propertyValue)
        {
            //使用反射来查出message类型中的类型
            Type type = obj.GetType();
            Object propertyFromName = "";
            // Walks the public properties and stops at the first whose name equals propertyName
            // ignoring case, returning false when none matches; a null propertyName is treated as
            // an empty string.
            PropertyInfo[] propertyInfos = type.GetProperties(); //获得此模型的公共属性 
            foreach (PropertyInfo info in propertyInfos)
            {
                propertyFromName = info.Name.ToLower();
                propertyFromName = String.Concat(propertyFromName);

                propertyFromName = propertyFromName.ToString().ToLower();
                propertyName = propertyName ?? "";
                propertyName = propertyName.ToLower();
                // GetType is called on propertyValue for every property checked, so propertyValue
                // must not be null, though DBNull is accepted.
                string propertyValueType = propertyValue.GetType().FullName.ToLower();
                if (Object.Equals(propertyFromName, propertyName))
                {
                    string infoToString = info.PropertyType.FullName.ToLower();
                    // The property type is identified by its lowercased full name compared with
                    // the DataType constants. For each recognised type, DBNull becomes that type's
                    // empty value ("", 0, DateTime.MinValue or false) and anything else goes
                    // through the matching Convert method, so the string "12" becomes 12 for an
                    // Int32 property.
                    if (infoToString == DataOperation.DataType.String)
                    {
                        if (propertyValueType == "system.dbnull")
                        {
                            propertyValue = "";
                        }
                        else
                        {
                            propertyValue = Convert.ToString(propertyValue);
                        }
                    }
                    if (infoToString == DataOperation.DataType.Int32)
                    {
                        if (propertyValueType == "system.dbnull")
                        {
                            propertyValue = 0;
                        }
                        else
                        {
                            propertyValue = Convert.ToInt32(propertyValue);
                        }
                    }
                    if (infoToString == DataOperation.DataType.DateTime)
                    {
                        if (propertyValueType == "system.dbnull")
                        {
                            propertyValue = DateTime.MinValue;
                        }
                        else
                        {
                            propertyValue = Convert.ToDateTime(propertyValue);
                        }
                    }
                    if (infoToString == DataOperation.DataType.Boolean)
                    {
                        if (propertyValueType == "system.dbnull")
                        {
                            propertyValue = false;
                        }
                        else
                        {
                            propertyValue = Convert.ToBoolean(propertyValue);
                        }
                    }
                    if (infoToString == DataOperation.DataType.Int16)
                    {
                        if (propertyValueType == "system.dbnull")
                        {
                            propertyValue = (short)0;
                        }
                        else
                        {
                            propertyValue = Convert.ToInt16(propertyValue);
                        }
                    }
                    if (infoToString == DataOperation.DataType.Int64)
                    {
                        if (propertyValueType == "system.dbnull")
                        {
                            propertyValue = 0L;
                        }
                        else
                        {
                            propertyValue = Convert.ToInt64(propertyValue);
                        }
                    }
                    if (infoToString == DataOperation.DataType.Double)
                    {
                        if (propertyValueType == "system.dbnull")
                        {
                            propertyValue = 0d;
                        }
                        else
                        {
                            propertyValue = Convert.ToDouble(propertyValue);
                        }
                    }
                    // Property types not covered above receive the value unchanged, so it must
                    // already be assignable or SetValue throws.
                    info.SetValue(obj, propertyValue, null);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 获取对象属性的值
        /// </summary>
        public static object GetPropertyValue<T>(this T obj, string propertyName)
        {
            // Matches the first public property whose name equals propertyName ignoring case. It
            // returns an empty string, not null, when nothing matches, and null when the matched
            // property holds null.
            Type type = obj.GetType();
            Object result = "";
            Object info1 = "";
            PropertyInfo[] propertyInfos = type.GetProperties();
            foreach (PropertyInfo info in propertyInfos)
            {
                info1 = info.Name.ToLower();
                info1 = String.Concat(info1);

                info1 = info1.ToString().ToLower();
                propertyName = propertyName ?? "";
                propertyName = propertyName.ToLower();
                if (Object.Equals(info1, propertyName))
                {
                    result = info.GetValue(obj, null);
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// 获取此实体对象成员
        /// </summary>
        public static string[] GetPropertyNames<T>()
        {
            // An instance is created only to read its type, so T needs a parameterless
            // constructor; names come back as declared, in the order GetProperties returns them.
            T info = (T)Activator.CreateInstance(typeof(T));
            Type type = info.GetType();
            PropertyInfo[] propertyInfos = type.GetProperties();

            ArrayList lst = new ArrayList();
            foreach (PropertyInfo item in propertyInfos)
            {
                // Names containing View_Status (case-sensitive), or equal to TableName or
                // PrimaryKey in any case, are left out, so the XML mappers in DataConvert never
                // fill them.
                if (item.Name.Contains("View_Status") || item.Name.ToLower() == "tablename" || item.Name.ToLower() == "primarykey")
                {
                    continue;
                }
                else
                    lst.Add(item.Name);
            }

            String[] retPropInfo = ((String[])lst.ToArray("".GetType()));
            return retPropInfo;
        }






        /// <summary>
        /// 获取DataTable的列名
        /// </summary>
        public static string[] GetColumnNames(DataTable dt)
        {
            DataColumn[] dcList = new DataColumn[dt.Columns.Count];
            dt.Columns.CopyTo(dcList, 0);
            Converter<DataColumn, string> listToArrayMethod = new Converter<DataColumn, string>(getColumnName);
            // Names come back in column order.
            return Array.ConvertAll(dcList, listToArrayMethod);
        }
        /// <summary>
        /// 返回Datacolumn的列名
        /// </summary>
        /// <param name="dc">列对象</param>
        /// <returns>列名</returns>
        private static string getColumnName(DataColumn dc)
        {
            return dc.ColumnName;
        }
        #endregion

        #region 页面脚本
        /// <summary>
        /// 弹出提示框
        /// </summary>
        public static void Alert(string message)
        {
            // JavaScriptStringEncode escapes quotes and line breaks, so the message stays inside
            // the single-quoted string literal.
            ExeScript("alert('" + HttpUtility.JavaScriptStringEncode(message) + "');");
        }

        /// <summary>
        /// 弹出提示框后转到指定页面
        /// </summary>
        public static void AlertAndRedirect(string message, string url)
        {
            // Message and url are encoded the same way before being placed in quotes; the redirect
            // runs once the alert is dismissed.
            ExeScript("alert('" + HttpUtility.JavaScriptStringEncode(message) + "');window.location.href='" + HttpUtility.JavaScriptStringEncode(url) + "';");
        }

        /// <summary>
        /// 在当前页面执行脚本（页面加载完后执行）
        /// </summary>
        public static void ExeScript(string script)
        {
            // Requires a current HttpContext.
            HttpContext context = HttpContext.Current;
            Page page = context.Handler as Page;
            if (page != null)
            {
                // 每段脚本一个键，同一次请求中的多段脚本都会输出
                page.ClientScript.RegisterStartupScript(typeof(Tools), Guid.NewGuid().ToString(), script, true);
            }
            else
            {
                // Outside a Page handler, the script tag is written into the response at the
                // current output position.
                context.Response.Write("<script type=\"text/javascript\">" + script + "</script>");
            }
        }
        #endregion

        #region SQL及HTML过滤
        /// <summary>
        /// Matches the listed SQL keywords only as whole words, so "selected" is kept. It also
        /// matches xp_ words, comment markers, semicolons and single quotes, all ignoring case.
        /// </summary>
        private static readonly Regex SqlWords = new Regex(@"\b(exec|execute|insert|delete|update|drop|truncate|declare|alter|create|select|union|xp_\w*)\b|--|/\*|\*/|;|'", RegexOptions.IgnoreCase);

        /// <summary>
        /// 去掉SQL关键字、注释和引号、分号，保留邮箱里的字符（@ . - _）
        /// </summary>
        public static string SqlNoHtml_Email(string str)
        {
            if (string.IsNullOrEmpty(str))
                return "";
            // Matches are removed, not escaped, so "a'b; drop table" becomes "ab  table"; null or
            // empty input returns "".
            return SqlWords.Replace(str, "");
        }

        /// <summary>
        /// 去掉HTML标记，再去掉SQL关键字、注释和引号、分号
        /// </summary>
        public static string SqlNoHtml(string str)
        {
            if (string.IsNullOrEmpty(str))
                return "";
            // Whole tags are removed before stray angle brackets, so "<b>hi</b>" becomes "hi"
            // rather than "bhi/b".
            str = Regex.Replace(str, "<[^>]*>", "");
            str = str.Replace("<", "").Replace(">", "");
            return SqlNoHtml_Email(str);
        }
        #endregion


    }
}
