/*
 * Client proxy for the buy-order bill service, built on BillParentServiceProxy. Each method packs
 * its arguments into a HashObject, pairing a key array with a value array by position, and calls
 * Invoke with the remote method name. Overloads that take a WebServiceSucceedEventHandler hand the
 * result to that callback and pass null as the last Invoke argument. Overloads without a callback
 * return what Invoke yields or, when void, just make the call. The proxy keeps no state of its own
 * between calls.
 */
using System;
using System.Collections;
using System.Windows;
using System.Collections.Generic;
using Carpa.Net;
using Carpa.Collections;
using CommonServer.Bills.Proxy;

namespace IndustryTradeServer.BuyManage.Bills.Proxy
{
	public class BillBuyOrderServiceProxy : BillParentServiceProxy
	{
		/// <summary>
		/// The path string names the server-side service and is fixed for this proxy; changing it
		/// redirects every call below.
		/// </summary>
		public BillBuyOrderServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.BuyManage.Bills.BillBuyOrderService.ajax") {
		}

		public void CheckGatheringLimit( int functionNo, WebServiceSucceedEventHandler<IHashObject> onSuccess ) {
			// The key "functionNo" and its value sit at the same index in their two arrays, and
			// that index is what pairs them.
			Invoke<IHashObject>( "CheckGatheringLimit", new HashObject( new string[] { "functionNo" }, new object[] { functionNo } ), onSuccess, null );
		}

		public void UserFinishOrder( int vchcode, WebServiceSucceedEventHandler<Boolean> onSuccess ) {
			Invoke<Boolean>( "UserFinishOrder", new HashObject( new string[] { "vchcode" }, new object[] { vchcode } ), onSuccess, null );
		}

		public void LoadBuildData( int vchcode, int vchtype, WebServiceSucceedEventHandler<IHashObject> onSuccess ) {
			Invoke<IHashObject>( "LoadBuildData", new HashObject( new string[] { "vchcode", "vchtype" }, new object[] { vchcode, vchtype } ), onSuccess, null );
		}

		public void LoadOtherBillData( string vchcodeList, string dlyorderList, WebServiceSucceedEventHandler<IList> onSuccess ) {
			// Both lists are sent as plain strings exactly as the caller formats them; the proxy
			// does no joining or checking.
			Invoke<IList>( "LoadOtherBillData", new HashObject( new string[] { "vchcodeList", "dlyorderList" }, new object[] { vchcodeList, dlyorderList } ), onSuccess, null );
		}

		public void CheckOrderCanModify( int vchcode, WebServiceSucceedEventHandler onSuccess ) {
			Invoke( "CheckOrderCanModify", new HashObject( new string[] { "vchcode" }, new object[] { vchcode } ), onSuccess, null );
		}

		/// <summary>
		/// Same call as the overload above, but without a callback, so the caller gets no
		/// completion notice from this method.
		/// </summary>
		public void CheckOrderCanModify( int vchcode ) {
			Invoke( "CheckOrderCanModify", new HashObject( new string[] { "vchcode" }, new object[] { vchcode } ) );
		}

		public void GetTemplateList( int vchtype, string billData, string ktypeId, Double AQty, int tempId, string btypeId, WebServiceSucceedEventHandler<IList> onSuccess ) {
			// Six keys and six values must stay in matching order, so adding a parameter means
			// extending both arrays at the same position.
			Invoke<IList>( "GetTemplateList", new HashObject( new string[] { "vchtype", "billData", "ktypeId", "AQty", "tempId", "btypeId" }, new object[] { vchtype, billData, ktypeId, AQty, tempId, btypeId } ), onSuccess, null );
		}

		public IList GetTemplateList( int vchtype, string billData, string ktypeId, Double AQty, int tempId, string btypeId ) {
			return Invoke<IList>( "GetTemplateList", new HashObject( new string[] { "vchtype", "billData", "ktypeId", "AQty", "tempId", "btypeId" }, new object[] { vchtype, billData, ktypeId, AQty, tempId, btypeId } ) );
		}

		public void LoadBuyOrderData( int sourcevchvode, int sourcevchtype, int dvchtype, WebServiceSucceedEventHandler<IHashObject> onSuccess ) {
			// The key strings, not the C# parameter names, are what travel, so the text
			// "sourcevchvode" must stay as written.
			Invoke<IHashObject>( "LoadBuyOrderData", new HashObject( new string[] { "sourcevchvode", "sourcevchtype", "dvchtype" }, new object[] { sourcevchvode, sourcevchtype, dvchtype } ), onSuccess, null );
		}

		public void GetBtypeNeedQMCheck( string btypeid, WebServiceSucceedEventHandler<Boolean> onSuccess ) {
			Invoke<Boolean>( "GetBtypeNeedQMCheck", new HashObject( new string[] { "btypeid" }, new object[] { btypeid } ), onSuccess, null );
		}

		public Boolean GetBtypeNeedQMCheck( string btypeid ) {
			// Synchronous form of the overload above: it sends the same key and returns the
			// Boolean that Invoke yields.
			return Invoke<Boolean>( "GetBtypeNeedQMCheck", new HashObject( new string[] { "btypeid" }, new object[] { btypeid } ) );
		}
	}
}
