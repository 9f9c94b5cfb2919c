/*
 * Provides static hook points: the host assigns handlers to the public delegate fields, and
 * library code calls the matching Do method. Each Do method does nothing when no handler is
 * attached, and an attached handler runs synchronously on the caller's thread.
 */
using System.Collections.Generic;

namespace ServerCommonLibrary.Common
{
    /// <summary>
    /// 推送代理
    /// </summary>
    public delegate void OnRefreshMessage(string account, string etypeid);
    public delegate void OnRefreshMessageCount(string account, string etypeid);
    public delegate void OnGetTimingCallCount(string account, Dictionary<string, int> count);
    public delegate List<string> OnGetOnLineUserCount(string account);
    public delegate void OnPhoneMessage(string clientid, string message);
    public delegate void OnUserQuit(string clientid);
    public static class PushServiceDelegate
    {
        /// <summary>
        /// These are public fields, so any code can replace handlers with = or combine them with
        /// +=.
        /// </summary>
        public static OnRefreshMessage      OnRefreshMessage;
        public static OnRefreshMessageCount OnRefreshMessageCount;
        public static OnGetTimingCallCount  OnGetTimingCallCount;
        public static OnGetOnLineUserCount  OnGetOnLineUserCount;
        public static OnPhoneMessage        OnPhoneMessage;
        public static OnUserQuit            OnUserQuit;

        public static void DoRefreshMessage(string account, string etypeid)
        {
            if (OnRefreshMessage != null) {
                OnRefreshMessage(account, etypeid);
            }
        }

        public static void DoRefreshMessageCount(string account, string etypeid)
        {
            if (OnRefreshMessageCount != null) {
                OnRefreshMessageCount(account, etypeid);
            }
        }

        public static void DoGetTimingCallCount(string account, Dictionary<string, int> count)
        {
            if (OnGetTimingCallCount != null) {
                OnGetTimingCallCount(account, count);
            }
        }

        /// <summary>
        /// With no handler attached, this returns a new empty list. If several handlers were
        /// combined, only the last one's list is returned.
        /// </summary>
        public static List<string> DoGetOnLineUserCount(string account)
        {
            if (OnGetOnLineUserCount != null) {
                return OnGetOnLineUserCount(account);
            }
            return new List<string>();
        }

        public static  void DoPhoneMessage(string clientid, string message)
        {
            if (OnPhoneMessage != null) {
                OnPhoneMessage(clientid, message);
            }
        }

        public static void DoUserQuit(string clientid)
        {
            if (OnUserQuit != null) {
                OnUserQuit(clientid);
            }
        }
    }
}
