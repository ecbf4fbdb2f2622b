/*
 * Static validators for text input. Each method takes one string and returns true when it fits a
 * fixed format, found either by scanning its bytes, by trying a date conversion, or by matching a
 * regular expression through Regular.IsMatch. The methods share no state and can be called in any
 * order. IsEmail is the one the mail business layer calls on each address of a semicolon-separated
 * list.
 */
namespace Common.Text
{
    using System;
    using System.Text;
    using Common.Regular;
    /// <summary>
    /// 检查常用的
    /// 是否正确的
    /// 电话，邮箱，等等。
    /// 包括字符类型
    /// </summary>
    public class Check
    {
        /// <summary>
        /// 验证输入的字符串是否是有效的整数
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsInteger(string str)
        {
            if (null == str)//不能单独的一个if()此处若为null，return false;
            {
                str = "";
            }
            if (null == str || str.Length == 0)
                return false;
            // Characters outside ASCII are encoded as '?' (63), so any non-ASCII character fails
            // the digit test below instead of slipping through.
            ASCIIEncoding ascii = new ASCIIEncoding();
            //转换为字节数组
            byte[] b = ascii.GetBytes(str);

            //遍历输出以下每个字节
            foreach (byte c in b)
            {
                // 48 to 57 are the ASCII codes for '0' to '9'. No sign or separator is accepted,
                // so "-5" and "1,000" return false. Length is not bounded, so
                // "99999999999999999999" returns true even though it overflows Int64.
                if (c < 48 || c > 57)
                {
                    return false;
                }

            }
            //证明是一个整数
            return true;   
        }

        /// <summary>
        /// 验证输入的字符串是否是正确的日期格式
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        internal static bool IsDate(string str)
        {
            
            if (null == str)
            {
                str = "";
            }
            if (null == str || str.Length == 0)
                return false;
            try
            {
                // Convert.ToDateTime(string) parses with the current culture, so the same text can
                // pass on one machine and fail on another. A parse failure throws and lands in the
                // catch, which returns false.
                DateTime dt = Convert.ToDateTime(str);//这里一定要赋值不能单独出现
                return true;
            }
            catch
            {
                return false;
            }          
            
        }

        /// <summary>
        /// 验证是否是电话号码
        /// </summary>
        /// <param name="tel">电话号码</param>
        /// <returns></returns>
        internal static bool IsTelephone(string tel)
        {
            // An optional area code of three or four digits, written as "(010)" or "010-", then a
            // 7- or 8-digit number, then an optional hyphen and any run of digits.
            // "010-12345678-123" matches; "12345" does not.
            string pattern = @"^(\(\d{3}\)|\d{3}-|\(\d{4}\)|\d{4}-)?(\d{8}|\d{7})[-]{0,1}\d{0,}$";
            bool b = Regular.IsMatch(tel, pattern);
            return b;
        }

        /// <summary>
        /// 验证是否是手机号
        /// </summary>
        /// <param name="mobile">手机号</param>
        /// <returns></returns>
        public static bool IsMobile(string mobile)
        {
            // Exactly eleven digits starting with 1, with nothing before or after. A leading "+86"
            // or a space fails.
            string pattern = @"^1\d{10}$";
            bool b = Regular.IsMatch(mobile, pattern);
            return b;
        }

        /// <summary>
        ///  验证是否是email
        /// </summary>
        /// <param name="email">email号码</param>
        /// <returns></returns>
        public static bool IsEmail(string email)
        {
            string pattern = @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}" +
                @"\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}" +
                @"|[0-9]{1,3})(\]?)$";

            bool b = Regular.IsMatch(email, pattern);
            return b;
        }

        /// <summary>
        ///   验证是否是邮政编码
        /// </summary>
        /// <param name="postcode">邮政编码</param>
        /// <returns></returns>
        public static bool IsPostcode(string postcode)
        {
            // Exactly six digits, anchored at both ends.
            string pattern = @"^\d{6}$";

            bool b = Regular.IsMatch(postcode, pattern);
            return b;
        }
        //验证IP正则表达式,非严谨,如192.168.01.02也会验证通过
        internal static bool IsValidIP(string IPAddress)
        {
            //不支持ipv6
            if (IPAddress.Contains(":"))
                return false;
            string partten = @"(^\d{1,2}|1\d\d|2[0-4]\d|25[0-5])\.(\d{1,2}|1\d\d|2[0-4]\d|25[0-5])\.(\d{1,2}|1\d\d|2[0-4]\d|25[0-5])\.(\d{1,2}|1\d\d|2[0-4]\d|25[0-5])$";
            bool b = Regular.IsMatch(IPAddress, partten);
            return b;
        }
    }
}
