/*
 * A composite ASP.NET Web Forms command button that renders an image button, a link button or both
 * inside a one-cell table, along with two hidden fields. On a click it gathers key values, either
 * from the bound hidden field or from posted form fields named in KeyControlID, and raises
 * CommandClick with a ClickEventArgs whose IsDefaultNav, CommandName and NavigateUrl write
 * straight back into the control. It then optionally builds a URL carrying PostAction and the
 * keys. That URL is either redirected to or assigned to a parent frame by emitted script.
 * CreateChildControls adds every child, and OnLoad then removes the ones the button type or
 * binding mode does not use.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing;
using System.ComponentModel;
using System.Collections.Generic;

namespace ValvoNix.Web.UI.WebControls
{
    /// <summary>
    /// Setters that touch moImgButton or moLinkButton do so directly, because those children are
    /// created with the instance rather than in CreateChildControls. The values therefore hold
    /// whether they are set before or after the child tree is built.
    /// </summary>
    [ToolboxBitmap(typeof(System.Web.UI.WebControls.Button))]
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    [Description("valvoNix.NET Web Command Button")]

    public class VitCommand : CompositeControl, INamingContainer
    {

        # region 类事件

        // Event wrapper delegate methods
        public event ClickedEventHandler CommandClick = null;
        # endregion

        #region 私有方法

        /// <summary>
        /// Created once per control and added to Controls by CreateChildControls. OnLoad may later
        /// remove it again.
        /// </summary>
        private ImageButton moImgButton = new ImageButton();
        private String msButtonImage = String.Empty;

        private int mnImageWidth = 16;
        private int mnImageHeight = 16;
        private LinkButton moLinkButton = new LinkButton();
        private String msClientSideClick = String.Empty;
        private bool mbCausesValidation = false;
        /// <summary>
        /// Unless it is set to an empty string, this value is appended to the navigate URL as
        /// PostAction=&lt;value&gt;, so by default every navigation carries PostAction=None.
        /// </summary>
        private string msCommandName = "None";
        private string msNavigateUrl = String.Empty;
        /// <summary>
        /// One or more posted field names separated by '|'. CommandButton_Click reads each one from
        /// the request in turn.
        /// </summary>
        private string msKeyControlID = String.Empty;
        /// <summary>
        /// Holds the data-bound key value when IsForBoundField is true, and the click handler reads
        /// it back after postback. Otherwise OnLoad removes it from the tree.
        /// </summary>
        private HiddenField moCmdBoundValue = new HiddenField();
        private HiddenField moParaBoundValue = new HiddenField();
        private string msValueFieldName = String.Empty;
        private string msTextFieldName = String.Empty;
        /// <summary>
        /// Name of the query parameter that carries the collected key values. An empty value leaves
        /// the keys out of the URL.
        /// </summary>
        private string msKeyQueryName = "ID";
        private bool mbIsForBoundField = false;
        private EButtonType meButtonType = EButtonType.All;
        private string msScriptPath = String.Empty;
        private string msInnerCssClass = String.Empty;
        private string msNavTarget = String.Empty;
        private string msQueryString = String.Empty;

        #endregion

        /// <summary>
        /// Query parameter name under which CommandName is passed to the target page.
        /// </summary>
        public const string VIT_PostAction = "PostAction";

        /// <summary>
        /// Both children share one click handler, so the image and the link behave identically.
        /// </summary>
        public VitCommand()
        {
            if (this.DesignMode)
                this.Width = new Unit(60);
            moImgButton.Click += new ImageClickEventHandler(CommandButton_Click);
            moLinkButton.Click += new EventHandler(CommandButton_Click);
        }

        /// <summary>
        /// Unused children are removed here, after CreateChildControls has added them all. For
        /// example, ButtonType Link drops the image button, and a non-bound control drops the key
        /// hidden field.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            if (this.Page != null)
            {
                // The include key gets a new Guid on every call, so ASP.NET never treats two
                // includes as duplicates. The script is registered on every request, postbacks
                // included.
                if (!String.IsNullOrEmpty(ScriptPath))
                    this.Page.ClientScript.RegisterClientScriptInclude("CMDS" + Guid.NewGuid(), ScriptPath);
                if (meButtonType == EButtonType.Link)
                    this.Controls.Remove(moImgButton);
                if (meButtonType == EButtonType.Image)
                    this.Controls.Remove(moLinkButton);
                if(!IsForBoundField)
                    this.Controls.Remove(moCmdBoundValue);
                // Registered on every load, so the <ID>_Disabled client function exists on both
                // first requests and postbacks.
                SetClientDisabled();
            }
            RegisterCommandButtonScript();
            base.OnLoad(e);
        }

        /// <summary>
        /// The inline helper functions are emitted only when no external script path is given. The
        /// fixed key "ButtonClient" with this type means several buttons on one page emit the block
        /// only once.
        /// </summary>
        private void RegisterCommandButtonScript()
        {
            if (String.IsNullOrEmpty(ScriptPath))
            {
                // GetCheckedIDs returns the values of checked elements that share a name.
                // DisabledButton toggles the disabled state of the outer element and both
                // children, and points the link at '#' or back at its postback.
                string clstr = "\r\n            <script language='javascript'>\r\n            function GetCheckedIDs(tsKeyControlID)\r\n            {\r\n                var loCheckedIDs = new Array();\r\n                var loKeyCheckbox = document.getElementsByName(tsKeyControlID);\r\n                if(loKeyCheckbox != null)\r\n                {\r\n                    if(loKeyCheckbox.length == null)\r\n                    {\r\n                        if(loKeyCheckbox.checked)\r\n                            loCheckedIDs.push(loKeyCheckbox.value);\r\n                    }\r\n                    else\r\n                    {\r\n                        for(var lnIndex = 0; lnIndex < loKeyCheckbox.length; lnIndex++)\r\n                        {\r\n                            if(loKeyCheckbox[lnIndex].checked)\r\n                                loCheckedIDs.push(loKeyCheckbox[lnIndex].value);\r\n                        }\r\n                    }\r\n                }\r\n                return loCheckedIDs;\r\n            }\r\n            function DisabledButton(tbDisabled,tsButtonID,tsLnkClientID,tsLnkClientID,tsImgClientID)\r\n            {\r\n                if(!tbDisabled)\r\n                {\r\n                    document.getElementById(tsButtonID).disabled = false;\r\n                    document.getElementById(tsLnkClientID).disabled = false;\r\n                    document.getElementById(tsLnkClientID).href = \"javascript:__doPostBack('\"+tsLnkClientID+\"','')\";\r\n                    document.getElementById(tsImgClientID).disabled = false;\r\n                }\r\n                else\r\n                {\r\n                    document.getElementById(tsButtonID).disabled = true;\r\n                    document.getElementById(tsLnkClientID).disabled = true;\r\n                    document.getElementById(tsLnkClientID).href = \"#\";\r\n                    document.getElementById(tsImgClientID).disabled = true;\r\n               }\r\n            }\r\n            </script>\r\n            ";
                this.Page.ClientScript.RegisterClientScriptBlock(this.GetType(), "ButtonClient", clstr);
            }
        }

        /// <summary>
        /// Runs for either child's click. It collects keys, raises CommandClick, then navigates
        /// unless IsDefaultNavigate has been turned off, possibly by the handler itself.
        /// </summary>
        protected void CommandButton_Click(object sender, EventArgs e)
        {
            // An empty target falls back to the current page's app-relative path, for example
            // ~/Orders/List.aspx. The property itself is changed, so the fallback stays on the
            // control.
            if (String.IsNullOrEmpty(NavigateUrl))
                NavigateUrl = this.Page.AppRelativeVirtualPath;
            string lsKeyValues = "";
            // In bound mode the key comes only from the hidden field filled during data binding,
            // and KeyControlID is ignored.
            if (IsForBoundField)
            {
                lsKeyValues = moCmdBoundValue.Value;
            }
            else
            {
                // Example: with KeyControlID "chkRow|txtId", checkboxes named chkRow posting "3,5"
                // and txtId posting "9", the result is "3,5|9". Groups from different fields are
                // separated by '|' and values within a field by ','.
                string[] lsControlIDs = KeyControlID.Split('|');
                foreach (string lsControlID in lsControlIDs)
                {
                    // The separator goes in before checking whether the field was posted. An
                    // absent field after a present one therefore leaves an empty trailing group.
                    if (lsKeyValues!="")
                        lsKeyValues += "|";
                    // HttpRequest's indexer looks through the query string, form, cookies and
                    // server variables, in that order.
                    if (this.Page.Request[lsControlID] != null)
                    {
                        lsKeyValues += this.Page.Request[lsControlID];
                        // A companion field named <id>_IDs can add further comma-separated IDs.
                        // With "3,5" already collected and chkRow_IDs "5,7", only 7 is added,
                        // which gives "3,5,7".
                        if (!String.IsNullOrEmpty(this.Page.Request[lsControlID + "_IDs"]))
                        {
                            string[] lsIDs = this.Page.Request[lsControlID + "_IDs"].Split(',');
                            foreach (string lsID in lsIDs)
                            {
                                if (!String.IsNullOrEmpty(lsID))
                                {
                                    // The duplicate check splits on both ',' and '|', so an ID
                                    // that appears in any earlier group is skipped as well.
                                    if (Array.IndexOf(lsKeyValues.Split(',', '|'), lsID) < 0)
                                    {
                                        if (!String.IsNullOrEmpty(lsKeyValues))
                                            lsKeyValues += ",";
                                        lsKeyValues += lsID;
                                    }
                                }
                            }

                        }
                    }
                }
            }
            // Writes into NavigateUrl itself. On repeat clicks, AppendQueryString's exact-match
            // check keeps the same pair from being added twice.
            if (!String.IsNullOrEmpty(msQueryString))
                NavigateUrl = AppendQueryString(NavigateUrl, msQueryString);
            string lsFinalNavigateUrl = NavigateUrl;
            // A handler may change NavigateUrl, CommandName or IsDefaultNavigate through the event
            // args, because those setters write back into this control.
            if (CommandClick != null)
            {
                CommandClick(this, new ClickEventArgs(this, Parameter, CommandName, lsKeyValues, NavigateUrl, IsDefaultNavigate, KeyQueryName,moLinkButton.Text));
            }
            if (IsDefaultNavigate)
            {
                // NavigateUrl is read again after the handler so that a redirect target set by the
                // handler takes effect.
                lsFinalNavigateUrl = NavigateUrl;
                if (!String.IsNullOrEmpty(NavigateUrl))
                {
                    // Example: NavigateUrl ~/Edit.aspx, CommandName Edit, KeyQueryName ID and keys
                    // "3,5" give ~/Edit.aspx?PostAction=Edit&ID=3,5.
                    if (!String.IsNullOrEmpty(CommandName))
                        lsFinalNavigateUrl = AppendQueryString(lsFinalNavigateUrl, VIT_PostAction + "=" + CommandName);
                    if (!String.IsNullOrEmpty(KeyQueryName))
                        lsFinalNavigateUrl = AppendQueryString(lsFinalNavigateUrl, KeyQueryName + "=" + lsKeyValues);
                }
                // With a frame target the browser navigates from script, so an app-relative ~ path
                // has to be resolved to a client URL first. Response.Redirect accepts ~ paths
                // itself.
                if (!String.IsNullOrEmpty(NavTarget))
                {
                    if (!String.IsNullOrEmpty(lsFinalNavigateUrl) && lsFinalNavigateUrl.StartsWith("~"))
                        lsFinalNavigateUrl = this.ResolveUrl(lsFinalNavigateUrl);
                    // Both the frame name and the URL are JavaScript-string-encoded, so quotes in
                    // either cannot end the string literal. The key includes the control ID, so
                    // each button registers its own block.
                    this.Page.ClientScript.RegisterClientScriptBlock(this.GetType(), this.ID + "_ClientNavigateUrl", "window.parent.frames['" + HttpUtility.JavaScriptStringEncode(msNavTarget) + "'].location = '" + HttpUtility.JavaScriptStringEncode(lsFinalNavigateUrl) + "';", true);
                }
                else
                {
                    // Response.Redirect with one argument ends the current response, so nothing
                    // after this runs for the request.
                    this.Page.Response.Redirect(lsFinalNavigateUrl);
                }
            }
        }

        /// <summary>
        /// Emits &lt;ID&gt;_Disabled(tbDisabled), which forwards this control's client ID and both
        /// children's client IDs to DisabledButton. That function must exist on the page, from the
        /// inline block or the script at ScriptPath.
        /// </summary>
        public void SetClientDisabled()
        {
            string loStr = "\r\n                <script language='javascript'>\r\n                function " + this.ID + "_Disabled(tbDisabled){\r\n                    DisabledButton("
                         + "tbDisabled,'" + this.ClientID + "','" + moLinkButton.ClientID + "','" + moLinkButton.ClientID + "','" + moImgButton.ClientID
                         + "')\r\n                }\r\n                </script>\r\n            ";
            // The registration key includes the client ID, so every instance on a page gets its
            // own block emitted.
            this.Page.ClientScript.RegisterClientScriptBlock(this.GetType(), "DisabledClient" + this.ClientID, loStr);
        }


        /// <summary>
        /// Read only inside CreateChildControls. Unlike HoverCssClass, setting it does not rebuild
        /// the children, so a change shows only when the child controls are next created.
        /// </summary>
        public string InnerCssClass
        {
            get
            {
                return msInnerCssClass;
            }
            set
            {
                msInnerCssClass = value;
            }
        }

        [Bindable(false)]
        [Category("valvoNix.NET Control")]
        [Description("Set and get navigate target with frameset")]
        public string NavTarget
        {
            get { return msNavTarget; }
            set { msNavTarget = value; }
        }

        [Bindable(false)]
        [Category("valvoNix.NET Control")]
        [Description("Set and get navigate query string")]
        public string QueryString
        {
            get { return msQueryString; }
            set { msQueryString = value; }
        }


        /// <summary>
        /// Defaults to true, so a click navigates unless this is turned off here or by a
        /// CommandClick handler through ClickEventArgs.IsDefaultNav.
        /// </summary>
        private bool mbIsDefaultNavigate = true;
        [Bindable(false)]
        [Category("valvoNix.NET Control")]
        [DefaultValue("false")]
        [Description("Is default navigate")]
        public bool IsDefaultNavigate
        {
            get { return mbIsDefaultNavigate; }
            set { mbIsDefaultNavigate = value; }
        }

        [Bindable(false)]
        [Category("valvoNix.NET Control")]
        [Description("Transfer query name of key")]
        public string KeyQueryName
        {
            get { return msKeyQueryName; }
            set { msKeyQueryName = value; }
        }

        [Bindable(false)]
        [Category("valvoNix.NET Control")]
        [DefaultValue("")]
        [Description("设置客户端脚本")]
        public string ScriptPath
        {
            get
            {
                return msScriptPath;
            }
            set
            {
                msScriptPath = value;
            }
        }

        [Category("valvoNix.NET Control")]
        [Bindable(false)]
        [DefaultValue("false")]
        [Description("设置作为绑定列")]
        public bool IsForBoundField
        {
            get
            {
                return mbIsForBoundField;
            }
            set
            {
                mbIsForBoundField = value;
            }
        }

        [Bindable(true)]
        [Category("valvoNix.NET Control")]
        [Description("设置绑定字段")]
        public string ValueFieldName
        {
            get { return msValueFieldName; }
            set { msValueFieldName = value; }
        }

        [Category("valvoNix.NET Control")]
        [Description("Display text bounding field name")]
        [Bindable(true)]
        public string TextFieldName
        {
            get { return msTextFieldName; }
            set { msTextFieldName = value; }
        }

        /// <summary>
        /// 设置命令类型 
        /// 值为    None或Edit
        /// </summary>
        [Bindable(false)]
        [Category("valvoNix.NET Control")]
        [Description("设置命令类型")]
        [DefaultValue("None")]
        public string CommandName
        {
            get { return msCommandName; }
            set { msCommandName = value; }
        }

        [Bindable(false)]
        [Category("valvoNix.NET Control")]
        [Description("设置控件显示类型")]
        public EButtonType ButtonType
        {
            get
            {
                return meButtonType;
            }
            set
            {
                // The visibility set here only hides the unused child. CreateChildControls and
                // OnLoad also read meButtonType, and they are what leave the unused child out of
                // the tree.
                meButtonType = value;
                switch (value)
                {
                    case EButtonType.Image:
                        moLinkButton.Visible = false;
                        moImgButton.Visible = true;
                        break;
                    case EButtonType.Link:
                        moLinkButton.Style.Add("padding-left", "1px");
                        moLinkButton.Visible = true;
                        moImgButton.Visible = false;
                        break;
                    default:
                        moLinkButton.Style.Add("padding-left", "1px");
                        moLinkButton.Visible = true;
                        moImgButton.Visible = true;
                        break;
                }
                // Builds the children now if they do not exist yet, so later setters and OnLoad
                // always work on a populated Controls collection.
                this.EnsureChildControls();
            }
        }

        /// <summary>
        /// 设置导航命令的Url地址
        /// </summary>
        [Bindable(false)]
        [Category("valvoNix.NET Control")]
        [Description("导航目标的EventID")]
        public string NavigateUrl
        {
            get
            {
                return msNavigateUrl;
            }
            set
            {
                msNavigateUrl = value;
            }
        }

        [Bindable(false)]
        [Category("valvoNix.NET Control")]
        [Description("导航目标的EventID")]
        public string KeyControlID
        {
            get { return msKeyControlID; }
            set { msKeyControlID = value; }
        }

        [Bindable(true)]
        [Category("valvoNix.NET Control")]
        [Description("传递参数")]
        public string Parameter
        {
            // Kept in a hidden child field rather than in a member, so the value is rendered into
            // the page and comes back with the posted form.
            get { return moParaBoundValue.Value; }
            set { moParaBoundValue.Value = value; }
        }

        [Bindable(false)]
        [Category("valvoNix.NET Control")]
        [Description("设置图片文件名")]
        public string ButtonImage
        {
            get
            {
                return msButtonImage;
            }
            set
            {
                msButtonImage = value;
                // ImageUrl is set straight away. The Enabled setter later switches between this
                // image and DisabledButtonImage.
                moImgButton.ImageUrl = value;
            }
        }

        private string msDisabledButtonImage = String.Empty;
        [Bindable(false)]
        [Category("valvoNix.NET Control")]
        [Description("设置失效图片文件名")]
        public string DisabledButtonImage
        {
            get
            {
                return msDisabledButtonImage;
            }
            set
            {
                msDisabledButtonImage = value;
            }
        }

        [Bindable(false)]
        [Category("valvoNix.NET Control")]
        [DefaultValue("16")]
        [Description("设置图片宽度")]
        public int ImageWidth
        {
            get { return mnImageWidth; }
            set
            {
                mnImageWidth = value;
                moImgButton.Width = new Unit(value);
            }
        }

        private string msHoverCssClass = String.Empty;

        [Bindable(false)]
        [Category("valvoNix.NET Control")]
        [Description("Set Hover Css Class for Cmd Button")]
        public string HoverCssClass
        {
            get { return msHoverCssClass; }
            set
            {
                msHoverCssClass = value;
                // The hover behaviour lives in the table markup built by CreateChildControls, so
                // the children are rebuilt to pick up the new class.
                RecreateChildControls();
            }
        }


        private string msImgCssClass = String.Empty;

        [Bindable(false)]
        [Category("valvoNix.NET Control")]
        [Description("设置图片Css Class")]
        public string ImgCssClass
        {
            get { return msImgCssClass; }
            set
            {
                msImgCssClass = value;
            }
        }

        [Bindable(false)]
        [Category("valvoNix.NET Control")]
        [DefaultValue("16")]
        [Description("设置图片高度")]
        public int ImageHeight
        {
            get { return mnImageHeight; }
            set
            {
                mnImageHeight = value;
                moImgButton.Height = new Unit(value);
            }
        }

        private string msLinkText = "";

        [Bindable(false)]
        [Category("valvoNix.NET Control")]
        [Description("设置超链接文本")]
        [DefaultValue("链接文本")]
        public string LinkText
        {
            set
            {
                moLinkButton.Text = value;
                msLinkText = value;
                // With only the image shown, the control's width is narrowed to the image width,
                // for example 16px by default.
                if (ButtonType == EButtonType.Image)
                    this.Width = new Unit(ImageWidth);
            }
            get
            {
                return msLinkText;
            }
        }

        public override Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                base.ForeColor = value;
                moLinkButton.ForeColor = value;
            }
        }

        public override bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                base.Visible = value;
                moImgButton.Visible = value;
                moLinkButton.Visible = value;
            }
        }

        public override bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;
                moImgButton.Enabled = value;
                moLinkButton.Enabled = value;
                // When disabled, DisabledButtonImage is used if it is set; otherwise the normal
                // image stays.
                if (value)
                    moImgButton.ImageUrl = ButtonImage;
                else
                    moImgButton.ImageUrl = String.IsNullOrEmpty(DisabledButtonImage) ? ButtonImage : DisabledButtonImage;
            }
        }

        [Bindable(false)]
        [Category("valvoNix.NET Control")]
        [DefaultValue(false)]
        [Description("是否要引发验证")]
        public bool CausesValidation
        {
            set
            {
                // Pushed to both children at once. CreateChildControls copies the same value again
                // when it runs.
                mbCausesValidation = value;
                moLinkButton.CausesValidation = value;
                moImgButton.CausesValidation = value;
            }
            get
            {
                return mbCausesValidation;
            }
        }

        [Bindable(true)]
        [Category("valvoNix.NET Control")]
        [Description("设置客户端onclick事件,可用来客户端验证")]
        public string ClientSideClick
        {
            get { return msClientSideClick; }
            set
            {
                // Each assignment appends to the text already held instead of replacing it. The
                // whole accumulated script becomes the outer element's onclick attribute.
                msClientSideClick += value;
                if (msClientSideClick != "")
                {
                    this.Attributes.Add("onclick", msClientSideClick);
                }
            }
        }

        [Bindable(false)]
        [Category("valvoNix.NET Control")]
        [Description("验证分组")]
        public string ValidationGroup
        {
            get
            {
                return moLinkButton.ValidationGroup;
            }
            set
            {
                // The getter reports the link button's group, so both children are kept in step
                // here.
                moLinkButton.ValidationGroup = value;
                moImgButton.ValidationGroup = value;
            }
        }

        public enum EButtonType
        {
            All, //ImgButton+LnkButton
            Link, //LnkButton
            Image//ImgButton
        }

        #region 创建Web 窗体设计器生成的内容

        /// <summary>
        /// 创建子控件集合。
        /// </summary>
        protected override void CreateChildControls()
        {
            // Opens a centred, borderless one-cell table that holds the buttons. A hover class
            // adds mouse-over and mouse-out handlers that switch between the hover class and
            // InnerCssClass; otherwise InnerCssClass, if set, becomes the table's class.
            string lStrTable = String.Empty;
            if (!String.IsNullOrEmpty(msHoverCssClass))
            {
                lStrTable = "<table cellpadding='0' cellspacing='0' border='0' align='center' style='margin:3px;' onMouseOver=\"this.className='" + msHoverCssClass + "';\" onMouseOut=\"this.className='" + msInnerCssClass + "';\"><tr><td nowrap align='center'>";
            }
            else
            {
                if (!String.IsNullOrEmpty(msInnerCssClass))
                    lStrTable = "<table cellpadding='0' cellspacing='0' border='0' align='center' class='" + msInnerCssClass + "' style='margin:3px;'><tr><td nowrap align='center'>";
                else
                    lStrTable = "<table cellpadding='0' cellspacing='0' border='0' align='center' style='margin:3px;'><tr><td nowrap align='center'>";
            }

            this.Controls.Add(new LiteralControl(lStrTable));

            // The image is added for All and Image. Its size, validation and command name are
            // copied from the fields at build time.
            if (meButtonType != EButtonType.Link)
            {
                moImgButton.Width = new Unit(mnImageWidth);
                // Without an image CSS class, inline padding and a -3px bottom margin are applied
                // instead. Setting ImgCssClass replaces all three.
                if (String.IsNullOrEmpty(msImgCssClass))
                {
                    moImgButton.Style.Add("padding-right", "1px");
                    moImgButton.Style.Add("padding-left", "2px");
                    moImgButton.Style.Add("margin-bottom", "-3px");
                }
                else
                {
                    moImgButton.CssClass = msImgCssClass;
                }
                moImgButton.Height = new Unit(mnImageHeight);
                moImgButton.CausesValidation = CausesValidation;
                moImgButton.CommandName = msCommandName;

                this.Controls.Add(moImgButton);
            }

            // The link is added for All and Link, with its underline turned off by an inline
            // style.
            if (meButtonType != EButtonType.Image)
            {
                moLinkButton.Text = LinkText;
                moLinkButton.ForeColor = ForeColor;
                moLinkButton.CausesValidation = CausesValidation;
                moLinkButton.Style.Add("text-decoration", "none");
                moLinkButton.CommandName = msCommandName;

                this.Controls.Add(moLinkButton);
            }

            // Both hidden fields are always added here. OnLoad removes the key field later when
            // the control is not in bound mode.
            this.Controls.Add(moCmdBoundValue);
            this.Controls.Add(moParaBoundValue);

            this.Controls.Add(new LiteralControl("</td></tr></table>"));
            this.Style.Add("text-align", "center");
            base.CreateChildControls();
        }

        protected override void OnDataBinding(EventArgs e)
        {
            base.OnDataBinding(e);
            // Values come from the data item of the binding container, for example a grid row.
            // ValueFieldName OrderId reads DataItem.OrderId into the hidden key field, which the
            // click handler reads after postback.
            if (!this.DesignMode)
            {
                if (!String.IsNullOrEmpty(msValueFieldName) && IsForBoundField)
                {
                    moCmdBoundValue.Value = DataBinder.Eval(this.BindingContainer, "DataItem." + ValueFieldName).ToString();
                }
                if (!String.IsNullOrEmpty(msTextFieldName) && IsForBoundField)
                {
                    moLinkButton.Text = DataBinder.Eval(this.BindingContainer, "DataItem." + TextFieldName).ToString();
                }

            }
            else
            {
                // In the designer the link shows the bound field name in brackets, for example
                // [Title], as a placeholder.
                moLinkButton.Text = "[" + TextFieldName + "]";
            }

        }

        protected override void LoadControlState(object savedState)
        {
            // Slot 0 holds the base view state and slots 1 to 6 hold the six string fields. The
            // order has to match SaveControlState exactly.
            object[] ctlState = (object[])savedState;
            base.LoadViewState(ctlState[0]);
            msCommandName = (string)ctlState[1];
            msKeyControlID = (string)ctlState[2];
            msNavigateUrl = (string)ctlState[3];
            msNavTarget = (string)ctlState[4];
            msLinkText = (string)ctlState[5];
            msQueryString = (string)ctlState[6];
        }

        protected override object SaveControlState()
        {
            // Seven slots: the base view state, followed by CommandName, KeyControlID,
            // NavigateUrl, NavTarget, LinkText and QueryString.
            object[] ctlState = new object[7];
            ctlState[0] = base.SaveViewState();
            ctlState[1] = msCommandName;
            ctlState[2] = msKeyControlID;
            ctlState[3] = msNavigateUrl;
            ctlState[4] = msNavTarget;
            ctlState[5] = msLinkText;
            ctlState[6] = msQueryString;
            return ctlState;
        }

        /// <summary>
        /// Appends one name=value pair, using '?' or '&amp;' depending on whether the URL already
        /// has a query. The URL is returned unchanged if the exact pair is already present.
        /// </summary>
        public static string AppendQueryString(string tsUrl, string tsQueryString)
        {
            // An empty URL yields only the pair, with no '?'. For example, ("", "PostAction=Edit")
            // gives "PostAction=Edit".
            if (String.IsNullOrEmpty(tsUrl))
                return tsQueryString;
            if (tsQueryString == "")
                return tsUrl;
            int x = tsUrl.IndexOf("?");
            if (x >= 0)
            {
                // Only an exact match of the whole pair counts as already present. With
                // "a.aspx?PostAction=Edit", adding "PostAction=Delete" gives
                // "a.aspx?PostAction=Edit&PostAction=Delete".
                string[] lasParas = tsUrl.Substring(x + 1).Split('&');
                foreach (string lsPara in lasParas)
                    if (lsPara.Equals(tsQueryString))
                        return tsUrl;
                return tsUrl + "&" + tsQueryString;
            }
            else
            {
                return tsUrl + "?" + tsQueryString;
            }
        }

        #endregion

    }
    /// <summary>
    /// Event data for CommandClick. IsDefaultNav, CommandName and NavigateUrl read from and write
    /// to the sending VitCommand. Parameter, KeyValues, KeyQueryName and Text are plain copies, so
    /// changing them does not affect the navigation that follows.
    /// </summary>
    public class ClickEventArgs : System.ComponentModel.CancelEventArgs
    {
        public String Parameter = "";
        public String msCommandName = "";
        public String KeyValues = "";
        private String msNavigateUrl = "";
        private bool mbIsDefaultNav = false;
        public String KeyQueryName = "";
        public string Text = "";
        private object moSender = null;

        public ClickEventArgs(Object toSender, String tsParameter, String tsCommandName, String tsKeyValues, String tsNavigateUrl, bool tbIsDefaultNav, String tsKeyQueryName, string tsText)
        {
            // moSender is assigned last, so the property setters used here fill only the local
            // fields and write nothing back to the control.
            Parameter = tsParameter;
            msCommandName = tsCommandName;
            KeyValues = tsKeyValues;
            NavigateUrl = tsNavigateUrl;
            IsDefaultNav = tbIsDefaultNav;
            KeyQueryName = tsKeyQueryName;
            Text = tsText;
            moSender = toSender;
        }

        /// <summary>
        /// When the sender is a VitCommand, this reads the control's live IsDefaultNavigate, and
        /// setting it to false stops the click handler's navigation.
        /// </summary>
        public bool IsDefaultNav
        {
            get
            {
                if (moSender is VitCommand)
                {
                    return ((VitCommand)moSender).IsDefaultNavigate;
                }
                else
                    return mbIsDefaultNav;
            }
            set
            {
                mbIsDefaultNav = value;
                if (moSender is VitCommand)
                {
                    ((VitCommand)moSender).IsDefaultNavigate = value;
                }
            }
        }

        public String CommandName
        {
            get
            {
                if (moSender is VitCommand)
                {
                    return ((VitCommand)moSender).CommandName;
                }
                else
                    return msCommandName;
            }
            set
            {
                msCommandName = value;
                if (moSender is VitCommand)
                {
                    ((VitCommand)moSender).CommandName = value;
                }
            }
        }

        /// <summary>
        /// A NavigateUrl set in a handler replaces the control's own NavigateUrl, and the click
        /// handler then uses it for the redirect or frame navigation.
        /// </summary>
        public String NavigateUrl
        {
            get
            {
                if (moSender is VitCommand)
                {
                    return ((VitCommand)moSender).NavigateUrl;
                }
                else
                    return msNavigateUrl;
            }
            set
            {
                msNavigateUrl = value;
                if (moSender is VitCommand)
                {
                    ((VitCommand)moSender).NavigateUrl = value;
                }
            }
        }


    }
    // Event Deleagte  
    public delegate void ClickedEventHandler(Object toSender, ClickEventArgs e);

}
