/*
 * Wraps three group-editing operations on the RightGroupInputService path, each sending string
 * arguments and passing an Int32 result to the callback. AddGroup sends name and memo, while
 * CopyGroup and ModifyGroup first send an id, also as a string. None has an overload that returns
 * a value, so callers must handle the result in onSuccess.
 */
namespace IndustryTradeServer.PlugIn.Proxy
{
	using System;
	using Carpa.Collections;
	using Carpa.Net;

	public class RightGroupInputServiceProxy : PageServiceProxy
	{
		public RightGroupInputServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.PlugIn.RightGroupInputService.ajax")
		{
		}
		/// <summary>
		/// AddGroup
		/// </summary>
		/// <param name="name">组名</param>
		/// <param name="memo">备注</param>
		public void AddGroup(global::System.String name, global::System.String memo, WebServiceSucceedEventHandler<global::System.Int32> onSuccess)
		{
			// Keys and values are matched by position, so name must stay first in both arrays and
			// memo second.
			this.Invoke<global::System.Int32>(
				"AddGroup",
				new HashObject(new String[] {"name", "memo"}, new Object[] {name, memo}),
				onSuccess,
				null);
		}
		/// <summary>
		/// CopyGroup
		/// </summary>
		/// <param name="id">源id</param>
		/// <param name="name">组名</param>
		/// <param name="memo">备注</param>
		public void CopyGroup(global::System.String id, global::System.String name, global::System.String memo, WebServiceSucceedEventHandler<global::System.Int32> onSuccess)
		{
			// Sends the same three keys as ModifyGroup; on this side only the operation name
			// differs.
			this.Invoke<global::System.Int32>(
				"CopyGroup",
				new HashObject(new String[] {"id", "name", "memo"}, new Object[] {id, name, memo}),
				onSuccess,
				null);
		}
		/// <summary>
		/// ModifyGroup
		/// </summary>
		/// <param name="id">组ID</param>
		/// <param name="name">组名</param>
		/// <param name="memo">组注</param>
		public void ModifyGroup(global::System.String id, global::System.String name, global::System.String memo, WebServiceSucceedEventHandler<global::System.Int32> onSuccess)
		{
			this.Invoke<global::System.Int32>(
				"ModifyGroup",
				new HashObject(new String[] {"id", "name", "memo"}, new Object[] {id, name, memo}),
				onSuccess,
				null);
		}
	}
}
