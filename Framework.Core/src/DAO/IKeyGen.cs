namespace Framework.Core.DAO
{
    /// <summary>
    /// 关键字生成接口
    /// </summary>
    public interface IKeyGen
    {
        /// <summary>
        /// 生成关键字
        /// </summary>
        object GenKey();
    }
}
