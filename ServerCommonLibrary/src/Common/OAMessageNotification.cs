/*
 * Keeps one System.Threading.Timer per account: Start creates it and Stop disposes it, both under
 * a lock on the timers dictionary, which also guards lastIds. Each tick runs Check on a
 * thread-pool thread. Check reads the account's last seen ID, then queries the account's own
 * database for receivers of newer unread messages; that database is the configured connection
 * string with its catalog switched from Master to the account name. It notifies each of those
 * receivers and stores the highest ID it saw. The query and the notifications run outside the
 * lock, so Stop does not wait for a check that is in flight.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Threading;
using Galbenia.Web.Script;

namespace ServerCommonLibrary.Common
{
    /// <summary>
    /// 消息通知: while an account has users online, its unread OA messages (T_OA_NotReadMessage)
    /// are looked at every few seconds, and each receiver of a message not seen before is told
    /// through PushServiceDelegate.DoRefreshMessage.
    /// </summary>
    public static class OAMessageNotification
    {
        private const int INTERVAL = 10000;
        private static readonly Dictionary<string, Timer> timers = new Dictionary<string, Timer>();
        private static readonly Dictionary<string, int> lastIds = new Dictionary<string, int>();

        public static void Start(string account)
        {
            lock (timers)
            {
                if (timers.ContainsKey(account))
                    return;
                // Starting from 0 means the first pass reports every receiver that has any unread
                // message with a positive ID.
                lastIds[account] = 0;
                // A due time of 0 runs the first check at once, then every INTERVAL milliseconds
                // (10 s).
                timers[account] = new Timer(Check, account, 0, INTERVAL);
            }
        }

        public static void Stop(string account)
        {
            lock (timers)
            {
                Timer timer;
                if (timers.TryGetValue(account, out timer))
                {
                    timer.Dispose();
                    timers.Remove(account);
                    lastIds.Remove(account);
                }
            }
        }

        private static void Check(object state)
        {
            string account = (string)state;
            int lastId;
            lock (timers)
            {
                // A missing entry means Stop has run, so a tick that fires after disposal returns
                // without querying.
                if (!lastIds.TryGetValue(account, out lastId))
                    return;
            }
            try
            {
                string connectionString = ConfigurationManager.ConnectionStrings["CarpaDbConn"].ToString()
                    .Replace("Initial Catalog=Master;", string.Format("Initial Catalog={0};", account));
                DataTable dt;
                using (DbHelper dbHelper = new DbHelper(connectionString, true))
                {
                    dbHelper.AddParameter("@LastId", lastId);
                    dt = dbHelper.ExecuteSQL("Select Receiver, Max(ID) as MaxId From dbo.T_OA_NotReadMessage Where ID > @LastId Group By Receiver");
                }
                foreach (DataRow row in dt.Rows)
                {
                    PushServiceDelegate.DoRefreshMessage(account, row["Receiver"].ToString());
                    // lastId ends as the highest MaxId over all rows: with lastId 10 and rows (A,
                    // 12) and (B, 15), both A and B are notified and lastId becomes 15.
                    if (AppUtils.ToInt32(row["MaxId"]) > lastId)
                        lastId = AppUtils.ToInt32(row["MaxId"]);
                }
                lock (timers)
                {
                    // Only updates an account that is still registered, so a check finishing after
                    // Stop does not re-add its entry.
                    if (lastIds.ContainsKey(account))
                        lastIds[account] = lastId;
                }
            }
            catch
            {
                // The account's database cannot be reached now; the next pass tries again.
            }
        }
    }
}
