/*
 * Lists, adds, edits, reorders and deletes the entries of one book group, which is identified by
 * an encrypted id in the query string. Page_Load decodes that id into _id and shows the group
 * name, and LoadAwards binds the group's entries with Flag 0 whose names match the search box,
 * ordered by sequence. Row commands switch a row between display and inline edit, save it or
 * delete it, and each save, add or delete also writes the current time to the group's UpdateTime.
 * Row ids travel encrypted: EncryptID produces them and rpAwards_ItemCommand reverses them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Common.Text;
using HostControler;
using LogicLayer.Model;
using Common.ControlOperation;
using Common.DataOperation;
using LogicLayer;
public partial class FlexPaper_BookGroupMulu : System.Web.UI.Page
{
    /// <summary>
    /// Decoded group id; 0 means the query value was missing or not a number.
    /// </summary>
    protected int _id = 0;    
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // TryParse leaves _id at 0 on bad input, which leads to the redirect; exceptions
            // thrown while decoding or while reading the group are caught and redirect the same
            // way.
            int.TryParse(Common.Text.Encrypt.Decode(Request.QueryString["id"]),out _id);
            if (_id == 0)
            {
                Tools.AlertAndRedirect("参数错误！","BookGroup.aspx");
                return;
            }
            BookGroupInfo _info = BaseDalControl.GetObjectByPK<BookGroupInfo>(_id);
            labelName.Text = _info.Name;
        }
        catch
        {
            Tools.AlertAndRedirect("参数错误！", "BookGroup.aspx");
            return;
        }

        if (!IsPostBack)
        {
            LoadAwards();
        }

    }

    protected void LoadAwards()
    {
        // The search text is HTML-encoded, and straight single quotes are replaced with a
        // full-width quote before the text is formatted into the LIKE pattern.
        string name = Server.HtmlEncode(txtName.Text.Trim());
        IList<BookGroupMuluInfo> infos = new List<BookGroupMuluInfo>();

        // Passing int.MaxValue as the row limit returns every matching entry of the group in one
        // list, sorted by sequence.
        infos= BaseDalControl.GetTopListByCondition<BookGroupMuluInfo>("BookGroupMuluView",int.MaxValue,string.Format(" Flag=0 and groupid='{0}' and name like '%{1}%'  ",_id,name.Replace("'","‘")),"sequence");
        rpAwards.DataSource = infos;
        rpAwards.DataBind();
    }
    protected void btnQuery_Click(object sender, EventArgs e)
    {
        AspNetPager1.CurrentPageIndex = 1;
        LoadAwards();
    }
    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        LoadAwards();
    }
    protected void rpAwards_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        int id = 0;
        // Reverses EncryptID by URL-decoding and then decoding; any argument that does not yield a
        // number stays 0 and the command is ignored.
        int.TryParse(Common.Text.Encrypt.Decode(HttpUtility.UrlDecode(e.CommandArgument + "")), out id);
        if (id == 0)
        {
            return;
        }
        Literal litName = e.Item.FindControl("litName") as Literal;
        TextBox txtName = e.Item.FindControl("txtName") as TextBox;
        TextBox txtSequence = e.Item.FindControl("txtSequence") as TextBox;

        LinkButton lbtnEdit = e.Item.FindControl("lbtnEdit") as LinkButton;
        LinkButton lbtnOK = e.Item.FindControl("lbtnOK") as LinkButton;
        LinkButton lbtnCancel = e.Item.FindControl("lbtnCancel") as LinkButton;

        HiddenField hfListGroupID=e.Item.FindControl("hfListGroupID") as HiddenField;

        if (litName == null || txtName == null || lbtnEdit == null || lbtnOK == null || lbtnCancel == null)
        {
            return;
        }

        // Edit only toggles visibility; nothing is written until the ok command runs.
        if (e.CommandName == "edit")
        {
            litName.Visible = false;
            txtName.Visible = true;
            txtSequence.Visible = true;
            lbtnEdit.Visible = false;
            lbtnOK.Visible = true;
            lbtnCancel.Visible = true;
        }
        else if (e.CommandName == "ok")
        {
            // Only ID, Name and Sequence are set on the object passed to Update.
            BookGroupMuluInfo info = new BookGroupMuluInfo();
            info.ID = id;
            string name = txtName.Text.Trim();
            if (string.IsNullOrEmpty(name))
            {
                Tools.Alert("请填写目录名称！");
                txtName.Focus();
                return;
            }
            info.Name = name;
            int sequence = 1;
            try
            {
                sequence = int.Parse(txtSequence.Text.Trim());
            }
            catch
            {
            }
            info.Sequence = sequence;
            bool result = BaseDalControl.Update<BookGroupMuluInfo>(info);

            // The group's UpdateTime is refreshed through the group id in the row's hidden field,
            // whether or not the entry update succeeded.
            BookGroupInfo infoGroup = new BookGroupInfo();
            infoGroup.ID = int.Parse(hfListGroupID.Value);
            infoGroup.UpdateTime = DateTime.Now;
            BaseDalControl.Update<BookGroupInfo>(infoGroup);

            if (result)
            {
                LoadAwards();
                litName.Visible = true;
                txtName.Visible = false;
                litName.Text = txtName.Text;
                lbtnEdit.Visible = true;
                lbtnOK.Visible = false;
                lbtnCancel.Visible = false;
            }
            else
            {
                Tools.Alert("编辑失败！");
            }
        }
        else if (e.CommandName == "cancel")
        {
            litName.Visible = true;
            txtName.Visible = false;
            // Discards the edit by copying the displayed name back into the textbox.
            txtName.Text = litName.Text;
            lbtnEdit.Visible = true;
            lbtnOK.Visible = false;
            lbtnCancel.Visible = false;
        }
        else if (e.CommandName == "del")
        {
            //删除所有跟目录相关的信息
            string sql = string.Format(@"delete BookGroupMuluBook where muluid in (select id from BookGroupMulu where muluid = '{0}') ",id);
            // Linked rows in BookGroupMuluBook are removed first, then the entry itself; the two
            // statements run as separate commands.
            SQLPlus.ExecuteNonQuery(CommandType.Text, new StringBuilder().Append(sql));
            sql= string.Format(@"delete BookGroupMulu  where id = '{0}' ",id);
            SQLPlus.ExecuteNonQuery(CommandType.Text, new StringBuilder().Append(sql));

            BookGroupInfo infoGroup = new BookGroupInfo();
            infoGroup.ID = int.Parse(hfListGroupID.Value);
            infoGroup.UpdateTime = DateTime.Now;
            BaseDalControl.Update<BookGroupInfo>(infoGroup);

            LoadAwards();
        }
    }

    protected string EncryptID(string ID)
    {
        // Encodes the id and then URL-encodes it so the value can be placed in a command argument;
        // rpAwards_ItemCommand undoes the two steps in reverse order.
        return System.Web.HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
    }
    protected void btnAddAward_Click(object sender, EventArgs e)
    {        

        string name = txtAwardName.Text.Trim();
        if (string.IsNullOrEmpty(name))
        {
            Tools.Alert("请填写目录名称！");
            txtAwardName.Focus();
            return;
        }
        // An empty or non-numeric sequence falls back to 1.
        int sequence = 1;
        try
        {
            sequence = int.Parse(TextBoxSequence2.Text.Trim());
        }
        catch
        {
        }
        BookGroupMuluInfo info = new BookGroupMuluInfo();
        info.Name = name;        
        info.GroupID = _id;
        info.Flag = 0;
        info.Sequence = sequence;
        int result = BaseDalControl.Insert<BookGroupMuluInfo>(info);
        // An insert result of 0 counts as failure and the method stops, so the group's UpdateTime
        // is left unchanged.
        if (result == 0)
        {
            Tools.Alert("添加失败！");
            return;
        }

        BookGroupInfo infoGroup = new BookGroupInfo();
        infoGroup.ID = _id;
        infoGroup.UpdateTime = DateTime.Now;
        BaseDalControl.Update<BookGroupInfo>(infoGroup);

        txtAwardName.Text = "";
        txtAwardName.Focus();

        // Clears the search box as well, so the reload shows the whole group, including the new
        // entry.
        txtName.Text = "";
        TextBoxSequence2.Text = "";
        LoadAwards();
    }
    protected void btnConfirm_Click(object sender, EventArgs e)
    {
        IList<BookGroupMuluInfo> infos = new List<BookGroupMuluInfo>();
        // Builds one partial object per row, holding only the ID from hfListID and the Sequence
        // from the row's box, and sends them all in a single Updates call; the list reloads
        // whether or not it succeeds.
        for (int i = 0; i < rpAwards.Items.Count; i++)
        {
            TextBox txtSequence = (TextBox)rpAwards.Items[i].FindControl("txtSequence");
            int sequence = 1;
            try
            {
                sequence = int.Parse(txtSequence.Text.Trim());
            }
            catch
            {
            }
            HiddenField lblAwardID = (HiddenField)rpAwards.Items[i].FindControl("hfListID");
            string sAwardID = lblAwardID.Value;            
            BookGroupMuluInfo info = new BookGroupMuluInfo();
            info.Sequence = sequence;
            // Convert.ToInt32 throws if the hidden value is not a number.
            info.ID = System.Convert.ToInt32(sAwardID);
            infos.Add(info);
        }
        bool result = BaseDalControl.Updates<BookGroupMuluInfo>(infos);

        if (result)
        {
            Tools.Alert("排序成功！");
            LoadAwards();

        }
        else
        {
            Tools.Alert("排序失败！");
            LoadAwards();
        }
    }
}
