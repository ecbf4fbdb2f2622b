/*
 * Renders a date input as a fixed-layout table that holds a text box and a button whose client
 * script opens a date selector for that box. The date lives in view state as Value. OnPreRender
 * copies it into the box and registers the control for postback. On the next postback,
 * LoadPostData compares the posted box value with Value, stores it when it differs and returns
 * true. The page then calls RaisePostDataChangedEvent, which raises DateChanged through the
 * handler list keyed by a static object. Appearance, display language, image path and
 * auto-postback are written into the box and button attributes as the children are built, and an
 * optional required-field validator follows the table.
 */
namespace ValvoNix.Web.UI.WebControls
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using Microsoft.Win32;
    using System.Drawing;
    using System.Collections.Specialized;
    using System.Threading;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.Design;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using System.ComponentModel.Design.Serialization;


    [
    ToolboxData("<{0}:DatePicker runat=server></{0}:DatePicker>"),
    DefaultEvent("DateChanged"),
    Designer(typeof(ValvoNix.Web.UI.Design.WebControls.DatePickerDesigner)),
    ToolboxBitmap(typeof(Calendar)),
    Description("ValvoNix WebControl DatePicker")
    ]

    public class DatePicker : WebControl, IPostBackDataHandler, INamingContainer
    {
        #region attribute fond
        /// <summary>
        /// Shared key for DateChanged handlers in the Events list. The event's add and remove
        /// accessors and OnDateChanged all use this same instance.
        /// </summary>
        private static readonly object DateChangedEvent = new object();

        public enum Language
        {
            CN,
            EN,
            FR,
            RU
        }

        /// <summary>
        /// Cached display language. It only holds once _languageSet is true; until then the getter
        /// overwrites it from the thread culture on every read.
        /// </summary>
        private Language _currentLanguage = Language.RU;
        private bool _languageSet = false;
        /// <summary>
        /// Created with the control, so LoadPostData, AddAttributes, OnPreRender and
        /// CreateChildControls all work on the same text box instance.
        /// </summary>
        private HtmlInputText pDataBox = new HtmlInputText();
        /// <summary>
        /// A plain field, not view state, so the message is not carried across postbacks and holds
        /// only what was set in the current request.
        /// </summary>
        string m_sRequiredErrorMessage;
        #endregion

        #region public void RaisePostDataChangedEvent()
        /// <summary>
        /// The page calls this only after LoadPostData has returned true.
        /// </summary>
        void IPostBackDataHandler.RaisePostDataChangedEvent()
        {
            OnDateChanged(EventArgs.Empty);
        }
        #endregion

        #region public bool LoadPostData(string ControlDataKey, NameValueCollection PostBackDataCollection)
        bool IPostBackDataHandler.LoadPostData(string ControlDataKey, NameValueCollection PostBackDataCollection)
        {
            string strOldValue = Value;
            // The box sits inside this naming container, so its posted value is keyed by its own
            // UniqueID, not by ControlDataKey.
            string strNewValue = PostBackDataCollection[pDataBox.UniqueID];

            // Value returns an empty string rather than null, so this comparison always has a left
            // side. An unchanged post returns false, and no DateChanged follows.
            if (!strOldValue.Equals(strNewValue))
            {
                Value = strNewValue;
                return true;
            }
            else
                return false;
        }
        #endregion

        #region 私有方法
        /// <summary>
        /// Copies the control's colours and options onto the text box and the given button. It is
        /// called from CreateChildControls before the button goes into its cell.
        /// </summary>
        private void AddAttributes(HtmlInputButton pHtmlInputButton)
        {
            // When true, the box is marked read-only here, and the later branch shows the picker
            // button. The false case is also read-only but has no button.
            if (this.InputDisable)
            {
                pDataBox.Attributes.Add("ReadOnly", "True");
            }

            //设置按键相关属性
            if (this.ForeColor != Color.Empty)
            {
                // Colours are written as #rrggbb through ConvertColorToString, so alpha is
                // dropped.
                pDataBox.Style.Add(HtmlTextWriterStyle.Color.ToString(), EPWebControl.ConvertColorToString(this.ForeColor));
            }
            string strBorder = "1Px";
            if (this.BorderStyle == BorderStyle.None || this.BorderStyle == BorderStyle.NotSet)
            {
                strBorder += " Solid";
            }
            else
            {
                strBorder += " " + this.BorderStyle.ToString();
            }
            if (this.BorderColor != Color.Empty)
            {
                strBorder += " " + EPWebControl.ConvertColorToString(this.BorderColor);
            }
            else
            {
                strBorder += " #3D4D81";
            }

            // The same background colour goes to both the button and the box so that the two
            // match.
            if (this.BackColor != Color.Empty)
            {
                string strBackColor = EPWebControl.ConvertColorToString(this.BackColor);
                pHtmlInputButton.Style.Add(HtmlTextWriterStyle.BackgroundColor, strBackColor);
                pDataBox.Style.Add(HtmlTextWriterStyle.BackgroundColor, strBackColor);
            }
            // Limits the box to ten characters.
            this.pDataBox.MaxLength = 10;


            if (this.InputDisable)
            {
                pDataBox.Attributes.Add("Class", "DatePicker_Text");
                // The change check gets the current display language as its second argument, for
                // example MSPlusCheckDate(this,'EN').
                pDataBox.Attributes.Add("onChange", "MSPlusCheckDate(this,'" + this.DispalyLanguage.ToString() + "')");

                //按键上添加
                pHtmlInputButton.Attributes.Add("Class", "DatePicker_Button");
                pHtmlInputButton.Attributes.Add("AutoPostBack", this.AutoPostBack.ToString());
                // The script reaches the text box by climbing from the button to its cell and then
                // its row, then taking the first cell's first child. This relies on
                // CreateChildControls putting the box first in cell one and the button in cell
                // two. AutoPostBack is lowercased so it becomes the script literal true or false.
                pHtmlInputButton.Attributes.Add("onClick",
                    "MShowDateSelector(this.parentElement.parentElement.children[0].children[0],event,'" + DispalyLanguage + "','" + ImagePath + "'," + AutoPostBack.ToString().ToLower() + ");" + "this.blur();");
            }
            else
            {
                // Without the picker, the box gets the alternative style class and stays
                // read-only, and the hidden button is not rendered.
                pDataBox.Attributes.Add("Class", "DatePicker_DisText");
                pDataBox.Attributes.Add("ReadOnly", "True");
                pDataBox.Disabled = false;
                pHtmlInputButton.Visible = false;
            }
        }
        #endregion

        #region protected override void CreateChildControls()
        /// <summary>
        /// Builds an A element holding a one-row table. The first cell has the text box; the
        /// second, 15 units wide, has the picker button. An optional validator follows the table.
        /// </summary>
        protected override void CreateChildControls()
        {
            string strDataBoxID = "DataBoxID";
            // The fixed ID lets the validator find the box through ControlToValidate and gives the
            // box a UniqueID prefixed by this control's ID.
            pDataBox.ID = strDataBoxID;

            // A hidden control builds no children, so Controls stays empty in that case.
            if (this.Visible)
            {
                using (HtmlGenericControl HtmlAnchor1 = new HtmlGenericControl("A"))
                {
                    Table pTable = new Table();
                    pTable.CellPadding = 0;
                    pTable.CellSpacing = 0;
                    // Fixed layout keeps the declared column widths, so the button cell stays at
                    // its set width.
                    pTable.Style["table-layout"] = "fixed";

                    pTable.ID = "tbDate";
                    // Uses the overridden Width, whose numeric value never goes below 100.
                    pTable.Width = Width;

                    TableRow TableRow = new TableRow();


                    TableCell TableCell1 = new TableCell();
                    TableCell1.ID = "tbDateCell1";
                    TableCell1.Style["padding-right"] = "9px";
                    TableCell1.Controls.Add(pDataBox);
                    TableRow.Cells.Add(TableCell1);
                    pTable.Rows.Add(TableRow);

                    TableCell TableCell2 = new TableCell();
                    TableCell2.Width = Unit.Parse("15");
                    TableCell2.HorizontalAlign = HorizontalAlign.Right;

                    using (HtmlInputButton buttonControl = new HtmlInputButton("button"))
                    {
                        AddAttributes(buttonControl);
                        // Clicking the button to open the selector does not trigger page
                        // validation.
                        buttonControl.CausesValidation = false;
                        TableCell2.Controls.Add(buttonControl);
                    }

                    TableRow.Cells.Add(TableCell2);


                    HtmlAnchor1.Controls.Add(pTable);
                    // The validator sits after the table inside the same A element, so its message
                    // renders below the input.
                    if (this.Required)
                    {
                        RequiredFieldValidator Validator = new RequiredFieldValidator();
                        Validator.ID = "RequiredFieldValidator1";
                        Validator.Width = Unit.Percentage(100);
                        Validator.Display = ValidatorDisplay.Dynamic;
                        // Resolved inside this naming container, so it matches the box ID set
                        // above.
                        Validator.ControlToValidate = strDataBoxID;
                        Validator.ErrorMessage = this.RequiredErrorMessage;
                        HtmlAnchor1.Controls.Add(Validator);
                    }
                    this.Controls.Add(HtmlAnchor1);
                }
            }
            // Marks the children as built, so EnsureChildControls does not call this again in the
            // same request.
            this.ChildControlsCreated = true;
            return;
        }
        #endregion

        #region protected override void OnPreRender(EventArgs e)
        protected override void OnPreRender(EventArgs e)
        {
            // Pushes the current Value into the box before rendering, so a value set in code or
            // loaded from a postback is what the browser shows.
            pDataBox.Value = Value;
            base.OnPreRender(e);
            // Registering on every request makes the page call LoadPostData on the next postback,
            // even though this control's own UniqueID is not a posted field name.
            this.Page.RegisterRequiresPostBack(this);
        }
        #endregion

        #region protected override void Render(HtmlTextWriter writer)
        protected override void Render(HtmlTextWriter writer)
        {
            // Only the first child, the A element from CreateChildControls, is rendered, so no
            // outer tag from WebControl is written.
            if (this.Controls[0] != null)
                this.Controls[0].RenderControl(writer);
            else
                base.Render(writer);
        }
        #endregion

        #region protected void OnDateChanged(EventArgs e)
        protected void OnDateChanged(EventArgs e)
        {
            // Looks up the handler stored under DateChangedEvent and invokes it only when a
            // subscriber exists.
            if (Events != null)
            {
                EventHandler onDateChangedHandler = (EventHandler)Events[DateChangedEvent];
                if (onDateChangedHandler != null)
                {
                    onDateChangedHandler(this, e);
                }
            }
        }
        #endregion

        #region protected override void RenderContents(HtmlTextWriter writer)
        protected override void RenderContents(HtmlTextWriter writer)
        {

            base.RenderContents(writer);
        }
        #endregion

        #region property AutoPostBack
        [
        Description("完成日期选择后自动回发到服务器"),
        Category("Behavior"),
        DefaultValue("False")
        ]
        public bool AutoPostBack
        {
            get
            {

                // View state holds a bool. ToString gives True or False, which bool.Parse turns
                // back into the value; an unset value reads as false.
                if (ViewState["AutoPostBack"] == null)
                    return false;
                else
                    return bool.Parse(ViewState["AutoPostBack"].ToString());
            }
            set
            {
                ViewState["AutoPostBack"] = value;
            }
        }
        #endregion

        #region property Language
        [
        Description("设置显示文字的语言"),
        Category("Appearance"),
        DefaultValue("CN")
        ]
        public Language DispalyLanguage
        {
            get
            {
                // Until a language is given through the setter, the getter derives it from the
                // current thread culture. Any culture other than zh-CN or en-US maps to RU, and FR
                // is never produced that way.
                if (_languageSet)
                    return _currentLanguage;
                switch (Thread.CurrentThread.CurrentCulture.Name.ToUpper())
                {
                    case "ZH-CN":
                        _currentLanguage = Language.CN;
                        break;
                    case "EN-US":
                        _currentLanguage = Language.EN;
                        break;
                    case "RU-RU":
                        _currentLanguage = Language.RU;
                        break;
                    default:
                        _currentLanguage = Language.RU;
                        break;
                }
                return _currentLanguage;
            }
            // Setting any value, including RU, pins it, so later reads stop following the thread
            // culture.
            set
            {
                _currentLanguage = value;
                _languageSet = true;
            }
        }
        #endregion

        #region property 验证错误信息
        /// <summary>
        /// 验证错误信息
        /// </summary>		
        public string RequiredErrorMessage
        {
            get { return m_sRequiredErrorMessage; }
            set { m_sRequiredErrorMessage = value; }
        }
        #endregion

        #region property ImagePath
        /// <summary>
        /// Defaults to the relative folder Images/DatePicker/ until set. It is passed unchanged to
        /// the selector script in the button's onClick.
        /// </summary>
        public string ImagePath
        {
            get
            {
                if (ViewState["ImagePath"] == null)
                    return "Images/DatePicker/";
                else
                    return ((string)ViewState["ImagePath"]);
            }
            set { ViewState["ImagePath"] = value; }
        }
        #endregion

        #region property 控制信息是否可以输入
        /// <summary>
        /// When unset, it reads as true, the case in which AddAttributes shows the picker button.
        /// False hides the button.
        /// </summary>
        [
        Description("设置是否允许输入"),
        Category("Appearance"),
        DefaultValue("True")
        ]
        public bool InputDisable
        {
            get
            {
                if (ViewState["InputDisable"] == null)
                    return true;
                else
                    return bool.Parse(ViewState["InputDisable"].ToString());
            }
            set { ViewState["InputDisable"] = value; }
        }
        #endregion

        #region property Value
        [
        Description("设置日期值"),
        Category("Appearance"),
        DefaultValue("")
        ]
        public string Value
        {
            // Returns an empty string when nothing is stored, which lets LoadPostData compare
            // without a null check.
            get
            {
                if (ViewState["Value"] != null)
                    return ((string)ViewState["Value"]);
                else return string.Empty;
            }
            set { ViewState["Value"] = value; }
        }
        #endregion

        #region public override Unit Width
        /// <summary>
        /// A width below a numeric value of 100 becomes 100 pixels. A stored 150px comes back as is
        /// and 80px becomes 100px. 50% also becomes 100px, because only the number is compared, not
        /// the unit type.
        /// </summary>
        public override Unit Width
        {
            get
            {
                if (base.Width.Value > Unit.Parse("99").Value)
                {
                    return base.Width;
                }
                else
                {
                    return Unit.Parse("100");
                }
            }
            set
            {
                base.Width = value;
            }
        }
        #endregion

        #region public bool Required
        /// <summary>
        /// Read while the children are built, so it decides whether the required-field validator
        /// exists.
        /// </summary>
        public bool Required
        {
            get
            {
                // Stored as a bool and cast back directly; reads as false when never set.
                if (ViewState["Required"] != null)
                    return ((bool)ViewState["Required"]);
                else
                    return false;
            }

            set
            {
                ViewState["Required"] = value;
            }
        }
        #endregion

        #region public string ValidationExpression
        string m_sValidationExpression = string.Empty;
        public string ValidationExpression
        {
            get { return m_sValidationExpression; }
            set
            {
                // A blank or whitespace-only value is ignored, so the previous expression stays in
                // place.
                if (value.Trim() != "")
                {
                    m_sValidationExpression = value;
                }
            }
        }
        #endregion

        #region public string ValidateError
        string m_sValidateError = string.Empty;
        public string ValidateError
        {
            get { return m_sValidateError; }
            set { m_sValidateError = value; }
        }
        #endregion

        /// <summary>
        /// Handlers go into the control's Events list under the shared key, which OnDateChanged
        /// reads when a changed date is posted.
        /// </summary>
        public event EventHandler DateChanged
        {
            add { this.Events.AddHandler(DateChangedEvent, value); }
            remove { this.Events.RemoveHandler(DateChangedEvent, value); }
        }
    }
}
