/*
 * Renders an img tag whose src carries a per-control GUID key and, as an HTTP handler, answers
 * that src with a JPEG of a random numeric code stored under the same key. MyUniqueID creates the
 * key lazily, and control state carries it across postbacks, so the page that checks the answer
 * looks up the same entry the image request wrote. ProcessRequest stores the code in the
 * application Cache, where IsCorrect reads it. ProcessRequest2 stores it in cookies, which
 * IsCorrect2 reads. A successful check removes the entry, so each code matches once.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Drawing;

[assembly: WebResource("Dalrizo.WebControls.Resources.BmImageVerifier.js", "text/javascript")]

namespace Dalrizo.WebControls
{
    /// <summary>
    /// 图片验证码控件，同时作为生成验证码图片的HttpHandler。
    /// </summary>
    [ToolboxData("<{0}:BmImageVerifier runat=server></{0}:BmImageVerifier>")]
    public class BmImageVerifier : WebControl, IHttpHandler //继承WebControl这个类才能让这个class有控件的行为
    {
        //保证图片不重用的key
        private string m_UniqueID = string.Empty;

        //定义构造函数，默认为输出Img
        public BmImageVerifier()
            : base(HtmlTextWriterTag.Img)
        {
        }

        /// <summary>
        /// 保证在PostBack之后，Session_OnEnd（页面不操作自动Session失效）之前不会更换KEY码
        /// </summary>
        private string MyUniqueID
        {
            get
            {
                // Empty means no key has been generated or restored from control state yet. The
                // new GUID then stays for the life of this instance, and SaveControlState saves
                // it.
                if (m_UniqueID == string.Empty)
                    m_UniqueID = Guid.NewGuid().ToString();

                return m_UniqueID;
            }
        }

        //利用Guid保证不重复
        private string GetRandomText()
        {
            //must get unique guid
            string randomText = Guid.NewGuid().ToString();
            string code = "";
            int index = 0, i = 0;
            // Keeps the first five decimal digits of the GUID text and skips hex letters and
            // dashes, so "a1b2c3d4-5e..." yields "12345". A GUID with fewer than five digits gives
            // a shorter code.
            while (index < randomText.Length && i < 5)
            {
                char ch = randomText.ToCharArray()[index];
                if (ch >= '0' && ch <= '9')
                {
                    code += ch;
                    i++;
                }
                index++;
            }

            return code;
        }

        //刷新图片的客户端脚本
        public string RefreshCode
        {
            get
            {
                // RefreshImageVerifier, from the embedded script, receives this img's client ID
                // and a handler URL with the same uid, so the new image overwrites the same stored
                // code.
                return "return RefreshImageVerifier('" + this.ClientID + "','BmImageVerifier.axd?&uid=" + MyUniqueID + "');";
            }
        }

        //校验方法，是否输入正确的验证码
        public bool IsCorrect(string enterCode, bool ignoreCase)
        {
            // A missing or expired cache entry, or a null answer, fails without any comparison.
            if (HttpContext.Current.Cache[MyUniqueID] as string == null || enterCode == null)
                return false;

            if (string.Compare(HttpContext.Current.Cache[MyUniqueID] as string, enterCode, ignoreCase) == 0)
            {
                // Because the entry is removed after a match, a second check with the same code
                // fails until a new image is requested.
                HttpContext.Current.Cache.Remove(MyUniqueID);
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool IsCorrect2(string enterCode, bool ignoreCase)
        {
            // In the cookie variant, the code comes back in the request cookie named by the key,
            // as written by ProcessRequest2.
            HttpCookie cookie = HttpContext.Current.Request.Cookies[MyUniqueID];
            if (cookie == null || cookie.Value == null || enterCode == null)
                return false;
            if (string.Compare(cookie.Value, enterCode, ignoreCase) == 0)
            {
                HttpContext.Current.Request.Cookies.Remove(MyUniqueID);
                return true;
            }
            else
            {
                return false;
            }
        }

        #region Override Methods

        //注册控件状态，保证PostBack之后能恢复MyUniqueID
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // Control state is restored even when view state is disabled, which keeps the key
            // stable across postbacks.
            Page.RegisterRequiresControlState(this);
        }

        //重载这个方法保证能Load控件的MyUniqueID
        protected override void LoadControlState(object savedState)
        {
            // Only the second half of the saved Pair is used. Any other state leaves the key
            // empty, so MyUniqueID generates a new one.
            Pair myState = savedState as Pair;
            if (myState != null)
            {
                this.m_UniqueID = myState.Second as string;
            }
        }

        //保存控件本身的状态
        protected override object SaveControlState()
        {
            // First holds the base control state and Second holds the key, matching what
            // LoadControlState reads back.
            Pair state = new Pair(base.SaveControlState(), MyUniqueID);
            return state;
        }

        /// <summary>
        /// 记载控件必须的JS
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreRender(EventArgs e)
        {
            Page.ClientScript.RegisterClientScriptResource(this.GetType(), "Dalrizo.WebControls.Resources.BmImageVerifier.js");
            base.OnPreRender(e);
        }

        //控件向前台写的HTML文本
        protected override void Render(HtmlTextWriter output)
        {
            // The base constructor made this an img tag, so this attribute becomes its src. The
            // uid query value is what ProcessRequest reads.
            output.AddAttribute(HtmlTextWriterAttribute.Src, "BmImageVerifier.axd?uid=" + MyUniqueID);
            base.Render(output);
        }//end render

        #endregion

        #region IHttpHandler Members

        /// <summary>
        /// 处理Http请求
        /// </summary>
        /// <param name="context"></param>
        public void ProcessRequest(HttpContext context)
        {
            //创建图片
            Bitmap image = new Bitmap(180, 40);

            //设置我们画笔
            Graphics g = Graphics.FromImage(image);

            //生成随机字根
            string sCode = GetRandomText();

            //随机字根寄居于cache,键为uid(每个图片一个独一无二的key让每个控件都有单独的验证码)

            //传递进来的UID
            string sUid = context.Request["uid"].ToString();


            if (context.Cache[sUid] == null)
            {
                // A new key is cached with a sliding one-day expiry and high priority. An existing
                // key is overwritten, so only the latest image's code is valid.
                context.Cache.Add(sUid, sCode, null, System.Web.Caching.Cache.NoAbsoluteExpiration, TimeSpan.FromDays(1), System.Web.Caching.CacheItemPriority.High, null);
            }
            else
                context.Cache[sUid] = sCode;

            //使背景为白色
            g.FillRectangle(Brushes.WhiteSmoke, 0, 0, 180, 40);

            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

            //画笔随机器
            Random r = new Random();

            //画验证码
            for (int i = 0; i < sCode.Length; i++)
            {
                // Each digit uses italic Arial 18, made bold on a coin flip, drawn at x = i*35+10
                // with a random y of 0 to 11. The fifth digit (i = 4) starts at x = 150, inside
                // the 180-pixel width.
                Font font = new Font("Arial", 18, FontStyle.Italic | (r.Next() % 2 == 0 ? FontStyle.Bold : FontStyle.Regular));
                g.DrawString(sCode.Substring(i, 1),
                            font,
                            Brushes.Black,
                            i * 35 + 10, r.Next() % 12);
            }

            //画15个干扰圈
            Point[] points = new Point[15];
            for (int i = 0; i < 15; i++)
            {
                // Noise ellipses start at x 0–179 and y 0–34 and are 1 to 30 pixels wide and high,
                // so some run past the image edge and are clipped.
                points[i] = new Point(r.Next() % 180, r.Next() % 35);
                g.DrawEllipse(System.Drawing.Pens.LightSteelBlue, points[i].X, points[i].Y, r.Next() % 30 + 1, r.Next() % 30 + 1);
            }

            //向前台输出
            context.Response.Clear();
            context.Response.ClearHeaders();
            context.Response.ContentType = "image/jpeg";
            image.Save(context.Response.OutputStream, System.Drawing.Imaging.ImageFormat.Jpeg);
            context.Response.End();
        }

        public void ProcessRequest2(HttpContext context)
        {
            //创建图片
            Bitmap image = new Bitmap(180, 40);

            //设置我们画笔
            Graphics g = Graphics.FromImage(image);

            //生成随机字根
            string sCode = GetRandomText();

            //随机字根寄居于cookie,键为uid(每个图片一个独一无二的key让每个控件都有单独的验证码)

            //传递进来的UID
            string sUid = context.Request["uid"].ToString();


            // Sets the code on the request's cookie collection. The value that reaches the browser
            // is the response cookie added below.
            if (context.Request.Cookies[sUid] == null)
            {
                HttpCookie cookie = new HttpCookie(sUid);
                cookie.HttpOnly = true;
                cookie.Value = sCode;
                cookie.Expires = DateTime.MaxValue;
                HttpContext.Current.Request.Cookies.Add(cookie);
            }
            else
                context.Request.Cookies[sUid].Value = sCode;

            //使背景为白色
            g.FillRectangle(Brushes.WhiteSmoke, 0, 0, 180, 40);

            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

            //画笔随机器
            Random r = new Random();

            //画验证码
            for (int i = 0; i < sCode.Length; i++)
            {
                Font font = new Font("Arial", 18, FontStyle.Italic | (r.Next() % 2 == 0 ? FontStyle.Bold : FontStyle.Regular));
                g.DrawString(sCode.Substring(i, 1),
                            font,
                            Brushes.Black,
                            i * 35 + 10, r.Next() % 12);
            }

            //画15个干扰圈
            Point[] points = new Point[15];
            for (int i = 0; i < 15; i++)
            {
                points[i] = new Point(r.Next() % 180, r.Next() % 35);
                g.DrawEllipse(System.Drawing.Pens.LightSteelBlue, points[i].X, points[i].Y, r.Next() % 30 + 1, r.Next() % 30 + 1);
            }

            //向前台输出
            context.Response.Clear();
            context.Response.ClearHeaders();
            // This HttpOnly cookie, named by the key and set never to expire, carries the code
            // back to the browser, and IsCorrect2 later reads it from the request.
            HttpCookie responseCookie = new HttpCookie(sUid, sCode);
            responseCookie.HttpOnly = true;
            responseCookie.Expires = DateTime.MaxValue;
            context.Response.Cookies.Set(responseCookie);
            context.Response.ContentType = "image/jpeg";
            image.Save(context.Response.OutputStream, System.Drawing.Imaging.ImageFormat.Jpeg);
            context.Response.End();
        }

        /// <summary>
        /// 可重用
        /// HTTPhanlder只是生成图片无需记录状态所以可重用
        /// </summary>
        public bool IsReusable
        {
            // One instance may serve many image requests, since ProcessRequest reads the key from
            // the query string, not from m_UniqueID.
            get { return true; }
        }

        #endregion
    }
}
