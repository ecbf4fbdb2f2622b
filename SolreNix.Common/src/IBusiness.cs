namespace SolreNix.Common
{
    /// <summary>
    /// 业务服务接口
    /// </summary>
    public interface IBusiness
    {
    }
}
