//----------------------------------------------------------------------------------
// 生成类 CommonServer.AutoPopup.Proxy.AuditCenterServiceProxy.cs 。                                      
// 模板 PageServiceProxy.Silverlight.cs.
// 生成时间 2015-03-12 15:46:40.
// 如果此文件已经存在，默认不会覆盖。
//----------------------------------------------------------------------------------

using System.Collections;
using System.Collections.Generic;

using Carpa.Collections;
using Carpa.Net;

namespace CommonServer.AutoPopup.Proxy
{
	/// <summary>
	/// 审批中心。
	/// </summary>
	public class AuditCenterServiceProxy : CommonServer.Report.Proxy.DetailReportParentServiceProxy  // AuditCenterServicePath
	{
		/// <summary>
		/// 实例化 AuditCenterServiceProxy。
		/// </summary>
		public AuditCenterServiceProxy()
			: base( "CommonServer/CommonServer.AutoPopup.AuditCenterService.ajax" )
		{
		
		}


		#region GetAuditList
		/// <summary>
		/// 使用指定参数 方法异步调用 "GetAuditList"
		/// </summary>
        /// <param name="onSuccess">成功后的回调函数</param>
        /// <param name="vchcode"></param>
        /// <param name="vchtype"></param>
		public void GetAuditList( int  vchcode , int  vchtype , WebServiceSucceedEventHandler<IList> onSuccess )
		{
			// vchcode and vchtype are paired with their keys by position, so the order of both
			// arrays must stay in step.
			Invoke<IList>( "GetAuditList", new HashObject( new string[] { "vchcode", "vchtype" }, vchcode , vchtype ), onSuccess, null );
		}

		#endregion
		#region SetAutoShowPage
		/// <summary>
		/// 使用指定参数 方法异步调用 "SetAutoShowPage"
		/// </summary>
        /// <param name="onSuccess">成功后的回调函数</param>
        /// <param name="stats"></param>
		public void SetAutoShowPage( int stats , WebServiceSucceedEventHandler onSuccess )
		{
			// Untyped Invoke: the server result is ignored and onSuccess only reports completion.
			Invoke( "SetAutoShowPage", new HashObject( new string[] { "stats" }, stats ), onSuccess, null );
		}

		#endregion
		#region SetSysConAuto
		/// <summary>
		/// 使用指定参数 方法异步调用 "SetSysConAuto"
		/// </summary>
        /// <param name="onSuccess">成功后的回调函数</param>
        /// <param name="conid"></param>
        /// <param name="stats"></param>
		public void SetSysConAuto( int  conid , int  stats , WebServiceSucceedEventHandler onSuccess )
		{
			// Two keys pair with two values in order; conid goes first and stats second.
			Invoke( "SetSysConAuto", new HashObject( new string[] { "conid", "stats" }, conid , stats ), onSuccess, null );
		}

		#endregion
		#region CheckBillAudit
		/// <summary>
		/// 使用指定参数 方法异步调用 "CheckBillAudit"
		/// </summary>
        /// <param name="onSuccess">成功后的回调函数</param>
        /// <param name="list"></param>
		public void CheckBillAudit( IList  list , WebServiceSucceedEventHandler<bool> onSuccess )
		{
			// The entire list is sent under the one key "list"; the bool result arrives through
			// onSuccess.
			Invoke<bool>( "CheckBillAudit", new HashObject( new string[] { "list" }, list ), onSuccess, null );
		}

		#endregion
		#region CheckVchtypeCanDelete
		/// <summary>
		/// 使用指定参数 方法异步调用 "CheckVchtypeCanDelete"
		/// </summary>
        /// <param name="onSuccess">成功后的回调函数</param>
        /// <param name="vchtype"></param>
        /// <param name="sNumber"></param>
		public void CheckVchtypeCanDelete( int  vchtype , string  sNumber , WebServiceSucceedEventHandler<string> onSuccess )
		{
			// Returns a string rather than a bool, so the caller receives text from the server
			// instead of a plain yes or no.
			Invoke<string>( "CheckVchtypeCanDelete", new HashObject( new string[] { "vchtype", "sNumber" }, vchtype , sNumber ), onSuccess, null );
		}
        /// <summary>
        /// 使用指定参数 方法异步调用 "CheckVchtypeCanDelete"
        /// </summary>
        public string CheckVchtypeCanDelete(int vchtype, string sNumber)
        {
            // Blocking form with the same key order as the callback overload: "vchtype" first,
            // "sNumber" second.
            return Invoke<string>("CheckVchtypeCanDelete", new HashObject(new string[] { "vchtype", "sNumber" }, vchtype, sNumber));
        }

		#endregion
		#region CheckBillDelRight
		/// <summary>
		/// 使用指定参数 方法异步调用 "CheckBillDelRight"
		/// </summary>
        /// <param name="onSuccess">成功后的回调函数</param>
        /// <param name="list"></param>
		public void CheckBillDelRight( IList  list , WebServiceSucceedEventHandler<bool> onSuccess )
		{
			Invoke<bool>( "CheckBillDelRight", new HashObject( new string[] { "list" }, list ), onSuccess, null );
		}
        /// <summary>
        /// 使用指定参数 方法异步调用 "CheckBillDelRight"
        /// </summary>
        public bool CheckBillDelRight(IList list)
        {
            // Blocking form; it returns the server's bool directly to the caller.
            return Invoke<bool>("CheckBillDelRight", new HashObject(new string[] { "list" }, list));
        }

		#endregion
		#region CheckBillRight
		/// <summary>
		/// 使用指定参数 方法异步调用 "CheckBillRight"
		/// </summary>
        /// <param name="onSuccess">成功后的回调函数</param>
        /// <param name="list"></param>
		public void CheckBillRight( IList  list , WebServiceSucceedEventHandler<bool> onSuccess )
		{
			Invoke<bool>( "CheckBillRight", new HashObject( new string[] { "list" }, list ), onSuccess, null );
		}
        /// <summary>
        /// 使用指定参数 方法异步调用 "CheckBillRight"
        /// </summary>
        public bool CheckBillRight(IList list)
        {
            // Same server method and key as the callback form above; both must stay named "list".
            return Invoke<bool>("CheckBillRight", new HashObject(new string[] { "list" }, list));
        }

		#endregion
		#region GetPeriodEndDate
		/// <summary>
		/// 使用指定参数 方法异步调用 "GetPeriodEndDate"
		/// </summary>
        /// <param name="onSuccess">成功后的回调函数</param>
		public void GetPeriodEndDate( WebServiceSucceedEventHandler<string> onSuccess )
		{
			Invoke<string>( "GetPeriodEndDate", new HashObject(), onSuccess, null );
		}
        /// <summary>
        /// 使用指定参数 方法异步调用 "GetPeriodEndDate"
        /// </summary>
        public string GetPeriodEndDate()
        {
            // No parameters are needed, but an empty HashObject is still passed as the argument
            // set.
            return Invoke<string>("GetPeriodEndDate", new HashObject());
        }

		#endregion
	}
}
