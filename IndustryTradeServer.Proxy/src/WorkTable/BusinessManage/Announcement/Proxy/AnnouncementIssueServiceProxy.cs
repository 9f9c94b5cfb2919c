/*
 * Builds on BaseAnnouncementProxy with the AnnouncementIssueService endpoint and adds two
 * handler-only calls: AnnouncementIssuce sends a bbsDetail map and receives a bool, and GetBBSVote
 * sends an int id and receives an IList.
 */
using System.Windows;
using System.Windows.Controls;
using Carpa.Net;
using Carpa.Collections;
using IndustryTradeServer.WorkTable.BusinessManage.Announcement.Proxy;

namespace IndustryTradeServer.WorkTable.BusinessManage.Announcement.Proxy
{
	public class AnnouncementIssueServiceProxy : BaseAnnouncementProxy
	{
		public AnnouncementIssueServiceProxy() :
			base("IndustryTradeServer/IndustryTradeServer.WorkTable.BusinessManage.Announcement.AnnouncementIssueService.ajax")
		{
		}
		
		/// <summary>
		/// The operation name string must match the service exactly as written.
		/// </summary>
		public void AnnouncementIssuce(Carpa.Collections.IHashObject bbsDetail ,Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess)
		{
			 Invoke<bool>("AnnouncementIssuce",new HashObject(new string[]{"bbsDetail"},new object[]{bbsDetail}),onSuccess,null);
		}
		public void GetBBSVote(int id ,Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
		{
			 Invoke<System.Collections.IList>("GetBBSVote",new HashObject(new string[]{"id"},new object[]{id}),onSuccess,null);
		}
	}
}
