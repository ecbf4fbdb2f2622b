/// <summary>
/// Records a read of the document named by the "id" request value and may award the viewing user
/// points for it. Page_Load parses the id into _id and inserts a BookReadInfo row for the current
/// login user. For visitors who are neither guests nor flagged by IsFromPachong, it then checks
/// three things before awarding: the configured per-view score, today's count of 浏览文档 score rows
/// and whether this document has earned points before. When all pass, it inserts a score row and a
/// notification message. Any exception from parsing or data access ends the work without output.
/// </summary>
public class BookRelList : System.Web.UI.Page {
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    protected void Page_Load(object sender, System.EventArgs e) {
        if (Request["id"] != null) {
            try {
                // int.Parse throws on a non-numeric id, and the empty catch below then skips both
                // the read record and the award, so _id keeps its default.
                _id = int.Parse(Request["id"].Trim());

                LogicLayer.Model.BookReadInfo usersDetailInfo = new LogicLayer.Model.BookReadInfo();
                usersDetailInfo.UserID = Global.LoginUser.ID;
                usersDetailInfo.DocID = _id;
                usersDetailInfo.Cost = 0;
                usersDetailInfo.CreateTime = System.DateTime.Now;
                usersDetailInfo.Flag = 0;
                // The read row is inserted before the guest and crawler check, so those visits are
                // recorded too, always with Cost 0 and Flag 0.
                HostControler.BaseDalControl.Insert<LogicLayer.Model.BookReadInfo>(usersDetailInfo);

                if (!Global.LoginUser.IsGuest && !Global.IsFromPachong()) {
                    System.Collections.Generic.IList<LogicLayer.Model.UserScoreInfo> listscore = new System.Collections.Generic.List<LogicLayer.Model.UserScoreInfo>();
                    // A configured view score of 0 or less turns the award off entirely. A value
                    // that does not parse as a double throws into the catch.
                    if (double.Parse(Global.View_GetScore()) > 0) {
                        // Collects this user's 浏览文档 score rows created today. datediff(day,
                        // createtime, today) = 0 matches rows whose calendar date equals today's
                        // yyyy-MM-dd string.
                        listscore = HostControler.BaseDalControl.GetTopListByCondition<LogicLayer.Model.UserScoreInfo>(new LogicLayer.Model.UserScoreInfo(), int.MaxValue, string.Format(" UserID='{0}' and Type='{1}'  and datediff(day,createtime , '{2}') = 0   ",
                            Global.LoginUser.ID, (int)Common.EnumManager.UserScoreType.浏览文档, System.DateTime.Now.ToString("yyyy-MM-dd")), "");
                        // Daily cap: with a limit of 5, four rows today still allow an award and
                        // five stop it.
                        if (listscore.Count < Global.View_GetScore_DayCount()) {
                            // Fetches at most one row. Any earlier 浏览文档 award for this same
                            // document, on any day, blocks a second award for it.
                            listscore = HostControler.BaseDalControl.GetTopListByCondition<LogicLayer.Model.UserScoreInfo>(new LogicLayer.Model.UserScoreInfo(), 1, string.Format(" UserID='{0}' and RelID='{1}' and Type='{2}'  ", Global.LoginUser.ID, _id, (int)Common.EnumManager.UserScoreType.浏览文档), "");
                            if (listscore.Count == 0) {
                                LogicLayer.Model.UserScoreInfo userscore = new LogicLayer.Model.UserScoreInfo();
                                userscore.UserID = Global.LoginUser.ID;
                                userscore.RelID = _id;
                                userscore.Score = double.Parse(Global.View_GetScore());
                                userscore.CreateTime = System.DateTime.Now;
                                userscore.Type = (int)Common.EnumManager.UserScoreType.浏览文档;
                                userscore.Flag = 0;
                                HostControler.BaseDalControl.Insert<LogicLayer.Model.UserScoreInfo>(userscore);
                                // The document's title is read by the same id only to build the
                                // link inside the message content.
                                LogicLayer.Model.FlexPaperInfo fpInfo = HostControler.BaseDalControl.GetObjectByPK<LogicLayer.Model.FlexPaperInfo>(_id);
                                LogicLayer.Model.MessageInfo msg = new LogicLayer.Model.MessageInfo();
                                msg.UserID = 1;
                                msg.Subject = string.Format("{0}获取{1}{2}", Common.EnumManager.UserScoreType.浏览文档, double.Parse(Global.View_GetScore()), Global.WebSite_ScoreName());
                                msg.Content = string.Format("您在{3}浏览文档【{0}】获取{1}{2}",
                                    string.Format("<a href='../p-{0}.html' target='_blank'>{1}</a>", _id, fpInfo.Title),
                                    double.Parse(Global.View_GetScore()),
                                    Global.WebSite_ScoreName(), System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                                msg.Flag = 0;
                                msg.IsRead = 0;
                                msg.ToUserIsRead = 1;
                                msg.CreateTime = System.DateTime.Now;
                                msg.Type = 1;
                                msg.SysType = 2;
                                msg.ToUserID = Global.LoginUser.ID;
                                HostControler.BaseDalControl.Insert<LogicLayer.Model.MessageInfo>(msg);
                                // These two calls run only after both the score row and the
                                // message have been inserted.
                                Global.GetUsersMsgInfo(true);
                                Global.LoginUserReset();
                            }
                        }
                    }
                }
            }
            catch {

            }
        }
    }

    /// <summary>
    /// _id starts at 1 and holds the parsed document id for the rest of the request.
    /// </summary>
    private int _id = 1;
    private int _cid = 1;
    private int _cvid = 1;
    private int OrderType = 1;
    private int Total = 10;
    private string _nodecode = "";
}
