using System;
using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Hosting;
using Galbenia.Logging;
using Galbenia.Web.Script;

namespace Galbenia.Web.Common
{
    public static class WebUtils
    {
        /// <summary>
        /// Stops ASP.NET from watching the application's folders, so writing files under data/
        /// (logs, settings) does not restart the application. Where the host keeps no such
        /// monitor, nothing is done.
        /// </summary>
        public static void StopMonitorDataDirs()
        {
            const BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
            FieldInfo runtimeField = typeof(HttpRuntime).GetField("_theRuntime", flags);
            object runtime = runtimeField == null ? null : runtimeField.GetValue(null);
            FieldInfo monitorField = typeof(HttpRuntime).GetField("_fcm", flags);
            object monitor = runtime == null || monitorField == null ? null : monitorField.GetValue(runtime);
            MethodInfo stop = monitor == null ? null : monitor.GetType().GetMethod("Stop", flags);
            if (stop != null)
            {
                stop.Invoke(monitor, null);
            }
        }

        /// <summary>Writes why the application ends to the log.</summary>
        public static void LogApplicationEnd()
        {
            Log.Info("Application end: " + HostingEnvironment.ShutdownReason);
        }
    }

    /// <summary>Where a client's IP address is.</summary>
    public static class IPSearcher
    {
        /// <summary>
        /// "局域网" for an address of a private network, else an empty text: no location database
        /// ships with the application.
        /// </summary>
        public static string GetIPLocation(string ipAddress)
        {
            IPAddress address;
            if (!IPAddress.TryParse(ipAddress, out address)) return string.Empty;
            byte[] b = address.GetAddressBytes();
            bool isPrivate = b.Length == 4 && (b[0] == 10 || (b[0] == 172 && b[1] >= 16 && b[1] < 32) || (b[0] == 192 && b[1] == 168) || b[0] == 127);
            return isPrivate ? "局域网" : string.Empty;
        }
    }

    public static class UserAgent
    {
        static readonly Regex[] browsers =
        {
            new Regex(@"(Edge|Edg)/([\d.]+)"),
            new Regex(@"(Chrome)/([\d.]+)"),
            new Regex(@"(Firefox)/([\d.]+)"),
            new Regex(@"(MSIE) ([\d.]+)"),
            new Regex(@"(Trident)/.*rv:([\d.]+)"),
            new Regex(@"Version/([\d.]+).*(Safari)"),
        };

        /// <summary>The browser's name and version from a User-Agent text ("Chrome 50.0.2661.102"); the text itself when none is known.</summary>
        public static string ParseBrowser(string userAgent)
        {
            if (string.IsNullOrEmpty(userAgent)) return userAgent;
            foreach (Regex browser in browsers)
            {
                Match match = browser.Match(userAgent);
                if (!match.Success) continue;
                if (match.Groups[2].Value == "Safari") return "Safari " + match.Groups[1].Value;
                string name = match.Groups[1].Value;
                if (name == "Trident" || name == "MSIE") name = "IE";
                if (name == "Edg") name = "Edge";
                return name + " " + match.Groups[2].Value;
            }
            return userAgent;
        }
    }

    /// <summary>Creates the tables of the log module (and of the framework's other stores) where they are missing.</summary>
    public static class LogModuleDDL
    {
        const string OnlineTable = "online";

