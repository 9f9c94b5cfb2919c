/*
 * Remote calls for fixed-asset depreciation, built on a fixed-asset proxy base. GetMaxPeriod,
 * CheckDeBeOldLimit and CheckKM take no arguments and still send an empty HashObject rather than
 * null. CheckWorkDays and GetCurrMonth send a department code as an int under "code". BeOld sends
 * the grid's IList under "griddata" and gets an int back. Every operation has a callback form and
 * a form that returns the value; the proxy passes each bool or int through unchanged, and the
 * order in which a page runs these checks is left to the caller.
 */
using System.Collections;
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.PAManage.BusinessManage.Proxy
{
	/// <summary>
	/// 固定资产折旧Proxy
	/// </summary>
	public class FixedAssetDepreciationServiceProxy : FixedAssetBaseServiceProxy
	{
        /// <summary>
        /// The service path is "IndustryTradeServer/", then
        /// IndustryTradeServer.PAManage.BusinessManage.FixedAssetDepreciationService, then ".ajax".
        /// CheckWorkDays and GetCurrMonth share the key "code", so the same int fits either; for
        /// code 5, each request holds one entry, "code", with 5 boxed as an object. BeOld places
        /// the caller's list into the request as a single value rather than one entry per row.
        /// </summary>
        public FixedAssetDepreciationServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.PAManage.BusinessManage.FixedAssetDepreciationService.ajax") { }
		
		#region Methods

        #region GetMaxPeriod 
        /// <summary>	
        /// 获取最大会计期间	
        /// </summary>	
        /// <param name="onSuccess">成功返回</param>
        public void GetMaxPeriod(WebServiceSucceedEventHandler<System.Int32> onSuccess) { Invoke<System.Int32>("GetMaxPeriod", new HashObject(), onSuccess); }	
        /// <summary>	
        /// 获取最大会计期间	
        /// </summary>	
        public System.Int32 GetMaxPeriod()  { return Invoke<System.Int32>("GetMaxPeriod", new HashObject()); }	
        #endregion	
        #region CheckDeBeOldLimit 
        /// <summary>	
        /// 以金额折旧检查折旧临界线	
        /// </summary>	
        /// <param name="onSuccess">成功返回</param>
        public void CheckDeBeOldLimit(WebServiceSucceedEventHandler<System.Boolean> onSuccess) { Invoke<System.Boolean>("CheckDeBeOldLimit", new HashObject(), onSuccess); }	
        /// <summary>	
        /// 以金额折旧检查折旧临界线	
        /// </summary>	
        public System.Boolean CheckDeBeOldLimit()  { return Invoke<System.Boolean>("CheckDeBeOldLimit", new HashObject()); }	
        #endregion	
        #region CheckKM 
        /// <summary>	
        /// 是否存在累计折旧科目	
        /// </summary>	
        /// <param name="onSuccess">成功返回</param>
        public void CheckKM(WebServiceSucceedEventHandler<System.Boolean> onSuccess) { Invoke<System.Boolean>("CheckKM", new HashObject(), onSuccess); }	
        /// <summary>	
        /// 是否存在累计折旧科目	
        /// </summary>	
        public System.Boolean CheckKM()  { return Invoke<System.Boolean>("CheckKM", new HashObject()); }	
        #endregion	
        #region CheckWorkDays 
        /// <summary>	
        /// 根据使用部门检查是工作量法时工作量数据设置	
        /// </summary>	
        /// <param name="code">部门ID</param>	
        /// <param name="onSuccess">成功返回</param>
        public void CheckWorkDays(System.Int32 code, WebServiceSucceedEventHandler<System.Int32> onSuccess) { Invoke<System.Int32>("CheckWorkDays", new HashObject(new string[] { "code" }, new object[] { code }), onSuccess); }	
        /// <summary>	
        /// 根据使用部门检查是工作量法时工作量数据设置	
        /// </summary>	
        /// <param name="code">部门ID</param>	
        public System.Int32 CheckWorkDays(System.Int32 code)  { return Invoke<System.Int32>("CheckWorkDays", new HashObject(new string[] { "code" }, new object[] { code })); }	
        #endregion	
        #region GetCurrMonth 
        /// <summary>	
        /// 根据Code获取当部门的处置资产的最大会计期	
        /// </summary>	
        /// <param name="code">部门ID</param>	
        /// <param name="onSuccess">成功返回</param>
        public void GetCurrMonth(System.Int32 code, WebServiceSucceedEventHandler<System.Int32> onSuccess) { Invoke<System.Int32>("GetCurrMonth", new HashObject(new string[] { "code" }, new object[] { code }), onSuccess); }	
        /// <summary>	
        /// 根据Code获取当部门的处置资产的最大会计期	
        /// </summary>	
        /// <param name="code">部门ID</param>	
        public System.Int32 GetCurrMonth(System.Int32 code)  { return Invoke<System.Int32>("GetCurrMonth", new HashObject(new string[] { "code" }, new object[] { code })); }	
        #endregion	
        #region BeOld 
        /// <summary>	
        /// 折旧	
        /// </summary>	
        /// <param name="griddata">列表数据集</param>	
        /// <param name="onSuccess">成功返回</param>
        public void BeOld(IList griddata, WebServiceSucceedEventHandler<System.Int32> onSuccess) { Invoke<System.Int32>("BeOld", new HashObject(new string[] { "griddata" }, new object[] { griddata }), onSuccess); }	
        /// <summary>	
        /// 折旧	
        /// </summary>	
        /// <param name="griddata">列表数据集</param>	
        public System.Int32 BeOld(IList griddata)  { return Invoke<System.Int32>("BeOld", new HashObject(new string[] { "griddata" }, new object[] { griddata })); }	
        #endregion	
		#endregion
	}
}
