/*
 * Runs one lowest-priority background thread that drains LogQueue and writes its web, SQL,
 * client-speed, client-info and explain items into log tables, or hands web and SQL rows to an
 * external LogManager when one is set. Each drained set goes either through WriteItems, which
 * opens the default connection, ensures the tables exist once per connection string and dispatches
 * every item through WriteItem, or, when a LogManager is present, only through WriteWebLog. When
 * BatchInsertCount is above 1, web and SQL rows collect in two static lists that BatchWriteItems
 * turns into multi-row inserts at the end of each set. Per-user state (last page, last connection
 * string) is keyed by a hash of IP, host and browser and lets resource and sessionless requests be
 * attributed to earlier requests. Startup also trims old rotated log files, and each first table
 * check per connection trims old rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime;
using System.Text;
using System.Threading;
using System.Web;
using Galbenia.Common;
using Galbenia.Configuration;
using Galbenia.Logging;
using Galbenia.Web.Common;
using Galbenia.Web.Script;
using ICSharpCode.SharpZipLib.Zip;

namespace Galbenia.Web.Handlers
{
    /// <summary>
    /// 写日志。
    /// </summary>
    internal static class LogWriter
    {
        /// <summary>
        /// Marker that identifies ajax method URLs; ParseMethodUrl strips every occurrence of it
        /// before splitting the path.
        /// </summary>
        const string cAjax = ".ajax";

        /// <summary>
        /// The only thread that runs DoWrite; the loop there keeps going while this thread is
        /// alive.
        /// </summary>
        static Thread writeThread = null;

        /// <summary>
        /// 记录每个用户最后一次访问的页面
        /// </summary>
        static Hashtable lastPages = Hashtable.Synchronized(new Hashtable());
        /// <summary>
        /// 记录每个用户最后一次使用的连接字符串
        /// </summary>
        static Hashtable lastConnectionStrings = Hashtable.Synchronized(new Hashtable());

        /// <summary>
        /// sqllog._sql 字段的最大长度
        /// </summary>
        static int maxSqlLen = 2000;
        /// <summary>
        /// 默认 200个字
        /// </summary>
        static int webLogParamsLen = 200;
        /// <summary>
        /// 默认 200个字
        /// </summary>
        static int sqlLogParamsLen = 200;

        /// <summary>
        /// Rows per multi-row insert; the default of 1 turns batching off so web and SQL rows are
        /// inserted one at a time.
        /// </summary>
        static int maxInsertCount = AppSettings.GetInt("LogModule.BatchInsertCount", 1);

        /// <summary>
        /// Pending web and SQL rows for BatchWriteItems; only the writer thread adds to or clears
        /// them, so they carry no lock.
        /// </summary>
        static IList<HashObject> batchWebLogDataList = new List<HashObject>();
        static IList<HashObject> batchSqlLogDataList = new List<HashObject>();

        /// <summary>
        /// When set, DoWrite sends only web items to it, through WriteWebLog without a database,
        /// and no other item kinds are written.
        /// </summary>
        public static ILogManager LogManager { get; set; }

        /// <summary>
        /// Pause in milliseconds after each unbatched item, or after each batch flush; 0 or less
        /// means no pause per item and a 1000 ms pause per flush.
        /// </summary>
        static readonly int LogItemWriteDelay = AppSettings.GetInt("LogModule.LogItemWriteDelay");

        /// <summary>
        /// Measures time since the last online-user cleanup; started in DoWrite and restarted by
        /// WriteItems once more than 60 seconds have passed.
        /// </summary>
        static Stopwatch watch;

        /// <summary>
        /// Lowercased connection strings whose tables were already checked; an entry is set only
        /// after the whole check has run.
        /// </summary>
        static Hashtable logTablesChecked = new Hashtable();

        /// <summary>
        /// Optional-column flags for SQL Server log tables, keyed by lowercased database name; a
        /// database missing here gets none of the optional columns.
        /// </summary>
        static IDictionary<string, LogTableInfo> profileLogTableInfo = new Dictionary<string, LogTableInfo>();

        /// <summary>
        /// Turns on debug lines that trace the online-user cleanup in WriteItems.
        /// </summary>
        static readonly bool debugOnlineClear = AppSettings.GetBool("LogModule.DebugOnlineClear");


        /// <summary>
        /// Runs once, before any static member is first used, so calling the empty Start is enough
        /// to launch the writer thread and install the client loggers.
        /// </summary>
        static LogWriter()
        {
            writeThread = new Thread(DoWrite);
            // Lowest priority and background mode keep logging from competing with request threads
            // or holding the process open at shutdown.
            writeThread.Priority = ThreadPriority.Lowest;
            writeThread.IsBackground = true;
            writeThread.Start();

            LogQueue.LogModuleStarted = true;

            LogInfo("LogWriter 启动");

            Settings.ClientSpeedLogger = new ClientSpeedLogger();
            Settings.ClientInfoLogger = new ClientInfoLogger(); 
        }

        internal static void Start()
        {
        }

        private static void DoWrite()
        {
            LogInfo("LogWriter 开始");

            // Declared outside the try so the error message can show the configured value even
            // when reading or clearing failed.
            var maxGalbeniaLogFileCount = 0;
            try
            {
                maxGalbeniaLogFileCount = AppSettings.GetInt("LogModule.MaxGalbeniaLogFileCount");
                if (maxGalbeniaLogFileCount > 0)
                {
                    ClearGalbeniaLogFile(maxGalbeniaLogFileCount);
                }
            }
            catch (Exception ex)
            {
                Log.Error("清除 GalbeniaLog 文件失败，MaxGalbeniaLogFileCount=" + maxGalbeniaLogFileCount, ex);
            }
            watch = Stopwatch.StartNew();

            while (writeThread.IsAlive)
            {
                // Blocks until the queue is signalled; resetting before the drain means items
                // queued after the reset set the handle again and wake the next round.
                LogQueue.WaitHandle.WaitOne();
                LogQueue.WaitHandle.Reset();
                IList<LogItem> items = new List<LogItem>();
                // The queue is emptied under its own lock so producers that enqueue under the same
                // lock see a consistent queue, and writing happens outside the lock.
                lock (LogQueue.Queue)
                {
                    while (LogQueue.Queue.Count > 0)
                    {
                        items.Add(LogQueue.Queue.Dequeue());
                    }
                }

                try
                {
                    if (LogManager != null)
                    {
                        foreach (LogItem item in items)
                        {
                            if (item is WebLogItem)
                            {
                                WriteWebLog((WebLogItem)item);
                            }
                        }
                        // With a LogManager every non-web item in this set is discarded and
                        // WriteItems is never called.
                        continue;
                    }
                    WriteItems(items);
                }
                catch (Exception ex)
                {
                    // WriteItems throws a message containing this text when the default log tables
                    // cannot be checked; database logging is then switched off and the writer
                    // thread aborts itself.
                    if (ex.Message.Contains("数据库"))
                    {
                        LogQueue.LogDbEnabled = false;
                        writeThread.Abort();
                    }
                    // Any rows gathered before the failure are dropped so the next set does not
                    // resend them.
                    batchSqlLogDataList.Clear();
                    batchWebLogDataList.Clear();
                    Log.Error("写日志出错", ex);
                }
            }
        }

        /// <summary>
        /// Runs the table creation check, column probes and old-row trimming at most once per
        /// connection string, compared case-insensitively. If LogModuleDDL throws, the key is not
        /// recorded and the whole check is tried again for the next item. Probe and trim failures
        /// are logged and do not stop the key being recorded.
        /// </summary>
        private static void CheckCreateLogTables(DbHelper db, string connectionString)
        {
            connectionString = connectionString.ToLower();
            if (logTablesChecked[connectionString] == null)
            {
                LogModuleDDL.CheckCreateLogTables(db);
                if (db.DbType == DbType.MySql)
                {
                    try
                    {
                        // These lengths replace the static defaults for every database, so the
                        // last MySQL database checked sets the truncation limits for all of them.
                        maxSqlLen = GetFieldLen(db, "sqllog", "_sql");
                        webLogParamsLen = GetFieldLen(db, "weblog", "params");
                        sqlLogParamsLen = GetFieldLen(db, "sqllog", "params");
                    }
                    catch (Exception ex)
                    {
                        Log.Error("GetFieldLen 出错", ex);
                    }
                }
                else if (db.DbType == DbType.MsSql)
                {
                    try
                    {
                        var info = new LogTableInfo();
                        info.WebLogHasRequestIdField = GetLogTableHasField(db, "weblog", "requestId");
                        info.WebLogHasReadNetworkElapsed = GetLogTableHasField(db, "weblog", "readNetworkElapsed");
                        info.WebLogHasEndDateTime = GetLogTableHasField(db, "weblog", "endDateTime");
                        info.WebLogHasFormGuid = GetLogTableHasField(db, "weblog", "formGuid");

                        info.SqlLogHasRequestIdField = GetLogTableHasField(db, "sqllog", "requestId");
                        info.SqlLogHasConnectElapsedField = GetLogTableHasField(db, "sqllog", "connectElapsed");
                        info.SqlLogHasProcedureNameField = GetLogTableHasField(db, "sqllog", "procedureName");

                        // The flags are keyed by database name, so two connection strings to
                        // databases of the same name share one entry.
                        profileLogTableInfo[db.Connection.Database.ToLower()] = info;
                    }
                    catch (Exception ex)
                    {
                        Log.Error("GetSqlLogHasField 出错", ex);
                    }
                }

                ClearLogRecords(db, "LogModule.MaxWebLogRecordCount", "weblog");
                ClearLogRecords(db, "LogModule.MaxSqlLogRecordCount", "sqllog");
                ClearLogRecords(db, "LogModule.MaxClientLogRecordCount", "clientlog");
                ClearLogRecords(db, "LogModule.MaxClientInfoRecordCount", "clientinfo");

                logTablesChecked[connectionString] = true;
            }
        }

        /// <summary>
        /// Looks the column up in the SQL Server catalog views by table and column name; any
        /// returned row means the column exists.
        /// </summary>
        private static bool GetLogTableHasField(DbHelper db, string tableName, string fieldName)
        {
            db.AddParameter("tableName", tableName);
            db.AddParameter("fieldName", fieldName);
            System.Data.DataRow row = db.ExecuteFirstRowSQL(
              "SELECT a.Name FROM syscolumns a INNER JOIN sysobjects b ON a.ID=b.ID WHERE b.Name=@tableName AND a.Name=@fieldName");
            return row != null;
        }

        /// <summary>
        /// Reads the declared character length of a column in the current MySQL schema from
        /// information_schema.
        /// </summary>
        private static int GetFieldLen(DbHelper db, string tableName, string fieldName)
        {
            db.AddParameter("table_schema", db.Connection.Database);
            db.AddParameter("tableName", tableName);
            db.AddParameter("fieldName", fieldName);
            object value = db.ExecuteScalerSQL(
              "SELECT character_maximum_length FROM information_schema.COLUMNS WHERE table_schema=@table_schema AND table_name=@tableName AND column_name=@fieldName");
            return Convert.ToInt32(value);
        }

        private static void LogInfo(string info)
        {
            Log.Info("[LM] " + info);
        }


        /// <summary>
        /// Which optional columns the SQL Server weblog and sqllog tables have; WriteWebLog and
        /// WriteSqlLog add a field only when its flag is true.
        /// </summary>
        private class LogTableInfo
        {
            public bool WebLogHasRequestIdField;
            public bool WebLogHasReadNetworkElapsed;
            public bool WebLogHasEndDateTime;
            public bool WebLogHasFormGuid;

            public bool SqlLogHasRequestIdField;
            public bool SqlLogHasConnectElapsedField;
            public bool SqlLogHasProcedureNameField;
        }

        /// <summary>
        /// Writes a drained set: items for the default connection share one DbHelper and may be
        /// batched, items for another connection each open their own connection and are written
        /// unbatched. Failures on other connections are swallowed item by item, while a failed
        /// table check on the default connection logs the item and throws to stop the writer.
        /// </summary>
        private static void WriteItems(IList<LogItem> items)
        {
            var connectionString = LogQueue.ConnectionString;
            using (DbHelper db = new DbHelper(connectionString, false, false))
            {
                foreach (LogItem item in items)
                {
                    // A sessionless web item with no connection string borrows the one last seen
                    // for the same IP, host and browser hash; WriteWebLog records that value only
                    // after this lookup, so it comes from earlier items.
                    if (item.ConnectionString == null && item is WebLogItem)
                    {
                        var webItem = (WebLogItem)item;
                        var userId = GetItemUserID(webItem);
                        if ((webItem.SessionId == null) && lastConnectionStrings.ContainsKey(userId))
                        {
                            webItem.ConnectionString = (string)lastConnectionStrings[userId];
                        }
                    }
                    string cs = item.ConnectionString;

                    // An empty string counts as the default connection, as does an exact,
                    // case-sensitive match with LogQueue.ConnectionString.
                    if (string.IsNullOrEmpty(cs) || cs == connectionString)
                    {
                        string error = null;
                        try
                        {
                            CheckCreateLogTables(db, connectionString);
                        }
                        catch (Exception ex)
                        {
                            error = ex.Message;
                        }
                        if (error == null)
                        {
                            WriteItem(db, item, maxInsertCount > 1);
                        }
                        else
                        {
                            WriteItemToFile(error, item);
                            throw new Exception("数据库异常");
                        }
                    }
                    else
                    {
                        using (var itemDb = new DbHelper(cs, false, false))
                        {
                            try
                            {
                                CheckCreateLogTables(itemDb, cs);
                                WriteItem(itemDb, item, false);
                            }
                            catch (Exception ex)
                            {
                            }
                        }
                    }
                }

                // Rows batched above are only in the static lists until this flush.
                if (maxInsertCount > 1)
                {
                    BatchWriteItems(db);
                }

                if (debugOnlineClear)
                {
                    Log.Debug("[LM] HasOnlineTable=" + LogModuleDDL.HasOnlineTable);
                }
                // Online-user cleanup runs at most once per 60 seconds of the watch, and only when
                // a set of items is being written, so idle periods do not trigger it.
                if (LogModuleDDL.HasOnlineTable)
                {
                    var t = watch.ElapsedMilliseconds;
                    if (debugOnlineClear)
                    {
                        Log.Debug("[LM] t=" + t);
                    }
                    if (t > 60 * 1000)
                    {
                        watch.Reset();
                        watch.Start();
                        if (debugOnlineClear)
                        {
                            Log.Debug("[LM] OnlineClear");
                        }
                        // Called with 1200; the unit and the meaning of timeout are defined by the
                        // online user manager.
                        OnlineUserManager.CustomOnlineUserManager.ClearTimeOut(1200);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the failed item to the text log instead of the database: the error on one line,
        /// then each public instance field of a primitive type as "[name] value". Properties are
        /// not read, ConnectionString is left out, and null values or empty strings are skipped.
        /// </summary>
        private static void WriteItemToFile(string error, LogItem item)
        {
            StringBuilder sbItem = new StringBuilder();

            sbItem.Append("写日志出错：").Append(error.Replace('\n', ' ')).AppendLine();

            BindingFlags flag = BindingFlags.Instance | BindingFlags.Public;
            foreach (FieldInfo fi in item.GetType().GetFields(flag))
            {
                if (ReflectionUtils.IsPrimitiveType(fi.FieldType))
                {
                    string fn = fi.Name;
                    object fv = fi.GetValue(item);
                    if ((fn != "ConnectionString") && (fv != null && (fv.GetType() != typeof(string) || !string.IsNullOrEmpty((string)fv))))
                    {
                        sbItem.Append('[').Append(fn).Append("] ").Append(fv).AppendLine();
                    }
                }
            }

            Log.Error(sbItem.ToString());
        }

        /// <summary>
        /// Dispatches by item type; types not listed here are ignored. Only web and SQL rows honour
        /// isBatch, the other kinds are always inserted at once, and the per-item pause applies
        /// only to unbatched calls.
        /// </summary>
        private static void WriteItem(DbHelper db, LogItem item, bool isBatch)
        {
            if (item is WebLogItem)
            {
                WriteWebLog((WebLogItem)item, db, isBatch);
            }
            else if (item is SqlLogItem)
            {
                WriteSqlLog((SqlLogItem)item, db, isBatch);
            }
            else if (item is ClientSpeedLogItem)
            {
                WriteClientSpeedLog((ClientSpeedLogItem)item, db);
            }
            else if (item is ClientInfoLogItem)
            {
                WriteClientInfoLog((ClientInfoLogItem)item, db);
            }
            else if (item is ExplainLogItem)
            {
                SaveExplainLog((ExplainLogItem)item, db);
            }

            if (!isBatch && LogItemWriteDelay > 0)
            {
                Thread.Sleep(LogItemWriteDelay);
            }
        }

        /// <summary>
        /// Flushes the SQL rows, then the web rows, as multi-row inserts of at most maxInsertCount
        /// rows each, with the column list taken from each table's first row. With a limit of 3 and
        /// 7 rows the loop runs statements of 3, 3 and 1 rows: after i=2 and i=5 count reaches 3
        /// with rows left, and i=6 hits the last row.
        /// </summary>
        private static void BatchWriteItems(DbHelper db)
        {
            StringBuilder sb = new StringBuilder();
            string sqlStart = "";

            int count = 0;
            int i = 0;
            // Numbers the string parameters of one statement; it restarts at 0 for each new
            // statement so names run p0, p1 and so on within it.
            int paramIndex = 0;

            if (batchSqlLogDataList.Count > 0)
            {
                var data = batchSqlLogDataList[0];
                sqlStart = GetInsertTemplate(data, "sqllog");
                sb.Append(sqlStart);
            }
            for (i = 0; i < batchSqlLogDataList.Count; i++)
            {
                var data = batchSqlLogDataList[i];
                if (count > 0) sb.Append(",");
                sb.Append(GetDataValues(db, data, ref paramIndex));
                count++;

                int j = i + 1;
                // The last row always executes, even when it also fills the batch, so the reset
                // branch never leaves a statement holding only the template.
                if (j == batchSqlLogDataList.Count)
                {
                    db.ExecuteNonQuerySQL(sb.ToString());
                }
                else if (count == maxInsertCount)
                {
                    db.ExecuteNonQuerySQL(sb.ToString());
                    count = 0;
                    paramIndex = 0;
                    sb.Remove(0, sb.Length);
                    sb.Append(sqlStart);
                }
            }

            // Reset before the web rows so their statement starts from a fresh template and
            // parameter numbering.
            count = 0;
            paramIndex = 0;
            sqlStart = "";
            sb.Remove(0, sb.Length);
            if (batchWebLogDataList.Count > 0)
            {
                var data = batchWebLogDataList[0];
                sqlStart = GetInsertTemplate(data, "weblog");
                sb.Append(sqlStart);
            }
            for (i = 0; i < batchWebLogDataList.Count; i++)
            {
                var data = batchWebLogDataList[i];
                if (count > 0) sb.Append(",");
                sb.Append(GetDataValues(db, data, ref paramIndex));
                count++;

                int j = i + 1;
                if (j == batchWebLogDataList.Count)
                {
                    db.ExecuteNonQuerySQL(sb.ToString());
                }
                else if (count == maxInsertCount)
                {
                    db.ExecuteNonQuerySQL(sb.ToString());
                    count = 0;
                    paramIndex = 0;
                    sb.Remove(0, sb.Length);
                    sb.Append(sqlStart);
                }
            }

            // Both lists are emptied only after every statement ran; an exception above leaves
            // them for DoWrite to clear.
            batchSqlLogDataList.Clear();
            batchWebLogDataList.Clear();

            if (LogItemWriteDelay > 0)
            {
                Thread.Sleep(LogItemWriteDelay);
            }
            else
            {
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Builds the column list from one row's keys and moves the session fields to the end in
        /// LogQueue.LogSessionFieldList order. It removes those fields from a copy, so the row
        /// passed in keeps its values. GetDataValues writes values by enumeration order, without
        /// names, so every row in the batch must have the same keys.
        /// </summary>
        private static string GetInsertTemplate(HashObject data, string tableName)
        {
            // Clone so the caller's row keeps its session fields for GetDataValues.
            data = (HashObject)data.Clone();
            foreach (string logSessionField in LogQueue.LogSessionFieldList)
            {
                var fieldName = logSessionField;
                if (data.ContainsKey(fieldName)) data.Remove(fieldName);
            }
            var fields = new string[data.Count];
            data.Keys.CopyTo(fields, 0);
            var list = new List<string>(fields);
            foreach (string logSessionField in LogQueue.LogSessionFieldList)
            {
                var fieldName = logSessionField;
                list.Add(fieldName);
            }
            // With remaining keys dateTime and url and session fields a and b, this gives "insert
            // into weblog (dateTime,url,a,b) values ".
            return string.Format("insert into {0} ({1}) values ", tableName, string.Join(",", list.ToArray()));
        }

        private static string GetDataValues(DbHelper db, HashObject data, ref int paramIndex)
        {
            IDictionary<string, object> logSessionData = new Dictionary<string, object>();
            foreach (string logSessionField in LogQueue.LogSessionFieldList)
            {
                var fieldName = logSessionField;
                if (data.ContainsKey(fieldName))
                {
                    logSessionData.Add(fieldName, data[fieldName]);
                    data.Remove(fieldName);
                }
            }
            var val = (HashObject)data.Clone();

            foreach (string logSessionField in LogQueue.LogSessionFieldList)
            {
                var fieldName = logSessionField;

                if (logSessionData.ContainsKey(fieldName))
                {
                    val.Add(fieldName, logSessionData[fieldName]);
                }
                else
                    val.Add(fieldName, 0);
            }

            int i = 0;
            ICollection values = val.Values;
            StringBuilder sb = new StringBuilder();
            sb.Append("(");
            foreach (object obj in values)
            {
                if (i > 0) sb.Append(",");
                i++;
                // For a row whose values are "/a", 12 and null, with paramIndex at 0 and no
                // session fields, the output is "(@p0,12,null)" and paramIndex ends at 1.
                if (obj == null || DBNull.Value.Equals(obj))
                {
                    sb.Append("null");
                }
                else
                {
                    var type = obj.GetType();
                    if (type == typeof(string))
                    {
                        var paramName = "p" + paramIndex;
                        paramIndex++;
                        db.AddParameter(paramName, obj);
                        sb.Append('@').Append(paramName);
                    }
                    else if (type == typeof(DateTime))
                    {
                        var stringobj = obj.ToString();
                        // Quotes are doubled because the date text is placed directly in the SQL
                        // rather than passed as a parameter.
                        stringobj = stringobj.Replace("'", "''");
                        sb.AppendFormat("'{0}'", stringobj);
                    }
                    else if (type == typeof(decimal) ||
                      type == typeof(int) ||
                      type == typeof(long) ||
                      type == typeof(ulong) ||
                      type == typeof(double) ||
                      type == typeof(short)
                      )
                    {
                        sb.Append(obj);
                    }
                    else
                    {
                        sb.Append("null");
                    }
                }
            }
            sb.Append(")");
            return sb.ToString();
        }

        /// <summary>
        /// Per-user key for lastPages and lastConnectionStrings; different users with the same IP,
        /// host and browser, or whose strings hash alike, share one key.
        /// </summary>
        private static int GetItemUserID(WebLogItem item)
        {
            return (item.IPAddress + item.HostName + item.Browser).GetHashCode();
        }

        /// <summary>
        /// The numeric values are what the weblog type column stores when the item carries no
        /// RequestType of its own.
        /// </summary>
        enum RequestType
        {
            Get, //0
            Resource, //1
            Ajax,//2
            Error//3
        }

        /// <summary>
        /// Normalises one web request and stores it: resource requests through R.axd are attributed
        /// to the user's last page, ajax calls are reduced to page URL and method name, and text
        /// pages become the user's last page. The row then goes to the LogManager, the batch list
        /// or a direct insert into webLog; without a LogManager and without a db nothing is stored,
        /// though the per-user state is still updated.
        /// </summary>
        private static void WriteWebLog(WebLogItem item, DbHelper db = null, bool isBatch = true)
        {
            RequestType type = RequestType.Get;

            var userId = GetItemUserID(item);
            string url = item.Url;

            if (url.EndsWith("/R.axd"))
            {
                string p = item.Params;
                // Only the text after the first "r=" is kept and URL-decoded; without "r=" the
                // whole parameter string is decoded.
                int k = p.IndexOf("r=");
                if (k >= 0)
                {
                    p = p.Substring(k + 2);
                }
                item.Params = HttpUtility.UrlDecode(p);

                string referrer = item.Referrer;
                if (lastPages.ContainsKey(userId))
                {
                    item.Url = (string)lastPages[userId];

                    // The referrer is dropped when it points at this server or the local host,
                    // since Url already holds the last page.
                    if (SkipReferrer(referrer, item.Server))
                    {
                        item.Referrer = null;
                    }
                }
                else if (!string.IsNullOrEmpty(referrer))
                {
                    // With no last page known, the referrer's path stands in as the URL.
                    var uri = new Uri(referrer);
                    item.Url = uri.AbsolutePath;
                    item.Referrer = null;
                }
                type = RequestType.Resource;
            }
            else if (url.Contains(cAjax))
            {
                string methodUrl, method;
                ParseMethodUrl(url, out methodUrl, out method);
                item.Url = methodUrl;
                // A method named "js" is treated as a resource fetch and keeps the full URL as
                // params; any other method is an ajax call with the method name as params.
                bool isJsonRequest = method == "js";
                item.Params = isJsonRequest ? url : method;
                type = isJsonRequest ? RequestType.Resource : RequestType.Ajax;

                item.Referrer = null;
            }
            else
            {
                // Items with a preset RequestType keep their referrer; for others a local referrer
                // is shortened to its path.
                if (!item.RequestType.HasValue)
                {
                    var referrer = item.Referrer;
                    if (SkipReferrer(referrer, item.Server))
                    {
                        var uri = new Uri(referrer);
                        item.Referrer = uri.AbsolutePath;
                    }
                }

                // Only text responses such as HTML pages become the user's last page, so resources
                // and data replies do not overwrite it.
                if (item.ContentType.Contains("text/"))
                {
                    lastPages[userId] = item.Url;
                }
            }

            if ((item.SessionId != null) && (item.ConnectionString != null))
            {
                lastConnectionStrings[userId] = item.ConnectionString;
            }

            if (item.IsError)
            {
                type = RequestType.Error;
            }

            HashObject data = item.Data == null ? new HashObject() : item.Data;
            // A RequestType already set on the item wins over the type worked out above, including
            // Error.
            data["type"] = item.RequestType ?? (int)type;
            data["dateTime"] = item.DateTime;
            data["elapsed"] = item.ElapsedMilliseconds;
            data["businessElapsed"] = item.BusinessElapsedMilliseconds;
            data["status"] = item.Status;
            data["url"] = item.Url;
            data["params"] = CheckStr(item.Params, webLogParamsLen);
            data["referrer"] = CheckStr(item.Referrer, 200);
            data["ipAddress"] = item.IPAddress;
            // Loopback requests are labelled with the machine name instead of a looked-up
            // location.
            var ipLocation = item.IPAddress != "127.0.0.1"
                ? IPSearcher.GetIPLocation(item.IPAddress)
                : System.Environment.MachineName;
            // Process and thread ids are prefixed as "pid|tid|location" and the whole string is
            // cut to 100 characters.
            ipLocation = string.Format("{0}|{1}|{2}", item.ProcessId, item.ThreadId, ipLocation);
            data["ipLocation"] = CheckStr(ipLocation, 100);
            data["browser"] = CheckStr(UserAgent.ParseBrowser(item.Browser), 200);

            if (LogManager != null)
            {
                LogManager.WriteWebLog(data);
            }
            else
            {
                if (db == null)
                {
                    return;
                }
                LogTableInfo info;
                if (db.DbType == DbType.MsSql
                    && profileLogTableInfo.TryGetValue(db.Connection.Database.ToLower(), out info) && info != null)
                {
                    if (info.WebLogHasRequestIdField)
                    {
                        data["requestId"] = item.RequestId;
                    }
                    if (info.WebLogHasReadNetworkElapsed)
                    {
                        data["readNetworkElapsed"] = item.ReadNetworkElapsed;
                    }
                    if (info.WebLogHasEndDateTime)
                    {
                        data["endDateTime"] = item.EndDateTime;
                    }
                    if (info.WebLogHasFormGuid)
                    {
                        data["formGuid"] = item.FormGuid;
                    }
                }

                if (isBatch)
                {
                    batchWebLogDataList.Add(data);
                }
                else
                {
                    db.Insert("webLog", data);
                }

                // True for Get and Ajax types, not only ajax; resource and error requests do not
                // refresh the online user's activity time.
                var isAjaxRequest = (type == RequestType.Get) || (type == RequestType.Ajax);

                if (isAjaxRequest)
                {
                    if (LogModuleDDL.HasOnlineTable)
                    {
                        if (item.SessionId != null)
                        {
                            OnlineUserManager.CustomOnlineUserManager.UpdateActiveTime(item.SessionId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies the plan fields into an explainlog row; without a database nothing is written.
        /// </summary>
        private static void SaveExplainLog(ExplainLogItem item, DbHelper db = null)
        {
            if (db == null) return;
            HashObject data = new HashObject();
            data["selecttype"] = item.SelectType;
            data["tablename"] = item.TableName;
            data["_type"] = item.Type;
            data["possiblekeys"] = item.PossibleKeys;
            data["_key"] = item.Key;
            data["keylen"] = item.KeyLen;
            data["ref"] = item.Ref;
            data["_rows"] = item.Rows;
            data["_sql"] = item.SqlString;
            data["userid"] = item.UserId;
            data["extra"] = item.Extra;
            db.Insert("explainlog", data);
        }

        /// <summary>
        /// The statement and its parameters are cut to the sqllog column lengths; the optional
        /// columns are filled only where the SQL Server log table has them.
        /// </summary>
        private static void WriteSqlLog(SqlLogItem item, DbHelper db, bool isBatch)
        {
            HashObject data = item.Data == null ? new HashObject() : item.Data;
            data["dateTime"] = item.DateTime;
            data["elapsed"] = item.ElapsedMilliseconds;
            // maxSqlLen is 2000 unless a MySQL table check read the real column length.
            data["_sql"] = CheckStr(item.Sql, maxSqlLen);
            data["params"] = CheckStr(item.Params, sqlLogParamsLen);
            LogTableInfo info;
            if (db.DbType == DbType.MsSql
                && profileLogTableInfo.TryGetValue(db.Connection.Database.ToLower(), out info) && info != null
                && info.SqlLogHasProcedureNameField)
            {
                data["procedureName"] = item.ProcedureName;
            }
            WriteSql(db, data, isBatch);
        }

        /// <summary>
        /// A LogManager takes precedence over both batching and direct insertion.
        /// </summary>
        private static void WriteSql(DbHelper db, HashObject data, bool isBatch = true)
        {
            if (LogManager != null)
            {
                LogManager.WriteSqlLog(data);
            }
            else if (isBatch)
            {
                batchSqlLogDataList.Add(data);
            }
            else
            {
                db.Insert("sqlLog", data);
            }
        }

        /// <summary>
        /// Writes a client timing row into clientLog; an item without a title is only warned about
        /// and not stored. On MySQL it throws InvalidOperationException, which for the default
        /// connection ends the current set in DoWrite and for other connections is swallowed in
        /// WriteItems.
        /// </summary>
        private static void WriteClientSpeedLog(ClientSpeedLogItem item, DbHelper db)
        {
            HashObject data = item.Data == null ? new HashObject() : item.Data;
            data["type"] = item.RequestType;
            data["dateTime"] = item.DateTime;
            data["clientDateTime"] = item.ClientDateTime;
            data["loadElapsed"] = item.LoadElapsed;
            data["clientElapsed"] = item.ClientElapsed;
            data["clientElapsedUI"] = item.ClientElapsedUI;
            data["loadDataElapsed"] = item.LoadDataElapsed;
            data["networkElapsed"] = item.NetworkElapsed;
            data["receivePackageSize"] = item.ReceivePackageSize;
            data["title"] = item.Title;
            data["url"] = item.Url;
            // A null or empty params value is stored as an empty string.
            data["params"] = string.IsNullOrEmpty(item.Params) ? "" : item.Params;
            data["ipAddress"] = item.IPAddress;
            data["requestId"] = item.RequestId;
            data["formGuid"] = item.FormGuid;
            data["sendPackageSize"] = item.SendPackageSize;
            data["slVersion"] = item.ClientSLVersion;
            if (item.Title == null)
            {
                Log.Warn("当前日志不存在title");
            }
            else
            {
                if (db.DbType == DbType.MySql)
                {
                    throw new InvalidOperationException("暂不支持");
                }

                db.Insert("clientLog", data);
            }
        }

        /// <summary>
        /// Writes a client hardware row into clientInfo with type fixed at 0; on MySQL it throws
        /// InvalidOperationException like WriteClientSpeedLog.
        /// </summary>
        private static void WriteClientInfoLog(ClientInfoLogItem item, DbHelper db)
        {
            HashObject data = item.Data == null ? new HashObject() : item.Data;

            data["type"] = 0;
            data["dateTime"] = item.DateTime;
            data["clientDateTime"] = item.ClientDateTime;
            data["cpu"] = item.CPU;
            data["memory"] = item.Memory;
            data["otherInfo"] = item.OtherInfo;
            data["os"] = item.Os;
            data["slVersion"] = item.SlVersion;

            var logInfoEnabled = AppSettings.GetString("LogModule.LogClientSpeed");

            if (db.DbType == DbType.MySql)
            {
                throw new InvalidOperationException("暂不支持");
            }
            db.Insert("clientInfo", data);
        }

        /// <summary>
        /// Cuts a string to maxLength characters and passes null through; "abcdef" with 4 gives
        /// "abcd".
        /// </summary>
        private static string CheckStr(string str, int maxLength)
        {
            return (str != null && str.Length > maxLength) ? str.Substring(0, maxLength) : str;
        }

        private static bool SkipReferrer(string referrer, string server)
        {
            return !string.IsNullOrEmpty(referrer)
            && (referrer.StartsWith(server) || referrer.StartsWith("http://127.0.0.1") || referrer.StartsWith("http://localhost"));
        }

        /// <summary>
        /// Prints parsed results to the console; "/Narnia/Narnia.Login.ajax/UserLogin" prints
        /// "/Login.gspx UserLogin".
        /// </summary>
        public static void Test()
        {
            string methodUrl1 = "/Narnia/Narnia/Narnia.Assistant.DateBox.ajax/saveStatus";
            string url, method;

            ParseMethodUrl(methodUrl1, out url, out method);
            Console.WriteLine(url + " " + method);
            ParseMethodUrl("/Narnia/Narnia.Login.ajax/UserLogin", out url, out method);
            Console.WriteLine(url + " " + method);
            ParseMethodUrl("/Narnia/Narnia.Main.ajax/CheckGoodsStockAlerm", out url, out method);
            Console.WriteLine(url + " " + method);
        }

        /// <summary>
        /// Splits an ajax URL into page URL and method. Example:
        /// "/Narnia/Narnia/Narnia.Assistant.DateBox.ajax/saveStatus" loses ".ajax" and splits into
        /// five parts; method is "saveStatus", the second-to-last part becomes
        /// "Narnia/Assistant/DateBox.gspx", the dll part "Narnia" is cut from its front and the
        /// fourth-from-last part is prefixed, giving "/Narnia/Assistant/DateBox.gspx". The URL must
        /// have at least three '/'-separated parts.
        /// </summary>
        private static void ParseMethodUrl(string methodUrl, out string url,
          out string method)
        {
            methodUrl = methodUrl.Replace(cAjax, string.Empty);
            string[] ss = methodUrl.Split('/');
            int n = ss.Length;
            method = ss[n - 1];
            url = ss[n - 2].Replace('.', '/') + ".gspx";
            var dllName = ss[n - 3];
            // The page segment is assumed to begin with the dll name, so removing that many
            // characters leaves the leading '/'.
            url = url.Substring(dllName.Length);
            if (n >= 5)
            {
                url = '/' + ss[n - 4] + url;
            }
        }

        /// <summary>
        /// Deletes rotated log files in the data folder, those whose text after the last '.' is not
        /// "txt", removing the smallest suffixes in text order. count includes every matched file,
        /// so with 10 files (one current .txt and 9 rotated) and a limit of 5, the loop deletes
        /// 10-5-1 = 4 and keeps 5 rotated files plus the current one.
        /// </summary>
        private static void ClearGalbeniaLogFile(int maxGalbeniaLogFileCount)
        {
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
            string[] files = Directory.GetFiles(dir, "GalbeniaLog*");
            int count = files.Length;
            if (files.Length <= 1) return;

            var infos = new List<FileInfo>(count);
            foreach (string file in files)
            {
                int k = file.LastIndexOf('.');
                var dt = k > 0 ? file.Substring(k + 1) : null;
                if (!string.IsNullOrEmpty(dt) && dt.ToLower() != "txt")
                {
                    var info = new FileInfo();
                    info.File = file;
                    info.Date = dt;
                    infos.Add(info);
                }
            }
            infos.Sort(delegate(FileInfo info1, FileInfo info2)
            {
                return string.Compare(info1.Date, info2.Date);
            });

            int cnt = 0;
            for (int i = 0; i < count - maxGalbeniaLogFileCount - 1; i++)
            {
                string file = infos[i].File;
                File.Delete(file);
                cnt++;
            }

            if (cnt > 0)
            {
                LogInfo("删除 " + cnt + " 个 GalbeniaLog.txt.*");
            }
        }

        /// <summary>
        /// Inside LogWriter this name hides System.IO.FileInfo, so FileInfo here always means this
        /// pair of path and suffix.
        /// </summary>
        private class FileInfo
        {
            public string File;
            public string Date;
        }

        /// <summary>
        /// Trims a table when its config value is above 0; errors are logged with the table and
        /// limit and never reach the table check.
        /// </summary>
        private static void ClearLogRecords(DbHelper db, string configName, string tableName)
        {
            int maxRecordCount = 0;
            try
            {
                maxRecordCount = AppSettings.GetInt(configName);
                if (maxRecordCount > 0)
                {
                    DoClearLogRecords(db, maxRecordCount, tableName);
                }
            }
            catch (Exception ex)
            {
                Log.Error("清除 " + tableName + " 失败，" + configName + "=" + maxRecordCount, ex);
            }
        }

        /// <summary>
        /// Keeps rows whose id is above max(id) minus the limit; with max 150000 and limit 100000,
        /// ids up to 50000 are deleted. If that bound is 0 or less nothing is removed, and gaps in
        /// ids mean fewer than the limit may remain.
        /// </summary>
        private static void DoClearLogRecords(DbHelper db, int maxRecordCount, string tableName)
        {
            int maxId = db.ExecuteIntSQL("select max(id) from " + tableName);
            int minId = maxId - maxRecordCount;
            if (minId <= 0) return;

            db.CommandTimeout = 600;
            // When max(id) has reached int.MaxValue the table is truncated outright instead of
            // deleted by range.
            if (maxId >= int.MaxValue)
            {
                db.ExecuteNonQuerySQL("truncate table " + tableName);
                LogInfo(string.Format("{0}.{1} 清空了所有数据",
                    db.Connection.Database, tableName));
            }
            else
            {
                int c = db.ExecuteNonQuerySQL("delete from " + tableName + " where id<=" + minId);
                LogInfo(string.Format("{0}.{1} 清除了 id<= {2} 的记录 {3} 条，max(id)={4}，maxRecordCount={5}",
                    db.Connection.Database, tableName,
                    minId, c, maxId, maxRecordCount));
            }
        }
    }
}
