using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Galbenia.Common;
using Galbenia.Logging;

namespace Galbenia.Web.Script
{
    /// <summary>
    /// Runs SQL and stored procedures on one SQL Server connection (System.Data.SqlClient). The
    /// connection opens at the first statement and closes on Dispose. Parameters added with
    /// AddParameter and its kin go to the next statement only: each Execute... clears them after
    /// it has read the output values.
    /// </summary>
    public class DbHelper : IDisposable
    {
        const string ReturnValueName = "@RETURN_VALUE";

        readonly SqlConnection connection;
        readonly SqlCommand command;
        SqlTransaction transaction;
        readonly bool writeSqlLog;

        public DbHelper(string connectionString)
            : this(connectionString, false, true)
        {
        }

        /// <param name="keepConnection">Kept for the callers; the connection always stays open until Dispose.</param>
        public DbHelper(string connectionString, bool keepConnection)
            : this(connectionString, keepConnection, true)
        {
        }

        /// <param name="writeSqlLog">false for the log module's own statements; else each statement is queued for the log while the log module is started.</param>
        public DbHelper(string connectionString, bool keepConnection, bool writeSqlLog)
        {
            connection = new SqlConnection(connectionString);
            command = connection.CreateCommand();
            this.writeSqlLog = writeSqlLog;
        }

        public Galbenia.Common.DbType DbType
        {
            get { return Galbenia.Common.DbType.MsSql; }
        }

        public DbConnection Connection
        {
            get { return connection; }
        }

        public DbCommand Command
        {
            get { return command; }
        }

        /// <summary>Seconds a statement may run; 0 waits without limit.</summary>
        public int CommandTimeout
        {
            get { return command.CommandTimeout; }
            set { command.CommandTimeout = value; }
        }

        #region parameters

        static string ParameterName(string name)
        {
            return name.StartsWith("@") ? name : "@" + name;
        }

        SqlParameter SetParameter(string name, object value, ParameterDirection direction)
        {
            name = ParameterName(name);
            SqlParameter parameter = command.Parameters.Contains(name) ? command.Parameters[name] : command.Parameters.Add(new SqlParameter { ParameterName = name });
            parameter.Value = value ?? DBNull.Value;
            parameter.Direction = direction;
            if (direction != ParameterDirection.Input && value is string)
            {
                // Output strings need room for the answer, not only for the value sent.
                parameter.Size = 4000;
            }
            return parameter;
        }

        public void AddParameter(string name, object value)
        {
            SetParameter(name, value, ParameterDirection.Input);
        }

        public void AddInputOutputParameter(string name, object value)
        {
            SetParameter(name, value, ParameterDirection.InputOutput);
        }

        public void AddOutputParameter(string name, object value)
        {
            SetParameter(name, value, ParameterDirection.Output);
        }

        /// <summary>Adds every value of the object as a parameter named "@" + its key.</summary>
        void AddParameters(IHashObject values)
        {
            if (values == null) return;
            foreach (KeyValuePair<string, object> pair in values)
            {
                AddParameter(pair.Key, pair.Value);
            }
        }

        /// <summary>
        /// Gives the values to the procedure's parameters by position: the procedure's parameter
        /// list is read from the server. Its output parameters after the values are added too,
        /// so their answers can be read.
        /// </summary>
        void AddProcedureValues(string procedureName, object[] values)
        {
            if (values == null || values.Length == 0) return;
            Prepare(procedureName, CommandType.StoredProcedure);
            SqlCommand derive = new SqlCommand(procedureName, connection, transaction) { CommandType = CommandType.StoredProcedure };
            SqlCommandBuilder.DeriveParameters(derive);
            int i = 0;
            foreach (SqlParameter parameter in derive.Parameters)
            {
                if (parameter.Direction == ParameterDirection.ReturnValue) continue;
                if (i < values.Length)
                {
                    SetParameter(parameter.ParameterName, values[i++], parameter.Direction == ParameterDirection.Input ? ParameterDirection.Input : ParameterDirection.InputOutput);
                }
                else if (parameter.Direction != ParameterDirection.Input)
                {
                    SqlParameter output = SetParameter(parameter.ParameterName, null, ParameterDirection.InputOutput);
                    output.SqlDbType = parameter.SqlDbType;
                    output.Size = parameter.Size;
                    output.Precision = parameter.Precision;
                    output.Scale = parameter.Scale;
                }
            }
        }

        #endregion

        #region execution

        void Prepare(string text, CommandType type)
        {
            if (connection.State != ConnectionState.Open)
            {
                connection.Open();
            }
            command.CommandText = text;
            command.CommandType = type;
            command.Transaction = transaction;
        }

