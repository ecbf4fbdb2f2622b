/*
 * Renders a server-built HTML table inside a div. Rows come either from the Add* methods directly,
 * or from columns registered with SetBindColumn followed by BindData against a DataTable.
 * CreateChildControls builds hidden inputs and two link buttons that carry client state. The
 * emitted script writes a column name or command into those inputs and then runs the matching link
 * button's postback href, so on the next request the Click handlers read the inputs and raise
 * HeadCellClicked or OnCommand. Striping relies on a field that flips on each AddBodyRow call, so
 * body rows must be added in display order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Security.Permissions;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Dalrizo.WebControls
{
    /// <summary>
    /// BmTable 为自定义扩展的控件，用于显示来自DataSet中的数据。
    /// </summary>
    [ToolboxData("<{0}:BmTable runat=\"server\"></{0}:BmTable>"),
    Designer(typeof(BmDefaultDesigner<BmTable>)),
    AspNetHostingPermission(SecurityAction.LinkDemand, Level = AspNetHostingPermissionLevel.Minimal),
    AspNetHostingPermission(SecurityAction.InheritanceDemand, Level = AspNetHostingPermissionLevel.Minimal)]
    public class BmTable : CompositeControl
    {
        #region diagram
        /*
            Table Structure
            ------------------------------------
            | Head Row                         |
            ------------------------------------
            | Body Row                         |
            ------------------------------------
            | Foot Row                         |
            ------------------------------------
         */
        #endregion

        protected override HtmlTextWriterTag TagKey
        {
            get
            {
                // Rendering as a div wraps the hidden inputs, link buttons, style block, table and
                // script in one element.
                return HtmlTextWriterTag.Div;
            }
        }

        /// <summary>
        /// Hands out the inner table's live style collection; EnsureChildControls is needed because
        /// the table only exists after CreateChildControls.
        /// </summary>
        public CssStyleCollection TableStyle
        {
            get
            {
                EnsureChildControls();
                return table.Style;
            }
        }

        [
        Browsable(true),
        Category("BmTable"),
        DefaultValue("100%"),
        Description("表格的宽度Style，可以是固定单位，也可以是百分比")
        ]
        public string BodyWidth
        {
            // Returns an empty string when nothing was set; OnPreRender copies whatever this
            // returns onto the table width at render time.
            get
            {
                if (ViewState["TableWidth"] == null)
                    return "";
                else
                    return ViewState["TableWidth"] as string;
            }
            // Writes to the live table and to ViewState; only the ViewState copy survives a
            // postback, where OnPreRender reapplies it.
            set
            {
                EnsureChildControls();
                table.Style[HtmlTextWriterStyle.Width] = value;
                ViewState["TableWidth"] = value;
            }
        }

        [
        Category("BmTable"),
        Browsable(true),
        DefaultValue(true),
        Description("是否使用默认CSS样式，默认为使用")
        ]
        public bool UseDefaultCss
        {
            // Read only inside CreateChildControls, so it must be set before the child controls
            // are created to have any effect on the emitted style block.
            get
            {
                if (ViewState["UseDefaultCss"] == null)
                {
                    return true;
                }
                else
                {
                    return (bool)ViewState["UseDefaultCss"];
                }
            }
            set
            {
                ViewState["UseDefaultCss"] = value;
            }
        }

        [Browsable(true),
        Category("BmTable"),
        Description("升序指示图片地址"),
        DefaultValue("up.gif")
        ]
        public string SortImageUrl
        {
            // Falls back to up.gif. AddHeadCell treats an empty value here as turning off the sort
            // indicator entirely, for descending sorts as well.
            get
            {
                if (ViewState["SortImageUrl"] == null)
                {
                    return "up.gif";
                }
                else
                    return ViewState["SortImageUrl"] as string;
            }
            set
            {
                ViewState["SortImageUrl"] = value;
            }
        }

        [Browsable(true),
        Category("BmTable"),
        Description("降序指示图片Url"),
        DefaultValue("down.gif")
        ]
        public string SortDescImageUrl
        {
            // Used only when the sorted column is descending; an empty value here does not disable
            // the indicator.
            get
            {
                if (ViewState["SortDescImageUrl"] == null)
                {
                    return "down.gif";
                }
                else
                    return ViewState["SortDescImageUrl"] as string;
            }
            set
            {
                ViewState["SortDescImageUrl"] = value;
            }
        }

        [
        Browsable(true),
        Category("BmTable"),
        DefaultValue(true),
        Description("是否隔行变色")
        ]
        public bool IsSwitchBodyRowColor
        {
            // Checked by AddBodyRow on each call; when false, every body row keeps
            // BmTable_NormalRow and the stripe toggle does not advance.
            get
            {
                if (ViewState["IsSwitchBodyRowColor"] == null)
                {
                    return true;
                }
                else
                    return (bool)ViewState["IsSwitchBodyRowColor"];
            }
            set
            {
                ViewState["IsSwitchBodyRowColor"] = value;
            }
        }

        [
        Browsable(true),
        Category("BmTable"),
        DefaultValue(true),
        Description("是否启用点击列排序")
        ]
        public bool IsSortClickedColumn
        {
            // When false, AddHeadCell renders the plain title even when a column name is given: no
            // link and no indicator image.
            get
            {
                if (ViewState["IsSortClickedColumn"] == null)
                {
                    return true;
                }
                else
                    return (bool)ViewState["IsSortClickedColumn"];
            }
            set
            {
                ViewState["IsSortClickedColumn"] = value;
            }
        }

        [
        Browsable(true),
        Category("BmTable"),
        DefaultValue(true),
        Description("是否高亮显示点击行")
        ]
        public bool IsHighlightClickedRow
        {
            // Controls whether AddBodyRow attaches the client onclick that calls the highlight
            // script; rows already added keep what they got.
            get
            {
                if (ViewState["IsHighlightClickedRow"] == null)
                {
                    return true;
                }
                else
                    return (bool)ViewState["IsHighlightClickedRow"];
            }
            set
            {
                ViewState["IsHighlightClickedRow"] = value;
            }
        }

        [
        Browsable(true),
        Category("BmTable"),
        DefaultValue(false),
        Description("是否降序")
        ]
        public bool IsSortDesc
        {
            // Backed by a hidden input rather than ViewState, so the value comes from the posted
            // form. Boolean.Parse accepts the initial "false" and the True/False written by the
            // click handler; other text throws.
            get
            {
                EnsureChildControls();
                if (string.IsNullOrEmpty(hiddenIsSortDesc.Value))
                {
                    return false;
                }
                else
                    return Boolean.Parse(hiddenIsSortDesc.Value);
            }
            set
            {
                EnsureChildControls();
                // bool.ToString yields "True" or "False", which matches the exact-case comparisons
                // in AddHeadCell and linkButtonSort_Click.
                hiddenIsSortDesc.Value = value.ToString();
            }
        }

        [
        Browsable(true),
        Category("BmTable"),
        Description("排序列的名称")
        ]
        public string SortColumnName
        {
            // Holds the column name the client script wrote just before posting the sort link;
            // AddHeadCell compares it against each header's column name.
            get
            {
                EnsureChildControls();
                return hiddenSortColumnName.Value;
            }
            set
            {
                EnsureChildControls();
                hiddenSortColumnName.Value = value;
            }
        }

        #region Fields
        /// <summary>
        /// Child controls created in CreateChildControls. The hidden inputs carry client state
        /// across postbacks, and the script evaluates the two link buttons' hrefs to post back.
        /// </summary>
        protected Literal labelScript;
        protected HtmlInputHidden hiddenHighlightRowID;
        protected HtmlInputHidden hiddenSortColumnName;
        protected HtmlInputHidden hiddenIsSortDesc;
        protected LinkButton linkButtonSort;
        protected LinkButton linkButtonCommand;
        protected HtmlInputHidden hiddenCommandName;
        protected HtmlInputHidden hiddenCommandArguments;
        protected Table table;
        protected Literal literalCss;
        #endregion

        #region  Event

        /// <summary>
        /// Handlers receive the clicked column name and the direction after it has already been
        /// toggled.
        /// </summary>
        public delegate void HeadCellClickedHandler(object sender, SortEventArgs e);

        public event HeadCellClickedHandler HeadCellClicked = null;

        /// <summary>
        /// Raised with the command name and arguments that the client ExecCmd function wrote into
        /// the hidden inputs.
        /// </summary>
        public event BmTableCmdEventHandler OnCommand = null;

        #endregion

        #region
        /// <summary>
        /// Every control whose ClientID SetScript embeds must be created and added before SetScript
        /// runs, because a ClientID depends on the control's place under this naming container.
        /// </summary>
        protected override void CreateChildControls()
        {
            //linkButtonCommand
            this.linkButtonCommand = new LinkButton();
            this.linkButtonCommand.ID = "linkButtonCommand";
            this.linkButtonCommand.Click += new EventHandler(this.linkButtonCommand_Click);
            this.Controls.Add(this.linkButtonCommand);

            //hiddenCommandName
            this.hiddenCommandName = new HtmlInputHidden();
            this.hiddenCommandName.ID = "hiddenCommandName";
            this.Controls.Add(this.hiddenCommandName);

            //hiddenCommandArguments
            this.hiddenCommandArguments = new HtmlInputHidden();
            this.hiddenCommandArguments.ID = "hiddenCommandArguments";
            this.Controls.Add(this.hiddenCommandArguments);

            //hiddenHightlightRowID
            this.hiddenHighlightRowID = new HtmlInputHidden();
            this.hiddenHighlightRowID.ID = "hiddenHighlightRowID";
            this.Controls.Add(this.hiddenHighlightRowID);

            //hiddenSortColumnName
            this.hiddenSortColumnName = new HtmlInputHidden();
            this.hiddenSortColumnName.ID = "hiddenSortColumnName";
            this.Controls.Add(this.hiddenSortColumnName);

            //hiddenIsSortDesc
            this.hiddenIsSortDesc = new HtmlInputHidden();
            this.hiddenIsSortDesc.ID = "hiddenIsSortDesc";
            // Starts as lowercase "false" so IsSortDesc parses on the first request; see
            // linkButtonSort_Click for how it toggles.
            this.hiddenIsSortDesc.Value = "false";
            this.Controls.Add(this.hiddenIsSortDesc);

            //linkButtonSort
            this.linkButtonSort = new LinkButton();
            this.linkButtonSort.ID = "linkButtonSort";
            this.linkButtonSort.Click += new EventHandler(this.linkButtonSort_Click);
            this.Controls.Add(this.linkButtonSort);

            //literalCss
            this.literalCss = new Literal();
            this.literalCss.ID = "literalCss";
            if (UseDefaultCss)
            {
                this.literalCss.Text = SetCss();
            }
            this.Controls.Add(this.literalCss);

            //table
            this.table = new Table();
            this.table.ID = "table";
            this.table.CssClass = "BmTable";
            this.Controls.Add(this.table);

            //labelScript
            this.labelScript = new Literal();
            this.labelScript.ID = "labelScript";
            // The script is built once, from the ClientIDs of the controls above. It is added
            // after the table, so its closing re-highlight statement runs once the rows and hidden
            // input already exist in the page.
            this.labelScript.Text = SetScript();
            this.Controls.Add(this.labelScript);

            base.CreateChildControls();
        }

        /// <summary>
        /// These class names are the ones assigned by the Add* methods and the highlight script;
        /// renaming one side alone drops that styling.
        /// </summary>
        private string SetCss()
        {
            return
                @"
<style type=""text/css"">
    .BmTable {border-width: 0px;border-spacing: 0px;border-collapse:collapse;border-style: solid;border-color: Black;}
    .BmTable_HeadRow{color:Black;background-color:#bbddff;}
    .BmTable_NormalRow{color:Black;background-color:#e6f2ff;}
    .BmTable_SwitchRow{color:Black;background-color:#ffffff;}
    .BmTable_FootRow{color:Black;background-color:#ffc0cb;}
    .BmTable_HightLightRow{color:Black;background-color:#ffebc9;}
    .BmTable_HeadCell{border-width: 1px;border-style: solid;}
    .BmTable_BodyCell{border-width: 1px;border-style: solid;}
</style>";
        }

        /// <summary>
        /// {0} prefixes every global so several BmTable instances on one page do not collide; {3}
        /// to {8} are the ClientIDs of the hidden inputs and link buttons, and JavaScript braces
        /// are doubled for String.Format. The highlight function restores the previous row's class,
        /// records the clicked row's id so the final line re-highlights it after a postback, then
        /// calls a page-level InitSelect if one exists, ignoring any error.
        /// </summary>
        private string SetScript()
        {
            return
                String.Format(
                @"
<script type=""text/javascript"">
    var {0}_lastHighlightTR;
    var {0}_lastHighlightTR_ClassName;

    function {0}_highlightRow(obj)
    {{
        var lastHighlightTR = {0}_lastHighlightTR;
        var trid;

        if(obj && obj.tagName ==""TR"")
        {{
	        if(lastHighlightTR)
	        {{
		        if(lastHighlightTR == obj)
			        return;
		        lastHighlightTR.className = {0}_lastHighlightTR_ClassName;
	        }}
	        trid = obj.id;        	
	        lastHighlightTR = obj; 
            {0}_lastHighlightTR_ClassName = obj.className;      	
	        obj.className = ""{2}"";    	
        }}				 

        if(trid) document.getElementById(""{3}"").value = trid;

        if(lastHighlightTR)
        {{
            {0}_lastHighlightTR = lastHighlightTR;
        }}   

        try{{InitSelect();}}catch(e){{}}         
    }}

    function {0}_onHeadClick(columnName)
    {{
        document.getElementById(""{4}"").value = columnName;
        var sortHref = document.getElementById(""{5}"")
        eval(sortHref.href);
    }}

    function {0}_ExecCmd(cmd,args,msg)
    {{
        if (msg && msg != '')
        {{
            if (confirm(msg) == false)
            {{
                return;
            }}
        }}

        document.getElementById(""{6}"").value = cmd;
        document.getElementById(""{7}"").value = args;
        var cmdBtn = document.getElementById(""{8}"")
        eval(cmdBtn.href);
    }}

    if(document.getElementById(""{3}"").value!=""""){0}_highlightRow(document.getElementById(document.getElementById(""{3}"").value));
</script>
",
this.ClientID, "BmTable_NormalRow", "BmTable_HightLightRow", this.hiddenHighlightRowID.ClientID, this.hiddenSortColumnName.ClientID, this.linkButtonSort.ClientID, this.hiddenCommandName.ClientID, this.hiddenCommandArguments.ClientID,
this.linkButtonCommand.ClientID);
        }

        /// <summary>
        /// Defines a global refresh() that sends command "Reload" with empty arguments and no
        /// confirm. The block key is fixed per page type, so with several BmTables only the first
        /// to prerender gets refresh() bound to it.
        /// </summary>
        protected void RegisterScript()
        {
            EnsureChildControls();

            #region  重载脚本
            string reloadScript =
                String.Format(
                @"
<script type=""text/javascript"">
	function refresh()
	{{
       	{0}_ExecCmd(""{1}"","","");
	}}
</script>", this.ClientID, "Reload");

            if (!Page.ClientScript.IsClientScriptBlockRegistered("ReloadPage"))
                Page.ClientScript.RegisterClientScriptBlock(Page.GetType(), "ReloadPage", reloadScript);
            #endregion
        }

        /// <summary>
        /// The table is rebuilt on each request, so its width is reapplied from ViewState here; the
        /// outer div is always set to full width.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            Style[HtmlTextWriterStyle.Width] = "100%";
            table.Style[HtmlTextWriterStyle.Width] = BodyWidth;
            RegisterScript();
            base.OnPreRender(e);
        }

        #endregion

        #region
        /// <summary>
        /// Stripe toggle read and flipped by AddBodyRow; it starts false on each request and is
        /// neither reset by Clear nor kept in ViewState.
        /// </summary>
        protected bool _isSwitchColorRow = false;

        /// <summary>
        /// Drops alpha: for example, Color.FromArgb(255, 10, 200) gives "#FF0AC8".
        /// </summary>
        private string GetHexColorString(Color color)
        {
            return string.Format("#{0}{1}{2}", color.R.ToString("X2"), color.G.ToString("X2"), color.B.ToString("X2"));
        }

        /// <summary>
        /// Removes every row, including head and foot rows; column bindings and the stripe toggle
        /// are left as they are.
        /// </summary>
        public void Clear()
        {
            EnsureChildControls();
            table.Rows.Clear();
        }

        /// <summary>
        /// Appends at the end of the table, so call it before adding body rows if the head is to
        /// render first.
        /// </summary>
        public TableHeaderRow AddHeadRow()
        {
            EnsureChildControls();
            TableHeaderRow tableHeaderRow = new TableHeaderRow();
            tableHeaderRow.CssClass = "BmTable_HeadRow";
            table.Rows.Add(tableHeaderRow);
            return tableHeaderRow;
        }

        /// <summary>
        /// Builds the cell with the three-argument overload and then overwrites its text. When
        /// sorting is on and a column name is given, the title is wrapped in a link to the client
        /// _onHeadClick, with the name escaped by EncodeJsString. For example, with SortColumnName
        /// "Price" and the hidden direction "True", the Price header also gets an img of
        /// SortDescImageUrl.
        /// </summary>
        public TableCell AddHeadCell(TableHeaderRow headRow, string text, string columnName, string cellWidth)
        {
            EnsureChildControls();

            TableCell tableCell = AddHeadCell(headRow, text, cellWidth);

            if (IsSortClickedColumn)
            {
                if (columnName != string.Empty)
                {
                    tableCell.Text = "<a href=\"javascript:" + this.ClientID + "_onHeadClick('" + EncodeJsString(columnName) + "');\">" + text + "</a>";
                }
                else
                {
                    tableCell.Text = text;
                }

                if (SortImageUrl != string.Empty)
                {
                    string sortColumnName;
                    string sortDesc;

                    sortColumnName = hiddenSortColumnName.Value;
                    sortDesc = hiddenIsSortDesc.Value;

                    // Exact, case-sensitive match; the initial lowercase "false" and "False" both
                    // fall to the ascending image.
                    if ((columnName == sortColumnName) && (columnName != string.Empty))
                    {
                        if (sortDesc == "True")
                            tableCell.Text += "<img src=\"" + this.SortDescImageUrl + "\">";
                        else
                            tableCell.Text += "<img src=\"" + this.SortImageUrl + "\">";
                    }
                }
            }
            else
            {
                tableCell.Text = text;
            }

            return tableCell;
        }

        /// <summary>
        /// Text is assigned without HTML encoding, so callers pass ready markup; the width goes
        /// into the cell's inline style.
        /// </summary>
        public TableCell AddHeadCell(TableHeaderRow headRow, string text, string cellWidth)
        {
            EnsureChildControls();
            TableCell tableCell = new TableCell();
            tableCell.CssClass = "BmTable_HeadCell";
            tableCell.Style[HtmlTextWriterStyle.Width] = cellWidth;
            tableCell.Text = text;
            headRow.Cells.Add(tableCell);
            return tableCell;
        }

        /// <summary>
        /// The ID is what the highlight script records after a click; rows without one still
        /// highlight but are not re-highlighted after a postback.
        /// </summary>
        public TableRow AddBodyRow(string rowID)
        {
            EnsureChildControls();
            TableRow row = AddBodyRow();
            row.ID = rowID;
            return row;
        }

        /// <summary>
        /// With striping on, the first call gets NormalRow and flips the toggle to true, and the
        /// second gets SwitchRow and flips it back. Rows therefore alternate, starting with
        /// NormalRow on each request.
        /// </summary>
        public TableRow AddBodyRow()
        {
            EnsureChildControls();
            TableRow tableRow = new TableRow();
            tableRow.CssClass = "BmTable_NormalRow";

            if (IsHighlightClickedRow)
                tableRow.Attributes.Add("onclick", "javascript:" + this.ClientID + "_highlightRow(this)");

            if (IsSwitchBodyRowColor)
            {
                if (_isSwitchColorRow)
                    tableRow.CssClass = "BmTable_SwitchRow";

                _isSwitchColorRow = !_isSwitchColorRow;
            }

            table.Rows.Add(tableRow);
            return tableRow;
        }

        public TableCell AddCell(TableRow tableRow, string text, HorizontalAlign horizontalAlign)
        {
            EnsureChildControls();
            TableCell tableCell = AddCell(tableRow, text);
            tableCell.HorizontalAlign = horizontalAlign;
            return tableCell;
        }

        /// <summary>
        /// No HTML encoding here; the DataRow overload encodes its text before calling this.
        /// </summary>
        public TableCell AddCell(TableRow tableRow, string text)
        {
            EnsureChildControls();
            TableCell tableCell = new TableCell();
            tableCell.CssClass = "BmTable_BodyCell";
            tableCell.Text = text;
            tableRow.Cells.Add(tableCell);
            return tableCell;
        }

        /// <summary>
        /// DBNull gives empty text. A DateTime uses datetimeFormat, or else the current culture's
        /// long date and long time. A bool maps to trueValue or falseValue, and anything else uses
        /// ToString. The result is HTML-encoded, so markup in the data shows as text.
        /// </summary>
        public TableCell AddCell(TableRow tableRow, DataRow dataRow, DataColumn dataColumn, HorizontalAlign horizontalAlign, string datetimeFormat, string trueValue, string falseValue)
        {
            string rowData;

            if (dataRow.IsNull(dataColumn))
            {
                rowData = string.Empty;
            }
            else if (dataColumn.DataType == typeof(DateTime))
            {
                DateTime datetime = (DateTime)dataRow[dataColumn];

                if (string.IsNullOrEmpty(datetimeFormat))
                {
                    //Set to default datetime format
                    rowData = string.Format("{0} {1}", datetime.ToLongDateString(), datetime.ToLongTimeString());
                }
                else
                {
                    rowData = datetime.ToString(datetimeFormat);
                }
            }
            else if (dataColumn.DataType == typeof(bool))
            {
                bool boolValue = (bool)dataRow[dataColumn];

                if (boolValue)
                {
                    rowData = string.IsNullOrEmpty(trueValue) ? string.Empty : trueValue;
                }
                else
                {
                    rowData = string.IsNullOrEmpty(falseValue) ? string.Empty : falseValue;
                }
            }
            else
            {
                rowData = dataRow[dataColumn].ToString();
            }

            rowData = HttpUtility.HtmlEncode(rowData);

            return AddCell(tableRow, rowData, horizontalAlign);
        }

        /// <summary>
        /// Default formatting for bound columns: 24-hour timestamps, true as "是" and false as
        /// empty. It matches TableCellCreateDelegate, which is why SetBindColumn's default creator
        /// resolves to this overload.
        /// </summary>
        public TableCell AddCell(TableRow tableRow, DataRow dataRow, DataColumn dataColumn, HorizontalAlign horizontalAlign)
        {
            return AddCell(tableRow, dataRow, dataColumn, horizontalAlign, "yyyy-MM-dd HH:mm:ss", "是", "");
        }

        public TableCell AddCell(TableRow tableRow, DataRow dataRow, DataColumn dataColumn)
        {
            return AddCell(tableRow, dataRow, dataColumn, HorizontalAlign.Left);
        }

        /// <summary>
        /// Returns a javascript: URL in which each argument is escaped for a single-quoted JS
        /// string; an empty confirmMessage skips the confirm dialog. Example: with ClientID "tbl",
        /// GetCommand("Delete", "42", "") gives javascript:tbl_ExecCmd('Delete','42','');
        /// </summary>
        public string GetCommand(string cmdName, string cmdArgs, string confirmMessage)
        {
            EnsureChildControls();
            return string.Format("javascript:{0}_ExecCmd('{1}','{2}','{3}');", this.ClientID, EncodeJsString(cmdName), EncodeJsString(cmdArgs), EncodeJsString(confirmMessage));
        }

        private static string EncodeJsString(string value)
        {
            if (string.IsNullOrEmpty(value)) return string.Empty;
            StringBuilder sb = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == ' ' || c == '_' || c == '-' || c == '.' || c == ',')
                    sb.Append(c);
                else
                    sb.Append("\\u").Append(((int)c).ToString("x4"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Appended at the end of the table, so call it after the body rows.
        /// </summary>
        public TableFooterRow AddFootRow()
        {
            EnsureChildControls();
            TableFooterRow tableFooterRow = new TableFooterRow();
            tableFooterRow.CssClass = "BmTable_FootRow";
            table.Rows.Add(tableFooterRow);
            return tableFooterRow;
        }

        #endregion

        #region   Event
        /// <summary>
        /// Flips the direction on every header click, whichever column was clicked. From the
        /// initial "false", the first click gives "True" (descending), then "False", then "True".
        /// Handlers get the new direction and must re-sort and rebind themselves.
        /// </summary>
        private void linkButtonSort_Click(object sender, EventArgs e)
        {
            if (hiddenIsSortDesc.Value == "True")
                hiddenIsSortDesc.Value = "False";
            else
                hiddenIsSortDesc.Value = "True";

            if (null != HeadCellClicked)
            {
                SortEventArgs sortEventArgs = new SortEventArgs(hiddenSortColumnName.Value, bool.Parse(hiddenIsSortDesc.Value));
                HeadCellClicked(this, sortEventArgs);
            }
        }

        private void linkButtonCommand_Click(object sender, EventArgs e)
        {
            // These are the values the client ExecCmd wrote immediately before posting the command
            // link.
            string cmdName = hiddenCommandName.Value;
            string cmdArgs = hiddenCommandArguments.Value;

            if (OnCommand != null)
            {
                BmTableCmdEventArgs cmdEventArgs = new BmTableCmdEventArgs(cmdName, cmdArgs);
                OnCommand(this, cmdEventArgs);
            }
        }
        #endregion

        #region Databind
        /// <summary>
        /// Not kept in ViewState; it must be assigned on each request before BindData.
        /// </summary>
        private DataTable _dataSource;

        public DataTable DataSource
        {
            get
            {
                return _dataSource;
            }
            set
            {
                _dataSource = value;
            }
        }

        /// <summary>
        /// One registered column: header title and width, the source DataColumn (its ColumnName is
        /// the sort key), whether the header is sortable, the cell alignment, and the callback that
        /// renders each body cell.
        /// </summary>
        private class BindColumn
        {
            public string Title;
            public DataColumn DataColumn;
            public bool Sorted;
            public string Width;
            public TableCellCreateDelegate CellCreater;
            public HorizontalAlign Align;

            public BindColumn(string title, DataColumn dataColumn, bool sorted, string width, TableCellCreateDelegate cellCreater, HorizontalAlign align)
            {
                Title = title;
                DataColumn = dataColumn;
                Sorted = sorted;
                Width = width;
                CellCreater = cellCreater;
                Align = align;
            }
        }

        /// <summary>
        /// Filled by SetBindColumn and emptied after a bind that has rows; it is not kept across
        /// requests, so columns must be registered again before each bind.
        /// </summary>
        private List<BindColumn> _bindColumnList = new List<BindColumn>();

        /// <summary>
        /// Columns render in the order they are registered.
        /// </summary>
        public void SetBindColumn(string title, DataColumn dataColumn, bool sorted, string width, TableCellCreateDelegate cellCreater, HorizontalAlign align)
        {
            _bindColumnList.Add(new BindColumn(title, dataColumn, sorted, width, cellCreater, align));
        }

        public void SetBindColumn(string title, DataColumn dataColumn, bool sorted, string width, TableCellCreateDelegate cellCreater)
        {
            SetBindColumn(title, dataColumn, sorted, width, cellCreater, HorizontalAlign.Left);
        }

        public void SetBindColumn(string title, DataColumn dataColumn, bool sorted, string width, HorizontalAlign align)
        {
            // The default cell creator is the four-argument AddCell overload.
            SetBindColumn(title, dataColumn, sorted, width, new TableCellCreateDelegate(AddCell), align);
        }

        public void SetBindColumn(string title, DataColumn dataColumn, bool sorted, string width)
        {
            SetBindColumn(title, dataColumn, sorted, width, HorizontalAlign.Left);
        }

        public void SetBindColumn(string title, DataColumn dataColumn, string width)
        {
            SetBindColumn(title, dataColumn, false, width, HorizontalAlign.Left);
        }

        //BindData
        public void BindData(string filter, string sorter)
        {
            // Rebuilds the table: it clears the rows, writes one head row from the bindings, then
            // one body row per data row. filter and sorter go to DataTable.Select as a filter
            // expression and a sort string, for example "Qty > 0" and "Price DESC"; with both
            // empty, rows come in table order.
            if (DataSource == null) throw new Exception("Datasource missing.");
            if (_bindColumnList == null) throw new Exception("Column Bind missing.");

            Clear();
            TableHeaderRow headRow = AddHeadRow();

            //Head
            foreach (BindColumn bindColumn in _bindColumnList)
            {
                TableCell tableCell;

                if (bindColumn.Sorted)
                {
                    tableCell = AddHeadCell(headRow, bindColumn.Title, bindColumn.DataColumn.ColumnName, bindColumn.Width);
                }
                else
                {
                    tableCell = AddHeadCell(headRow, bindColumn.Title, bindColumn.Width);
                }
                tableCell.HorizontalAlign = bindColumn.Align;
            }

            // An empty source stops here with only the head row; the bindings and source are kept
            // in this case.
            if (DataSource == null || DataSource.Rows.Count == 0) return;

            //Body
            if (string.IsNullOrEmpty(filter) && string.IsNullOrEmpty(sorter))
            {
                foreach (DataRow dataRow in DataSource.Rows)
                {
                    TableRow tableRow = AddBodyRow();
                    foreach (BindColumn bindColumn in _bindColumnList)
                    {
                        // The column's callback is responsible for adding the cell to the row, as
                        // AddCell does.
                        TableCell tableCell = bindColumn.CellCreater(tableRow, dataRow, bindColumn.DataColumn, bindColumn.Align);
                    }
                }
            }
            else
            {
                DataRow[] dataRows;

                // Chooses the Select overload by which arguments are present; an empty filter
                // string selects all rows.
                if (!string.IsNullOrEmpty(filter) && !string.IsNullOrEmpty(sorter))
                {
                    dataRows = DataSource.Select(filter, sorter);
                }
                else if (string.IsNullOrEmpty(sorter))
                {
                    dataRows = DataSource.Select(filter);
                }
                else
                {
                    dataRows = DataSource.Select("", sorter);
                }

                foreach (DataRow dataRow in dataRows)
                {
                    TableRow tableRow = AddBodyRow();
                    foreach (BindColumn bindColumn in _bindColumnList)
                    {
                        TableCell tableCell = bindColumn.CellCreater(tableRow, dataRow, bindColumn.DataColumn, bindColumn.Align);
                    }
                }
            }

            // A later BindData without new SetBindColumn calls renders rows with no cells. The
            // DataTable is disposed once binding finishes.
            _bindColumnList.Clear();
            _dataSource.Dispose();
        }

        //BindData
        public void BindData()
        {
            // Binds all rows in table order.
            BindData(null, null);
        }

        #endregion
    }

    /// <summary>
    /// Signature a bound column's cell creator must have; an implementation is expected to add the
    /// cell to the row and return it.
    /// </summary>
    public delegate TableCell TableCellCreateDelegate(TableRow tableRow,DataRow dataRow,DataColumn dataColumn,HorizontalAlign cellAlign);

    public delegate void BmTableCmdEventHandler(object sender,BmTableCmdEventArgs e);
}
