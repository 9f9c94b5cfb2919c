/*
 * Keeps an in-memory list of logged-on sessions and answers queries about it: how many other live
 * sessions share a machine and database, whether an eTypeid is already live there, which database
 * a machine uses, and how many distinct machines are live. A session is online only while its
 * timer is under 10 seconds old, so callers keep it alive through UpdateLogonTime with its guid.
 * Stale entries stay listed until ClearOutLine or DelLogonUser removes them. The list itself is
 * the lock object.
 */
using System.Collections.Generic;
using System;
using System.Data;
namespace ServerCommonLibrary.Common
{
    public static class LogonUserFunc
    {
        /// <summary>
        /// 使用Guid格式，防止用户发生重复
        /// </summary>
        public static List<LogonUserType> LogonUserList = new List<LogonUserType>();

        /// <summary>
        /// 取得当前电脑已登陆的用户数
        /// </summary>
        /// <param name="guid">当前登陆的用户，和此用户不能相同</param>
        public static int GetLocalEtypeCount(string dataBaseName, string guid, string localIp, string lName, string wanIp)
        {
            int i = 0;
            lock (LogonUserList)
            foreach (LogonUserType ut in LogonUserList)
            {
                // A match needs the same database, local IP, machine name and WAN IP, a different
                // guid and a live heartbeat, so a lone session on its machine yields 0.
                if (ut.dataBaseName == dataBaseName && ut.localIP == localIp && ut.localName == lName && ut.wanIP == wanIp && ut.guid != guid && ut.IsOnLine())
                    i++;
            }
            return i;
        }

        /// <summary>
        /// 是否包含相同的电脑信息
        /// </summary>
        public static bool ContainsLocalEtype(string dataBaseName, string etypeid, string localIp, string lName, string wanIp)
        {
            lock (LogonUserList)
            foreach (LogonUserType ut in LogonUserList)
            {
                // Unlike GetLocalEtypeCount, guid is not compared, so the caller's own live
                // session also matches.
                if (ut.dataBaseName == dataBaseName && ut.localIP == localIp && ut.wanIP == wanIp && ut.localName == lName && ut.eTypeid == etypeid && ut.IsOnLine())
                {
                    //某用户当前电脑已登陆过了，则直接退出
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 取得登陆用户
        /// </summary>
        public static LogonUserType FindLogonUser(string guid)
        {
            lock (LogonUserList)
            foreach (LogonUserType ut in LogonUserList)
            {
                if (ut.guid == guid)
                {
                    // The listed instance itself is returned, so UpdateLogonTime's change to timer
                    // applies to the stored session; online state is not checked here.
                    return ut;
                }
            }
            return null;
        }

        /// <summary>
        /// 更新时间
        /// </summary>
        public static bool UpdateLogonTime(string guid)
        {
            LogonUserType findUser = FindLogonUser(guid);
            if (findUser != null)
            {
                findUser.timer = DateTime.Now;
                return true;
            }
            return false;
        }

        /// <summary>
        /// 取得在线用户的数据库名
        /// </summary>
        public static string GetLocalUserDataBaseName(string localIp, string lName, string wanIp)
        {
            lock (LogonUserList)
            foreach (LogonUserType ut in LogonUserList)
            {
                // The database is not matched, so a machine with live sessions on several
                // databases gets the earliest listed one; an empty string means none is live.
                if (ut.localIP == localIp && ut.localName == lName && ut.wanIP == wanIp && ut.IsOnLine())
                {
                    return ut.dataBaseName;
                }
            }
            return "";
        }

        /// <summary>
        /// 清除非在线用户超过2小时的
        /// </summary>
        public static void ClearOutLine()
        {
            lock (LogonUserList)
            for (int i = 0; i < LogonUserList.Count; i++)
            {
                // Age is used rather than IsOnLine, so a session silent for 11 seconds is offline
                // but stays listed until it is over 2 hours old.
                if (LogonUserList[i].GetTimeSpan().TotalHours > 2)
                {
                    LogonUserList.RemoveAt(i);
                    // RemoveAt shifts later items down, so stepping back re-checks the item now at
                    // i; removing index 3 of 5 moves the old index 4 to 3, which the next pass
                    // examines.
                    i -= 1;
                }
            }
        }

        public static void DelLogonUser(string guid)
        {
            lock (LogonUserList)
            for (int i = 0; i < LogonUserList.Count; i++)
            {
                if (LogonUserList[i].guid == guid)
                {
                    LogonUserList.RemoveAt(i);
                    break;
                }
            }
        }

        public static int GetLogonDogCount()
        {
            DataTable dt = CommonFunc.GetNewDataTable("eTypeid,eFullName,localIP,localName,wanIP,dataBaseName,guid");
            lock (LogonUserList)
            foreach (LogonUserType item in LogonUserList)
            {
                if (item.IsOnLine())
                {
                    dt.Rows.Add(new object[] { item.eTypeid, item.eFullName, 
                                                  item.localIP, item.localName, item.wanIP,item.dataBaseName,item.guid });
                }
            }
            // Every other row for the same machine is removed, leaving one per machine; any
            // duplicate of row i lies after it, since an earlier one would already have removed
            // row i, so visited rows never shift.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow dr = dt.Rows[i];
                // Single quotes are doubled so a value with an apostrophe stays inside the
                // filter's quoted literal.
                DataRow[] drs = dt.Select(string.Format("localip = '{0}' and localname = '{1}' and wanip ='{2}' ",
                                                        Convert.ToString(dr[2]).Replace("'", "''"),
                                                        Convert.ToString(dr[3]).Replace("'", "''"),
                                                        Convert.ToString(dr[4]).Replace("'", "''")));
                if (drs.Length > 1)
                {//可能不在同一个数据库
                    for (int j = 0; j < drs.Length; j++)
                    {
                        if (drs[j] != dr)
                        {
                            dt.Rows.Remove(drs[j]);
                        }
                    }
                }
            }
            // Example: live sessions A and B on one machine and C on another give three rows, B is
            // removed, and 2 is returned.
            return dt.Rows.Count;

        }
    }
}
