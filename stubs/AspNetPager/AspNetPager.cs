// Stand-in for Wuqi.Webdiyer's AspNetPager: a pager that renders first/previous/numbered/next/last
// page links and, on a postback link, sets CurrentPageIndex and raises PageChanged. With URL paging
// (UrlPaging or a UrlRewritePattern) the links are plain URLs and the page index is read back from
// the query string.
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Wuqi.Webdiyer
{
    public class AspNetPager : WebControl, IPostBackEventHandler
    {
        public AspNetPager() : base(HtmlTextWriterTag.Div) { }

        public event EventHandler PageChanged;

        int Get(string key, int value)
        {
            object o = ViewState[key];
            return o == null ? value : (int)o;
        }

        string Get(string key, string value)
        {
            return (string)ViewState[key] ?? value;
        }

        /// <summary>记录总数</summary>
        public int RecordCount
        {
            get { return Get("RecordCount", 0); }
            set { ViewState["RecordCount"] = value; }
        }

        /// <summary>每页记录数</summary>
        public int PageSize
        {
            get { return Get("PageSize", 10); }
            set { ViewState["PageSize"] = value; }
        }

        /// <summary>当前页（从1开始）</summary>
        public int CurrentPageIndex
        {
            get { return Get("CurrentPageIndex", 1); }
            set { ViewState["CurrentPageIndex"] = value < 1 ? 1 : value; }
        }

        public int PageCount
        {
            get { return PageSize <= 0 ? 0 : (RecordCount + PageSize - 1) / PageSize; }
        }

        /// <summary>当前页第一条记录的序号（从1开始）</summary>
        public int StartRecordIndex
        {
            get { return (CurrentPageIndex - 1) * PageSize + 1; }
        }

        public bool UrlPaging
        {
            get { return ViewState["UrlPaging"] != null && (bool)ViewState["UrlPaging"]; }
            set { ViewState["UrlPaging"] = value; }
        }

        /// <summary>URL 分页时页码所在的查询参数</summary>
        const string UrlPageIndexName = "page";

        /// <summary>分页链接的格式：{0} 为页码，%name% 为当前请求的同名查询参数</summary>
        public string UrlRewritePattern
        {
            get { return Get("UrlRewritePattern", ""); }
            set { ViewState["UrlRewritePattern"] = value; }
        }

        bool IsUrlMode
        {
            get { return UrlPaging || UrlRewritePattern.Length > 0; }
        }

        public void RaisePostBackEvent(string eventArgument)
        {
            int index;
            if (!int.TryParse(eventArgument, out index))
            {
                return;
            }
            CurrentPageIndex = index;
            OnPageChanged(EventArgs.Empty);
        }

        protected virtual void OnPageChanged(EventArgs e)
        {
            if (PageChanged != null)
            {
                PageChanged(this, e);
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            int index;
            // The query parameter is always named page here, while the library reads its name from
            // the UrlPageIndexName property, whose default is page.
            if (IsUrlMode && HttpContext.Current != null
                && int.TryParse(HttpContext.Current.Request.QueryString[UrlPageIndexName], out index))
            {
                CurrentPageIndex = index;
            }
        }

        /// <summary>第 page 页的链接地址</summary>
        string GetHref(int page)
        {
            if (!IsUrlMode)
            {
                return Page.ClientScript.GetPostBackClientHyperlink(this, page.ToString());
            }
            HttpRequest request = HttpContext.Current.Request;
            if (UrlRewritePattern.Length > 0)
            {
                string url = Regex.Replace(UrlRewritePattern, "%(\\w+)%",
                    m => HttpUtility.UrlEncode(request.QueryString[m.Groups[1].Value] ?? ""));
                return string.Format(url, page);
            }
            var query = HttpUtility.ParseQueryString(request.Url.Query);
            query[UrlPageIndexName] = page.ToString();
            return request.Path + "?" + query;
        }

        protected override void Render(HtmlTextWriter writer)
        {
            if (PageCount <= 1)
            {
                return;
            }
            base.Render(writer);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            int count = Math.Max(PageCount, 1);
            int current = Math.Min(CurrentPageIndex, count);
            // The library takes this count from its NumericButtonCount property, 10 by default;
            // here it is fixed at 10.
            int buttons = 10;
            int first = Math.Max(1, current - buttons / 2);
            int last = Math.Min(count, first + buttons - 1);
            first = Math.Max(1, last - buttons + 1);

            StringBuilder sb = new StringBuilder();
            // These four navigation labels are fixed text here, where the library reads them from
            // properties such as FirstPageText.
            Link(sb, "首页", 1, current > 1);
            Link(sb, "上一页", current - 1, current > 1);
            for (int i = first; i <= last; i++)
            {
                if (i == current)
                {
                    sb.AppendFormat("<span>{0}</span> ", i);
                }
                else
                {
                    Link(sb, i.ToString(), i, true);
                }
            }
            Link(sb, "下一页", current + 1, current < count);
            Link(sb, "尾页", count, current < count);
            writer.Write(sb.ToString());
        }

        void Link(StringBuilder sb, string text, int page, bool enabled)
        {
            if (enabled)
            {
                sb.AppendFormat("<a href=\"{0}\">{1}</a> ", HttpUtility.HtmlAttributeEncode(GetHref(page)), text);
            }
            else
            {
                sb.AppendFormat("<a disabled=\"disabled\">{0}</a> ", text);
            }
        }
    }
}
