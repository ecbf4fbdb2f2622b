/*
 * Defines a postback-aware check box that renders an anchor wrapping an HTML input button, a
 * hidden input and an optional text span. The checked state lives in view state. OnPreRender
 * registers the control for postback data and writes "C" into the hidden field when checked.
 * Render then styles the button by state and wires its client click. On postback, LoadPostData
 * turns the posted value back into Checked, which raises CheckedChanged. RaisePostDataChangedEvent
 * raises Command and bubbles it when AutoPostBack is on.
 */
using System;
using System.Collections.Specialized;
using System.Web;
using System.ComponentModel;
using System.Security.Permissions;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;
using System.Web.UI.HtmlControls;
using System.Web.UI.Design.WebControls;

namespace ValvoNix.Web.UI.WebControls
{
	[
	DefaultEvent("CheckedChanged"),
	Designer("ValvoNix.Web.UI.Design.WebControls.CheckBoxDesigner" ),
	Description("ValvoNix WebControl CheckBox")
	]		
	public class CheckBox : System.Web.UI.WebControls.WebControl,
	System.Web.UI.IPostBackDataHandler,System.Web.UI.INamingContainer
	{
		private System.Web.UI.HtmlControls.HtmlInputButton htmlInputButton;
		private string clickFunc;
		private HtmlInputHidden htmlInputHidden;
		/// <summary>
		/// Key for looking up Command handlers in Events.
		/// </summary>
		private static readonly object CommandObject = new object();

		#region CheckBox Events
		private static readonly object CheckedChangedObject = new object();
		public event EventHandler CheckedChanged
		{
			add
			{
				Events.AddHandler(CheckedChangedObject, value);
			}
			remove
			{
				Events.RemoveHandler(CheckedChangedObject, value);
			}
		}
		#endregion		
		/// <summary>
		/// Starts with AutoPostBack off and a client click string that calls CheckBoxClick on the
		/// rendered element.
		/// </summary>
		public CheckBox() : base( HtmlTextWriterTag.Input)
		{
			this.htmlInputHidden = new HtmlInputHidden();
			this.htmlInputButton = new HtmlInputButton();
			this._AutoPostBack = false;
			this.clickFunc = "CheckBoxClick(this)";  
		}
		protected override void CreateChildControls()
		{
			// Gives the hidden field the control's own UniqueID as its ID.
			this.htmlInputHidden.ID = this.UniqueID;
			ChildControlsCreated= true;
			
		}
		protected string GetControlStyle()
		{
			string ControlStyle="";
			// Builds an inline style string from the Style collection; for example, width 10px and
			// color red give "width:10px;color:red;", and an empty collection gives "".
			foreach(object MyObject in this.Style.Keys)
			{
				ControlStyle=ControlStyle+MyObject.ToString()+":"+Style[MyObject.ToString()]+";";
			}
			return ControlStyle;
		}

		protected virtual void OnCheckedChanged(EventArgs e)
		{
			if (Events != null)
			{
				EventHandler h = (EventHandler ) Events [CheckedChangedObject];
				if (h != null)
				{
					h(this, e);
				}
			}
		}
		protected virtual void OnCommand(CommandEventArgs e)
		{
			if (Events != null)
			{
				System.Web.UI.WebControls.CommandEventHandler h = 
					(System.Web.UI.WebControls.CommandEventHandler)Events[CommandObject];
				if (h != null)
				{
					h(this, e);
				}
			}

			// Bubbles the command to parent controls whether or not any local handler ran.
			RaiseBubbleEvent(this, e);
		}
		protected override void OnPreRender(EventArgs e)
		{
			if (Page != null && Enabled)
			{
				// With this registration, the page calls LoadPostData on the next postback even
				// when nothing is posted under this control's key.
				Page.RegisterRequiresPostBack(this);
			}
			// The hidden field is created empty with each control instance, so it carries a value
			// only when the box is checked.
			if (Checked==true)
			{
				this.htmlInputHidden.Value="C";
			}

		}
		protected override void Render(HtmlTextWriter pWrite)
		{
			Context.Response.CacheControl = "no-cache";
			if (Checked)
			{
				this.htmlInputButton.Attributes.Add("Class", "CheckBox_Checked");
			}
			else {
				this.htmlInputButton.Attributes.Add("Class", "CheckBox_UnChecked");
			}
			// With AutoPostBack on, the click runs ClickFunc and then the page's postback script;
			// otherwise it runs ClickFunc alone, provided ClickFunc is non-empty.
			if (AutoPostBack)
			{
				this.htmlInputButton.Attributes.Add("onClick",this.ClickFunc + ";" + Page.GetPostBackEventReference(this,""));
			}
			else if (this.ClickFunc!="")
			{
				htmlInputButton.Attributes.Add("onClick",this.ClickFunc);
			}
			HtmlGenericControl SpanCtrl;
			// The anchor wrapper exists only for this render and is disposed once its markup has
			// been written.
			using (HtmlGenericControl Span = new HtmlGenericControl("A"))
			{
				Span.Controls.Add(htmlInputButton);
				Span.Controls.Add(htmlInputHidden);
				if (Text!="")
				{
					SpanCtrl=new HtmlGenericControl ("Span");
					SpanCtrl.InnerText = Text;
					SpanCtrl.Attributes.Add("Class", "CheckBox_Text");
					Span.Controls.Add(SpanCtrl);
				}
				Span.Visible=this.Visible;
				Span.Attributes.Add("Style", GetControlStyle());
				Span.Attributes.Add("Class","CheckBox_Root");
				Span.RenderControl(pWrite);
			}
		}
		bool System.Web.UI.IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			string PostID;
			PostID=postCollection[postDataKey];
			// Any non-empty posted value counts as checked; a missing or empty value counts as
			// unchecked. For example, "C" gives true and "" gives false.
			bool PostChecked = PostID!=null && ((string)PostID).Length > 0;
			bool  changed = PostChecked != Checked;
			// Going through the Checked setter raises CheckedChanged here, during post data
			// loading, whenever the state flips.
			Checked = PostChecked;
			return changed;
		}
		void System.Web.UI.IPostBackDataHandler.RaisePostDataChangedEvent()
		{
			// The Command event carries the current CommandName and CommandArgument and fires only
			// when AutoPostBack is on.
			if (AutoPostBack)
			{
				OnCommand (new CommandEventArgs ( CommandName , CommandArgument ));
			}
	
		}

