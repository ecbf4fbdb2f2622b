/*
 * Lists and handles membership applications for one reader group. Each request decodes the
 * encrypted "id" value, loads that group and sends away users who neither own it nor have RoleID
 * 9. Rows are filtered by the "f" flag and a name keyword, and are paged with a size kept in
 * session. Row commands refuse or accept an application, which updates its Flag, extends its
 * remark and messages the applicant, or delete the membership row. Each command then reloads the
 * list.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using HostControler;
using Common.Text;

using LogicLayer.BLL;
using LogicLayer;
using LogicLayer.Model;
using System.Collections.Generic;

/// <summary>
/// 功能描述:读者群管理
/// </summary>
public partial class FlexPaper_BookUserGroupUser : System.Web.UI.Page
{
    /// <summary>
    /// Decoded on every request, postbacks included, because row commands and LoadAwards both need
    /// it.
    /// </summary>
    protected int _id;
    /// <summary>
    /// Becomes the " Flag = n" condition of the listing; 0 when "f" is missing or non-numeric.
    /// </summary>
    protected  int _flag;
    #region event
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request["f"] != null)
        {
            try
            {
                _flag = int.Parse(Request["f"].Trim());
            }
            catch
            { }
        }
         
        try
        {
            
            // A failed parse leaves 0, so a missing or undecodable id leads to the alert and
            // redirect.
            int.TryParse(Common.Text.Encrypt.Decode(Request.QueryString["id"]), out _id);
            if (_id == 0)
            {
                Common.Text.Tools.AlertAndRedirect("参数错误！", "BookUserGroup.aspx");
                return;
            }

            BookUserGroupInfo _BookUserGroupInfo = HostControler.BaseDalControl.GetObjectByPK<BookUserGroupInfo>(_id);
            // Only the group's owner or a user with RoleID 9 stays on the page.
            if (_BookUserGroupInfo.UserID != Global.LoginUser.ID && Global.LoginUser.RoleID != 9)
            {
                Response.Redirect("BookUserGroup.aspx");
            }

            // Set on every request because the refuse and pass messages read the group name from
            // this label.
            labelName.Text = _BookUserGroupInfo.Name;
            
        }
        catch { }

        if (!IsPostBack)
        {


            // Restores the page size chosen earlier in the session, or 10. A value missing from
            // the list keeps the markup's default selection.
            if (Session["PageSize"] != null)
            {
                try
                {
                    DropDownListPageSize.Items.FindByValue(Session["PageSize"].ToString()).Selected = true;
                }
                catch { }
            }
            else
            {
                try
                {
                    DropDownListPageSize.Items.FindByValue("10").Selected = true;
                }
                catch
                { }
            }

            // The pager size must be set before the first listing so the first page has the chosen
            // size.
            AspNetPager1.PageSize=int.Parse( DropDownListPageSize.SelectedValue);

            LoadAwards();

       
        }


    }

    /// <summary>
    /// 分类页码大小改变
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnQuery1_Click(object sender, EventArgs e)
    {
        AspNetPager1.PageSize = int.Parse( DropDownListPageSize.SelectedValue);
         

        // The same session key is read by other list pages here, such as BookRecommend, so the
        // choice carries over to them.
        Session["PageSize"] = DropDownListPageSize.SelectedValue;

        // Returns to page 1 so the index cannot point past the last page under the new size.
        AspNetPager1.CurrentPageIndex = 1;
        LoadAwards();

    }


    /// <summary>
    /// 加载列表
    /// </summary>
    protected void LoadAwards()
    {
        // The keyword is trimmed and HTML-encoded, then passed through SqlNoHtml_Email before it
        // reaches the query.
        string Name =Common.Text.Tools.SqlNoHtml_Email(Server.HtmlEncode(txtName.Text.Trim()));
        

        IList<BookUserGroupUserInfo> allList = new List<BookUserGroupUserInfo>();
        int allCount = 0;
       

        // The group ID, keyword and page position go to the query, and allCount comes back for the
        // pager.
        allList = LogicLayer.BLL.FlexPaper.GetBookUserGroupUserInfo(_id, Name, " Flag = " + _flag.ToString(), AspNetPager1.CurrentPageIndex, AspNetPager1.PageSize, out allCount);

        AspNetPager1.RecordCount = allCount;
      

        rpAwards.DataSource = allList;
        rpAwards.DataBind();

        
    }

    /// <summary>
    /// 查询
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnQuery_Click(object sender, EventArgs e)
    {
        AspNetPager1.CurrentPageIndex = 1;
        LoadAwards();
    }

  
    /// <summary>
    /// 换页
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        LoadAwards();
    }

   



    protected void rpAwards_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        int id = 0;

        // The argument is URL-decoded, then decoded. A non-numeric result gives 0 and the command
        // is ignored.
        int.TryParse(Common.Text.Encrypt.Decode(HttpUtility.UrlDecode("" + e.CommandArgument)), out id);

        if (id == 0)
        {
            return;
        }
        if (e.CommandName == "ref")
        {
            TextBox TextMark = e.Item.FindControl("TextMark") as TextBox;

            // Refusal requires a reason; acceptance takes the box text as an optional remark.
            if (TextMark.Text.Trim() == string.Empty)
            {
                Tools.Alert("请填写拒绝原因！");
                TextMark.Focus();
                return;
            }

            BookUserGroupUserInfo _BookUserGroupUserInfo = HostControler.BaseDalControl.GetObjectByPK<BookUserGroupUserInfo>(id);

            _BookUserGroupUserInfo.ID = id;
            // A refused application gets Flag 1. With a list filter of 0 it drops out of the
            // reloaded page.
            _BookUserGroupUserInfo.Flag = 1;
            // '|' in the existing remark becomes '·' and the new text is appended with no
            // separator: "a|b" plus "no" gives "a·bno".
            _BookUserGroupUserInfo.Mark = _BookUserGroupUserInfo.Mark.Replace("|", "·")+TextMark.Text.Trim();

            HostControler.BaseDalControl.Update<BookUserGroupUserInfo>(_BookUserGroupUserInfo);

            ///发送系统消息
            MessageInfo t = new MessageInfo();
            // Sent from the current user to the applicant; the subject names the group shown in
            // labelName.
            t.UserID = Global.LoginUser.ID;
            t.Subject = string.Format("{0}【{1}】{2}！", "申请加入读者群", this.labelName.Text, "被拒绝");
            t.Content = string.Format("拒绝原因：{0}", TextMark.Text.Trim());
            t.Flag = 0;
            t.IsRead = 0;
            t.ToUserIsRead = 1;
            t.CreateTime = DateTime.Now;
            t.Type = 2;
            t.SysType = 2;
            t.ToUserID = _BookUserGroupUserInfo.UserID;

            HostControler.BaseDalControl.Insert<MessageInfo>(t);

            LoadAwards();
        }
        if (e.CommandName == "pass")
        {
            TextBox TextMark = e.Item.FindControl("TextMark") as TextBox;
            BookUserGroupUserInfo _BookUserGroupUserInfo = HostControler.BaseDalControl.GetObjectByPK<BookUserGroupUserInfo>(id);

            _BookUserGroupUserInfo.ID = id;
            // An accepted application gets Flag 0, and its remark is extended the same way as for
            // refusal.
            _BookUserGroupUserInfo.Flag = 0;
            _BookUserGroupUserInfo.Mark = _BookUserGroupUserInfo.Mark.Replace("|","·")+TextMark.Text.Trim();

            HostControler.BaseDalControl.Update<BookUserGroupUserInfo>(_BookUserGroupUserInfo);

            ///发送系统消息
            MessageInfo t = new MessageInfo();
            t.UserID = Global.LoginUser.ID;
            t.Subject = string.Format("{0}【{1}】{2}！", "申请加入读者群", this.labelName.Text, "已经通过");
            t.Content = string.Format("欢迎您加入！备注：{0}", TextMark.Text.Trim());
            t.Flag = 0;
            t.IsRead = 0;
            t.ToUserIsRead = 1;
            t.CreateTime = DateTime.Now;
            t.Type = 2;
            t.SysType = 2;
            t.ToUserID = _BookUserGroupUserInfo.UserID;

            HostControler.BaseDalControl.Insert<MessageInfo>(t);

            LoadAwards();
        }
        // "del2" deletes by ID alone, using a new object. "del" loads the stored record first and
        // deletes that.
        if (e.CommandName == "del2")
        {
          
            TextBox TextMark = e.Item.FindControl("TextMark") as TextBox;

            BookUserGroupUserInfo _BookUserGroupUserInfo = new BookUserGroupUserInfo ();

            _BookUserGroupUserInfo.ID = id;

            bool reint = HostControler.BaseDalControl.Delete<BookUserGroupUserInfo>(_BookUserGroupUserInfo);
            // Delete reports failure by returning false; the list is reloaded only on success.
            if (!reint)
            {
                Tools.Alert("移除失败！");
                return;
            }

            LoadAwards();
        }
        if (e.CommandName == "del")
        {
            BookUserGroupUserInfo _BookUserGroupUserInfo = HostControler.BaseDalControl.GetObjectByPK<BookUserGroupUserInfo>(id);

            _BookUserGroupUserInfo.ID = id;

            bool reint = HostControler.BaseDalControl.Delete<BookUserGroupUserInfo>(_BookUserGroupUserInfo);
            if (!reint)
            {
                Tools.Alert("移除失败！");
                return;
            }

            LoadAwards();
        }

    }
    #endregion

    /// <summary>
    /// 加密ID
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    protected string EncryptID(string ID)
    {

        return HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
    }
}
