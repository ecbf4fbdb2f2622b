// Stand-in for Microsoft.Practices.EnterpriseLibrary.Data.Database (Enterprise Library Data Access
// Application Block): only the members that SolreNix and Framework.Core call. Commands run for real
// through the ADO.NET provider factory that the database was made with.
using System;
using System.Data;
using System.Data.Common;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public abstract class Database
    {
        private readonly string connectionString;
        private readonly DbProviderFactory dbProviderFactory;

        protected Database(string connectionString, DbProviderFactory dbProviderFactory)
        {
            if (string.IsNullOrEmpty(connectionString)) throw new ArgumentException("connectionString");
            if (dbProviderFactory == null) throw new ArgumentNullException("dbProviderFactory");
            this.connectionString = connectionString;
            this.dbProviderFactory = dbProviderFactory;
        }

        public string ConnectionString
        {
            get { return connectionString; }
        }

        public DbProviderFactory DbProviderFactory
        {
            get { return dbProviderFactory; }
        }

        public virtual DbConnection CreateConnection()
        {
            DbConnection connection = dbProviderFactory.CreateConnection();
            connection.ConnectionString = connectionString;
            return connection;
        }

        public virtual string BuildParameterName(string name)
        {
            return name;
        }

        public DbCommand GetSqlStringCommand(string query)
        {
            DbCommand command = dbProviderFactory.CreateCommand();
            command.CommandType = CommandType.Text;
            command.CommandText = query;
            return command;
        }

        public DbCommand GetStoredProcCommand(string storedProcedureName)
        {
            DbCommand command = dbProviderFactory.CreateCommand();
            command.CommandType = CommandType.StoredProcedure;
            command.CommandText = storedProcedureName;
            return command;
        }

        /// <summary>
        /// Parameters given as DbParameter objects are added as they are; plain values would need the
        /// procedure's parameters discovered from the server, which this stand-in does not do.
        /// </summary>
        public DbCommand GetStoredProcCommand(string storedProcedureName, params object[] parameterValues)
        {
            DbCommand command = GetStoredProcCommand(storedProcedureName);
            if (parameterValues != null)
            {
                foreach (object value in parameterValues)
                {
                    DbParameter parameter = value as DbParameter;
                    if (parameter == null)
                        throw new NotSupportedException("Parameter discovery is not supported: pass DbParameter objects.");
                    if (parameter.Value == null) parameter.Value = DBNull.Value;
                    command.Parameters.Add(parameter);
                }
            }
            return command;
        }

        public virtual void AddParameter(DbCommand command, string name, DbType dbType, int size, ParameterDirection direction,
            bool nullable, byte precision, byte scale, string sourceColumn, DataRowVersion sourceVersion, object value)
        {
            DbParameter parameter = CreateParameter(name);
            parameter.DbType = dbType;
            parameter.Size = size;
            parameter.Direction = direction;
            parameter.IsNullable = nullable;
            parameter.SourceColumn = sourceColumn;
            parameter.SourceVersion = sourceVersion;
            parameter.Value = value ?? DBNull.Value;
            command.Parameters.Add(parameter);
        }

        public void AddParameter(DbCommand command, string name, DbType dbType, ParameterDirection direction,
            string sourceColumn, DataRowVersion sourceVersion, object value)
        {
            AddParameter(command, name, dbType, 0, direction, false, 0, 0, sourceColumn, sourceVersion, value);
        }

        public void AddInParameter(DbCommand command, string name, DbType dbType, object value)
        {
            AddParameter(command, name, dbType, ParameterDirection.Input, string.Empty, DataRowVersion.Default, value);
        }

        public void AddOutParameter(DbCommand command, string name, DbType dbType, int size)
        {
            AddParameter(command, name, dbType, size, ParameterDirection.Output, true, 0, 0, string.Empty, DataRowVersion.Default, DBNull.Value);
        }

        public virtual object GetParameterValue(DbCommand command, string name)
        {
            return command.Parameters[BuildParameterName(name)].Value;
        }

        protected DbParameter CreateParameter(string name)
        {
            DbParameter parameter = dbProviderFactory.CreateParameter();
            parameter.ParameterName = BuildParameterName(name);
            return parameter;
        }

        public virtual int ExecuteNonQuery(DbCommand command)
        {
            // Each call opens its own connection, even inside a TransactionScope, where the
            // library instead reuses one open connection per database for the ambient transaction.
            using (DbConnection connection = CreateConnection())
            {
                connection.Open();
                command.Connection = connection;
                return command.ExecuteNonQuery();
            }
        }

        public virtual int ExecuteNonQuery(DbCommand command, DbTransaction transaction)
        {
            PrepareCommand(command, transaction);
            return command.ExecuteNonQuery();
        }

        public virtual object ExecuteScalar(DbCommand command)
        {
            using (DbConnection connection = CreateConnection())
            {
                connection.Open();
                command.Connection = connection;
                return command.ExecuteScalar();
            }
        }

        public virtual object ExecuteScalar(DbCommand command, DbTransaction transaction)
        {
            PrepareCommand(command, transaction);
            return command.ExecuteScalar();
        }

        /// <summary>
        /// The reader owns its connection: closing the reader closes the connection.
        /// </summary>
        public virtual IDataReader ExecuteReader(DbCommand command)
        {
            DbConnection connection = CreateConnection();
            try
            {
                connection.Open();
                command.Connection = connection;
                return command.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch
            {
                connection.Close();
                throw;
            }
        }

        public virtual DataSet ExecuteDataSet(DbCommand command)
        {
            using (DbConnection connection = CreateConnection())
            {
                connection.Open();
                command.Connection = connection;
                return Fill(command);
            }
        }

        public virtual DataSet ExecuteDataSet(DbCommand command, DbTransaction transaction)
        {
            PrepareCommand(command, transaction);
            return Fill(command);
        }

        /// <summary>
        /// Writes the changed rows of one table through a data adapter inside the given transaction.
        /// </summary>
        public int UpdateDataSet(DataSet dataSet, string tableName, DbCommand insertCommand, DbCommand updateCommand,
            DbCommand deleteCommand, DbTransaction transaction)
        {
            foreach (DbCommand command in new DbCommand[] { insertCommand, updateCommand, deleteCommand })
            {
                if (command != null) PrepareCommand(command, transaction);
            }
            using (DbDataAdapter adapter = dbProviderFactory.CreateDataAdapter())
            {
                adapter.InsertCommand = insertCommand;
                adapter.UpdateCommand = updateCommand;
                adapter.DeleteCommand = deleteCommand;
                return adapter.Update(dataSet.Tables[tableName]);
            }
        }

        private DataSet Fill(DbCommand command)
        {
            // The library sets the Locale of this data set to the invariant culture; this stub
            // leaves the default.
            DataSet dataSet = new DataSet();
            using (DbDataAdapter adapter = dbProviderFactory.CreateDataAdapter())
            {
                adapter.SelectCommand = command;
                adapter.Fill(dataSet);
            }
            return dataSet;
        }

        private static void PrepareCommand(DbCommand command, DbTransaction transaction)
        {
            if (transaction == null) throw new ArgumentNullException("transaction");
            command.Connection = transaction.Connection;
            command.Transaction = transaction;
        }
    }
}
