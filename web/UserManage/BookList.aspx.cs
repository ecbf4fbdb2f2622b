using System;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using LogicLayer.BLL;
using LogicLayer.Model;
using Wuqi.Webdiyer;
using Common.Text;
using System.IO;

public partial class UserManage_BookList : System.Web.UI.Page
{
    public int userid = -1;
    protected LogicLayer.Model.UsersInfo user = new LogicLayer.Model.UsersInfo();
    protected int _flag;
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (Request.QueryString["userid"] != null)
            {
                int.TryParse(Encrypt.Decode(Request.QueryString["userid"]), out userid);
            }
        }
        catch { }

        if (Request["f"] != null)
        {
            try
            {
                _flag = int.Parse(Request["f"].Trim());
            }
            catch { }
        }
        if (!IsPostBack)
        {
            BindFlexPapers();
        }
        user = HostControler.BaseDalControl.GetObjectByPK<LogicLayer.Model.UsersInfo>(userid);
    }
    protected void BindFlexPapers()
    {
        string BookName = Server.HtmlEncode(this.txtFlexPaperName.Text.Trim());
        int Status = int.Parse(this.DropDownListStatus.SelectedValue);
        string startTime = this.txtStartDate.Text.Trim();
        string endTime = this.txtEndDate.Text.Trim();
        int _flag = this._flag;
        int total = 0;
        var bookList = LogicLayer.BLL.FlexPaper.GetFlexPapers(BookName, string.Empty, startTime, endTime, Status, -1, userid, _flag, this.AspNetPager1.CurrentPageIndex, this.AspNetPager1.PageSize, out total);
        this.AspNetPager1.RecordCount = total;
        this.rpFlexPaper.DataSource = bookList;
        this.rpFlexPaper.DataBind();
    }
    protected void btnQuery_Click(object sender, EventArgs e)
    {
        this.AspNetPager1.CurrentPageIndex = 1;
        this.BindFlexPapers();
    }
    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        this.BindFlexPapers();
    }
    protected void rpFlexPaper_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        if (e.Item.ItemType != ListItemType.AlternatingItem && e.Item.ItemType != ListItemType.Item)
        {
            return;
        }

        string cmd = e.CommandName;
        string arg = e.CommandArgument + "";
        string[] s = arg.Split(';');
        int flexpaper_id = 0;
        int.TryParse(s[0], out flexpaper_id);
        if (cmd == "del")  //删除
        {
            if (s[1] == Global.LoginUser.ID + "" || Global.LoginUser.RoleID == 9)
            {
                bool isok = LogicLayer.BLL.FlexPaper.DelFlexPaper(flexpaper_id);
                try
                {
                    string fileRoot = Path.GetFullPath(Server.MapPath("~/FlexPaper/FileRoot/")).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                    string bookDir = Path.GetFullPath(Path.Combine(fileRoot, s[2].Replace("\\", "/"))).TrimEnd(Path.DirectorySeparatorChar);
                    if (bookDir.StartsWith(fileRoot, StringComparison.OrdinalIgnoreCase))
                    {
                        Directory.Delete(bookDir, true);
                    }
                }
                catch { }
                if (isok)
                {
                    this.BindFlexPapers();

                }
                else
                {
                    Common.Text.Tools.Alert("删除失败！");
                }
            }
        }


        if (e.CommandName == "pass" && Global.LoginUser.RoleID == 9) //处理通过
        {
            LogicLayer.Model.FlexPaperInfo model = new LogicLayer.Model.FlexPaperInfo();
            model.ID = flexpaper_id;
            model.Flag = 0;
            LogicLayer.Model.UserScoreInfo addScore = new LogicLayer.Model.UserScoreInfo();
            addScore.UserID = int.Parse(s[1]);
            addScore.RelID = model.ID;
            addScore.Score = (double)double.Parse(Global.Upload_GetScore());
            addScore.CreateTime = DateTime.Now;
            addScore.Type = 12;

            HostControler.BaseDalControl.Insert<LogicLayer.Model.UserScoreInfo>(addScore);

            HostControler.BaseDalControl.Update<LogicLayer.Model.FlexPaperInfo>(model);
            this.BindFlexPapers();
        }

        if (e.CommandName == "redeal" && Global.LoginUser.RoleID == 9) //重新处理
        {
            LogicLayer.Model.FlexPaperInfo model = new LogicLayer.Model.FlexPaperInfo();
            model.ID = flexpaper_id;
            model.Flag = 0;
            if (s[1] == "2")
            {
                model.Status = 10;
            }
            else
            {
                model.Status = 0;
            }
            HostControler.BaseDalControl.Update<LogicLayer.Model.FlexPaperInfo>(model);
            this.BindFlexPapers();

        }

        if (e.CommandName == "refuse" && Global.LoginUser.RoleID == 9) //拒绝通过
        {
            LogicLayer.Model.FlexPaperInfo model = new LogicLayer.Model.FlexPaperInfo();
            string id = e.CommandArgument.ToString();
            model.ID = int.Parse(id);
            model.Flag = 2;
            HostControler.BaseDalControl.Update<LogicLayer.Model.FlexPaperInfo>(model);
            this.BindFlexPapers();
        }
    }
    protected string EncryptID(string ID)
    {
        string _id = HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
        return _id;

    }
}