		internal string ClickFunc
		{
			get
			{
				return this.clickFunc;
			}
			set
			{
				this.clickFunc = value;
			}
		}
		private bool _AutoPostBack ;
		/// <summary>
		///  单击control时，自动回发到服务器
		/// </summary>
		[Category("Behavior")]	
		[Description("单击控件时，自动回发到服务器")]
		[DefaultValue("False")]
		public bool AutoPostBack
		{
			get
			{ 
				return _AutoPostBack;
			}
			set
			{
				this._AutoPostBack=value;
			}
		}
		/// <summary>
		/// 控件的已选中状态
		/// </summary>
		[Category("Style")]
		[Description("控件的已选中状态")]
		[DefaultValue("False")]
		public bool Checked
		{
			get 
			{ 
				// If no value is stored in view state, the box reads as unchecked.
				return ViewState["Checked"] == null ? false : (bool) ViewState["Checked"];
			}
			set
			{
				// The old value is compared before storing, so assigning the same value raises no
				// CheckedChanged.
				bool hasChanged = false;
				if (Checked != value)
				{
					hasChanged = true;
				}
				ViewState["Checked"] = value;				
				if (hasChanged)
				{
					OnCheckedChanged (EventArgs.Empty);
				}
			}
		}
		/// <summary>
		/// 设置或返回 Command 事件中的命令关联的参数。
		/// </summary>
		[Category("Command")]
		[Description("设置或返回 Command 事件中的命令关联的参数")]
		[DefaultValue("")]
		public string CommandArgument
		{
			get 
			{ 
				if (ViewState["CommandArgument"]!=null)
				{
					return (string)ViewState["CommandArgument"];
				}
				else
					return string.Empty;
			}
			set
			{
				this.ViewState["CommandArgument"] = value;
			}
		}
		/// <summary>
		/// 设置或返回引发事件的命令的名称。
		/// </summary>
		[Category("Command")]
		[Description("设置或返回引发事件的命令的名称。")]
		[DefaultValue("")]
		public string CommandName
		{
			get 
			{ 
				if (ViewState["CommandName"]!=null)
				{
					return (string)ViewState["CommandName"];
				}
				else
					return string.Empty;
			}
			set
			{
				this.ViewState["CommandName"] = value;
			}
		}
		/// <summary>
		/// 显示文字
		/// </summary>
		[Category("Style")]
		[Description("显示文字")]
		[DefaultValue("显示文字")]
		public string Text
		{
			get 
			{ 
				if (ViewState["Text"]!=null)
				{
					return (string)ViewState["Text"];
				}
				else
					return string.Empty;
			}
			set
			{
				this.ViewState["Text"] = value;
			}
		}
	}
}
