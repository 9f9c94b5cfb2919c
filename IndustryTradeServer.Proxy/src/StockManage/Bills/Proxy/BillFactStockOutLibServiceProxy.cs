/*
 * Extends the bill base proxy with operations for the BillFactStockOutLibService path.
 * LoadBuildData, LoadSerialInfo and BuildBill take a source bill's code and type, and
 * LoadOtherBill takes its lists as strings; these four return an IHashObject or an IList through
 * callbacks only. GetStockManagePosition, GetBtypeIsClient and GetToQty each have both a callback
 * form and a form that returns a value. The class holds no fields, and each call builds a fresh
 * HashObject.
 */
namespace IndustryTradeServer.StockManage.Bills.Proxy
{
	using System;
	using Carpa.Collections;
	using Carpa.Net;

	public class BillFactStockOutLibServiceProxy : CommonServer.Bills.Proxy.BillParentServiceProxy
	{
		public BillFactStockOutLibServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.StockManage.Bills.BillFactStockOutLibService.ajax")
		{
		}
		/// <summary>
		/// GetStockManagePosition
		/// </summary>
		/// <param name="ktypeId">仓库编码</param>
		public void GetStockManagePosition(global::System.String ktypeId, WebServiceSucceedEventHandler<global::System.Int32> onSuccess)
		{
			// ktypeId is sent as a string, and the answer arrives as an Int32, not a Boolean.
			this.Invoke<global::System.Int32>(
				"GetStockManagePosition",
				new HashObject(new String[] {"ktypeId"}, new Object[] {ktypeId}),
				onSuccess,
				null);
		}
		/// <summary>
		/// GetStockManagePosition
		/// </summary>
		/// <param name="ktypeId">仓库编码</param>
		public global::System.Int32 GetStockManagePosition(global::System.String ktypeId)
		{
			return this.Invoke<global::System.Int32>(
				"GetStockManagePosition",
				new HashObject(new String[] {"ktypeId"}, new Object[] {ktypeId}));
		}
		/// <summary>
		/// LoadBuildData
		/// </summary>
		/// <param name="sourcevchvode">源单编码</param>
		/// <param name="sourcevchtype">源单类型</param>
		public void LoadBuildData(global::System.Int32 sourcevchvode, global::System.Int32 sourcevchtype, WebServiceSucceedEventHandler<global::Carpa.Collections.IHashObject> onSuccess)
		{
			// The key string is sourcevchvode, spelled exactly as the parameter is named. Key
			// strings are sent as written, so renaming the parameter does not change the key.
			this.Invoke<global::Carpa.Collections.IHashObject>(
				"LoadBuildData",
				new HashObject(new String[] {"sourcevchvode", "sourcevchtype"}, new Object[] {sourcevchvode, sourcevchtype}),
				onSuccess,
				null);
		}
		/// <summary>
		/// BillFactStockOutLibService
		/// </summary>
		/// <param name="vchcodelist">vchcodelist</param>
		/// <param name="dlyorders">dlyorders</param>
		/// <param name="sourcevchtype">sourcevchtype</param>
		public void LoadOtherBill(global::System.String vchcodelist, global::System.String dlyorders, global::System.Int32 sourcevchtype, WebServiceSucceedEventHandler<global::Carpa.Collections.IHashObject> onSuccess)
		{
			// vchcodelist and dlyorders travel as plain strings, so any list in them must be built
			// into a string by the caller; sourcevchtype is a single Int32.
			this.Invoke<global::Carpa.Collections.IHashObject>(
				"LoadOtherBill",
				new HashObject(new String[] {"vchcodelist", "dlyorders", "sourcevchtype"}, new Object[] {vchcodelist, dlyorders, sourcevchtype}),
				onSuccess,
				null);
		}
		/// <summary>
		/// LoadSerialInfo
		/// </summary>
		/// <param name="sourcevchcode">sourcevchcode</param>
		/// <param name="sourcevchtype">sourcevchtype</param>
		public void LoadSerialInfo(global::System.Int32 sourcevchcode, global::System.Int32 sourcevchtype, WebServiceSucceedEventHandler<global::System.Collections.IList> onSuccess)
		{
			// Unlike LoadBuildData, this operation returns an IList rather than an IHashObject.
			this.Invoke<global::System.Collections.IList>(
				"LoadSerialInfo",
				new HashObject(new String[] {"sourcevchcode", "sourcevchtype"}, new Object[] {sourcevchcode, sourcevchtype}),
				onSuccess,
				null);
		}
		/// <summary>
		/// BillFactStockOutLibService
		/// </summary>
		/// <param name="vchType">vchType</param>
		/// <param name="srcVchCode">srcVchCode</param>
		/// <param name="useAuditing">useAuditing</param>
		/// <param name="billName">billName</param>
		public void BuildBill(global::System.Int32 vchType, global::System.Int32 srcVchCode, global::System.Boolean useAuditing, global::System.String billName, WebServiceSucceedEventHandler<global::Carpa.Collections.IHashObject> onSuccess)
		{
			// Four values are sent in the order vchType, srcVchCode, useAuditing, billName. The
			// two arrays must keep that same order and length, or values will land under the wrong
			// keys.
			this.Invoke<global::Carpa.Collections.IHashObject>(
				"BuildBill",
				new HashObject(new String[] {"vchType", "srcVchCode", "useAuditing", "billName"}, new Object[] {vchType, srcVchCode, useAuditing, billName}),
				onSuccess,
				null);
		}
		/// <summary>
		/// GetBtypeIsClient
		/// </summary>
		/// <param name="BtypeId">往来编码</param>
		public void GetBtypeIsClient(global::System.String BtypeId, WebServiceSucceedEventHandler<global::System.Int32> onSuccess)
		{
			// The key is BtypeId with a capital B, written as the parameter is, and the result is
			// an Int32 rather than a Boolean.
			this.Invoke<global::System.Int32>(
				"GetBtypeIsClient",
				new HashObject(new String[] {"BtypeId"}, new Object[] {BtypeId}),
				onSuccess,
				null);
		}
		/// <summary>
		/// GetBtypeIsClient
		/// </summary>
		/// <param name="BtypeId">往来编码</param>
		public global::System.Int32 GetBtypeIsClient(global::System.String BtypeId)
		{
			// Uses the same key, BtypeId, as the callback form.
			return this.Invoke<global::System.Int32>(
				"GetBtypeIsClient",
				new HashObject(new String[] {"BtypeId"}, new Object[] {BtypeId}));
		}
		/// <summary>
		/// GetToQty
		/// </summary>
		/// <param name="vchtype">单据类型</param>
		/// <param name="vchcode">单据编码</param>
		/// <param name="dlyorder">行号</param>
		public void GetToQty(global::System.Int32 vchtype, global::System.Int32 vchcode, global::System.Int32 dlyorder, WebServiceSucceedEventHandler<global::System.Double> onSuccess)
		{
			// vchtype, vchcode and dlyorder are all Int32, and the Double result reaches
			// onSuccess.
			this.Invoke<global::System.Double>(
				"GetToQty",
				new HashObject(new String[] {"vchtype", "vchcode", "dlyorder"}, new Object[] {vchtype, vchcode, dlyorder}),
				onSuccess,
				null);
		}
		/// <summary>
		/// GetToQty
		/// </summary>
		/// <param name="vchtype">单据类型</param>
		/// <param name="vchcode">单据编码</param>
		/// <param name="dlyorder">行号</param>
		public global::System.Double GetToQty(global::System.Int32 vchtype, global::System.Int32 vchcode, global::System.Int32 dlyorder)
		{
			// This form builds an identical HashObject, so both overloads send the same arguments.
			return this.Invoke<global::System.Double>(
				"GetToQty",
				new HashObject(new String[] {"vchtype", "vchcode", "dlyorder"}, new Object[] {vchtype, vchcode, dlyorder}));
		}
	}
}
