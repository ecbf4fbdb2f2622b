/*
 * Builds HTML markup strings that embed a Flash movie or a Windows Media Player object at a given
 * width and height. Every quote is emitted as a backslash-escaped \", so the returned text is
 * meant to sit inside a double-quoted script string literal.
 */
using System;
using System.Web;
using System.Text;

namespace Common.Player
{
    /// <summary>
    /// 视频播放器
    /// </summary>
    public class Player
    {
        /// <summary>
        /// The methods are static, so an instance is not needed to use them.
        /// </summary>
        public Player()
        {
        }
        #region SwfObject
        /// <summary>
        /// 输出FLV播放器代码
        /// </summary>
        /// <param name="FlashAddress">Flash地址(相对url)</param>
        /// <param name="strWidth">宽度</param>
        /// <param name="strHeight">高度</param>
        public static string OutputFlashScript(string FlashAddress, string strWidth, string strHeight)
        {
            //object标签的内容
            StringBuilder res = new StringBuilder();
            res.Append("<object id=\\\"flvFlash\\\" classid=\\\"clsid:D27CDB6E-AE6D-11cf-96B8-444553540000\\\" width=\\\"" + strWidth + "\\\" height=\\\"" + strHeight + "\\\">");
            // FlashAddress is spliced in as a script expression rather than text. Passing url
            // yields value=\""+url+"\", which closes the surrounding literal, concatenates url and
            // reopens the literal.
            res.Append("\t<param name=\\\"movie\\\" value=\\\"\"+" + FlashAddress + "+\"\\\" />");
            res.Append("\t<param name=\\\"allowscriptaccess\\\" value=\\\"always\\\" />");

            res.Append("\t\t<param name=\\\"allowFullScreen\\\" value=\\\"true\\\" />");
            res.Append("\t\t<param name=\\\"wmode\\\" value=\\\"transparent\\\" />");

            // The conditional comments show the inner typed object to browsers other than IE,
            // while IE uses the outer classid object. The download link appears only when neither
            // object loads.
            res.Append("\t<!--[if !IE]>-->");
            res.Append("\t<object id=\\\"flvFlash\\\" type=\\\"application/x-shockwave-flash\\\" data=\\\"\"+" + FlashAddress + "+\"\\\" width=\\\"" + strWidth + "\\\" height=\\\"" + strHeight + "\\\">");
            res.Append("\t\t<param name=\\\"allowscriptaccess\\\" value=\\\"always\\\" />");

            res.Append("\t\t<param name=\\\"allowFullScreen\\\" value=\\\"true\\\" />");
            res.Append("\t\t<param name=\\\"wmode\\\" value=\\\"transparent\\\" />"); //set wmode="transparent" for opacity(Flash will have opacity value for all background)

            res.Append("\t<!--<![endif]-->");
            res.Append("\t\t<a href=\\\"http://www.adobe.com/go/getflashplayer\\\">");
            res.Append("\t\t\t<img src=\\\"http://www.adobe.com/images/shared/download_buttons/get_flash_player.gif\\\" alt=\\\"Get Adobe Flash player\\\" />");
            res.Append("\t\t</a>");
            res.Append("\t<!--[if !IE]>-->");
            res.Append("\t</object>");
            res.Append("\t<!--<![endif]-->");
            res.Append("</object>");
            return res.ToString();
        }
        /// <summary>
        /// 输出windows media player播放器代码
        /// </summary>
        /// <param name="MediaAddress">视频地址</param>
        /// <param name="strWidth">宽度</param>
        /// <param name="strHeight">高度</param>
        /// <param name="AutoStart">自动播放</param>
        public static string OutputScriptWindowsMediaPlayer(string MediaAddress, string strWidth, string strHeight, bool AutoStart)
        {
            //object标签的内容
            StringBuilder res = new StringBuilder();
            res.AppendFormat("<object id=\\\"flvMedia\\\" width=\\\"{0}\\\" height=\\\"{1}\\\" ", strWidth, strHeight);
            // Requires HttpContext.Current. An IE request gets the ActiveX classid form, and any
            // other browser gets the MIME-type form.
            if (HttpContext.Current.Request.Browser.Browser.Equals("IE"))
            {
                res.Append("classid=\\\"CLSID:6BF52A52-394A-11d3-B153-00C04F79FAA6\\\" type=\\\"application/x-oleobject\\\"");
            }
            else
            {
                res.Append("type=\\\"application/x-ms-wmp\\\"");
            }
            // In this verbatim string \"" outputs \", matching the escaping above. MediaAddress is
            // inserted as literal text, unlike FlashAddress, and AutoStart becomes 1 or 0.
            res.AppendFormat(@"><param name=\""url\"" value=\""{0}\""><param name=\""autoStart\"" value=\""{1}\""><param name=\""invokeURLs\"" value=\""0\""><param name=\""uiMode\"" value=\""None\""><param name=\""stretchToFit\"" value=\""1\""></object>", MediaAddress, Convert.ToInt32(AutoStart));
            return res.ToString();
        }
        #endregion
    }
}
