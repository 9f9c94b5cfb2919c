/*
 * Keeps the current account's connection string in the web session, maintains a process-wide list
 * of registered connection strings, and offers lenient conversion helpers that return defaults
 * instead of throwing. The static constructor starts a thread that, at a configured interval,
 * opens each registered connection and runs WarningMessageProcess on it; the ConnectionString
 * setter and AddConnectionString add to that list and RemoveConnectionString drops from it. The
 * setter also writes hardware information once per new connection string through an asynchronous
 * delegate call. Session access goes through CurrentSession, which prefers an explicitly assigned
 * gateway over the current HTTP session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.SessionState;
using System.Web.Script.Serialization;
using System.Web;
using Galbenia.Web.Script;
using System.Collections;
using System.Configuration;
using System.Threading;

namespace ServerCommonLibrary.Common
{
    public static class AppUtils
    {
        /// <summary>
        /// Runs once, the first time any AppUtils member is touched, so the warning thread starts
        /// on first use of the class rather than at application start.
        /// </summary>
        static AppUtils()
        {   
            ThreadStart _ThreadWork = ThreadRun;
            Thread _ThreadWorker =  new Thread(_ThreadWork);
            _ThreadWorker.Start();
        }

        /// <summary>
        /// Shared by request threads and the warning thread; the writers here take lockObject and
        /// skip duplicates, so each connection is processed once per pass.
        /// </summary>
        public static IList<string> HavingConnectString = new List<string>();
        private static IList<string> connectedString = new List<string>();      //针对某账套，是否收集统计过硬件信息
        private static object lockObject = new object();

        private static void ThreadRun()
        {
            int secvalue;
            try
            {                
                // The setting is in minutes and is converted to milliseconds, so "5" gives 300000.
                // A result under one minute, such as 0 or a negative value, falls back to 600000,
                // as does any unparsable or Int16-overflowing setting through the catch.
                secvalue = System.Convert.ToInt16(ConfigCommon.GetLogOnConfig("WarnMessageInterval", "10", "CLIENT", "ClientConfig"))*60000;
                if(secvalue<60000)
                    secvalue=600000;
            }
            catch
            {
                secvalue = 600000;   //10分钟
            }

            while (true)
            {
                // Sleeps before each pass, so the first warning run happens one full interval
                // after startup; the loop never exits.
                Thread.Sleep(secvalue);
                try
                {
                    foreach (string cb in AppUtils.HavingConnectString)
                    {
                        // Each connection gets its own try, so one failing account is logged and
                        // the rest are still processed; the outer catch swallows errors from the
                        // enumeration itself so the thread keeps running.
                        try
                        {
                            using (DbHelper db = new DbHelper(cb))
                            {
                                Proc.WarningMessageProcess prc = new Proc.WarningMessageProcess(db);
                                prc.Start();
                            }
                        }
                        catch (Exception ex)
                        {
                            Galbenia.Logging.Log.Error("WarningMessageProcess", ex);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }


        private static ISessionGateway currentSession = null;

        public static string ConnectionString
        {
            get
            {
                // Throws when no account has been logged into this session, including when the
                // stored value is an empty string.
                var cs = (string)CurrentSession["connectionString"];
                if (string.IsNullOrEmpty(cs))
                {
                    throw new Exception("没有登录，连接账套失败。");
                }

                return cs;
            }
            set
            {
                CurrentSession["connectionString"] = value;     
                // Registering under lockObject makes the warning thread visit this connection on
                // its next pass.
                lock (lockObject)
                {
                    if (!HavingConnectString.Contains(value))
                        HavingConnectString.Add(value);
                }
                // connectedString remembers strings already reported, so hardware information is
                // written only the first time a connection string is set in this process;
                // BeginInvoke runs the write on a thread pool thread and the setter does not wait
                // for it.
                if (!connectedString.Contains(value))
                {
                    connectedString.Add(value);
                    Action action = () =>
                    {
                        using (Galbenia.Web.Script.DbHelper tmpDbHelper = new Galbenia.Web.Script.DbHelper(value, true))
                        {
                            tmpDbHelper.AddParameter("@CPU", HardWareCommon.GetCPUName());
                            tmpDbHelper.AddParameter("@Memory", HardWareCommon.GetMemorySize());
                            tmpDbHelper.AddParameter("@OS", HardWareCommon.GetOSVersion());
                            tmpDbHelper.ExecuteNonQueryProcedure("P_GBL_WriteHardwareInfo");
                        }
                    };
                    action.BeginInvoke(null, null);
                }
            }
        }


        public static void AddConnectionString(string account)
        {
            string str;
            lock (lockObject)
            {
                // Derives the account's string by replacing the exact, case-sensitive text
                // "Initial Catalog=Master;", so for account "A01" it becomes "Initial
                // Catalog=A01;". If the configured string lacks that text, the unmodified base
                // string is registered.
                str = ConfigurationManager.ConnectionStrings["CarpaDbConn"].ToString();
                str = str.Replace("Initial Catalog=Master;", string.Format("Initial Catalog={0};", account));

                if (!HavingConnectString.Contains(str))
                    HavingConnectString.Add(str);
            }
        }

        public static void RemoveConnectionString(string account)
        {
            string str;
            lock (lockObject)
            {
                // Built the same way as in AddConnectionString so the removed entry matches the
                // added one exactly; a string registered through the ConnectionString setter is
                // removed only if it is identical.
                str = ConfigurationManager.ConnectionStrings["CarpaDbConn"].ToString();
                str = str.Replace("Initial Catalog=Master;", string.Format("Initial Catalog={0};", account));
                if (HavingConnectString.Contains(str))
                    HavingConnectString.Remove(str);
            }
        }


        /// <summary>
        /// 获取DbHelper
        /// </summary>
        public static DbHelper CreateDBHelper()
        {
            return new DbHelper(ConnectionString, true);
        }

        /// <summary>
        /// 当前账套缓存对象
        /// </summary>
        public static ISessionGateway CurrentSession
        {
            // An assigned gateway takes precedence, for example outside a web request; otherwise
            // each access wraps HttpContext.Current.Session in a new SessionGateway, and with
            // neither available it throws.
            get
            {
                if (currentSession != null)
                {
                    return currentSession;
                }
                else if (System.Web.HttpContext.Current != null)
                {
                    return new SessionGateway(HttpContext.Current.Session);
                }
                else
                {
                    throw new InvalidOperationException("找不到会话。");
                }
            }
            set
            {
                currentSession = value;
            }
        }

        /// <summary>
        /// 校验是否为合法的日期
        /// </summary>
        /// <param name="sDate"></param>
        /// <returns></returns>
        public static bool IsLegalDate(string sDate)
        {
            // A null or empty string counts as legal, so callers treat an absent date as valid;
            // only a non-empty string that DateTime.Parse rejects under the current culture
            // returns false.
            if (!string.IsNullOrEmpty(sDate))
            {
                try
                {
                    DateTime.Parse(sDate);
                    return true;
                }
                catch
                {
                    return false;
                }
            }
            else
                return true;
        }


        public static double ToDoubleDefault(object sValue, double defaultValue)
        {
            double result = defaultValue;
            try
            {
                result = Convert.ToDouble(sValue);
            }
            catch
            {
                return defaultValue;
            }
            return result;
        }

        public static double ToDouble(object sValue)
        {
            double result = 0;
            try
            {
                result = Convert.ToDouble(sValue);
            }
            catch
            {
                return 0;
            }
            return result;
        }

        public static int ToInt32(object sValue)
        {
            int result = 0;
            try
            {
                result = Convert.ToInt32(sValue);
            }
            catch
            {
                return 0;
            }
            return result;
        }

        public static int ToInt32(object sValue, int defaultValue)
        {
            int result = defaultValue;
            try
            {
                result = Convert.ToInt32(sValue);
            }
            catch
            {
                return defaultValue;
            }
            return result;
        }

        public static long ToInt64(object sValue)
        {
            long result = 0;
            try
            {
                result = Convert.ToInt64(sValue);
            }
            catch
            {
                return 0;
            }
            return result;
        }

        public static long ToInt64(object sValue, long defaultValue)
        {
            long result = defaultValue;
            try
            {
                result = Convert.ToInt64(sValue);
            }
            catch
            {
                return defaultValue;
            }
            return result;
        }

        public static DateTime ToDateTime(object sValue)
        {
            // A null input converts to DateTime.MinValue, while an unconvertible value returns the
            // current time.
            DateTime result = DateTime.Now;
            try
            {
                result = Convert.ToDateTime(sValue);
            }
            catch
            {
                return DateTime.Now;
            }
            return result;
        }


        public static bool ToBoolean(string sValue)
        {
            // Accepts only "1" or "true" in any letter case; anything else, including "yes" or "
            // true" with a space, is false.
            return (!string.IsNullOrEmpty(sValue) && ((sValue == "1" || sValue.ToLower() == "true")));
        }

        public static bool ToBoolean(object value)
        {
            bool result = false;
            try
            {
                // Uses Convert.ToBoolean, so a string "1" throws and gives false here, unlike the
                // string overload, while nonzero numbers give true. An argument typed as object,
                // such as a session value, binds to this overload.
                result = Convert.ToBoolean(value);
            }
            catch
            {
                return false;
            }
            return result;
        }

        public static string GetFormatDigitStr(string sValue,int dicimal)
        {
            // Null is returned as null, and a string without a point is returned unchanged.
            if (sValue == null)
                return null;
            else
            {
                if (sValue.IndexOf('.') >= 0)
                {
                    // Keeps at most dicimal characters after the decimal point, truncating without
                    // rounding; with dicimal 4, "3.1415926" gives "3.1415".
                    sValue = sValue.Substring(0, (sValue.IndexOf('.') + dicimal + 1 < sValue.Length ? sValue.IndexOf('.') + dicimal + 1 : sValue.Length));
                }

                return sValue;
            }
        }
        /// <summary>
        /// 可判断某chkStr是否包含在arrStr中
        /// 如：arrStr="10,9,8,5" , chkStr="10"或chkStr="5"
        /// </summary>
        /// <param name="chkStr"></param>
        /// <param name="arrStr"></param>
        /// <returns></returns>
        public static bool CheckExists(string chkStr, string arrStr)
        {
            // Matches whole items only, with no trimming: in "10, 9" the item is " 9", so "9" is
            // not found. A null arrStr throws.
            string[] arrStrValue = arrStr.Split(',');
            foreach (string arrStrItem in arrStrValue)
            {
                if (arrStrItem == chkStr)
                    return true;
            }
            return false;
        }

        public static bool CheckExists2(string chkStr, string arrStr)
        {
            // Reverses the test of CheckExists: it returns true when chkStr contains any item as a
            // substring, so "10,9" finds "190"; an empty item, as from a trailing comma, matches
            // every chkStr.
            string[] arrStrValue = arrStr.Split(',');
            foreach (string arrStrItem in arrStrValue)
            {
                if (chkStr.Contains(arrStrItem))
                    return true;
            }
            return false;
        }


        /// <summary>
        /// 获取系统版本号字符串
        /// </summary>
        /// <returns></returns>
        public static string GetVersionString()
        {
            // Chooses wording by online verification. The trial flag comes from SysDef when online
            // verification is on, otherwise from the session's isTrial value, read through the
            // object overload of ToBoolean, so only a true boolean or a value Convert.ToBoolean
            // accepts counts.
            if (VersionSystem.OnlineVerify)
            {
                if (SysDef.IsTrial)
                    return "《管家婆》财贸双全.Net<S> V18.5-试用版";
                else
                    return "《管家婆》财贸双全.Net<S> V18.5-正式版";
            }
            else
            {

                if (ToBoolean(CurrentSession["isTrial"])) 
                    return "《管家婆》财贸双全.Net V18.5-试用版";
                else
                    return "《管家婆》财贸双全.Net V18.5-正式版";
            }
        }
    }    
}
