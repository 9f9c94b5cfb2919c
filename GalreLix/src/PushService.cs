/*
 * Keeps WCF duplex callback channels of connected clients and pushes notifications to them.
 * Register files each callback under an account and etypeid in clients, and under a client id in
 * clientsByID when one is given. The static constructor hooks the static push methods into
 * PushServiceDelegate so other code can trigger them. Each push runs the client call
 * asynchronously through a delegate's BeginInvoke. A call that throws removes that callback
 * through CleanClients, as does the channel closing. The first registration for an account adds
 * its connection string and starts its notification; removing the account's last callback stops
 * and removes them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;


using ServerCommonLibrary.Common;
namespace GalreLix
{
    /// <summary>
    /// Multiple lets calls run at the same time, so the static maps are guarded by locking clients
    /// and clientsByID.
    /// </summary>
    [ServiceBehavior(ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class PushService : IPushService
    {

        /// <summary>
        /// account → etypeid → callbacks. DeleteExist moves a callback that re-registers under a
        /// different pair, so it sits in only one list.
        /// </summary>
        static Dictionary<string, Dictionary<string, List<GalreLix.IClientCallback>>> clients = new Dictionary<string, Dictionary<string, List<GalreLix.IClientCallback>>>();
        /// <summary>
        /// Counts last pushed per account. GetTimingCallCount compares against them so it pushes
        /// only changes.
        /// </summary>
        static Dictionary<string, Dictionary<string, int>> lastTimingCount = new Dictionary<string, Dictionary<string, int>>();
        /// <summary>
        /// client id → callback. When an id registers twice, the first callback is kept.
        /// </summary>
        static Dictionary<string, IClientCallback> clientsByID = new Dictionary<string, IClientCallback>();

        /// <summary>
        /// Runs once before the type is first used, so the hooks exist before any push can be
        /// requested.
        /// </summary>
        static PushService()
        {
            PushServiceDelegate.OnRefreshMessage = RefreshMessage;
            PushServiceDelegate.OnRefreshMessageCount = RefreshMessageCount;
            PushServiceDelegate.OnGetTimingCallCount = GetTimingCallCount;
            PushServiceDelegate.OnGetOnLineUserCount = GetOnLineUserList;
            PushServiceDelegate.OnPhoneMessage = PhoneMessage;
            PushServiceDelegate.OnUserQuit = UserQuit;
        }

        /// <summary>
        /// Removes the callback from the first client id that maps to it and from the first list
        /// that holds it. Keys are copied to arrays first so that removing entries does not break
        /// the enumeration.
        /// </summary>
        static void CleanClients(IClientCallback callback)
        {
            lock (clientsByID)
            {
                string[] accountids = new string[clientsByID.Count];
                clientsByID.Keys.CopyTo(accountids, 0);
                foreach (var accountid in accountids)
                {
                    if (clientsByID[accountid] == callback)
                    {
                        clientsByID.Remove(accountid);
                        break;
                    }
                }
            }
            


            lock (clients)
            {
                string[] accounts = new string[clients.Count];
                clients.Keys.CopyTo(accounts, 0);
                foreach (string account in accounts)
                {
                    Dictionary<string, List<GalreLix.IClientCallback>> accountOnlineList = clients[account];
                    string[] etypeids = new string[accountOnlineList.Count];
                    accountOnlineList.Keys.CopyTo(etypeids, 0);
                    foreach (string etypeid in etypeids)
                    {
                        List<GalreLix.IClientCallback> callbacklist = accountOnlineList[etypeid];
                        if (callbacklist.Contains(callback))
                        {
                            // ClearClients takes the clients lock again, which the same thread may
                            // do because Monitor locks are reentrant.
                            ClearClients(accountOnlineList, callbacklist, callback, account, etypeid);
                            return;
                        }
                    }
                }
            }

            


        }

        /// <summary>
        /// Prunes empty levels upward. Example: account A holds only etype E, which holds one
        /// callback. Removing it empties E, so E goes; that empties A, so A goes, its notification
        /// stops and its connection string is removed.
        /// </summary>
        static void ClearClients(Dictionary<string, List<GalreLix.IClientCallback>> accountOnlineList, List<GalreLix.IClientCallback> callbacklist, IClientCallback callback, string account, string etypeid)
        {
            lock (clients)
            {
                callbacklist.Remove(callback);
                if (callbacklist.Count == 0)
                {
                    accountOnlineList.Remove(etypeid);
                    if (accountOnlineList.Count == 0)
                    {
                        clients.Remove(account);
                        // 完全退出
                        OAMessageNotification.Stop(account);

                        AppUtils.RemoveConnectionString(account);
                    }
                }
            }
        }


        enum FindResult
        {
            SameAccountAndEtype,
            SameAccountOrEtype,
            NotFind
        }


        /// <summary>
        /// Returns SameAccountAndEtype without changing anything when the callback is already under
        /// this pair. Returns SameAccountOrEtype after removing it from a different pair. Returns
        /// NotFind when it is nowhere.
        /// </summary>
        static FindResult DeleteExist(IClientCallback callback, string account, string etypeid)
        {
            lock (clients)
            {
                string[] accounts = new string[clients.Count];
                clients.Keys.CopyTo(accounts, 0);
                foreach (string _account in accounts)
                {
                    Dictionary<string, List<GalreLix.IClientCallback>> account_etypeids = clients[_account];
                    string[] etypeids = new string[account_etypeids.Count];
                    account_etypeids.Keys.CopyTo(etypeids, 0);
                    foreach (string _etypeid in etypeids)
                    {

                        List<GalreLix.IClientCallback> clientCallbackList = account_etypeids[_etypeid];
                        if (clientCallbackList.Contains(callback))
                        {
                            if (account == _account && etypeid == _etypeid)
                                return FindResult.SameAccountAndEtype;

                            ClearClients(account_etypeids, clientCallbackList, callback, _account, _etypeid);
                            return FindResult.SameAccountOrEtype;
                        }
                    }
                }
                return FindResult.NotFind;
            }
        }

        public void Register(string account, string etypeid, string clientid)
        {
            // The callback channel of the client making this call.
            IClientCallback callback = OperationContext.Current.GetCallbackChannel<IClientCallback>();
            if (!string.IsNullOrEmpty(clientid))
            {
                lock (clientsByID)
                {
                    if(!clientsByID.ContainsKey(clientid))
                        clientsByID.Add(clientid, callback);
                }
            }
            // Without both account and etypeid, only the client-id entry is recorded.
            if (string.IsNullOrEmpty(account) || string.IsNullOrEmpty(etypeid))
                return;
            FindResult findExist = DeleteExist(callback, account, etypeid);
            if (findExist == FindResult.SameAccountAndEtype)
                return;


            lock (clients)               // 限制添加时，不枚举
            {
                Dictionary<string, List<GalreLix.IClientCallback>> accountOnlineList;
                // The first callback for an account sets up its connection string and
                // notification, the reverse of ClearClients.
                if (!clients.TryGetValue(account, out accountOnlineList))
                {
                    accountOnlineList = new Dictionary<string, List<GalreLix.IClientCallback>>();
                    clients.Add(account, accountOnlineList);

                    AppUtils.AddConnectionString(account);
                    OAMessageNotification.Start(account);
                }
                List<GalreLix.IClientCallback> callbacklist;
                if (!accountOnlineList.TryGetValue(etypeid, out callbacklist))
                {
                    callbacklist = new List<GalreLix.IClientCallback>();
                    accountOnlineList.Add(etypeid, callbacklist);
                }

                if (!callbacklist.Contains(callback))
                    callbacklist.Add(callback);

                // A callback moved from another pair already has a Closed handler, so attaching
                // one only when NotFind avoids a second handler.
                if (findExist == FindResult.NotFind)        // 原来没有注册时，才添加断开时注销
                {
                    OperationContext.Current.Channel.Closed += new EventHandler(DoClientDisconnect);
                }
            }


        }

        static void SendMqttMsg(string account,string etypeid,int nDelete)
        {
        }
        /// <summary>
        /// Pushes only to callbacks under exactly this account and etypeid. An unknown pair returns
        /// silently.
        /// </summary>
        static void RefreshMessage(string account, string etypeid)
        {
            SendMqttMsg(account, etypeid,0);

            lock (clients)
            {
                Dictionary<string, List<GalreLix.IClientCallback>> accountOnlineList;
                if (!clients.TryGetValue(account, out accountOnlineList))
                    return;
                List<GalreLix.IClientCallback> callbacklist;
                if (!accountOnlineList.TryGetValue(etypeid, out callbacklist))
                    return;
                callbacklist.ForEach(delegate(IClientCallback callback)
                {
                    CallBackDelegate cb = delegate(IClientCallback cbk)
                    {
                        try
                        {
                            cbk.RefreshNewMessage();
                        }
                        catch
                        {
                            CleanClients(cbk);
                        }
                    };
                    // The client call runs on the thread pool. A failing call's CleanClients waits
                    // for the clients lock, so it cannot change this list while ForEach walks it.
                    cb.BeginInvoke(callback, null, null);
                });
            }
        }

        /// <summary>
        /// Same pattern as RefreshMessage, but calls RefreshMessageCount on each client.
        /// </summary>
        static void RefreshMessageCount(string account, string etypeid)
        {
            SendMqttMsg(account, etypeid, 1);

            lock (clients)
            {
                Dictionary<string, List<GalreLix.IClientCallback>> accountOnlineList;
                if (!clients.TryGetValue(account, out accountOnlineList))
                    return;
                List<GalreLix.IClientCallback> callbacklist;
                if (!accountOnlineList.TryGetValue(etypeid, out callbacklist))
                    return;
                callbacklist.ForEach(delegate(IClientCallback callback)
                {
                    CallBackDelegate cb = delegate(IClientCallback cbk)
                    {
                        try
                        {
                            cbk.RefreshMessageCount();
                        }
                        catch
                        {
                            CleanClients(cbk);
                        }
                    };
                    cb.BeginInvoke(callback, null, null);
                });
            }
        }


        /// <summary>
        /// For each online etypeid in count, pushes when there is no previous value or the value
        /// changed. Example: last {E1:3} and new {E1:3, E2:1} means only E2's callbacks get
        /// TimCall(1).
        /// </summary>
        static void GetTimingCallCount(string account, Dictionary<string, int> count)
        {
            lock (clients)
            {
                Dictionary<string, List<GalreLix.IClientCallback>> accountOnlineList;
                if (!clients.TryGetValue(account, out accountOnlineList))
                    return;
                string[] etypeids = new string[accountOnlineList.Count];
                accountOnlineList.Keys.CopyTo(etypeids, 0);
                foreach (string etypeid in etypeids)
                {
                    List<GalreLix.IClientCallback> callbacklist = accountOnlineList[etypeid];
                    if (count.ContainsKey(etypeid)
                        && (!lastTimingCount.ContainsKey(account) || !lastTimingCount[account].ContainsKey(etypeid) || lastTimingCount[account][etypeid] != count[etypeid]))
                    {
                        callbacklist.ForEach(delegate(IClientCallback callback)
                            {
                                CallBackTimingCallDelegate cb = delegate(IClientCallback cbk, int cnt)
                                {
                                    try
                                    {
                                        cbk.TimCall(cnt);
                                    }
                                    catch
                                    {
                                        CleanClients(cbk);
                                    }
                                };
                                cb.BeginInvoke(callback, count[etypeid], null, null);
                            });
                    }
                }

                // The passed dictionary itself becomes the new baseline. This line is reached only
                // when the account is online.
                lastTimingCount[account] = count;
            }
        }

        /// <summary>
        /// Returns the etypeid keys of an online account, or an empty list when the account is not
        /// registered.
        /// </summary>
        static List<string> GetOnLineUserList(string account)
        {
            List<string> list = new List<string>();
            lock (clients)
            {
                Dictionary<string, List<GalreLix.IClientCallback>> accountOnlineList;
                if (!clients.TryGetValue(account, out accountOnlineList))
                    return list;
                foreach (string etypeid in accountOnlineList.Keys)
                    list.Add(etypeid);
            }

            return list;
        }

        private delegate void CallBackDelegate(GalreLix.IClientCallback callback);
        private delegate void CallBackPhoneMessageDelegate(GalreLix.IClientCallback callback, string message);
        private delegate void CallBackTimingCallDelegate(GalreLix.IClientCallback callback, int count);

        /// <summary>
        /// sender is the closed channel. If it is not an IClientCallback, null is passed and no
        /// entry matches.
        /// </summary>
        private void DoClientDisconnect(object sender, EventArgs e)
        {
            CleanClients(sender as IClientCallback);
        }


        /// <summary>
        /// Only the callback registered under clientid gets the message. An unknown id is ignored.
        /// </summary>
        static void PhoneMessage(string clientid,string message)
        {
            if (clientsByID.ContainsKey(clientid))
            {
                CallBackPhoneMessageDelegate cb = delegate(IClientCallback cbk, string msg)
                {
                    try
                    {
                        cbk.PhoneMessage(msg);
                    }
                    catch
                    {
                        CleanClients(cbk);
                    }
                };
                cb.BeginInvoke(clientsByID[clientid], message, null, null);
            }
        }

        /// <summary>
        /// Removes the client's callback from both maps through CleanClients. The channel itself is
        /// not closed here.
        /// </summary>
        static void UserQuit(string clientid)
        {
            if (clientsByID.ContainsKey(clientid))
                CleanClients(clientsByID[clientid]);
        }
    }
}
