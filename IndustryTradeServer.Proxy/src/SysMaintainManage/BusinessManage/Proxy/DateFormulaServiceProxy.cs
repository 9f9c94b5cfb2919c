/*
 * Wraps six formula operations on the DateFormulaService path, each with a callback form only.
 * Most send bill-type, data-area and column values, and several also send the formula text as a
 * string. DeleteFormula, SaveFormula, SaveOtherVchtypeFormula and SaveAllVchtypeFormula use the
 * non-generic Invoke and declare no result. VerifyFormula yields a String and OtherFormulaExist
 * yields an IHashObject. Each operation has its own key set and order, so every call must send
 * exactly its own list.
 */
namespace IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy
{
	using System;
	using Carpa.Collections;
	using Carpa.Net;

	public class DateFormulaServiceProxy : PageServiceProxy
	{
		public DateFormulaServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SysMaintainManage.BusinessManage.DateFormulaService.ajax")
		{
		}
		/// <summary>
		/// DeleteFormula
		/// </summary>
		/// <param name="vchtype">单据类型编号</param>
		/// <param name="dataarea">数据区域</param>
		/// <param name="columnname">列编号</param>
		public void DeleteFormula(global::System.Int32 vchtype, global::System.Int32 dataarea, global::System.String columnname, WebServiceSucceedEventHandler onSuccess)
		{
			// Sends three values; unlike SaveFormula, it carries no columnno, only columnname.
			this.Invoke(
				"DeleteFormula",
				new HashObject(new String[] {"vchtype", "dataarea", "columnname"}, new Object[] {vchtype, dataarea, columnname}),
				onSuccess,
				null);
		}
		/// <summary>
		/// SaveFormula
		/// </summary>
		/// <param name="vchtype">单据类型编号</param>
		/// <param name="columnno">列号</param>
		/// <param name="dataarea">数据区域</param>
		/// <param name="formulaText">公式内容</param>
		/// <param name="columnname">列名称</param>
		/// <param name="fieldname">字段名字</param>
		public void SaveFormula(global::System.Int32 vchtype, global::System.Int32 columnno, global::System.Int32 dataarea, global::System.String formulaText, global::System.String columnname, global::System.String fieldname, WebServiceSucceedEventHandler onSuccess)
		{
			// Sends six keys in the order vchtype, columnno, dataarea, formulaText, columnname,
			// fieldname. The value array must list the arguments in that same order, because
			// position pairs each key with its value.
			this.Invoke(
				"SaveFormula",
				new HashObject(new String[] {"vchtype", "columnno", "dataarea", "formulaText", "columnname", "fieldname"}, new Object[] {vchtype, columnno, dataarea, formulaText, columnname, fieldname}),
				onSuccess,
				null);
		}
		/// <summary>
		/// VerifyFormula
		/// </summary>
		/// <param name="vchtype">单据类型编号</param>
		/// <param name="columnno">列号</param>
		/// <param name="dataarea">数据区域</param>
		/// <param name="formulaText">公式内容</param>
		/// <param name="showError">错误提示</param>
		public void VerifyFormula(global::System.Int32 vchtype, global::System.Int32 columnno, global::System.Int32 dataarea, global::System.String formulaText, global::System.Boolean showError, WebServiceSucceedEventHandler<global::System.String> onSuccess)
		{
			// showError is sent as a Boolean along with the formula, and the verify result arrives
			// as a String in onSuccess.
			this.Invoke<global::System.String>(
				"VerifyFormula",
				new HashObject(new String[] {"vchtype", "columnno", "dataarea", "formulaText", "showError"}, new Object[] {vchtype, columnno, dataarea, formulaText, showError}),
				onSuccess,
				null);
		}
		/// <summary>
		/// OtherFormulaExist
		/// </summary>
		/// <param name="vchtype">单据类型编号</param>
		/// <param name="dataarea">数据区域</param>
		/// <param name="columnname">列名称</param>
		/// <param name="fieldname">字段名字</param>
		public void OtherFormulaExist(global::System.String vchtype, global::System.Int32 dataarea, global::System.String columnname, global::System.String fieldname, WebServiceSucceedEventHandler<global::Carpa.Collections.IHashObject> onSuccess)
		{
			// vchtype is declared as a String in this method, and the result is an IHashObject.
			this.Invoke<global::Carpa.Collections.IHashObject>(
				"OtherFormulaExist",
				new HashObject(new String[] {"vchtype", "dataarea", "columnname", "fieldname"}, new Object[] {vchtype, dataarea, columnname, fieldname}),
				onSuccess,
				null);
		}
		/// <summary>
		/// SaveOtherVchtypeFormula
		/// </summary>
		/// <param name="vchtype">单据类型编号</param>
		/// <param name="columnno">列号</param>
		/// <param name="columnname">列名称</param>
		/// <param name="dataarea">数据区域</param>
		/// <param name="formulaText">公式内容</param>
		public void SaveOtherVchtypeFormula(global::System.Int32 vchtype, global::System.Int32 columnno, global::System.String columnname, global::System.Int32 dataarea, global::System.String formulaText, WebServiceSucceedEventHandler onSuccess)
		{
			// The key order here is vchtype, columnno, columnname, dataarea, formulaText, which
			// differs from SaveFormula's order; follow each method's own arrays when editing.
			this.Invoke(
				"SaveOtherVchtypeFormula",
				new HashObject(new String[] {"vchtype", "columnno", "columnname", "dataarea", "formulaText"}, new Object[] {vchtype, columnno, columnname, dataarea, formulaText}),
				onSuccess,
				null);
		}
		/// <summary>
		/// SaveAllVchtypeFormula
		/// </summary>
		/// <param name="vchtype">单据类型编号</param>
		/// <param name="dataarea">数据区域</param>
		/// <param name="columnname">列编号</param>
		/// <param name="formulaText">公式内容</param>
		public void SaveAllVchtypeFormula(global::System.Int32 vchtype, global::System.Int32 dataarea, global::System.String columnname, global::System.String formulaText, WebServiceSucceedEventHandler onSuccess)
		{
			// Sends four keys, with no columnno or fieldname; the handler is non-generic, so no
			// result type is declared.
			this.Invoke(
				"SaveAllVchtypeFormula",
				new HashObject(new String[] {"vchtype", "dataarea", "columnname", "formulaText"}, new Object[] {vchtype, dataarea, columnname, formulaText}),
				onSuccess,
				null);
		}
	}
}
