namespace SolreNix.Core.DAO
{
    /// <summary>
    /// 数据访问接口
    /// </summary>
    public interface IDataAccess
    {
    }
}
