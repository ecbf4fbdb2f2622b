/*
 * Renders a page-number bar for a list of Count items split into pages of PageNum items, and
 * tracks which page is current. All settings live in ViewState, so values set in code survive
 * postbacks. In Get mode every link is the current URL with the page parameter set, and the
 * current page is read back from the query string. In Post mode links fire postbacks, and
 * RaisePostBackEvent stores the chosen index. OnPreRender adds the stylesheet link to the page
 * header once, and RenderContents writes the summary, the neighbouring page links and, in Get
 * mode, a jump box; with fewer than two pages nothing is written.
 */
using System;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.Security;
using System.Web.UI.HtmlControls;
using System.Web.UI;

namespace Common.Controls
{
    /// <summary>
    /// Implements IPostBackEventHandler so that the postback references built in Post mode are
    /// routed back to RaisePostBackEvent on this control.
    /// </summary>
    public class Pagination : WebControl, INamingContainer, IPostBackEventHandler
    {
        #region 属性区域

        /// <summary>
        /// 获取或设置数据总条数
        /// </summary>
        public int Count
        {
            get
            {
                // Defaults to 0 when never set, which makes PageCount 0 and suppresses all output.
                return ViewState["Count"] != null ? (int)ViewState["Count"] : 0;
            }
            set
            {
                ViewState["Count"] = value;
            }
        }

        /// <summary>
        /// 获取或设置每页显示数据条数
        /// </summary>
        public int PageNum
        {
            get
            {
                // Defaults to 20 items per page; PageCount divides Count by this value.
                return ViewState["PageNum"] != null ? (int)ViewState["PageNum"] : 20;
            }
            set
            {
                ViewState["PageNum"] = value;
            }
        }

        /// <summary>
        /// 获取当前页数
        /// </summary>
        public int CurrentPageIndex
        {
            get
            {
                // Resolution order: a value stored in ViewState (set by code or by a postback)
                // wins over the query-string parameter named by PagesName, and with neither
                // present 1 is used.
                int index = 1;
                if (ViewState["CurrentPageIndex"] != null)
                {
                    // TryParse writes 0 when parsing fails, which the clamp below raises to 1.
                    int.TryParse(ViewState["CurrentPageIndex"].ToString(), out index);
                }
                else
                {
                    //处理get请求的情况
                    if (Page.Request.QueryString[PagesName] != null)
                    {
                        int.TryParse(Page.Request.QueryString[PagesName].ToString(), out index);
                    }
                }
                index = index < 1 ? 1 : index;
                // Clamps into 1..PageCount on every read, so out-of-range stored or typed values
                // are corrected here. Example: Count 45 and PageNum 20 give PageCount 3, so
                // pages=9 reads as 3. When PageCount is 0 this clamp runs last and the result is
                // 0.
                index = index > PageCount ? PageCount : index;
                
                return index;
                    }
            set
            {
                // Stores the value unchecked; only the getter clamps it.
                ViewState["CurrentPageIndex"] = value;
            }
        }

        /// <summary>
        /// 获取总页数
        /// </summary>
        public int PageCount
        {
            get
            {
                // Rounds up: 45 items at 20 per page gives 2 + 1 = 3 pages, while 40 items gives
                // exactly 2.
                return Count / PageNum + (Count % PageNum == 0 ? 0 : 1);
            }
        }

        public string CssUrl
        {
            get
            {
                // Without an explicit value, points to the stylesheet embedded in this assembly
                // under that resource name, served through the web resource handler.
                return ViewState["CssUrl"] != null ? ViewState["CssUrl"].ToString() : Page.ClientScript.GetWebResourceUrl(this.GetType(), "Common.Controls.Pagination.Pagination.css");
            }
            set
            {
                ViewState["CssUrl"] = value;
            }
        }

        public PaginationMode Mode
        {
            get
            {
                object modeLine = ViewState["Mode"];
                // Defaults to Get, so links carry the page number in the query string unless Post
                // is chosen.
                return modeLine == null ? PaginationMode.Get : (PaginationMode)modeLine;
            }
            set
            {
                ViewState["Mode"] = value;
            }
        }

