using System;
using System.Data.SqlClient;
using System.Drawing.Imaging;
using System.Web;
using System.Web.Caching;
using System.Web.Mail;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.Configuration;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Security.Cryptography;

namespace Common.Text
{
    public class ShareUrl
    {
        /// <summary>
        /// Reads parameter para from url, trying "?para=" before "&amp;para=". Everything after the
        /// "=" up to the next "&amp;" or the end of url goes to Encrypt.Decode. Returns
        /// "0" when the parameter is absent or decoding throws.
        /// </summary>
        public static string UrlPro(string para, string url)
        {
            string[] para1 = new string[2];
            para1[0] = "?" + para + "=";
            para1[1] = "&" + para + "=";

            string parameter = "0";
            int begin = 0;
            int i = 0;
            for (i = 0; i < para1.Length; i++)
            {
                begin = url.IndexOf(para1[i]);
                if (begin != -1)
                {
                    // Breaking keeps i on the matched prefix, whose length is used below.
                    break;
                }
            }
            if (begin == -1)
            {
                parameter = "0";
            }
            else
            {
                int start = begin + para1[i].Length;
                int end = url.IndexOf('&', start);
                if (end == -1)
                {
                    end = url.Length;
                }
                parameter = url.Substring(start, end - start);
                try
                {
                    parameter = Convert.ToString(Encrypt.Decode(parameter));
                }
                catch
                {
                    return "0";
                }
            }
            return parameter;
            
        }


        /// <summary>
        /// ID加密
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static string IDEncryTo(string param)
        {
            // UrlPro reads such values back through Encrypt.Decode.
            return Encrypt.Encode(param);
        }
    }
}
