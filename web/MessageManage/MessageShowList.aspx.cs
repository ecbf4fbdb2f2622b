/*
 * Lists messages in pages, filtered by the subject and author boxes. LoadMessages fetches one page
 * through GetMessages and binds it. rpMessages_ItemDataBound then shortens each subject and
 * formats the last reply time, row by row. Search resets to page 1, and paging reloads with the
 * current filter text.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Web.UI.WebControls;
using Wuqi.Webdiyer;
using Common.Text;
using Common;

public partial class MessageManage_MessageShowList : System.Web.UI.Page
{
    #region 生命周期

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            LoadMessages();
        }
    }

    #endregion

    #region 自定义方法

    /// <summary>
    /// 绑定留言列表
    /// </summary>
    protected void LoadMessages()
    {
        string subject = txtSubject.Text.Trim();
        string author = txtAuthor.Text.Trim();
        int count = 0;
        DataTable dt =LogicLayer.BLL.Message.GetMessages(author, subject, null, null, null, AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, ref count);
        AspNetPager1.RecordCount = count;

        rpMessages.DataSource = dt;
        rpMessages.DataBind();
    }

    protected void rpMessages_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
        // Header, footer and separator items carry no data row, so only item and alternating item
        // rows are formatted.
        if (e.Item.ItemType != ListItemType.AlternatingItem && e.Item.ItemType != ListItemType.Item)
            return;
        DataRowView rowView = e.Item.DataItem as DataRowView;
        if (rowView == null) return;
        Literal litSubject = e.Item.FindControl("litSubject") as Literal;
        if (litSubject != null)
        {
            string subject = rowView["Subject"].ToString();
            // Tools.SubStr cuts the subject with a limit of 65 to keep list rows short.
            litSubject.Text = Tools.SubStr(subject, 65);
        }
        Literal litLastReplyTime = e.Item.FindControl("litLastReplyTime") as Literal;
        if (litLastReplyTime != null)
        {
            string str = rowView["LastReplyTime"].ToString();
            DateTime time = DateTime.MinValue;
            // An empty or unparsable LastReplyTime leaves the literal as it is; a valid one is
            // shown down to the minute.
            if (DateTime.TryParse(str, out time))
            {
                litLastReplyTime.Text = time.ToString("yyyy-MM-dd HH:mm");
            }
        }
    }

    protected void btnSearch_Click(object sender, EventArgs e)
    {
        AspNetPager1.CurrentPageIndex = 1;
        LoadMessages();
    }

    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        LoadMessages();
    }


    /// <summary>
    /// Encodes a row id for links to pages that read it back with Encrypt.Decode.
    /// </summary>
    protected string EncryptID(string ID)
    {
        string id = HttpUtility.UrlEncode(Encrypt.Encode(ID));
        return id;
    }

    #endregion
}
