/*
 * Client proxy for the account balance report service. It looks up account base data by type or by
 * page parameters, fetches grid rows for an account range, and checks a function-number
 * permission. Every call packs named arguments into a HashObject and forwards it through the
 * inherited Invoke, in both callback and blocking forms.
 */
using System.Collections;
using Carpa.Collections;
using Carpa.Net;
using IndustryTradeServer.FAManage.Common.Proxy;

namespace IndustryTradeServer.FAManage.Report.Proxy{
	/// <summary>
	/// 科目余额表服务ServiceProxy类
	/// </summary>
	public class ClassCountServiceProxy : FAManageServiceProxy{
		/// <summary>
		/// Every operation below is sent to ClassCountService.ajax through this base path.
		/// </summary>
		public ClassCountServiceProxy() : base ("IndustryTradeServer/IndustryTradeServer.FAManage.Report.ClassCountService.ajax") { }

		/// <summary>
		/// 通过科目类别返回科目基础信息
		/// </summary>
		/// <param name="baseType">科目类别</param>
		/// <param name="onSuccess">回调函数</param>
		public void GetBaseInfoByType(string baseType,WebServiceSucceedEventHandler<IList> onSuccess) {
			base.Invoke<IList>("GetBaseInfoByType",new HashObject(new string[] { "baseType" },new object[] { baseType }),onSuccess);
		}

		/// <summary>
		/// 通过科目类别返回科目基础信息
		/// </summary>
		/// <param name="baseType">科目类别</param>
		public IList GetBaseInfoByType(string baseType) {
			return base.Invoke<IList>("GetBaseInfoByType",new HashObject(new string[] { "baseType" },new object[] { baseType }));
		}

		/// <summary>
		/// 查询所有的ATYPE
		/// </summary>
		/// <param name="onSuccess">回调方法</param>
		public void GetAllAtype(IHashObject PageParams,WebServiceSucceedEventHandler<IList> onSuccess){
			// PageParams is sent whole as a single nested value under the key "PageParams" rather
			// than being spread into separate keys.
			base.Invoke<IList>("GetAllAtype",new HashObject(new string[]{"PageParams"},new object[]{PageParams}),onSuccess);
		}
		/// <summary>
		/// 查询所有的ATYPE
		/// </summary>
		public IList GetAllAtype(IHashObject PageParams){
			return base.Invoke<IList>("GetAllAtype",new HashObject(new string[]{"PageParams"},new object[]{PageParams}));
		}
		/// <summary>
		/// 获取报表数据
		/// </summary>
		/// <param name="PageParams">查询条件</param>
		public void GetGridData(IHashObject PageParams, string ABeginAtypeId,string AEndAtypeId,WebServiceSucceedEventHandler<IList> onSuccess){
			// The range bounds ABeginAtypeId and AEndAtypeId travel as separate keys beside the
			// query conditions. The three names and three values are given as parallel arrays, so
			// they must stay in the same order.
			base.Invoke<IList>("GetGridData",new HashObject(new string[]{"PageParams","ABeginAtypeId","AEndAtypeId"},new object[]{PageParams,ABeginAtypeId,AEndAtypeId}),onSuccess);
		}
		/// <summary>
		/// 获取报表数据
		/// </summary>
		/// <param name="PageParams">查询条件</param>
		public IList GetGridData(IHashObject PageParams, string ABeginAtypeId,string AEndAtypeId){
			return base.Invoke<IList>("GetGridData",new HashObject(new string[]{"PageParams","ABeginAtypeId","AEndAtypeId"},new object[]{PageParams,ABeginAtypeId,AEndAtypeId}));
		}

		/// <summary>
		/// 获取是否有查看数量的显示
		/// </summary>
		/// <param name="nFunctionNo"></param>
		/// <param name="onSuccess"></param>
		public void GetLimit(int nFunctionNo,WebServiceSucceedEventHandler<bool> onSuccess){
			// The server returns true or false for the given function number; the summary ties
			// this to whether quantities may be shown.
			base.Invoke<bool>("GetLimit",new HashObject(new string[]{"nFunctionNo"},new object[]{nFunctionNo}),onSuccess);
		}
		/// <summary>
		/// 获取是否有查看数量的显示
		/// </summary>
		/// <param name="nFunctionNo"></param>
		public bool GetLimit(int nFunctionNo){
			return base.Invoke<bool>("GetLimit",new HashObject(new string[]{"nFunctionNo"},new object[]{nFunctionNo}));
		}
	}
}
