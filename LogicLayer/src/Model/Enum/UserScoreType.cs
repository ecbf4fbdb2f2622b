namespace LogicLayer.Model.Enum
{
    /// <summary>
    /// 积分记录类型（UserScore.Type），值与各页写入的一致：注册 1、评分 2、资源被全文下载 3、资源被全文阅读 4、
    /// 购买全文阅读 9、下载资源 10、登录 11、上传 12、上班打卡 13、下班打卡 14、页面推广 15、注册推广 16、
    /// 创建专题 24、升级 30、浏览资源 33、删除专题退积分 34；其余为退费、提现、充值等。
    /// </summary>
    public enum UserScoreType
    {
        Reg = 1,
        Mark = 2,
        ResourceDownload = 3,
        ResourceViewAll = 4,
        ViewAll = 5,
        BuyDownload = 6,
        BuyViewAll = 7,
        BuyResourceDownload = 8,
        ResourceBuyViewAll = 9,
        DownResource = 10,
        Login = 11,
        FlexpaperUpload = 12,
        WorkUp = 13,
        WorkDown = 14,
        PageTG = 15,
        RegTG = 16,
        GetFinence = 20,
        SetMoney = 21,
        SpecialSubjectCreate = 24,
        UserLevelUp = 30,
        ViewResource = 33,
        SpecialSubjectDeleteFeeBack = 34,
        FlexpaperDeleteFeeBack = 35
    }
}