        public string PagesName
        {
            get
            {
                // Name of the query-string parameter holding the page number, "pages" by default;
                // the CurrentPageIndex getter and every Get-mode link and jump script use it.
                return ViewState["PagesName"] != null ? ViewState["PagesName"].ToString() : "pages";
            }
            set
            {
                ViewState["PagesName"] = value;
            }

        }


        #endregion

        #region 重载的方法

        protected override HtmlTextWriterTag TagKey
        {
            get
            {
                // The outer element is a div, which receives the CssClass set in OnPreRender.
                return HtmlTextWriterTag.Div;
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            //注册页面css样式
            if (PageCount > 1)
            {
                // Page.Header is only available when the page's head element runs at the server;
                // without it no stylesheet is added and the class is left unchanged.
                if (Page != null && Page.Header != null)
                {
                    string cssid = "PaginationCss";
                    // The fixed ID lets several pagers on one page share a single link element
                    // instead of each adding its own.
                    if (Page.Header.FindControl(cssid) == null)
                    {
                        HtmlLink css = new HtmlLink();
                        css.ID = cssid;
                        css.Href = CssUrl;
                        css.Attributes["type"] = "text/css";
                        css.Attributes["rel"] = "stylesheet";
                        Page.Header.Controls.Add(css);
                    }
                    //control class
                    CssClass = "pagenumber";
                }
            }
        }

        /// <summary>
        /// Writes inside the div, in this order: total items, items per page, total pages, current
        /// page, up to four earlier page links, the current page, up to four later page links, an
        /// ellipsis, then in Get mode the jump box.
        /// </summary>
        protected override void RenderContents(HtmlTextWriter writer)
        {
            base.RenderContents(writer);
            if (PageCount > 1)
            {
                //输出数据总条数
                writer.Write("共");
                writer.Write(Count);
                writer.Write("条");
                writer.Write("&nbsp;&nbsp;");

                //输出每页显示的条数
                writer.Write("每页");
                writer.Write(PageNum);
                writer.Write("条");
                writer.Write("&nbsp;&nbsp;");

                //输出总页数
                writer.Write("共");
                writer.Write(PageCount);
                writer.Write("页");
                writer.Write("&nbsp;&nbsp;");

                //输出当前为第几页
                writer.Write("当前为第");
                // AddAttribute applies only to the next RenderBeginTag, so each attribute is added
                // right before its tag.
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "f90");
                writer.RenderBeginTag(HtmlTextWriterTag.B);
                writer.Write(CurrentPageIndex);
                writer.RenderEndTag();
                writer.Write("页");
                writer.Write("&nbsp;&nbsp;");

                //选择页数：
                writer.Write("选择页数:");

                // Emits pages CurrentPageIndex-4 through CurrentPageIndex-1, skipping numbers
                // below 1. With current page 3, i = 1 and 2 give -1 and 0 and are skipped, while i
                // = 3 and 4 give links to pages 1 and 2.
                for (int i = 1; i < 5; i++)
                {
                    if (CurrentPageIndex - 5 + i > 0)
                    {
                        if (Mode == PaginationMode.Get)
                        {
                            if (HttpContext.Current.Request.RawUrl.ToString().Contains(PagesName + "="))
                            {
                                // Swaps only the value after the last "pages=" (the .+ is greedy)
                                // and keeps the rest. "/list.aspx?c=2&pages=7&s=1" becomes
                                // "/list.aspx?c=2&pages=" + n + "&s=1".
                                writer.AddAttribute(HtmlTextWriterAttribute.Href, Regex.Replace(HttpContext.Current.Request.RawUrl.ToString(), "(.+" + PagesName + "=)([^&]*)(.*)", "$1") + (CurrentPageIndex - 5 + i).ToString() + Regex.Replace(HttpContext.Current.Request.RawUrl.ToString(), "(.+" + PagesName + "=)([^&]*)(.*)", "$3"));
                            }
                            else
                            {
                                // No page parameter yet: with an existing query string it is
                                // appended after "&", otherwise a relative "?pages=n" link keeps
                                // the current path.
                                if (HttpContext.Current.Request.QueryString.Count != 0)
                                {
                                    writer.AddAttribute(HtmlTextWriterAttribute.Href, HttpContext.Current.Request.RawUrl.ToString() + "&" + PagesName + "=" + (CurrentPageIndex - 5 + i).ToString());
                                }
                                else
                                {
                                    writer.AddAttribute(HtmlTextWriterAttribute.Href, "?" + PagesName + "=" + (CurrentPageIndex - 5 + i).ToString());
                                }
                            }

                            writer.AddAttribute(HtmlTextWriterAttribute.Class, "pagenumber");
                            writer.RenderBeginTag(HtmlTextWriterTag.A);
                            writer.Write((CurrentPageIndex - 5 + i).ToString());
                            writer.RenderEndTag();
                        }
                        else
                        {
                            PostBackOptions poption = GetPostBackOptions(CurrentPageIndex - 5 + i);
                            string href = null;
                            if (poption != null)
                            {
                                // Passing true registers the reference for event validation, so
                                // posting this argument back does not fail validation.
                                href = Page.ClientScript.GetPostBackEventReference(poption, true);
                            }

                            if (string.IsNullOrEmpty(href))
                            {
                                // Fallback so the anchor still has an inert href if no reference
                                // is produced.
                                href = "javascript:void(0)";
                            }
                            writer.AddAttribute(HtmlTextWriterAttribute.Href, href);

                            writer.AddAttribute(HtmlTextWriterAttribute.Class, "pagenumber");
                            writer.RenderBeginTag(HtmlTextWriterTag.A);
                            writer.Write((CurrentPageIndex - 5 + i).ToString());
                            writer.RenderEndTag();
                        }
                    }
                }

                //当前页
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "current");
                // The current page is bold text with class "current", not a link.
                writer.RenderBeginTag(HtmlTextWriterTag.B);
                writer.Write(CurrentPageIndex);
                writer.RenderEndTag();

                // Emits pages CurrentPageIndex+1 through CurrentPageIndex+4, stopping at
                // PageCount; on page 3 of 5 only 4 and 5 appear.
                for (int i = 1; i < 5; i++)
                {
                    if (CurrentPageIndex + i <= PageCount)
                    {
                        if (Mode == PaginationMode.Get)
                        {
                            //此页数字
                            if (HttpContext.Current.Request.RawUrl.ToString().Contains(PagesName + "="))
                            {
                                // Same replacement as for the earlier pages, with the later page
                                // number inserted.
                                writer.AddAttribute(HtmlTextWriterAttribute.Href, Regex.Replace(HttpContext.Current.Request.RawUrl.ToString(), "(.+" + PagesName + "=)([^&]*)(.*)", "$1") + (CurrentPageIndex + i).ToString() + Regex.Replace(HttpContext.Current.Request.RawUrl.ToString(), "(.+" + PagesName + "=)([^&]*)(.*)", "$3"));
                            }
                            else
                            {
                                if (HttpContext.Current.Request.QueryString.Count != 0)
                                {
                                    writer.AddAttribute(HtmlTextWriterAttribute.Href, HttpContext.Current.Request.RawUrl.ToString() + "&" + PagesName + "=" + (CurrentPageIndex + i).ToString());
                                }
                                else
                                {
                                    writer.AddAttribute(HtmlTextWriterAttribute.Href, "?" + PagesName + "=" + (CurrentPageIndex + i).ToString());
                                }
                            }

                            writer.AddAttribute(HtmlTextWriterAttribute.Class, "pagenumber");
                            writer.RenderBeginTag(HtmlTextWriterTag.A);
                            writer.Write((CurrentPageIndex + i).ToString());
                            writer.RenderEndTag();
                        }
                        else
                        {
                            PostBackOptions poption = GetPostBackOptions(CurrentPageIndex + i);
                            string href = null;
                            if (poption != null)
                            {
                                href = Page.ClientScript.GetPostBackEventReference(poption, true);
                            }

                            if (string.IsNullOrEmpty(href))
                            {
                                href = "javascript:void(0)";
                            }
                            writer.AddAttribute(HtmlTextWriterAttribute.Href, href);

                            writer.AddAttribute(HtmlTextWriterAttribute.Class, "pagenumber");
                            writer.RenderBeginTag(HtmlTextWriterTag.A);
                            writer.Write((CurrentPageIndex + i).ToString());
                            writer.RenderEndTag();
                        }
                    }
                }

                // Marks pages beyond the last link shown: on page 3 of 10 the links reach 7, and
                // since 7 < 10 "..." follows.
                if (CurrentPageIndex + 4 < PageCount)
                {
                    writer.Write("...");
                }
                    

                //跳转到
                if (Mode == PaginationMode.Get)
                {
                    // The jump box exists only in Get mode; pressing Enter navigates to the
                    // current URL with the typed number, which the CurrentPageIndex getter later
                    // parses and clamps.
                    writer.Write("&nbsp;&nbsp;");
                    writer.Write("跳转到第");
                    writer.Write("<input id=\"" + HttpUtility.HtmlAttributeEncode(UniqueID) + "\" type=\"text\" onkeypress=\"");
                    string script = "if(event.keyCode==13){location.href='";
                    if (HttpContext.Current.Request.RawUrl.ToString().Contains(PagesName + "="))
                    {
                        // Each URL piece is JavaScript-string encoded before going inside the
                        // single-quoted literal, and the typed value is placed between the part up
                        // to "pages=" and the rest of the URL.
                        script += HttpUtility.JavaScriptStringEncode(Regex.Replace(HttpContext.Current.Request.RawUrl.ToString(), "(.+" + PagesName + "=)([^&]*)(.*)", "$1")) + "'+this.value+'" + HttpUtility.JavaScriptStringEncode(Regex.Replace(HttpContext.Current.Request.RawUrl.ToString(), "(.+" + PagesName + "=)([^&]*)(.*)", "$3")) + "'";
                    }
                    else
                    {
                        if (HttpContext.Current.Request.QueryString.Count != 0)
                        {
                            script += HttpUtility.JavaScriptStringEncode(HttpContext.Current.Request.RawUrl.ToString() + "&" + PagesName + "=") + "'+this.value";
                        }
                        else
                        {
                            // Unlike the page links, which use a bare "?pages=n", this case
                            // prefixes the full RawUrl.
                            script += HttpUtility.JavaScriptStringEncode(HttpContext.Current.Request.RawUrl.ToString() + "?" + PagesName + "=") + "'+this.value";
                        }
                    }
                    
                    // Returning false cancels the Enter keypress, so its default action, such as
                    // submitting the form, does not run.
                    script += ";return false;}";
                    // The whole script is HTML-attribute encoded because it sits inside the
                    // double-quoted onkeypress attribute.
                    writer.Write(HttpUtility.HtmlAttributeEncode(script));
                    writer.Write("\" class=\"page_input\"/>");

                    writer.Write("页");
                }
            }
        }

        private PostBackOptions GetPostBackOptions(int index)
        {
            // The argument is the target page number as text, which RaisePostBackEvent parses
            // back. RequiresJavaScriptProtocol makes the reference start with "javascript:" so it
            // can serve as an href.
            return new PostBackOptions(this, index.ToString())
            {
                RequiresJavaScriptProtocol = true
            };
        }

        #endregion

        #region IPostBackEventHandler 成员

        /// <summary>
        /// Called by the page framework when one of this control's postback links is clicked, which
        /// happens before rendering, so the new page is the one rendered. Non-numeric arguments are
        /// ignored and the previous page stays.
        /// </summary>
        public void RaisePostBackEvent(string eventArgument)
        {
            int index;
            if (int.TryParse(eventArgument, out index))
            {
                CurrentPageIndex = index;
            }
        }
        #endregion

        #region PaginationMode
        /// <summary>
        /// Get builds query-string links and a jump box; Post builds postback links and no jump
        /// box.
        /// </summary>
        public enum PaginationMode
        {
            Get,
            Post
        }
        #endregion
        
    }
}
