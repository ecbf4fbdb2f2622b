/*
 * Lists messages in a paged repeater, filtered by subject and author. LoadMessages passes the
 * text-box filters and the pager's window to BLL.Message.GetMessages and gets the total back by
 * ref for the pager. It runs on first load, on page change and on search, which first resets to
 * page 1. As each row binds, its subject is shortened and its last reply time is reformatted.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Common;
using HostControler;
using Common.Text;
using LogicLayer;
using LogicLayer.Model;
using Modulebiz = Common.Text.Check;
using Common.ControlOperation;
using System.Data;
using Common.Web;

public partial class MessageManage_MessageShowList : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            LoadMessages();
        }
    }

    protected void LoadMessages()
    {
        string subject = this.txtSubject.Text.Trim();
        string author = this.txtAuthor.Text.Trim();
        int totalCount = 0;
        DataTable dtMessage = BLL.Message.GetMessages(author, subject, null, null, null, this.AspNetPager1.StartRecordIndex, this.AspNetPager1.PageSize, ref totalCount);
        this.AspNetPager1.RecordCount = totalCount;
        rpMessages.DataSource = dtMessage;
        rpMessages.DataBind();
    }

    protected void rpMessages_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
        ListItemType node = e.Item.ItemType;
        // Header, footer and separator items carry no data row, so only Item and AlternatingItem
        // are filled.
        if (node != ListItemType.AlternatingItem && node != ListItemType.Item)
            return;

        DataRowView dr = e.Item.DataItem as DataRowView;
        if (dr == null)
            return;

        Literal litSubject = e.Item.FindControl("litSubject") as Literal;
        if (litSubject != null)
        {
            string title = dr["Subject"].ToString();
            litSubject.Text = Common.Text.Tools.SubStr(title, 65);
        }

        Literal litLastReplyTime = e.Item.FindControl("litLastReplyTime") as Literal;
        if (litLastReplyTime != null)
        {
            string lastReplyTime = dr["LastReplyTime"].ToString();
            DateTime result = DateTime.MinValue;
            // A value that will not parse, such as the empty string from a DBNull cell, leaves the
            // literal as the markup set it.
            if (DateTime.TryParse(lastReplyTime, out result))
            {
                litLastReplyTime.Text = result.ToString("yyyy-MM-dd HH:mm");
            }
        }

    }

    protected void btnSearch_Click(object sender, EventArgs e)
    {
        // Going back to page 1 keeps a new, smaller result set from being read past its end.
        this.AspNetPager1.CurrentPageIndex = 1;
        LoadMessages();
    }

    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        LoadMessages();
    }

    protected string EncryptID(string ID)
    {
        string r = HttpUtility.UrlEncode(Encrypt.Encode(ID));
        return r;
    }
}
