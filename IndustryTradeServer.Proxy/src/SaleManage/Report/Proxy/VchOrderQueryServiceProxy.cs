/*
 * Adds four operations to the detail-report base proxy for the VchOrderQueryService path, each in
 * a callback form and a form without a callback. CheckBillDetailLimit sends two Int32 codes and a
 * caption and yields nothing. CheckVchtypeCanDelete and GetLimit each send one Int32 and yield a
 * Boolean. StopOrRestoreOrder sends a string plus a Boolean mode and yields an IHashObject. The
 * forms without a callback return straight from Invoke.
 */
namespace IndustryTradeServer.SaleManage.Report.Proxy
{
	using System;
	using Carpa.Collections;
	using Carpa.Net;

	public class VchOrderQueryServiceProxy : CommonServer.Report.Proxy.DetailReportParentServiceProxy
	{
		public VchOrderQueryServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SaleManage.Report.VchOrderQueryService.ajax")
		{
		}
		/// <summary>
		/// CheckBillDetailLimit
		/// </summary>
		/// <param name="vchtype">单据类型编码</param>
		/// <param name="detailNo">明细功能编码</param>
		/// <param name="btnCaption">按钮名称</param>
		public void CheckBillDetailLimit(global::System.Int32 vchtype, global::System.Int32 detailNo, global::System.String btnCaption, WebServiceSucceedEventHandler onSuccess)
		{
			// Uses the non-generic Invoke because no result type is declared.
			this.Invoke(
				"CheckBillDetailLimit",
				new HashObject(new String[] {"vchtype", "detailNo", "btnCaption"}, new Object[] {vchtype, detailNo, btnCaption}),
				onSuccess,
				null);
		}
		/// <summary>
		/// CheckBillDetailLimit
		/// </summary>
		/// <param name="vchtype">单据类型编码</param>
		/// <param name="detailNo">明细功能编码</param>
		/// <param name="btnCaption">按钮名称</param>
		public void CheckBillDetailLimit(global::System.Int32 vchtype, global::System.Int32 detailNo, global::System.String btnCaption)
		{
			// This form has no callback and returns void, so nothing comes back from it to the
			// caller.
			this.Invoke(
				"CheckBillDetailLimit",
				new HashObject(new String[] {"vchtype", "detailNo", "btnCaption"}, new Object[] {vchtype, detailNo, btnCaption}));
		}
		/// <summary>
		/// CheckVchtypeCanDelete
		/// </summary>
		/// <param name="vchtype">单据类型编号</param>
		public void CheckVchtypeCanDelete(global::System.Int32 vchtype, WebServiceSucceedEventHandler<global::System.Boolean> onSuccess)
		{
			// vchtype goes as an Int32 under the key "vchtype", and the Boolean result reaches the
			// caller only through onSuccess.
			this.Invoke<global::System.Boolean>(
				"CheckVchtypeCanDelete",
				new HashObject(new String[] {"vchtype"}, new Object[] {vchtype}),
				onSuccess,
				null);
		}
		/// <summary>
		/// CheckVchtypeCanDelete
		/// </summary>
		/// <param name="vchtype">单据类型编号</param>
		public global::System.Boolean CheckVchtypeCanDelete(global::System.Int32 vchtype)
		{
			return this.Invoke<global::System.Boolean>(
				"CheckVchtypeCanDelete",
				new HashObject(new String[] {"vchtype"}, new Object[] {vchtype}));
		}
		/// <summary>
		/// StopOrRestoreOrder
		/// </summary>
		/// <param name="xmlString">编码</param>
		/// <param name="aMode">作废/恢复</param>
		public void StopOrRestoreOrder(global::System.String xmlString, global::System.Boolean aMode, WebServiceSucceedEventHandler<global::Carpa.Collections.IHashObject> onSuccess)
		{
			// aMode is a single Boolean, so one call picks between the two actions its doc comment
			// names; xmlString is passed unchanged as a string.
			this.Invoke<global::Carpa.Collections.IHashObject>(
				"StopOrRestoreOrder",
				new HashObject(new String[] {"xmlString", "aMode"}, new Object[] {xmlString, aMode}),
				onSuccess,
				null);
		}
		/// <summary>
		/// StopOrRestoreOrder
		/// </summary>
		/// <param name="xmlString">编码</param>
		/// <param name="aMode">作废/恢复</param>
		public global::Carpa.Collections.IHashObject StopOrRestoreOrder(global::System.String xmlString, global::System.Boolean aMode)
		{
			// Uses the same key order as the callback form, xmlString then aMode; keep both
			// overloads in step if a key changes.
			return this.Invoke<global::Carpa.Collections.IHashObject>(
				"StopOrRestoreOrder",
				new HashObject(new String[] {"xmlString", "aMode"}, new Object[] {xmlString, aMode}));
		}
		/// <summary>
		/// GetLimit
		/// </summary>
		/// <param name="functionNo">功能代码</param>
		public void GetLimit(global::System.Int32 functionNo, WebServiceSucceedEventHandler<global::System.Boolean> onSuccess)
		{
			// functionNo is the only argument, and the Boolean result is delivered to onSuccess.
			this.Invoke<global::System.Boolean>(
				"GetLimit",
				new HashObject(new String[] {"functionNo"}, new Object[] {functionNo}),
				onSuccess,
				null);
		}
		/// <summary>
		/// GetLimit
		/// </summary>
		/// <param name="functionNo">功能代码</param>
		public global::System.Boolean GetLimit(global::System.Int32 functionNo)
		{
			// Returns the Boolean from Invoke directly, so the caller gets the value without a
			// callback.
			return this.Invoke<global::System.Boolean>(
				"GetLimit",
				new HashObject(new String[] {"functionNo"}, new Object[] {functionNo}));
		}
	}
}