        /// <summary>Keeps the output values of the statement just run, then drops its parameters.</summary>
        void ClearParameters()
        {
            outputParameters = ReadOutputs();
            command.Parameters.Clear();
        }

        /// <summary>Runs the statement with the parameters added so far, then clears them.</summary>
        T Run<T>(string text, CommandType type, Func<T> run)
        {
            Prepare(text, type);
            Stopwatch watch = writeSqlLog && LogQueue.LogModuleStarted ? Stopwatch.StartNew() : null;
            try
            {
                return run();
            }
            finally
            {
                if (watch != null)
                {
                    QueueSqlLog(text, type, watch.ElapsedMilliseconds);
                }
                ClearParameters();
            }
        }

        /// <summary>Queues the statement, its parameters ("@name=value, ...") and its time for the log writer.</summary>
        void QueueSqlLog(string text, CommandType type, long elapsed)
        {
            StringBuilder values = new StringBuilder();
            foreach (SqlParameter parameter in command.Parameters)
            {
                if (values.Length > 0) values.Append(", ");
                values.Append(parameter.ParameterName).Append('=').Append(parameter.Value);
            }
            SqlLogItem item = new SqlLogItem();
            item.Sql = text;
            item.Params = values.ToString();
            item.ProcedureName = type == CommandType.StoredProcedure ? text : null;
            item.ElapsedMilliseconds = elapsed;
            LogQueue.Enqueue(item);
        }

        DataTable[] Fill()
        {
            DataSet set = new DataSet();
            using (SqlDataAdapter adapter = new SqlDataAdapter(command))
            {
                adapter.Fill(set);
            }
            DataTable[] tables = new DataTable[set.Tables.Count];
            set.Tables.CopyTo(tables, 0);
            if (FieldNameToLower)
            {
                foreach (DataTable table in tables)
                {
                    foreach (DataColumn column in table.Columns) column.ColumnName = column.ColumnName.ToLower();
                }
            }
            return tables;
        }

        static DataTable First(DataTable[] tables)
        {
            return tables.Length > 0 ? tables[0] : new DataTable();
        }

        object Scalar()
        {
            object value = command.ExecuteScalar();
            return value is DBNull ? null : value;
        }

        IHashObject outputParameters = new HashObject();

        /// <summary>The output parameters of the last statement, under their names ("@name").</summary>
        public IHashObject OutputParameters
        {
            get { return outputParameters; }
        }

        IHashObject ReadOutputs()
        {
            HashObject outputs = new HashObject();
            foreach (SqlParameter parameter in command.Parameters)
            {
                if (parameter.Direction != ParameterDirection.Input)
                {
                    outputs[parameter.ParameterName] = parameter.Value;
                }
            }
            return outputs;
        }

        SqlParameter AddReturnValue()
        {
            SqlParameter parameter = SetParameter(ReturnValueName, 0, ParameterDirection.ReturnValue);
            parameter.SqlDbType = SqlDbType.Int;
            return parameter;
        }

        static int ToInt(object value)
        {
            return value == null || value is DBNull ? 0 : Convert.ToInt32(value);
        }

        /// <summary>Column names of the results are lowercased when this is set.</summary>
        public bool FieldNameToLower { get; set; }

        /// <summary>Runs a query and returns its first result set.</summary>
        public DataTable ExecuteSQL(string sql)
        {
            return Run(sql, CommandType.Text, () => First(Fill()));
        }

        public DataTable ExecuteSQL(string sql, IHashObject parameters)
        {
            AddParameters(parameters);
            return ExecuteSQL(sql);
        }

        /// <summary>The first row of the query's result, or null when it returns none.</summary>
        public DataRow ExecuteFirstRowSQL(string sql)
        {
            DataTable table = ExecuteSQL(sql);
            return table.Rows.Count > 0 ? table.Rows[0] : null;
        }

        public DataRow ExecuteSingleRowSQL(string sql)
        {
            return ExecuteFirstRowSQL(sql);
        }

        /// <summary>The rows of the query as HashObjects.</summary>
        public IHashObjectList Select(string sql)
        {
            return DataTableToObjectList(ExecuteSQL(sql));
        }

        public IHashObject SelectFirstRow(string sql)
        {
            return DataRowToObject(ExecuteFirstRowSQL(sql));
        }

        /// <summary>The first column of the first row, or null when the query returns no row.</summary>
        public object ExecuteScalerSQL(string sql)
        {
            return Run(sql, CommandType.Text, Scalar);
        }