        static readonly string[][] logTables =
        {
            new[] { "weblog", @"CREATE TABLE weblog (id INT IDENTITY PRIMARY KEY, type INT, dateTime DATETIME, elapsed BIGINT, businessElapsed BIGINT, status INT,
                url NVARCHAR(500), params NVARCHAR(200), referrer NVARCHAR(200), ipAddress VARCHAR(50), ipLocation NVARCHAR(100), browser NVARCHAR(200))" },
            new[] { "sqllog", @"CREATE TABLE sqllog (id INT IDENTITY PRIMARY KEY, dateTime DATETIME, elapsed BIGINT, _sql NVARCHAR(2000), params NVARCHAR(200))" },
            new[] { "clientlog", @"CREATE TABLE clientlog (id INT IDENTITY PRIMARY KEY, type INT, dateTime DATETIME, clientDateTime DATETIME, loadElapsed BIGINT,
                clientElapsed BIGINT, clientElapsedUI BIGINT, loadDataElapsed BIGINT, networkElapsed BIGINT, receivePackageSize BIGINT, sendPackageSize BIGINT,
                title NVARCHAR(200), url NVARCHAR(500), params NVARCHAR(MAX), ipAddress VARCHAR(50), requestId VARCHAR(50), formGuid VARCHAR(50), slVersion VARCHAR(50))" },
            new[] { "clientinfo", @"CREATE TABLE clientinfo (id INT IDENTITY PRIMARY KEY, type INT, dateTime DATETIME, clientDateTime DATETIME, cpu NVARCHAR(200),
                memory NVARCHAR(200), otherInfo NVARCHAR(MAX), os NVARCHAR(200), slVersion VARCHAR(50))" },
            new[] { "explainlog", @"CREATE TABLE explainlog (id INT IDENTITY PRIMARY KEY, selecttype VARCHAR(50), tablename VARCHAR(100), _type VARCHAR(50),
                possiblekeys NVARCHAR(500), _key NVARCHAR(200), keylen VARCHAR(50), ref NVARCHAR(200), _rows BIGINT, _sql NVARCHAR(2000), userid VARCHAR(50), extra NVARCHAR(500))" },
        };

        /// <summary>True when the log database has the table of online users.</summary>
        public static bool HasOnlineTable { get; private set; }

        static bool TableExists(DbHelper dbHelper, string tableName)
        {
            dbHelper.AddParameter("@name", tableName);
            return dbHelper.ExecuteIntSQL("SELECT COUNT(*) FROM sysobjects WHERE name = @name AND xtype = 'U'") > 0;
        }

        /// <summary>Runs the DDL statements when the table is missing.</summary>
        public static void CheckCreateTable(DbHelper dbHelper, string tableName, string[] tableDDL)
        {
            if (TableExists(dbHelper, tableName)) return;
            foreach (string ddl in tableDDL)
            {
                dbHelper.ExecuteNonQuerySQL(ddl);
            }
        }

        public static void CheckCreateLogTables(DbHelper dbHelper)
        {
            foreach (string[] table in logTables)
            {
                CheckCreateTable(dbHelper, table[0], new[] { table[1] });
            }
            HasOnlineTable = TableExists(dbHelper, OnlineTable);
        }
    }

    /// <summary>The users online: the rows of the log database's "online" table, by session.</summary>
    public class OnlineUserManager
    {
        static readonly OnlineUserManager customOnlineUserManager = new OnlineUserManager();

        public static OnlineUserManager CustomOnlineUserManager
        {
            get { return customOnlineUserManager; }
        }

        /// <summary>Notes that the session was active now.</summary>
        public void UpdateActiveTime(string sessionId)
        {
            using (DbHelper dbHelper = new DbHelper(LogQueue.ConnectionString, false, false))
            {
                dbHelper.AddParameter("@sessionId", sessionId);
                dbHelper.ExecuteNonQuerySQL("UPDATE online SET activeTime = GETDATE() WHERE sessionId = @sessionId");
            }
        }

        /// <summary>Removes the sessions not active for more than the given seconds.</summary>
        public void ClearTimeOut(int seconds)
        {
            using (DbHelper dbHelper = new DbHelper(LogQueue.ConnectionString, false, false))
            {
                dbHelper.AddParameter("@seconds", seconds);
                dbHelper.ExecuteNonQuerySQL("DELETE FROM online WHERE activeTime < DATEADD(second, -@seconds, GETDATE())");
            }
        }
    }
}
