/*
 * Renders a paging bar as HTML inside a label and turns clicks on its page links into a
 * server-side PageChanged event. Each link calls a client script that writes the chosen page into
 * a hidden field and then runs the hidden link button's postback href. On postback, Page_Load
 * parses that field into PageNumber, and the button's Click raises PageChanged. Settings live in
 * ViewState, with defaults supplied by the getters. Refresh rebuilds the HTML in OnPreRender,
 * after postback events, so handlers that change TotalRecordCount or PageNumber see their values
 * in the output.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Text;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web.UI.Design;
using System.Drawing.Design;
using System.Security.Permissions;

namespace Dalrizo.WebControls
{
	#region	BmPagePicker
	
	/// <summary>
	/// Handlers get the picker as sender and a PageChangedArgs built from the PageNumber and
	/// PageSize current when the event is raised.
	/// </summary>
	public delegate void PageChangedHandler(object sender,PageChangedArgs e);

	/// <summary>
	/// Composite control whose three child controls are created in CreateChildControls and must
	/// exist before Refresh or Page_Load touch them.
	/// </summary>
	[AspNetHostingPermission(SecurityAction.LinkDemand,Level=AspNetHostingPermissionLevel.Minimal)]
	[AspNetHostingPermission(SecurityAction.InheritanceDemand,Level=AspNetHostingPermissionLevel.Minimal)]
	[Designer(typeof(BmDefaultDesigner<BmPagePicker>))]
	[ToolboxData("<{0}:BmPagePicker runat=\"server\"></{0}:BmPagePicker>")]
	public class BmPagePicker:CompositeControl
	{
		#region	私有控件
		/// <summary>
		/// Receives the whole generated paging HTML as its Text, so the label renders the bar.
		/// </summary>
		private Label labelPageNumbers; //页码列表
		/// <summary>
		/// Has no visible text; the client script evaluates its href to post back, which fires its
		/// Click on the server.
		/// </summary>
		private LinkButton linkButtonPageChange; //用于当页码被用户点击时使页面回传
		/// <summary>
		/// Carries the chosen page number to the server; Page_Load parses it on every postback.
		/// </summary>
		private HtmlInputHidden hiddenPageNumber; //当前选中页码值，回传时使用
		#endregion　

		#region	事件
		/// <summary>
		/// Backing delegate list for PageChanged; null while no handler is attached.
		/// </summary>
		private PageChangedHandler m_Event = null;

		public event PageChangedHandler PageChanged
		{
			// Retries until CompareExchange swaps in the combined delegate without another thread
			// having changed m_Event in between.
			add
			{
				PageChangedHandler curr, after;
				do
				{
					curr = m_Event;
					PageChangedHandler combined = (PageChangedHandler)System.Delegate.Combine(curr, value);
					after = System.Threading.Interlocked.CompareExchange(ref m_Event, combined, curr);
				} while(after != curr);
			}

			// Same compare-and-swap retry as add, using Delegate.Remove to drop the handler.
			remove
			{
				PageChangedHandler curr, after;
				do
				{
					curr = m_Event;
					PageChangedHandler removed = (PageChangedHandler)System.Delegate.Remove(curr, value);
					after = System.Threading.Interlocked.CompareExchange(ref m_Event, removed, curr);
				} while(after != curr);
			}
		}
		#endregion

		#region	属性
		/// <summary>
		/// 记录总数
		/// </summary>
		[DefaultValue(0)]
		[Category("BmPagePicker")]
		[Description("记录总数")]
		[Browsable(false)]
		public int TotalRecordCount
		{
			get
			{
				// Returns 0 when unset; the stored value must be a boxed int or the cast throws.
				if(ViewState["TotalRecordCount"] != null) return (int)ViewState["TotalRecordCount"];
				else return 0;
			}
			set
			{
				ViewState["TotalRecordCount"] = value;
			}
		}

		/// <summary>
		/// 每页面记录数
		/// </summary>
		[Category("BmPagePicker")]
		[Description("每页显示的记录数量")]
		[Browsable(true)]
		[DefaultValue(10)]
		public int PageSize
		{
			get
			{
				if(ViewState["PageSize"] != null) return (int)ViewState["PageSize"];
				else return 10;
			}
			set
			{
				ViewState["PageSize"] = value;
			}
		}

		/// <summary>
		/// 当前是页码
		/// </summary>
		[Category("BmPagePicker")]
		[Description("当前页码")]
		[Browsable(false)]
		[DefaultValue(1)]
		public int PageNumber
		{
			get
			{
				// Defaults to page 1; on postback Page_Load overwrites it with the value from the
				// hidden field.
				if(ViewState["PageNumber"] != null) return (int)ViewState["PageNumber"];
				else return 1;
			}
			set
			{
				ViewState["PageNumber"] = value;
			}
		}
		
		/// <summary>
		/// 初始显示多少页码
		/// </summary>
		[Category("BmPagePicker")]
		[Description("初始显示多少页码")]
		[DefaultValue(10)]
		[Browsable(true)]
		public int InitialPageNumberCount
		{
			get
			{
				// Number of page links shown from the current page onward, e.g. 10 means pages 5
				// to 14 when on page 5.
				if(ViewState["InitialPageNumberCount"] != null) return (int)ViewState["InitialPageNumberCount"];
				else return 10;
			}
			set
			{
				ViewState["InitialPageNumberCount"] = value;
			}
		}
		
		/// <summary>
		/// 最多显示多少页码
		/// </summary>
		[Category("BmPagePicker")]
		[DefaultValue(10)]
		[Browsable(true)]
		[Description("最多显示多少页码")]
		public int MaxPageNumberCount
		{
			get
			{
				// Refresh renders nothing when this is smaller than InitialPageNumberCount.
				if(ViewState["MaxPageNumberCount"] != null) return (int)ViewState["MaxPageNumberCount"];
				else return 10;
			}
			set
			{
				ViewState["MaxPageNumberCount"] = value;
			}
		}

		/// <summary>
		/// 是否显示记录信息——“共X条记录”
		/// </summary>
		[Category("BmPagePicker")]
		[DefaultValue(true)]
		[Browsable(true)]
		[Description("是否显示记录信息：共多少条记录")]
		public bool IsShowRecordInfo
		{
			get
			{
				if(ViewState["IsShowRecordInfo"] != null) return (bool)ViewState["IsShowRecordInfo"];
				else return true;
			}
			set
			{
				ViewState["IsShowRecordInfo"] = value;
			}
		}

		/// <summary>
		/// 是否显示页码信息——“共X页、第X页”
		/// </summary>
		[Category("BmPagePicker")]
		[DefaultValue(true)]
		[Browsable(true)]
		[Description("是否显示页码信息：共m页，第n页")]
		public bool IsShowPageInfo
		{
			get
			{
				if(ViewState["IsShowPageInfo"] != null) return (bool)ViewState["IsShowPageInfo"];
				else return true;
			}
			set
			{
				ViewState["IsShowPageInfo"] = value;
			}
		}

		/// <summary>
		/// 语言类型
		/// </summary>
		[Category("BmPagePicker")]
		[DefaultValue(Language.SimplyChinese)]
		[Browsable(true)]
		[Description("语言类型")]
		public Language Language
		{
			get
			{
				if(ViewState["Language"] != null) return (Language)ViewState["Language"];
				else return Language.SimplyChinese;
			}
			set
			{
				ViewState["Language"] = value;
			}
		}
		#endregion

		#region	子控件
		/// <summary>
		/// Builds the children in order: button, hidden field, label. The hidden field starts at
		/// "0" until Refresh writes the current page.
		/// </summary>
		protected override void CreateChildControls()
		{
			//分页栏
			this.linkButtonPageChange = new LinkButton();
			this.linkButtonPageChange.ID = "linkButtonPageChange";
			this.linkButtonPageChange.Text = string.Empty;
			this.Controls.Add(this.linkButtonPageChange);
			this.hiddenPageNumber = new HtmlInputHidden();
			this.hiddenPageNumber.ID = "hiddenPageNumber";
			this.hiddenPageNumber.Value = "0";
			this.Controls.Add(this.hiddenPageNumber);
			//页码列表
			this.labelPageNumbers = new Label();
			this.labelPageNumbers.ID = "labelPageNumbers";
			this.labelPageNumbers.Text = string.Empty; //默认值
			this.labelPageNumbers.CssClass = "BmPagePickerCss";
			this.Controls.Add(this.labelPageNumbers);
			this.linkButtonPageChange.Click += new EventHandler(this.linkButtonPageChange_Click);
			// Page_Load is attached to this control's own Load event, not the page's.
			this.Load += new EventHandler(this.Page_Load);
			base.CreateChildControls();
		}
		#endregion

		#region 计算
		/// <summary>
		/// 计算一共有多少页
		/// </summary>
		private int GetPageCount()
		{
			// Rounds up: 25 records with PageSize 10 gives 3 pages; 0 records gives 0; a
			// non-positive PageSize also gives 0.
			if(TotalRecordCount<0) return 0;
			if(PageSize<=0) return 0;
			if(TotalRecordCount%PageSize==0) return (TotalRecordCount/PageSize);
			else return (TotalRecordCount/PageSize+1);
		}

		/// <summary>
		/// 计算当前页码记录数
		/// </summary>
		private int GetCurrentPageRecordCount()
		{
			// With 25 records and PageSize 10, page 2 gives 10 and page 3 gives 5. Any PageNumber
			// at or above the page count is treated as the last page.
			if(GetPageCount()<1) return 0;
			if(PageNumber<GetPageCount()) return PageSize;
			//当前是最后一页
			if(TotalRecordCount%PageSize==0) return PageSize;
			else return (TotalRecordCount%PageSize);
		}
		#endregion　

		#region	事件处理函数
		private void Page_Load(object sender, System.EventArgs e)
		{
			EnsureChildControls(); //设计模式下，必须调用.
			// On the first request only the label's visibility is synced; on postback the page
			// comes from the hidden field.
			if(!Page.IsPostBack)
			{
				labelPageNumbers.Visible = this.Visible;
			}
			else
			{
				int tempPageNumber = 0;
				try
				{
					tempPageNumber = int.Parse(hiddenPageNumber.Value);
					PageNumber = tempPageNumber;
				}
				catch//没有设置隐藏值
				{
					// A missing or non-integer hidden value ends the request with this exception
					// instead of keeping the old PageNumber.
					throw  new Exception("非法访问，请用正常方式使用本系统！");
				}
			}
			// Clears stale output; Refresh refills the label in OnPreRender.
			labelPageNumbers.Text = "";
		}

		/// <summary>
		/// 刷新
		/// </summary>
		private void Refresh()
		{
			#region 设置页码列表
			EnsureChildControls();
			// An invisible picker leaves the label text as it is and registers no script.
			if(!Visible) return;
			// With no records, only a language-specific message is shown. For SimplyChinese it is
			// empty, so nothing appears.
			if(TotalRecordCount<=0)
			{
				string txt = string.Empty;
				switch(this.Language)
				{
					case Language.SimplyChinese:
						txt = string.Empty;
						break;
					case Language.TraditionalChinese:
						txt = "沒有符閤條件的項";
						break;
					case Language.English:
						txt = "No record match";
						break;
					default:
						break;
				}
				labelPageNumbers.Text = txt;
				return;
			}
			// Any out-of-range page or inconsistent setting leaves the label empty, since
			// Page_Load already cleared it.
			if(PageNumber<=0||PageNumber>GetPageCount()) return;
			if(InitialPageNumberCount<0) return;
			if(MaxPageNumberCount<InitialPageNumberCount) return;
			if(PageSize<=0) return;
			if(TotalRecordCount<0) return;
			string blank = "&nbsp;&nbsp;";
			int pageNumber = -1; //用于存储当前点击的页码
			StringBuilder htmlBuilder = new StringBuilder(); //html字符串构造器
			//最外层<div>
			htmlBuilder.Append("<div class=\"BmPagePicker_div\">");
			//显示记录信息
			if(IsShowRecordInfo)
			{
				// Page 3 with PageSize 10 and 25 records gives first 21 and last 25. Only the
				// English text uses these numbers.
				int currentPageFirstNumber = (PageNumber-1) * PageSize+1; //当前页中的第一条记录的编号
				int currentPageLastNumber = currentPageFirstNumber + GetCurrentPageRecordCount()-1; //当前页中的最后一条记录的编号
				string recordInfoString = string.Empty;
				switch(this.Language)
				{
					case Language.SimplyChinese:
						recordInfoString = "共"+this.TotalRecordCount.ToString()+"项"+blank;
						break;
					case Language.TraditionalChinese:
						recordInfoString = "共"+this.TotalRecordCount.ToString()+"項"+blank;
						break;
					case Language.English:
						recordInfoString = "record: "+currentPageFirstNumber.ToString()+"-"+currentPageLastNumber.ToString()+"/"+this.TotalRecordCount.ToString()+blank;
						break;
					default:
						break;
				}
				htmlBuilder.Append(recordInfoString);
			}
			//显示页码信息
			if(IsShowPageInfo)
			{
				string pageInfo = string.Empty;
				switch(this.Language)
				{
					case Language.SimplyChinese:
						pageInfo = "第"+PageNumber.ToString()+"页/共"+this.GetPageCount().ToString()+"页"+blank;
						break;
					case Language.TraditionalChinese:
						pageInfo = "第"+PageNumber.ToString()+"頁/共"+this.GetPageCount().ToString()+"頁"+blank;
						break;
					case Language.English:
						pageInfo = "page: "+PageNumber.ToString()+"/"+this.GetPageCount().ToString()+blank;
						break;
					default:
						break;
				}
				htmlBuilder.Append(pageInfo);
			}
			//显示“第一页”、“上一页”
			if(PageNumber>1)
			{
				// First and previous links appear only when there is a page before the current
				// one.
				pageNumber = 1;
				string pageFirst = string.Empty;
				switch(this.Language)
				{
					case Language.SimplyChinese:
						pageFirst = "第一页";
						break;
					case Language.TraditionalChinese:
						pageFirst = "第一頁";
						break;
					case Language.English:
						pageFirst = "First";
						break;
					default:
						break;
				}
				AddLink(htmlBuilder,pageFirst,pageNumber,blank);
				pageNumber = PageNumber-1;
				switch(this.Language)
				{
					case Language.SimplyChinese:
						pageFirst = "前一页";
						break;
					case Language.TraditionalChinese:
						pageFirst = "前一頁";
						break;
					case Language.English:
						pageFirst = "Previous";
						break;
					default:
						break;
				}
				AddLink(htmlBuilder,pageFirst,pageNumber,blank);
			}
			//页码列表
			string temp = string.Empty;
			//页码编号
			int pageNumberEnd = this.PageNumber+this.InitialPageNumberCount-1;
			// Window example: page 5, InitialPageNumberCount 10, MaxPageNumberCount 10, 30 pages
			// gives end 14 and start 5. With 8 pages, end is clamped to 8 and start to 1, so pages
			// 1 to 8 show.
			if(pageNumberEnd>this.GetPageCount()) pageNumberEnd = this.GetPageCount();
			int pageNumberStart = pageNumberEnd-this.MaxPageNumberCount+1;
			if(pageNumberStart<1) pageNumberStart = 1;
			//生成超链接
			for(int i=pageNumberStart;i<=pageNumberEnd;i++)
			{
				// The current page is a plain span, not a link, so clicking it cannot post back.
				if(i==PageNumber) htmlBuilder.Append("<span class=\"BmPagePicker_CurrentPage\">"+i.ToString()+"</span>"+blank);
				else AddLink(htmlBuilder,i,blank);
			}
			htmlBuilder.Append(temp);
			//显示“后一页”
			if(PageNumber<GetPageCount())
			{
				pageNumber = PageNumber+1;
				string pageEnd = string.Empty;
				switch(this.Language)
				{
					case Language.SimplyChinese:
						pageEnd = "后一页";
						break;
					case Language.TraditionalChinese:
						pageEnd = "后一頁";
						break;
					case Language.English:
						pageEnd = "Next";
						break;
					default:
						break;
				}
				AddLink(htmlBuilder,pageEnd,pageNumber,blank);
			}
			//闭合<div>
			htmlBuilder.Append("</div>");
			labelPageNumbers.Text = htmlBuilder.ToString();
			// Writes the current page back so a postback not started by a page link carries the
			// same number.
			hiddenPageNumber.Value = PageNumber.ToString();
			//执行客户端函数pagePickerSetPageNumber
			string script = @"
				<script type=""text/javascript"">
					function pagePickerSetPageNumber(pageNumber,hiddenPageNumberClientID,linkButtonPageChangeClientID)
					{
						var hiddenPageNumber = document.getElementById(hiddenPageNumberClientID);
						hiddenPageNumber.value = pageNumber.toString();
						var linkButtonPageChange = document.getElementById(linkButtonPageChangeClientID);
						eval(linkButtonPageChange.href);
					}
				</script>";
			// Registered once per page under a fixed key, so several pickers share one copy of the
			// function.
			if(!this.Page.ClientScript.IsClientScriptBlockRegistered("NumberSeriesPagePickerScript")) this.Page.ClientScript.RegisterClientScriptBlock(this.Page.GetType(),"NumberSeriesPagePickerScript",script);
			#endregion
		}

		/// <summary>
		/// 添加直接链接
		/// </summary>
		private void AddDirectLink(StringBuilder htmlBuilder, string blank)
		{
			// Builds a text box with a fixed id plus a link that sends whatever the box holds as
			// the page number. Because the id is fixed, two pickers on one page would share that
			// id.
			htmlBuilder.Append("&nbsp;&nbsp;&nbsp;&nbsp;转到<input class=\"DirectLinkTextStyle\" type=\"text\" id=\"DirectLinkPageValue\"/>页&nbsp;&nbsp;");
			htmlBuilder.Append("<a "+
				"href=\"javascript:pagePickerSetPageNumber(document.getElementById('DirectLinkPageValue').value,'"+
				this.hiddenPageNumber.ClientID+"','"+
				this.linkButtonPageChange.ClientID+"')\"" +
				"><img border=0 class=\"DirectLinkStyle\"/></a>"+blank);
		}

		/// <summary>
		/// 添加链接
		/// </summary>
		/// <param name="htmlBuilder">字符串构造器引用</param>
		/// <param name="text">链接文本</param>
		/// <param name="blank">空格</param>
		private void AddLink(StringBuilder htmlBuilder,string text,int pageNumber,string blank)
		{
			// Each link posts back through pagePickerSetPageNumber with the target page and this
			// instance's client IDs, so several pickers do not interfere.
			htmlBuilder.Append("<a "+
				"href=\"javascript:pagePickerSetPageNumber("+
				pageNumber.ToString()+",'"+
				this.hiddenPageNumber.ClientID+"','"+
				this.linkButtonPageChange.ClientID+"')\""+
				">"+text+"</a>"+blank);
		}

		/// <summary>
		/// Numbered variant: the page number is also the link text, styled with its own CSS class.
		/// </summary>
		private void AddLink(StringBuilder htmlBuilder,int pageNumber,string blank)
		{
			htmlBuilder.Append("<a class=\"BmPagePicker_PageNumber\" "+
				"href=\"javascript:pagePickerSetPageNumber("+
				pageNumber.ToString()+",'"+
				this.hiddenPageNumber.ClientID+"','"+
				this.linkButtonPageChange.ClientID+"')\""+
				">"+pageNumber.ToString()+"</a>"+blank);
		}

		private void linkButtonPageChange_Click(object sender, System.EventArgs e)
		{
			// Runs after Page_Load has stored the clicked page in PageNumber, so handlers read the
			// new value.
			RaisePageChangedEvent();
		}
		#endregion

		#region Render
		protected override void OnPreRender(EventArgs e)
		{
			// Refresh runs here rather than in Load so changes made by PageChanged handlers appear
			// in this response.
			Refresh();
			base.OnPreRender (e);
		}
		#endregion

		#region	触发事件
		protected void RaisePageChangedEvent()
		{
			// Does nothing when no handler is attached.
			if(null!=m_Event)
			{
				m_Event(this,new PageChangedArgs(this.PageNumber,this.PageSize));
			}
		}
		#endregion
	}
	#endregion
}
