/*
 * Named integer codes for status, flag and score-type columns. Several enums repeat the same
 * numbers under other names: ReadType and MessageIsRead both use 0 and 1, ToType and SysType both
 * use 2, and UserScoreFlag.未完成 and PaymentStatusType.NotPaid both use -1. The score-type enums
 * take their member values from Common.Enum.UserScoreType through the UST alias. Changing a number
 * in that type therefore changes the matching members here as well.
 */
using UST = Common.Enum.UserScoreType;

namespace LogicLayer.Model
{
    /// <summary>
    /// 用户状态（Users.Status）
    /// </summary>
    public enum UserStatus { Normal = 0 }

    /// <summary>
    /// 数据状态（Users.Status）：-1 为已删除
    /// </summary>
    public enum DataStatus { Delete = -1 }

    /// <summary>
    /// 数据标志（Users.Flag、Message.Flag、UserScore.Flag）：0 为正常
    /// </summary>
    public enum DataFlag { Normal = 0 }

    /// <summary>
    /// 消息的阅读状态（Message.IsRead、Message.ToUserIsRead）
    /// </summary>
    public enum ReadType { unRead = 0, read = 1 }

    /// <summary>
    /// 消息的接收方（Message.SysType）：2 为发给个人的网站消息
    /// </summary>
    public enum ToType { people = 2 }

    /// <summary>
    /// 显示 is 0, the same number as DataFlag.Normal, so either name gives the same comparison
    /// against a stored 0.
    /// </summary>
    public enum MessageFlag { 显示 = 0 }

    /// <summary>
    /// Same values as ReadType: 未读 is 0 and 已读 is 1.
    /// </summary>
    public enum MessageIsRead { 未读 = 0, 已读 = 1 }

    /// <summary>
    /// 网站消息 is 2, the same number as ToType.people.
    /// </summary>
    public enum SysType { 网站消息 = 2 }

    /// <summary>
    /// 积分记录（订单）状态（UserScore.Flag）：-1 未完成（未付款），0 已完成
    /// </summary>
    public enum UserScoreFlag { 未完成 = -1, 已完成 = 0 }

    /// <summary>
    /// NotPaid is -1, the same number as UserScoreFlag.未完成.
    /// </summary>
    public enum PaymentStatusType { NotPaid = -1 }

    /// <summary>
    /// 充值卡是否可用（RechargeCard.Flag）
    /// </summary>
    public enum AbleFlag { 可用 = 0, 不可用 = 1 }

    /// <summary>
    /// 充值卡使用状态（RechargeCard.Status）
    /// </summary>
    public enum RechargeCardInfoFlag { 未使用 = 0, 已使用 = 1 }

    /// <summary>
    /// 注册码使用状态（RegCode.Status）
    /// </summary>
    public enum EnumRegCodeStatus { NoUse = 0, Used = 1 }

    /// <summary>
    /// 管理员加减积分的类型（值即 UserScore.Type）
    /// </summary>
    public enum ImportType { chongzhi = UST.Chongzhi, reward = UST.UserScore_Add, penalty = UST.UserScore_Cut }

    /// <summary>
    /// 充值、升级与提现的积分类型（值即 UserScore.Type）
    /// </summary>
    public enum ScoreInfoType
    {
        /// <summary>
        /// chongzhiscore, ImportType.chongzhi and EnumUserScoreType.AddMoneyPay all take
        /// UST.Chongzhi, so all three share one number.
        /// </summary>
        chongzhiscore = UST.Chongzhi,
        /// <summary>
        /// withdraw shares UST.Tixian with EnumUserScoreType.ExchangeGoodsPay. The two members
        /// after it are the literals 41 and 42, so they do not follow changes made to the aliased
        /// type.
        /// </summary>
        withdraw = UST.Tixian,
        /// <summary>
        /// 提现未通过，退回
        /// </summary>
        withdrawfaild = 41,
        /// <summary>
        /// 可提现的充值
        /// </summary>
        tychongzhi = 42
    }

    /// <summary>
    /// 注册与登录获得积分的类型（值即 UserScore.Type）
    /// </summary>
    public enum ScoreType { Reg = UST.Reg, Login = UST.Login }

    /// <summary>
    /// 积分明细的类型（值即 UserScore.Type）
    /// </summary>
    public enum EnumUserScoreType
    {
        /// <summary>
        /// Reg and Login below take the same values as ScoreType.Reg and ScoreType.Login.
        /// </summary>
        Reg = UST.Reg,
        BookScore = UST.BookScore,
        UploadBookDown = UST.BookDownLoad_GetScore,
        UploadBookView = UST.BookFullRead_GetScore,
        ViewBookMoney = UST.BookFullRead_BackScore,
        ViewBookSaveMoney = UST.BookFullRead_GetBackScore,
        ViewBook = UST.BookFullRead_CostScore,
        DownBook = UST.BookDownLoad_CostScore,
        Login = UST.Login,
        Upload = UST.Upload,
        BeginWork = UST.Daka_Shangban,
        EndWork = UST.Daka_Xiaban,
        TuiguangPage = UST.Tuiguan_Hit,
        TuiguangReg = UST.Tuiguan_Reg,
        DelUploadBookBackScore = UST.Upload_Delete,
        AddMoneyPay = UST.Chongzhi,
        BookGroup = UST.BookGroup,
        UpUserLevel = UST.UsersLevel,
        /// <summary>
        /// Award and Punishment share their values with ImportType.reward and ImportType.penalty.
        /// </summary>
        Award = UST.UserScore_Add,
        Punishment = UST.UserScore_Cut,
        View = UST.View_GetScore,
        DeleteBookGroup = UST.BookGroupDelete,
        ExchangeGoodsPay = UST.Tixian,
        EarnedReward = UST.Task_Reply,
        /// <summary>
        /// GiftReward and EarnedReward draw on two different UST members, Task_Add and Task_Reply.
        /// </summary>
        GiftReward = UST.Task_Add
    }
}
