using System;
using System.Collections.Generic;
using System.Threading;
using Galbenia.Web.Script;

namespace Galbenia.Logging
{
    /// <summary>One entry the log module writes to the log database (public fields, as the writer reads them).</summary>
    public abstract class LogItem
    {
        /// <summary>The database of the account the entry belongs to; null for the configured log database.</summary>
        public string ConnectionString;
        public DateTime DateTime = DateTime.Now;
        /// <summary>Extra columns of the row.</summary>
        public HashObject Data;
    }

    /// <summary>One request the web application answered.</summary>
    public class WebLogItem : LogItem
    {
        public string SessionId;
        public string Url;
        public string Params;
        public string Referrer;
        public string Server;
        public string IPAddress;
        public string HostName;
        public string Browser;
        public string ContentType = string.Empty;
        public int? RequestType;
        public bool IsError;
        public long ElapsedMilliseconds;
        public long BusinessElapsedMilliseconds;
        public int Status;
        public int ProcessId;
        public int ThreadId;
        public string RequestId;
        public long ReadNetworkElapsed;
        public DateTime EndDateTime;
        public string FormGuid;
    }

    /// <summary>One statement the framework's DbHelper ran while the log module is started.</summary>
    public class SqlLogItem : LogItem
    {
        public string Sql;
        public string Params;
        public string ProcedureName;
        public long ElapsedMilliseconds;
    }

    /// <summary>How long the client took to open a form, as the client reports it.</summary>
    public class ClientSpeedLogItem : LogItem
    {
        public int RequestType;
        public DateTime ClientDateTime;
        public long LoadElapsed;
        public long ClientElapsed;
        public long ClientElapsedUI;
        public long LoadDataElapsed;
        public long NetworkElapsed;
        public long ReceivePackageSize;
        public long SendPackageSize;
        public string Title;
        public string Url;
        public string Params;
        public string IPAddress;
        public string RequestId;
        public string FormGuid;
        public string ClientSLVersion;
    }

    /// <summary>The client machine as the client reports it.</summary>
    public class ClientInfoLogItem : LogItem
    {
        public DateTime ClientDateTime;
        public string CPU;
        public string Memory;
        public string OtherInfo;
        public string Os;
        public string SlVersion;
    }

    /// <summary>One line of a MySQL EXPLAIN of a slow statement.</summary>
    public class ExplainLogItem : LogItem
    {
        public string SelectType;
        public string TableName;
        public string Type;
        public string PossibleKeys;
        public string Key;
        public string KeyLen;
        public string Ref;
        public long Rows;
        public string SqlString;
        public string UserId;
        public string Extra;
    }

    /// <summary>Takes web and SQL log rows instead of the log database.</summary>
    public interface ILogManager
    {
        void WriteWebLog(HashObject data);

        void WriteSqlLog(HashObject data);
    }

    /// <summary>The entries waiting for the log writer's thread.</summary>
    public static class LogQueue
    {
        static readonly Queue<LogItem> queue = new Queue<LogItem>();
        static readonly ManualResetEvent waitHandle = new ManualResetEvent(false);
        static readonly List<string> logSessionFieldList = new List<string>();

        static LogQueue()
        {
            LogDbEnabled = true;
            System.Configuration.ConnectionStringSettings setting = System.Configuration.ConfigurationManager.ConnectionStrings["LogModule"];
            ConnectionString = setting == null ? null : setting.ConnectionString;
        }

        /// <summary>The log database: the "LogModule" connection string of Web.config.</summary>
        public static string ConnectionString { get; set; }

        public static bool LogDbEnabled { get; set; }

        public static bool LogModuleStarted { get; set; }

        /// <summary>Session columns written last in every web and SQL log row.</summary>
        public static IList<string> LogSessionFieldList
        {
            get { return logSessionFieldList; }
        }

        public static Queue<LogItem> Queue
        {
            get { return queue; }
        }

        /// <summary>Set when an entry waits.</summary>
        public static ManualResetEvent WaitHandle
        {
            get { return waitHandle; }
        }

        /// <summary>Queues the entry for the writer, while database logging is on.</summary>
        public static void Enqueue(LogItem item)
        {
            if (!LogDbEnabled) return;
            lock (queue)
            {
                queue.Enqueue(item);
            }
            waitHandle.Set();
        }
    }

    /// <summary>Queues the speed reports of clients.</summary>
    public class ClientSpeedLogger
    {
        public void Write(ClientSpeedLogItem item)
        {
            LogQueue.Enqueue(item);
        }
    }

    /// <summary>Queues the machine reports of clients.</summary>
    public class ClientInfoLogger
    {
        public void Write(ClientInfoLogItem item)
        {
            LogQueue.Enqueue(item);
        }
    }
}
