/*
 * Remote calls for cheque maintenance, built on a report proxy base. ChequeExist returns an
 * IHashObject and DeleteCheque returns nothing, and both exist only in callback form.
 * GetAtypeFullName (string) and CheckBillIsUsed (bool) also have forms that return the result
 * directly. All four send a single value under one key: "checkId", "typeid" or "billId".
 */
using Carpa.Collections;
using Carpa.Net;

using IndustryTradeServer.GeneralManage.Report.Proxy;

namespace IndustryTradeServer.GeneralManage.BusinessManage.Proxy
{
	/// <summary>
	/// CheckManage
	/// </summary>
	public class CheckManageServiceProxy : RPBaseReportServiceProxy
	{
        /// <summary>
        /// The path ends in CheckManageService.ajax, and the methods reach it by operation name.
        /// Note the spelling "ChequeExist" and "DeleteCheque" beside the "check" in the key
        /// "checkId": changing either string sends a different name. A caller needing to know a
        /// delete finished must wait for onSuccess, since no value is returned.
        /// </summary>
        public CheckManageServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.GeneralManage.BusinessManage.CheckManageService.ajax") { }
		
		#region Methods

        #region ChequeExist 
        /// <summary>	
        /// 票据是否被使用过	
        /// </summary>	
        /// <param name="checkId">票据ID</param>	
        /// <param name="onSuccess">成功返回</param>
        public void ChequeExist(System.Int32 checkId, WebServiceSucceedEventHandler<IHashObject> onSuccess) { Invoke<IHashObject>("ChequeExist", new HashObject(new string[] { "checkId" }, new object[] { checkId }), onSuccess); }	
        #endregion	
        #region DeleteCheque 
        /// <summary>	
        /// 票据维护领用的删除	
        /// </summary>	
        /// <param name="checkId">票据ID</param>	
        /// <param name="onSuccess">成功返回</param>
        public void DeleteCheque(System.Int32 checkId, WebServiceSucceedEventHandler onSuccess) { Invoke("DeleteCheque", new HashObject(new string[] { "checkId" }, new object[] { checkId }), onSuccess); }	
        #endregion	
        #region GetAtypeFullName 
        /// <summary>	
        /// 获取科目的全称	
        /// </summary>	
        /// <param name="typeid">科目TypeId</param>	
        /// <param name="onSuccess">成功返回</param>
        public void GetAtypeFullName(System.String typeid, WebServiceSucceedEventHandler<System.String> onSuccess) { Invoke<System.String>("GetAtypeFullName", new HashObject(new string[] { "typeid" }, new object[] { typeid }), onSuccess); }	
        /// <summary>	
        /// 获取科目的全称	
        /// </summary>	
        /// <param name="typeid">科目TypeId</param>	
        public System.String GetAtypeFullName(System.String typeid)  { return Invoke<System.String>("GetAtypeFullName", new HashObject(new string[] { "typeid" }, new object[] { typeid })); }	
        #endregion	
        #region CheckBillIsUsed 
        /// <summary>	
        /// 检查凭证是否被使用	
        /// </summary>	
        /// <param name="billId">单据id</param>	
        /// <param name="onSuccess">成功返回</param>
        public void CheckBillIsUsed(System.Int32 billId, WebServiceSucceedEventHandler<System.Boolean> onSuccess) { Invoke<System.Boolean>("CheckBillIsUsed", new HashObject(new string[] { "billId" }, new object[] { billId }), onSuccess); }	
        /// <summary>	
        /// 检查凭证是否被使用	
        /// </summary>	
        /// <param name="billId">单据id</param>	
        public System.Boolean CheckBillIsUsed(System.Int32 billId)  { return Invoke<System.Boolean>("CheckBillIsUsed", new HashObject(new string[] { "billId" }, new object[] { billId })); }	
        #endregion	
		#endregion
	}
}
