/*
 * Validates a new user level form and inserts the level. btnAddAward_Click checks the fields in a
 * fixed order. At the first failure it alerts, focuses the bad field and returns, so nothing is
 * saved unless every check passes. After a successful insert it removes the "UsersLevelInfo"
 * application entry and goes back to the UsersLevel list.
 */
using System;

public partial class FlexPaper_UsersLevelAdd : System.Web.UI.Page
{
    #region 页面加载
    protected void Page_Load(object sender, EventArgs e)
    {

    }
    #endregion

    //加密
    protected String EncryptID(string ID)
    {
        return Server.UrlEncode(Common.Text.Encrypt.Encode(ID));
    }

    #region 添加奖项
    protected void btnAddAward_Click(object sender, EventArgs e)
    {
        string UsersLevelName = txtAwardName.Text.Trim();
        if (string.IsNullOrEmpty(UsersLevelName))
        {
            Common.Text.Tools.Alert("请填写用户级别！");
            txtAwardName.Focus();
            return;
        }
        string VipLevelNum = TextBoxVipLevel.Text.Trim();
        if (string.IsNullOrEmpty(VipLevelNum))
        {
            Common.Text.Tools.Alert("请填写VIP级别！");
            TextBoxVipLevel.Focus();
            return;
        }
        // -1 is only a placeholder. A parse failure returns before the value is used.
        int VipLevel = -1;
        try
        {
            VipLevel = int.Parse(VipLevelNum);
        }
        catch
        {
            Common.Text.Tools.Alert("VIP级别请填写正整数！");
            TextBoxVipLevel.Focus();
            return;
        }

        // The range is inclusive, so 0 and 99 pass and 100 is rejected.
        if (VipLevel < 0 || VipLevel > 99)
        {
            Common.Text.Tools.Alert("VIP级别请填写0-99之间的正整数！");
            TextBoxVipLevel.Focus();
            return;
        }

        //获取用户等级信息
        System.Collections.Generic.IList<LogicLayer.Model.UsersLevelInfo> UsersLevelInfos = new System.Collections.Generic.List<LogicLayer.Model.UsersLevelInfo>();
        // Looks for an active level (Flag=0) with the same VIP level, and any match rejects the
        // new one. Soft-deleted levels with Flag 1 do not block reuse of their VIP level.
        UsersLevelInfos = HostControler.BaseDalControl.GetTopListByCondition<LogicLayer.Model.UsersLevelInfo>("UsersLevel", int.MaxValue, string.Format(" Flag=0 and VipLevel='{0}'  ", VipLevel), "");
        if (UsersLevelInfos.Count > 0)
        {
            Common.Text.Tools.Alert("此VIP级别已经存在！");
            TextBoxVipLevel.Focus();
            return;
        }

        string ScorePriceStr = txtBoxScorePrice.Text.Trim();
        if (string.IsNullOrEmpty(ScorePriceStr))
        {
            Common.Text.Tools.Alert("请填写资源收入分成比例！");
            txtBoxScorePrice.Focus();
            return;
        }
        double ScorePrice = 0.0;
        try
        {
            // A parse failure is swallowed and leaves 0.0, which passes the 0–1 range check. For
            // example, "0.3" stores 0.3, while "abc" stores 0.
            ScorePrice = double.Parse(ScorePriceStr);
        }
        catch
        {
        }
        if (ScorePrice > 1 || ScorePrice < 0)
        {
            Common.Text.Tools.Alert("资源收入分成比例请填写0-1之间的小数！");
            txtBoxScorePrice.Focus();
            return;
        }

        string ValidDaysStr = TextBoxValidDays.Text.Trim();
        if (string.IsNullOrEmpty(ValidDaysStr))
        {
            Common.Text.Tools.Alert("请填写有效期限！");
            TextBoxValidDays.Focus();
            return;
        }
        int ValidDays = 0;
        try
        {
           // Text that cannot be parsed leaves 0, which passes the negative check below.
           ValidDays =  int.Parse(ValidDaysStr);
        }
        catch { }
        if (ValidDays < 0)
        {
            Common.Text.Tools.Alert("有效期限请填写正整数！");
            TextBoxValidDays.Focus();
            return;
        }

        string SpaceStr = TextBoxSpace.Text.Trim();
        if (string.IsNullOrEmpty(SpaceStr))
        {
            Common.Text.Tools.Alert("请填写资源空间大小！");
            TextBoxSpace.Focus();
            return;
        }
        int Space = 0;
        try
        {
            Space = int.Parse(SpaceStr);
        }
        catch
        {
        }
        // -1 is allowed alongside 0 and positive values. For example, -1 passes and -2 is
        // rejected.
        if (Space < -1)
        {
            Common.Text.Tools.Alert("资源空间大小请填写-1、0或者正整数！");
            TextBoxSpace.Focus();
            return;
        }

        string UsersLevelScoreStr = txtScore.Text.Trim();
        if (string.IsNullOrEmpty(UsersLevelScoreStr))
        {
            Common.Text.Tools.Alert("请填写级别所需金额！");
            txtScore.Focus();
            return;
        }
        double UsersLevelScore = 0.0;
        try
        {
            // Unlike most fields here, a non-numeric amount is rejected instead of falling back to
            // 0. No range check follows.
            UsersLevelScore = double.Parse(UsersLevelScoreStr);
        }
        catch
        {
            Common.Text.Tools.Alert("级别所需金额请填写数字！");
            txtScore.Focus();
            return;
        }

        string BookPriceLimitStr = TextBoxBookPriceLimit.Text.Trim();
        if (string.IsNullOrEmpty(BookPriceLimitStr))
        {
            Common.Text.Tools.Alert("请填写资源价格上限！");
            TextBoxBookPriceLimit.Focus();
            return;
        }
        int BookPriceLimit = 0;
        try
        {
            // int.Parse rejects decimals, so "9.5" falls back to 0 and is accepted.
            BookPriceLimit = int.Parse(BookPriceLimitStr);
        }
        catch
        {
        }
        if (BookPriceLimit < 0)
        {
            Common.Text.Tools.Alert("资源价格上限请填写0或者正整数！");
            TextBoxBookPriceLimit.Focus();
            return;
        }

     
        string UserGroupLimitStr = TextBoxUserGroupLimit.Text.Trim();
        if (string.IsNullOrEmpty(UserGroupLimitStr))
        {
            Common.Text.Tools.Alert("请填写读者群上限！");
            TextBoxUserGroupLimit.Focus();
            return;
        }
        int UserGroupLimit = 0;
        try
        {
            UserGroupLimit = int.Parse(UserGroupLimitStr);
        }
        catch
        {
        }
        // Accepts -1 as well as 0 and positive values, the same lower bound as Space.
        if (UserGroupLimit < -1)
        {
            Common.Text.Tools.Alert("读者群上限请填写0或者正整数！");
            TextBoxUserGroupLimit.Focus();
            return;
        }
        string UpLoadCountStr = txtUpLoadCount.Text.Trim();
        if (string.IsNullOrEmpty(UpLoadCountStr))
        {
            Common.Text.Tools.Alert("请填写单日上传资源上限！");
            txtUpLoadCount.Focus();
            return;
        }
        int UpLoadCount = 0;
        try
        {
            // No range check follows, so any integer, including a negative one, is stored. A parse
            // failure gives 0.
            UpLoadCount = int.Parse(UpLoadCountStr);
        }
        catch
        {
        }

        string DownLoadCountStr = txtDownLoadCount.Text.Trim();
        if (string.IsNullOrEmpty(DownLoadCountStr))
        {
            Common.Text.Tools.Alert("请填写单日下载次数上限！");
            txtDownLoadCount.Focus();
            return;
        }
        int DownLoadCount = 0;
        try
        {
            // DownLoadCount feeds the free-download check below, where a value of 0 or less turns
            // that comparison off.
            DownLoadCount = int.Parse(DownLoadCountStr);
        }
        catch
        {
        }
        string TotalDownLoadCountStr = TextBoxTotalDownLoadCount.Text.Trim();
        if (string.IsNullOrEmpty(TotalDownLoadCountStr))
        {
            Common.Text.Tools.Alert("请填写总下载次数上限！");
            TextBoxTotalDownLoadCount.Focus();
            return;
        }
        int TotalDownLoadCount = 0;
        try
        {
            // TotalDownLoadCount plays the same role for the total free-download check.
            TotalDownLoadCount = int.Parse(TotalDownLoadCountStr);
        }
        catch
        {
        }

        int IsFreeDownLoadDays = 0;
        int IsFreeDownLoadTotal = 0;
        // The two free-download counts are read and checked only when this box is ticked.
        // Otherwise both stay 0.
        if (CheckBoxIsFreeDownLoad.Checked)
        {
            string IsFreeDownLoadDaysStr = TextBoxFreeDownloadDays.Text.Trim();
            if (string.IsNullOrEmpty(IsFreeDownLoadDaysStr))
            {
                Common.Text.Tools.Alert("请填写单日免费下载次数！");
                TextBoxFreeDownloadDays.Focus();
                return;
            }
            
            
            try
            {
                IsFreeDownLoadDays = int.Parse(IsFreeDownLoadDaysStr);
            }
            catch
            {
            }
            // Applies only when the daily limit is positive: the free count must then be between 1
            // and that limit. For example, with a limit of 5, a free count of 3 passes while 0 or
            // 6 fails. With a limit of 0, any free count passes.
            if ((DownLoadCount > 0 && IsFreeDownLoadDays > DownLoadCount)
                || (DownLoadCount > 0 && IsFreeDownLoadDays == 0))
            {
                Common.Text.Tools.Alert("单日免费下载次数不能超过“单日下载次数上限”！");
                TextBoxFreeDownloadDays.Focus();
                return;
            }
            string IsFreeDownLoadTotalStr = TextBoxFreeDownloadTotal.Text.Trim();
            if (string.IsNullOrEmpty(IsFreeDownLoadTotalStr))
            {
                Common.Text.Tools.Alert("请填写总免费下载次数！");
                TextBoxFreeDownloadTotal.Focus();
                return;
            }
            try
            {
                IsFreeDownLoadTotal = int.Parse(IsFreeDownLoadTotalStr);
            }
            catch
            {
            }
            // The same rule against the total limit. With a total of 100, a free total of 0 or 101
            // fails and 50 passes.
            if ((TotalDownLoadCount > 0 && IsFreeDownLoadTotal > TotalDownLoadCount)
               || (TotalDownLoadCount > 0 && IsFreeDownLoadTotal == 0))
            {
                Common.Text.Tools.Alert("总免费下载次数不能超过“总下载次数上限”！");
                TextBoxFreeDownloadTotal.Focus();
                return;
            }
        }
       

        // Each checkbox is stored as 1 when ticked and 0 otherwise.
        int IsAutoPass = CheckBoxIsAutoPass.Checked ? 1 : 0;
        int IsAutoPassGroup = CheckBoxIsAutoPassGroup.Checked ? 1 : 0;
        int IsAllowUserApply = CheckBoxIsAllowUserApply.Checked ? 1 : 0;
        int IsNoAD = CheckBoxIsNoAD.Checked ? 1 : 0;
        int IsFreeRead = CheckBoxIsFreeRead.Checked ? 1 : 0;
        int IsFreeDownLoad = CheckBoxIsFreeDownLoad.Checked ? 1 : 0;

        LogicLayer.Model.UsersLevelInfo UsersLevel = new LogicLayer.Model.UsersLevelInfo();
        UsersLevel.Name = UsersLevelName;
        UsersLevel.IsAllowUserApply = IsAllowUserApply;//允许用户申请
        UsersLevel.IsAutoPass = IsAutoPass;
        UsersLevel.DownLoadCount = DownLoadCount;//下载次数
        UsersLevel.UpLoadCount = UpLoadCount;
        UsersLevel.Score = UsersLevelScore;
        UsersLevel.ScorePrice = ScorePrice;
        UsersLevel.CreateTime = DateTime.Now;
        UsersLevel.Description = txtDesc.Text.Trim();
        UsersLevel.IsNoAd = IsNoAD;
        UsersLevel.IsFreeDownLoad = IsFreeDownLoad;
        UsersLevel.IsFreeDownLoadDays = IsFreeDownLoadDays;
        UsersLevel.IsFreeDownLoadTotal = IsFreeDownLoadTotal;
        UsersLevel.IsFreeRead = IsFreeRead;
        UsersLevel.TotalDownLoadCount = TotalDownLoadCount;
        UsersLevel.UserGroupLimit = UserGroupLimit;
        UsersLevel.ValidDays = ValidDays;
        UsersLevel.VipLevel = VipLevel;
        UsersLevel.Space = Space;
        UsersLevel.BookPriceLimit = BookPriceLimit;
        UsersLevel.IsAutoPassGroup = IsAutoPassGroup;
        
        // Flag 0 marks the level as active. This matches the duplicate check above and the list
        // page's delete, which sets Flag to 1.
        UsersLevel.Flag = 0;
        // A returned id of 0 is treated as failure. The application entry is removed and the
        // redirect happens only on success.
        int UsersLevelID = HostControler.BaseDalControl.Insert<LogicLayer.Model.UsersLevelInfo>(UsersLevel);
        if (UsersLevelID == 0)
        {
            Common.Text.Tools.Alert("添加失败！");
            return;
        }

        // Removes the application entry holding level data so that it no longer reflects the list
        // without this level.
        System.Web.HttpContext.Current.Application.Remove("UsersLevelInfo");
        Response.Redirect("UsersLevel.aspx");
    }
    #endregion
}
