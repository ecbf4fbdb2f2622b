namespace SendEmailList
{
  /// <summary>
  /// 指定邮箱地址的邮箱分类
  /// </summary>
  internal enum EmailIDDenominator
  {
    /// <summary>
    /// 未知的邮箱类型
    /// </summary>
    Unknown = -1,
    /// <summary>
    /// 远程办公
    /// </summary>
    RemoteOffice = 0,
    /// <summary>
    /// 维修回馈
    /// </summary>
    MaintainFeedBack = 1,
    /// <summary>
    /// 研发设计
    /// </summary>
    R_D_Design = 2
  }
}
