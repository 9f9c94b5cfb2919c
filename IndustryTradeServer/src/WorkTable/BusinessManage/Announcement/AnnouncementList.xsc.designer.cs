using System.Data;
using Galbenia.XiWa.Script;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;

namespace IndustryTradeServer.WorkTable.BusinessManage.Announcement
{
	/// <summary>
	/// 此类的作用：动态加载公告列表
	/// </summary>
	public class AnnouncementListService : BaseAnnouncement
	{
		public override void Initialize()
		{
			base.Initialize();
			this.Context["AnnouncementTypeList"] = GetAnnouncementTypeList();
		}
		#region  获取所有的公告类型
		/// <summary>
		/// 获取所有的公告类型
		/// </summary>
		[WebMethod, NeedSyncProxy]
		public DataTable GetAnnouncementTypeList()
		{
			return AnnoucementDb.GetAnnouncementTypeList(false);
		}
		#endregion
		#region 根据公告类型编号取得公告类型名称
		/// <summary>
		/// 根据公告类型编号取得公告类型名称
		/// </summary>
		[WebMethod, NeedSyncProxy]
		public string GetAnnouncementTypeName(int typeid)
		{
			DataRow row = AnnoucementDb.GetAnnouncementTypeById(typeid);
			if (row != null)
				return row["typename"].ToString();
			else
				return "";
		}
		#endregion
		#region 获取公告列表
		/// <summary>
		/// 获取公告列表
		/// </summary>
		[WebMethod, NeedSyncProxy]
		public DataTable GetAnnouncementListByType(int typeid)
		{
			return AnnoucementDb.GetAnnouncementListByType(typeid);
		}
		
		[WebMethod, NeedSyncProxy]
		public DataTable GetAnnouncementList(int typeid,int count)
		{
			return AnnoucementDb.GetAnnouncementListByType(typeid,count);
		}
		#endregion

		/// <summary>
		///公告查询
		///</summary>
		[WebMethod, NeedSyncProxy]
		public DataTable QueryAnnouncement(IHashObject param)
		{
			return AnnoucementDb.QueryAnnouncement(param);
		}
		/// <summary>
		///获取论坛板块列表
		///</summary>
		[WebMethod, NeedSyncProxy]
		public DataTable[] QueryBBSList(IHashObject param)
		{
			return AnnoucementDb.GetBBSList(param);
			
		}

		#region 判断是否保存数据库
		/// <summary>
		/// 描述：判断是否保存到数据库
		/// </summary>
		[WebMethod]
		public void SetSysCon(bool stats)
		{
			ServerCommonLibrary.Common.CommonFunc.SetSysCon(130, stats ? 1 : 0);
		}
		#endregion
	}
}