        /// <summary>The first column of the first row as a number; 0 when it is missing or null.</summary>
        public int ExecuteIntSQL(string sql)
        {
            return ToInt(ExecuteScalerSQL(sql));
        }

        /// <summary>Runs statements that return no rows; returns the count of rows they touched.</summary>
        public int ExecuteNonQuerySQL(string sql)
        {
            return Run(sql, CommandType.Text, command.ExecuteNonQuery);
        }

        /// <summary>Inserts one row: each field is a column, its value (at the same position) goes as a parameter.</summary>
        public int Insert(string tableName, string[] fields, object[] values)
        {
            return Insert(tableName, new HashObject(fields, values));
        }

        /// <summary>Inserts one row: each key of data is a column, its value goes as a parameter.</summary>
        public int Insert(string tableName, IHashObject data)
        {
            StringBuilder columns = new StringBuilder();
            StringBuilder values = new StringBuilder();
            int i = 0;
            foreach (KeyValuePair<string, object> pair in data)
            {
                if (i > 0)
                {
                    columns.Append(',');
                    values.Append(',');
                }
                string name = "@p" + i++;
                columns.Append(pair.Key);
                values.Append(name);
                AddParameter(name, pair.Value);
            }
            return ExecuteNonQuerySQL(string.Format("insert into {0} ({1}) values ({2})", tableName, columns, values));
        }

        public DataTable ExecuteProcedure(string procedureName)
        {
            return Run(procedureName, CommandType.StoredProcedure, () => First(Fill()));
        }

        public DataTable ExecuteProcedure(string procedureName, IHashObject parameters)
        {
            AddParameters(parameters);
            return ExecuteProcedure(procedureName);
        }

        public DataTable ExecuteProcedure(string procedureName, params object[] values)
        {
            AddProcedureValues(procedureName, values);
            return ExecuteProcedure(procedureName);
        }

        /// <summary>Every result set of the procedure, in order.</summary>
        public DataTable[] ExecuteProcedureEx(string procedureName)
        {
            return Run(procedureName, CommandType.StoredProcedure, Fill);
        }

        public int ExecuteNonQueryProcedure(string procedureName, params object[] values)
        {
            AddProcedureValues(procedureName, values);
            return Run(procedureName, CommandType.StoredProcedure, command.ExecuteNonQuery);
        }

        /// <summary>The first column of the procedure's first row, or null when it returns no row.</summary>
        public object ExecuteScalerProcedure(string procedureName, params object[] values)
        {
            AddProcedureValues(procedureName, values);
            return Run(procedureName, CommandType.StoredProcedure, Scalar);
        }

        /// <summary>Runs the procedure and returns the value of its last parameter (its output).</summary>
        public object ExecuteOutputLastParameterProcedure(string procedureName, params object[] values)
        {
            AddProcedureValues(procedureName, values);
            return Run(procedureName, CommandType.StoredProcedure, () =>
            {
                command.ExecuteNonQuery();
                SqlParameter last = null;
                foreach (SqlParameter parameter in command.Parameters)
                {
                    if (parameter.Direction != ParameterDirection.ReturnValue) last = parameter;
                }
                return last == null || last.Value is DBNull ? null : last.Value;
            });
        }

        /// <summary>Runs the procedure and returns its RETURN value.</summary>
        public int ExecuteReturnValueProcedure(string procedureName)
        {
            SqlParameter returnValue = AddReturnValue();
            return Run(procedureName, CommandType.StoredProcedure, () =>
            {
                command.ExecuteNonQuery();
                return ToInt(returnValue.Value);
            });
        }

        public int ExecuteReturnValueProcedure(string procedureName, IHashObject parameters)
        {
            AddParameters(parameters);
            return ExecuteReturnValueProcedure(procedureName);
        }

        public int ExecuteReturnValueProcedure(string procedureName, params object[] values)
        {
            AddProcedureValues(procedureName, values);
            return ExecuteReturnValueProcedure(procedureName);
        }

        /// <summary>Runs the procedure and returns its first result set and its RETURN value.</summary>
        public DataTable ExecuteProcedureAndReturnValue(string procedureName, out int returnValue, params object[] values)
        {
            AddProcedureValues(procedureName, values);
            SqlParameter parameter = AddReturnValue();
            DataTable table = Run(procedureName, CommandType.StoredProcedure, () => First(Fill()));
            returnValue = ToInt(parameter.Value);
            return table;
        }

