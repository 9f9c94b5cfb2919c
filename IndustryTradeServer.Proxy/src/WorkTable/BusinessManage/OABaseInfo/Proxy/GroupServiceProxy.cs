/*
 * Proxy for the GroupService endpoint covering group listing, existence checks, adding and
 * deleting. Every call packs its arguments into a HashObject by name and forwards it to Invoke;
 * IsGroupExists and AddGroup also have overloads that return the result directly, while the rest
 * report only through onSuccess.
 */
using System.Windows;
using System.Windows.Controls;
using Carpa.Net;
using Carpa.Collections;
using IndustryTradeServer.WorkTable.BusinessManage.OABaseInfo.Proxy;

namespace IndustryTradeServer.WorkTable.BusinessManage.OABaseInfo.Proxy
{
	public class GroupServiceProxy : PageServiceProxy
	{
		public GroupServiceProxy() :
			base("IndustryTradeServer/IndustryTradeServer.WorkTable.BusinessManage.OABaseInfo.GroupService.ajax")
		{
		}
		
		/// <summary>
		/// Needs no arguments, so an empty HashObject is sent and the list is delivered to
		/// onSuccess.
		/// </summary>
		public void GetList(Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
		{
			 Invoke<System.Collections.IList>("GetList",new HashObject(),onSuccess,null);
		}
		public void DelGroup(Carpa.Collections.IHashObject param ,Carpa.Net.WebServiceSucceedEventHandler onSuccess)
		{
			 Invoke("DelGroup",new HashObject(new string[]{"param"},new object[]{param}),onSuccess,null);
		}
		public void IsGroupExists(int groupid ,Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess)
		{
			 Invoke<bool>("IsGroupExists",new HashObject(new string[]{"groupid"},new object[]{groupid}),onSuccess,null);
		}
		public bool IsGroupExists(int groupid)
		{
			return Invoke<bool>("IsGroupExists",new HashObject(new string[]{"groupid"},new object[]{groupid}));
		}
		/// <summary>
		/// Uses the non-generic handler, so this proxy passes no result value back; the param map
		/// is forwarded unchanged.
		/// </summary>
		public void P_OA_GetGroup(Carpa.Collections.IHashObject param ,Carpa.Net.WebServiceSucceedEventHandler onSuccess)
		{
			 Invoke("P_OA_GetGroup",new HashObject(new string[]{"param"},new object[]{param}),onSuccess,null);
		}
		public void AddGroup(Carpa.Collections.IHashObject param ,Carpa.Net.WebServiceSucceedEventHandler<int> onSuccess)
		{
			 Invoke<int>("AddGroup",new HashObject(new string[]{"param"},new object[]{param}),onSuccess,null);
		}
		public int AddGroup(Carpa.Collections.IHashObject param)
		{
			return Invoke<int>("AddGroup",new HashObject(new string[]{"param"},new object[]{param}));
		}
	}
}
