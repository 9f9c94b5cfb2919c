/*
 * Proxy for piece-work template maintenance. It lists templates, checks whether a template or a
 * template detail row exists, loads a template's details, and deletes templates or detail rows.
 * Templates are addressed by id and detail rows by rec, and every call has a handler overload plus
 * one that returns or completes directly. The class keeps no state between calls, so an existence
 * check and the matching load or delete are separate requests.
 */
using System;
using System.Collections;
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.WAManage.BusinessManage.Setting.Proxy
{
	/// <summary>
	/// 计件工资模板设置 的摘要说明
	/// </summary>
	public class GZPieceWorkTemplateServiceProxy : PageServiceProxy
	{
		public GZPieceWorkTemplateServiceProxy()
			: base("IndustryTradeServer/IndustryTradeServer.WAManage.BusinessManage.Setting.GZPieceWorkTemplateService.ajax")
		{ }

		#region GetTemplateList
		/// <summary>
		/// 获取工作组列表
		/// </summary>
		public void GetTemplateList(
			WebServiceSucceedEventHandler<IList> onSuccess)
		{
			// No arguments are sent, so no filtering is requested from this side.
			Invoke<IList>("GetTemplateList", new HashObject(),
				 onSuccess);
		}

		public IList GetTemplateList()
		{
			return Invoke<IList>("GetTemplateList", new HashObject());
		}

		#endregion

		#region IsTemplateExists
		/// <summary>
		/// 根据ID 判断工作组是否存在
		/// </summary>
		public void IsTemplateExists(int id,
			WebServiceSucceedEventHandler<Boolean> onSuccess)
		{
			// The id key names a template; IsTemplateDetailExists below uses rec for a detail row
			// instead.
			Invoke<Boolean>("IsTemplateExists",
				new HashObject(new String[] { "id" }, new Object[] { id }),
				 onSuccess);
		}

		public Boolean IsTemplateExists(int id)
		{
			return Invoke<Boolean>("IsTemplateExists",
				new HashObject(new String[] { "id" }, new Object[] { id }));
		}

		#endregion

		#region GetTemplateDetailByID
		/// <summary>
		/// 根据ID 获取工作组
		/// </summary>
		public void GetTemplateDetailByID(int id,
			WebServiceSucceedEventHandler<IList> onSuccess)
		{
			Invoke<IList>("GetTemplateDetailByID",
				new HashObject(new String[] { "id" }, new Object[] { id }),
				 onSuccess);
		}

		/// <summary>
		/// Returns the detail rows for the template id as an untyped IList.
		/// </summary>
		public IList GetTemplateDetailByID(int id)
		{
			return Invoke<IList>("GetTemplateDetailByID",
				new HashObject(new String[] { "id" }, new Object[] { id }));
		}

		#endregion

		#region IsTemplateDetailExists
		/// <summary>
		/// 根据ID 判断工作组列是否存在
		/// </summary>
		public void IsTemplateDetailExists(int rec,
			WebServiceSucceedEventHandler<Boolean> onSuccess)
		{
			Invoke<Boolean>("IsTemplateDetailExists",
				new HashObject(new String[] { "rec" }, new Object[] { rec }),
				 onSuccess);
		}

		public Boolean IsTemplateDetailExists(int rec)
		{
			return Invoke<Boolean>("IsTemplateDetailExists",
				new HashObject(new String[] { "rec" }, new Object[] { rec }));
		}

		#endregion

		#region DeleteTemplate
		/// <summary>
		/// 删除工作组
		/// </summary>
		public void DeleteTemplate(int id,
			WebServiceSucceedEventHandler onSuccess)
		{
			// Sends the template id; single rows are removed through DeleteDetailById with a rec
			// instead.
			Invoke("DeleteTemplate",
				new HashObject(new string[] { "id" }, new object[] { id }),
				onSuccess);
		}

		public void DeleteTemplate(int id)
		{
			 Invoke("DeleteTemplate",
				new HashObject(new string[] { "id" }, new object[] { id }));
		}

		#endregion

		#region DeleteDetailById 删工作组列
		/// <summary>
		/// 删工作组列
		/// </summary>
		public void DeleteDetailById(int rec,
			WebServiceSucceedEventHandler onSuccess)
		{
			// The rec value identifies one detail row, using the same key that
			// IsTemplateDetailExists checks.
			Invoke("DeleteDetailById",
				new HashObject(new String[] { "rec" }, new Object[] { rec }),
				onSuccess);
		}
		/// <summary>
		/// 删工作组列
		/// </summary>
        public void DeleteDetailById(int rec)
		{
			 Invoke("DeleteDetailById",
				new HashObject(new String[] { "rec" }, new Object[] { rec }));
		}
		#endregion
	}
}
