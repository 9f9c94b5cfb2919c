/*
 * Declares callback signatures keyed by string account, etype or client ids. Only
 * OnGetOnLineUserCount returns data, a string list; OnGetTimingCallCount instead receives a
 * string-to-Int32 dictionary.
 */
using System;
using System.Collections.Generic;

namespace ServerCommonLibrary.Common
{
	public delegate void OnRefreshMessage(String account, String etypeid);
	public delegate void OnPhoneMessage(String clientid, String message);
	public delegate void OnUserQuit(String clientid);
	public delegate void OnRefreshMessageCount(String account, String etypeid);
	public delegate List<String> OnGetOnLineUserCount(String account);
	public delegate void OnGetTimingCallCount(String account, Dictionary<String, Int32> count);

}