        /// <summary>Runs the procedure and returns its first result set, its output parameters and its RETURN value.</summary>
        public DataTable ExecuteProcedure(string procedureName, out IHashObject outputs, out int returnValue)
        {
            SqlParameter parameter = AddReturnValue();
            DataTable table = Run(procedureName, CommandType.StoredProcedure, () => First(Fill()));
            outputs = outputParameters;
            returnValue = ToInt(parameter.Value);
            return table;
        }

        /// <summary>
        /// Runs the procedure and returns its first result set; outputs holds the value of every
        /// output parameter under its name ("@name").
        /// </summary>
        public DataTable ExecuteProcedureAndOutputParameter(string procedureName, out IHashObject outputs)
        {
            DataTable table = Run(procedureName, CommandType.StoredProcedure, () => First(Fill()));
            outputs = outputParameters;
            return table;
        }

        /// <summary>As ExecuteProcedureAndOutputParameter, the rows as HashObjects.</summary>
        public IHashObjectList ProcedureSelectAndOutputParameter(string procedureName, out IHashObject outputs)
        {
            return DataTableToObjectList(ExecuteProcedureAndOutputParameter(procedureName, out outputs));
        }

        /// <summary>
        /// Runs the procedure and returns its RETURN value; outputs holds the output parameters
        /// under their names and the RETURN value under "@RETURN_VALUE".
        /// </summary>
        public int ExecuteOutputParameterProcedureAndReturnValue(string procedureName, out IHashObject outputs, params object[] values)
        {
            AddProcedureValues(procedureName, values);
            int returnValue = ExecuteReturnValueProcedure(procedureName);
            outputs = outputParameters;
            return returnValue;
        }

        /// <summary>Runs the procedure and returns its output parameters under their names.</summary>
        public IHashObject ExecuteOutputParameterProcedure(string procedureName, params object[] values)
        {
            AddProcedureValues(procedureName, values);
            Run(procedureName, CommandType.StoredProcedure, command.ExecuteNonQuery);
            return outputParameters;
        }

        /// <summary>
        /// Runs a script file batch by batch, the batches split at lines holding only "GO".
        /// Returns an empty string when every batch ran, else the messages of those that failed.
        /// </summary>
        public string LoadSqlScript(string fileName)
        {
            string script = File.ReadAllText(fileName, Encoding.Default);
            StringBuilder errors = new StringBuilder();
            foreach (string batch in Regex.Split(script, @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
            {
                if (batch.Trim().Length == 0) continue;
                try
                {
                    ExecuteNonQuerySQL(batch);
                }
                catch (SqlException ex)
                {
                    errors.AppendLine(ex.Message);
                }
            }
            return errors.ToString();
        }

        #endregion

        #region transactions

        /// <summary>True between BeginTransaction and its commit or rollback.</summary>
        public bool HasBegunTransaction
        {
            get { return transaction != null; }
        }

        public void BeginTransaction()
        {
            if (connection.State != ConnectionState.Open)
            {
                connection.Open();
            }
            transaction = connection.BeginTransaction();
        }

        public void CommitTransaction()
        {
            transaction.Commit();
            transaction = null;
        }

        public void RollbackTransaction()
        {
            transaction.Rollback();
            transaction = null;
        }

        #endregion

        #region conversions

        /// <summary>The row as a HashObject: a key per column; null for a null row.</summary>
        public static IHashObject DataRowToObject(DataRow row)
        {
            if (row == null) return null;
            HashObject result = new HashObject();
            foreach (DataColumn column in row.Table.Columns)
            {
                object value = row[column];
                result[column.ColumnName] = value is DBNull ? null : value;
            }
            return result;
        }

        public static IHashObject DataTableFirstRowToObject(DataTable table)
        {
            return table == null || table.Rows.Count == 0 ? null : DataRowToObject(table.Rows[0]);
        }

        public static HashObjectList DataTableToObjectList(DataTable table)
        {
            HashObjectList list = new HashObjectList();
            if (table == null) return list;
            foreach (DataRow row in table.Rows)
            {
                list.Add(DataRowToObject(row));
            }
            return list;
        }

        /// <summary>The rows first .. first + count - 1 (as far as the table goes) as HashObjects.</summary>
        public static IHashObjectList DataTableToItemList(DataTable table, int first, int count)
        {
            HashObjectList list = new HashObjectList();
            if (table == null) return list;
            for (int i = Math.Max(first, 0); i < table.Rows.Count && i < first + count; i++)
            {
                list.Add(DataRowToObject(table.Rows[i]));
            }
            return list;
        }

        #endregion

        public void Dispose()
        {
            if (transaction != null)
            {
                transaction.Dispose();
                transaction = null;
            }
            command.Dispose();
            connection.Dispose();
        }
    }
}
