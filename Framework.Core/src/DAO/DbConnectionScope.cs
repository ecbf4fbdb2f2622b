/*
 * Keeps a per-thread stack of scopes, each holding connections and transactions by key, so code
 * inside one scope reuses a single open connection for each connection string. The constructor
 * makes the new scope Current and remembers the scope it replaced. Dispose restores Current to the
 * nearest prior scope that is still live, then disposes every transaction and after that every
 * connection. A null key is mapped to one shared sentinel object in every method. Because Current
 * is thread-static, Dispose only restores Current when it runs on the thread where this scope is
 * current.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace Framework.Core.DAO
{
    /// <summary>
    /// 数据库连接范围
    /// 1.为了简化数据库连接以及事务的管理,将数据库连接和事务的管理统一到一个类
    /// 2.目的:使项目团队成员可以按照一种方式来实现数据库操作
    /// </summary>
    public sealed class DbConnectionScope : System.IDisposable
    {
        /// <summary>
        /// Scope that was current when this one was made; Dispose walks this chain to find the
        /// scope to make current again.
        /// </summary>
        DbConnectionScope _priorScope;
        /// <summary>
        /// Connections by key; Dispose sets this to null, and that null is how IsDisposed tells the
        /// scope is gone.
        /// </summary>
        Dictionary<object, DbConnection> _connections;
        /// <summary>
        /// Transactions by key; Dispose disposes these before the connections.
        /// </summary>
        Dictionary<object, DbTransaction> _transactions;
        /// <summary>
        /// 当前数据库连接范围
        /// </summary>
        public static DbConnectionScope Current
        {
            get
            {
                return __currentScope; 
            }
        }
        /// <summary>
        /// 初始化数据库连接范围
        /// </summary>
        public DbConnectionScope()
        {
            // The prior scope must be captured before __currentScope is overwritten below, or the
            // scope would point at itself.
            _priorScope = __currentScope;
            _connections = new Dictionary<object, DbConnection>();
            _transactions = new Dictionary<object, DbTransaction>();
            __currentScope = this;
        }
        /// <summary>
        /// 初始化数据库连接范围
        /// </summary>
        /// <param name="key">关键字</param>
        /// <param name="connection">数据库连接</param>
        public DbConnectionScope(object key, DbConnection connection)
            : this()
        {
            this.AddConnection(key, connection);
        }
        /// <summary>
        /// 添加数据库连接
        /// </summary>
        /// <param name="key">关键字</param>
        /// <param name="connection">数据库连接</param>
        public void AddConnection(object key, DbConnection connection)
        {
            this.CheckDisposed();//检测当前对象是否已释放
            if (null == key)
            {
                // A Dictionary cannot take a null key, so null is mapped to the shared sentinel;
                // every getter does the same, so null always finds this entry.
                key = __nullKey;
            }

            // Assigning through the indexer replaces an earlier entry under the same key, and the
            // replaced connection is no longer tracked by the scope.
            _connections[key] = connection;
        }
        /// <summary>
        /// 添加事务
        /// </summary>
        /// <param name="key">关键字</param>
        /// <param name="transaction">事务</param>
        public void AddTransaction(object key, DbTransaction transaction)
        {
            this.CheckDisposed();
            if (null == key)
            {
                key = __nullKey;
            }

            _transactions[key] = transaction;
        }
        /// <summary>
        /// 是否包含关键字
        /// </summary>
        /// <param name="key">关键字</param>
        /// <returns>是否包含</returns>
        public bool ContainsKey(object key)
        {
            this.CheckDisposed();
            if (null == key)
            {
                key = __nullKey;
            }

            // Only connections are checked, so a key that has just a transaction returns false.
            return _connections.ContainsKey(key);
        }
        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            if (!this.IsDisposed)
            {
                // Current changes only if this is the innermost scope; disposing an outer scope
                // first leaves Current on the inner one.
                if (object.ReferenceEquals(__currentScope, this))
                {
                    DbConnectionScope scope;
                    // Skips prior scopes already disposed out of order: with A then B then C
                    // nested and B disposed, disposing C makes A current, and if none is left
                    // Current becomes null.
                    for (scope = _priorScope; scope != null; scope = scope._priorScope)
                    {
                        if (!scope.IsDisposed)
                        {
                            break;
                        }
                    }
                    __currentScope = scope;
                }

                // The fields are nulled before anything is disposed, so the scope counts as
                // disposed even if a Dispose below throws, and a second Dispose does nothing.
                IDictionary<object, DbConnection> cons = _connections;
                _connections = null;
                IDictionary<object, DbTransaction> trans = _transactions;
                _transactions = null;

                // Transactions are disposed before the connections they run on.
                foreach (DbTransaction t in trans.Values)
                {
                    t.Dispose();
                }
                foreach (DbConnection c in cons.Values)
                {
                    c.Dispose();
                }
            }
        }
        /// <summary>
        /// 获取数据库连接(注意:此类已自动支持事务)
        /// </summary>
        /// <param name="key">关键字</param>
        /// <returns>数据库连接</returns>
        public DbConnection GetConnection(object key)
        {
            this.CheckDisposed();
            if (null == key)
            {
                key = __nullKey;
            }

            // The Dictionary indexer throws KeyNotFoundException for an unknown key instead of
            // returning null.
            return _connections[key];
        }
        /// <summary>
        /// 获取事务
        /// </summary>
        /// <param name="key">关键字</param>
        /// <returns>事务</returns>
        public DbTransaction GetTransaction(object key)
        {
            this.CheckDisposed();
            if (null == key)
            {
                key = __nullKey;
            }

            return _transactions[key];
        }
        /// <summary>
        /// 获取数据库连接
        /// </summary>
        public DbConnection GetOpenConnection(DbProviderFactory factory, string connectionString)
        {
            CheckDisposed();

            object key;
            // A null connection string shares the null-key slot with AddConnection(null, ...).
            if (null == connectionString)
            {
                key = __nullKey;
            }
            else
            {
                key = connectionString;
            }

            DbConnection connection;
            // The first call for a connection string creates and stores the connection; a later
            // call with the same string returns that same object.
            if (!_connections.TryGetValue(key, out connection))//是否获取到连接
            {
                //创建数据库访问适配器连接
                connection = factory.CreateConnection();
                connection.ConnectionString = connectionString;

                _connections[key] = connection;
            }

            // Only a Closed connection is opened; one already open is returned unchanged.
            if (ConnectionState.Closed == connection.State)
            {
                connection.Open();//打开连接
            }

            return connection;
        }
        /// <summary>
        /// 检测是否释放资源
        /// </summary>
        private bool IsDisposed
        {
            get
            {
                return null == _connections;
            }
        }
        /// <summary>
        /// 如果释放资源抛出异常
        /// </summary>
        private void CheckDisposed()
        {
            if (this.IsDisposed)
            {
                throw new System.ObjectDisposedException("DbConnectionScope");
            }
        }
        /// <summary>
        /// 当前数据库连接范围(公共变量)
        /// </summary>
        [System.ThreadStatic]//使用ThreadStatic属性表示字段的值对于每个线程都是唯一的，与任何其它线程中的值都不相同。 
        //程序多线程运行时，如果不加ThreadStatic属性某个值共享，则一个线程返回的运行结果也返回给了第二个线程。这样会导致数据不正确
        private static DbConnectionScope __currentScope = null;
        /// <summary>
        /// 空关键字
        /// </summary>
        private static object __nullKey = new object();
    }
}
