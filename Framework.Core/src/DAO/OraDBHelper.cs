namespace Framework.Core.DAO
{
    /// <summary>
    /// Oracle数据库访问助手
    /// </summary>
    public class OraDBHelper : EntLibDBHelper
    {
        /// <summary>
        /// 取序列的下一个值
        /// </summary>
        /// <param name="seqName">序列名称</param>
        public object GetSequenceNext(string seqName)
        {
            return ExecuteScalar("select " + seqName + ".nextval from dual");
        }
    }
}
