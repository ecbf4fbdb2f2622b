using System;

namespace Common.Enum
{
    /// <summary>
    /// 用户积分类型
    /// </summary>
    public class UserScoreType
    {
        /// <summary>
        /// 增加积分类型
        /// </summary>
        public const int Reg = 1;

        /// <summary>
        /// 书评增加积分类型
        /// </summary>
        public const int BookScore = 2;

        /// <summary>
        /// 下载书籍增加积分类型
        /// </summary>
        public const int BookDownLoad_GetScore = 3;

        /// <summary>
        /// 免费阅读增加积分类型
        /// </summary>
        public const int BookFullRead_GetScore = 4;

        /// <summary>
        /// 免费阅读退币
        /// </summary>
        public const int BookFullRead_BackScore = 5;

        /// <summary>
        /// 下载书籍退币
        /// </summary>
        public const int BookDownLoad_BackScore = 6;

        /// <summary>
        /// 退还读币-阅读
        /// </summary>
        public const int BookFullRead_GetBackScore = 7;

        /// <summary>
        /// 退还读币-下载
        /// </summary>
        public const int BookDownLoad_GetBackScore = 8;

        /// <summary>
        /// 阅读收费
        /// </summary>
        public const int BookFullRead_CostScore = 9;

        /// <summary>
        /// 下载收费
        /// </summary>
        public const int BookDownLoad_CostScore = 10;

        /// <summary>
        /// 登陆获取积分
        /// </summary>
        public const int Login = 11;

        /// <summary>
        /// 上传获得积分
        /// </summary>
        public const int Upload = 12;

        /// <summary>
        /// 上传删除扣除积分
        /// </summary>
        public const int Upload_Delete = 17;

        /// <summary>
        /// 签到上班--积分
        /// </summary>
        public const int Daka_Shangban = 13;

        /// <summary>
        /// 签退下班--积分
        /// </summary>
        public const int Daka_Xiaban = 14;

        /// <summary>
        /// 推广-点击链接
        /// </summary>
        public const int Tuiguan_Hit = 15;

        /// <summary>
        /// 推广-注册
        /// </summary>
        public const int Tuiguan_Reg = 16;

        /// <summary>
        /// 读币充值
        /// </summary>
        public const int Chongzhi = 20;

        /// <summary>
        /// 提现
        /// </summary>
        public const int Tixian = 40;

        /// <summary>
        /// 平台增加积分
        /// </summary>
        public const int UserScore_Add = 31;

        /// <summary>
        /// 平台减少积分
        /// </summary>
        public const int UserScore_Cut = 32;

        /// <summary>
        /// 等级
        /// </summary>
        public const int UsersLevel = 30;

        /// <summary>
        /// 书籍分享
        /// </summary>
        public const int BookGroup = 24;

        /// <summary>
        /// 书籍分享 --删除
        /// </summary>
        public const int BookGroupDelete = 34;

        /// <summary>
        /// 浏览书籍
        /// </summary>
        public const int View_GetScore = 33;

        /// <summary>
        /// 书籍任务回复
        /// </summary>
        public const int Task_Reply = 50;

        /// <summary>
        /// 书籍任务提交
        /// </summary>
        public const int Task_Add = 51;
    }
}
