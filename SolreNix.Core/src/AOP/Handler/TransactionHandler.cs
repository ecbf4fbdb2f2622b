/*
 * Wraps an intercepted call in a transaction and decides commit or rollback from the returned
 * IMethodReturn rather than from a thrown exception.
 */
using System.Data.Common;
using System.Transactions;
using Framework.Core.DAO;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.Unity.InterceptionExtension;

namespace SolreNix.Core.AOP.Handler
{
    /// <summary>
    /// 事务操作器：在数据库事务（分布式时为 TransactionScope）中执行被截获的方法，
    /// 方法返回异常则回滚，否则提交
    /// </summary>
    public class TransactionHandler : ICallHandler
    {
        public string DataBaseName { get; set; }

        /// <summary>
        /// When true, the handler uses TransactionScope and ignores DataBaseName.
        /// </summary>
        public bool IsDistributed { get; set; }

        public int Order { get; set; }

        public TransactionHandler(string dataBaseName, bool isDistributed, int order)
        {
            this.DataBaseName = dataBaseName;
            this.IsDistributed = isDistributed;
            this.Order = order;
        }

        public IMethodReturn Invoke(IMethodInvocation input, GetNextHandlerDelegate getNext)
        {
            if (IsDistributed)
            {
                // Leaving the using block without calling Complete lets TransactionScope roll back
                // when it is disposed.
                using (TransactionScope scope = new TransactionScope())
                {
                    IMethodReturn result = getNext().Invoke(input, getNext);
                    if (result.Exception == null)
                        scope.Complete();
                    return result;
                }
            }

            // 空的数据库名称使用默认数据库
            Database db = DB.GetDatabase(DataBaseName);
            using (DbConnectionScope scope = new DbConnectionScope())
            {
                // The connection comes open from the scope, and the transaction is registered
                // there under the connection string before the call proceeds.
                DbConnection connection = scope.GetOpenConnection(db.DbProviderFactory, db.ConnectionString);
                DbTransaction transaction = connection.BeginTransaction();
                scope.AddTransaction(db.ConnectionString, transaction);
                IMethodReturn result = getNext().Invoke(input, getNext);
                // An exception recorded in result, not thrown, selects rollback; the result is
                // returned either way so the caller sees the original outcome.
                if (result.Exception == null)
                    transaction.Commit();
                else
                    transaction.Rollback();
                return result;
            }
        }
    }
}
