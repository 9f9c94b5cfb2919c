/*
 * Client proxy for the please-buy detail report, adding permission and order-state calls to
 * DetailReportParentServiceProxy. Each remote method comes as a pair. The overload with a
 * WebServiceSucceedEventHandler delivers the result to the callback. The other returns what Invoke
 * yields or, for CheckBillDetailLimit, returns nothing. Arguments travel in a HashObject built
 * from parallel key and value arrays.
 */
using System;
using System.Windows;
using Carpa.Net;
using Carpa.Collections;
using CommonServer.Report.Proxy;

namespace IndustryTradeServer.BuyManage.Report.Proxy
{
	public class PleaseBuyDetailServiceProxy : DetailReportParentServiceProxy
	{
		public PleaseBuyDetailServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.BuyManage.Report.PleaseBuyDetailService.ajax") {
		}

		public void CheckBillDetailLimit( int vchtype, int detailNo, string btnCaption, WebServiceSucceedEventHandler onSuccess ) {
			// Three keys match three values by position; the handler is the non-generic kind, so
			// it receives no result value.
			Invoke( "CheckBillDetailLimit", new HashObject( new string[] { "vchtype", "detailNo", "btnCaption" }, new object[] { vchtype, detailNo, btnCaption } ), onSuccess, null );
		}

		public void CheckBillDetailLimit( int vchtype, int detailNo, string btnCaption ) {
			Invoke( "CheckBillDetailLimit", new HashObject( new string[] { "vchtype", "detailNo", "btnCaption" }, new object[] { vchtype, detailNo, btnCaption } ) );
		}

		public void CheckVchtypeCanDelete( int vchtype, WebServiceSucceedEventHandler<Boolean> onSuccess ) {
			Invoke<Boolean>( "CheckVchtypeCanDelete", new HashObject( new string[] { "vchtype" }, new object[] { vchtype } ), onSuccess, null );
		}

		public Boolean CheckVchtypeCanDelete( int vchtype ) {
			return Invoke<Boolean>( "CheckVchtypeCanDelete", new HashObject( new string[] { "vchtype" }, new object[] { vchtype } ) );
		}

		public void StopOrRestoreOrder( string xmlString, Boolean aMode, WebServiceSucceedEventHandler<IHashObject> onSuccess ) {
			// aMode is sent as a Boolean beside the XML text, and the proxy does not read or check
			// either one.
			Invoke<IHashObject>( "StopOrRestoreOrder", new HashObject( new string[] { "xmlString", "aMode" }, new object[] { xmlString, aMode } ), onSuccess, null );
		}

		public IHashObject StopOrRestoreOrder( string xmlString, Boolean aMode ) {
			return Invoke<IHashObject>( "StopOrRestoreOrder", new HashObject( new string[] { "xmlString", "aMode" }, new object[] { xmlString, aMode } ) );
		}

		public void GetLimit( int functionNo, WebServiceSucceedEventHandler<Boolean> onSuccess ) {
			Invoke<Boolean>( "GetLimit", new HashObject( new string[] { "functionNo" }, new object[] { functionNo } ), onSuccess, null );
		}

		public Boolean GetLimit( int functionNo ) {
			// Same call as the callback overload above, but it returns the Boolean directly.
			return Invoke<Boolean>( "GetLimit", new HashObject( new string[] { "functionNo" }, new object[] { functionNo } ) );
		}
	}
}
