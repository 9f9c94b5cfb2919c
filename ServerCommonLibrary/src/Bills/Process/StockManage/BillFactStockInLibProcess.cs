/*
 * Runs each stage of a physical stock-in bill's life cycle by passing the bill's XML parts to
 * database stored procedures through the shared dbHelper. Each save, update, delete, audit and
 * draft override first calls the base implementation and then reuses its DefaultRetData. It
 * overwrites retCode with the procedure's return value and errMessage with the procedure's
 * @ErrorMessage output. Procedure names come from ProcName, so a subclass can redirect every bill
 * procedure by overriding it. Audit, unaudit and reject run a second procedure, P_Jxc_Audit, only
 * after the bill procedure returns a positive code, and record the operator, date and opinion
 * there.
 */
using System;

using ServerCommonLibrary.Common;

using Galbenia.Web;
using Galbenia.Web.Script;

namespace ServerCommonLibrary.Bills.Process.StockManage
{
	/// <summary>
	/// 实物入库单据处理. 
	/// </summary>
	public class BillFactStockInLibProcess : BillBaseProcess
	{
		/// <summary>
		/// Hands both arguments to the base class; the methods below work through the inherited
		/// dbHelper and FBillProcessParams members.
		/// </summary>
		public BillFactStockInLibProcess(DbHelper dbHelper, TBillProcessParam ABillProcessParams) :
			base(dbHelper, ABillProcessParams)
		{
		}
		/// <summary>
		/// The bill's procedure of an operation (Save, Audit, UnAudit, Draft).
		/// </summary>
		protected virtual string ProcName(string AOperation)
		{
			// For example, "Save" gives P_Bill_Save_FactStockInLib; the operation word is inserted
			// without any check.
			return "P_Bill_" + AOperation + "_FactStockInLib";
		}

		/// <summary>
		/// Validation of the bill parameters is delegated to BillCheckFunc; overriding this lets a
		/// subclass swap the check while keeping CheckBill's error mapping.
		/// </summary>
		protected virtual IHashObject CheckBillData(DbHelper dbHelper)
		{
			return BillCheckFunc.CheckBillFactStockInLib(dbHelper, FBillProcessParams);
		}

		/// <summary>
		/// A check counts as failed only when HasErrMsg finds an error in the result. Then retCode
		/// becomes -10 and the whole result hash goes back so the caller can show the messages;
		/// otherwise the freshly constructed DefaultRetData is returned untouched.
		/// </summary>
		public override DefaultRetData CheckBill(DbHelper dbHelper)
		{

			DefaultRetData ret = new DefaultRetData();

			IHashObject result = CheckBillData(dbHelper);

			if (this.HasErrMsg(result))
			{
				ret.retCode = -10;
				ret.rethash = result;
			}
			return ret;
		}
		public override DefaultRetData SaveBill()
		{
			DefaultRetData ret = base.SaveBill();

			IHashObject retValue = new HashObject();

			// Mode "N" is passed to the Save procedure here; Update and Delete call the same
			// procedure with "M" and "D", so the three methods differ only in this flag.
			dbHelper.AddParameter("@cMode", "N");
			dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
			dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
			dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
			dbHelper.AddParameter("@FactGoodsXML", FBillProcessParams.StocksXml);
			dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
			// @ErrorMessage is input-output so the procedure can write its message back; it
			// arrives in retValue after the execute call.
			dbHelper.AddInputOutputParameter("@ErrorMessage", "");

			// retCode takes the procedure's return value, replacing whatever the base call set;
			// the message falls back to an empty string as the default.
			ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(ProcName("Save"), out retValue);
			ret.errMessage = retValue.GetValue<string>("@ErrorMessage", "");
			return ret;
		}

		/// <summary>
		/// Differs from SaveBill only in the mode flag "M"; the same title, detail, stock and
		/// serial-number XML is sent.
		/// </summary>
		public override DefaultRetData Update()
		{
			DefaultRetData ret = base.Update();

			IHashObject retValue = new HashObject();

			dbHelper.AddParameter("@cMode", "M");
			dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
			dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
			dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
			dbHelper.AddParameter("@FactGoodsXML", FBillProcessParams.StocksXml);
			dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
			dbHelper.AddInputOutputParameter("@ErrorMessage", "");

			ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(ProcName("Save"), out retValue);
			ret.errMessage = retValue.GetValue<string>("@ErrorMessage", "");
			return ret;
		}

		/// <summary>
		/// Differs from SaveBill only in mode "D"; the full title, detail, stock and serial-number
		/// XML is still sent.
		/// </summary>
		public override DefaultRetData Delete()
		{
			DefaultRetData ret = base.Delete();

			IHashObject retValue = new HashObject();

			dbHelper.AddParameter("@cMode", "D");
			dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
			dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
			dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
			dbHelper.AddParameter("@FactGoodsXML", FBillProcessParams.StocksXml);
			dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
			dbHelper.AddInputOutputParameter("@ErrorMessage", "");

			ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(ProcName("Save"), out retValue);
			ret.errMessage = retValue.GetValue<string>("@ErrorMessage", "");
			return ret;
		}

		public override DefaultRetData SaveAuditBill()
		{
			DefaultRetData ret = base.SaveAuditBill();

			IHashObject retValue = new HashObject();

			dbHelper.AddParameter("@cMode", "N");
			dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
			dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
			dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
			dbHelper.AddParameter("@FactGoodsXML", FBillProcessParams.StocksXml);
			dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
			dbHelper.AddInputOutputParameter("@ErrorMessage", "");

			ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(ProcName("UnAudit"), out retValue);
			ret.errMessage = retValue.GetValue<string>("@ErrorMessage", "");
			return ret;
		}

		/// <summary>
		/// Mode "M" counterpart of SaveAuditBill, with the same parameter list as Update.
		/// </summary>
		public override DefaultRetData UpdateAudit()
		{
			DefaultRetData ret = base.UpdateAudit();

			IHashObject retValue = new HashObject();

			dbHelper.AddParameter("@cMode", "M");
			dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
			dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
			dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
			dbHelper.AddParameter("@FactGoodsXML", FBillProcessParams.StocksXml);
			dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
			dbHelper.AddInputOutputParameter("@ErrorMessage", "");

			ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(ProcName("UnAudit"), out retValue);
			ret.errMessage = retValue.GetValue<string>("@ErrorMessage", "");
			return ret;

		}

		/// <summary>
		/// Mode "D" counterpart of SaveAuditBill, with the same parameter list as Delete.
		/// </summary>
		public override DefaultRetData DeleteAudit()
		{
			DefaultRetData ret = base.DeleteAudit();

			IHashObject retValue = new HashObject();

			dbHelper.AddParameter("@cMode", "D");
			dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
			dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
			dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
			dbHelper.AddParameter("@FactGoodsXML", FBillProcessParams.StocksXml);
			dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
			dbHelper.AddInputOutputParameter("@ErrorMessage", "");


			ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(ProcName("UnAudit"), out retValue);
			ret.errMessage = retValue.GetValue<string>("@ErrorMessage", "");
			return ret;
		}

		/// <summary>
		/// Step one runs the Audit procedure in mode "N" with title, detail and stock XML but no
		/// serial-number XML. Step two records the audit through P_Jxc_Audit with mode "A".
		/// </summary>
		public override DefaultRetData Auditing()
		{
			DefaultRetData ret = base.Auditing();

			IHashObject retValue = new HashObject();

			dbHelper.AddParameter("@cMode", "N");
			dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
			dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
			dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
			dbHelper.AddParameter("@FactGoodsXML", FBillProcessParams.StocksXml);
			dbHelper.AddInputOutputParameter("@ErrorMessage", "");

			ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(ProcName("Audit"), out retValue);
			ret.errMessage = retValue.GetValue<string>("@ErrorMessage", "");


			// The record step runs only for a positive return code; zero or negative skips it and
			// returns the Audit procedure's code and message unchanged.
			if (ret.retCode > 0)
			{
				dbHelper.AddParameter("@cMode", "A");
				dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
				dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
				dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
				// The date is the server's local date as year-month-day text, not a value taken
				// from the bill.
				dbHelper.AddParameter("@szDate", System.DateTime.Now.ToString("yyyy-MM-dd"));
				dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);


				int ret2 = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");

				// A negative result from P_Jxc_Audit replaces the positive code with -8286 and the
				// message "单据审核失败。" (bill audit failed), so the caller sees a failure even though
				// the Audit procedure succeeded; zero or positive keeps the Audit result.
				if (ret2 < 0)
				{
					ret.retCode = -8286;
					ret.errMessage = "单据审核失败。";
					return ret;
				}
			}
			return ret;

		}

		/// <summary>
		/// Runs only the Audit procedure in mode "N"; unlike Auditing it writes no P_Jxc_Audit
		/// record.
		/// </summary>
		public override DefaultRetData SaveAndAudit()
		{
			DefaultRetData ret = base.SaveAndAudit();

			IHashObject retValue = new HashObject();

			dbHelper.AddParameter("@cMode", "N");
			dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
			dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
			dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
			dbHelper.AddParameter("@FactGoodsXML", FBillProcessParams.StocksXml);
			dbHelper.AddInputOutputParameter("@ErrorMessage", "");

			ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(ProcName("Audit"), out retValue);
			ret.errMessage = retValue.GetValue<string>("@ErrorMessage", "");

			return ret;
		}

		/// <summary>
		/// Runs the Audit procedure in mode "D", then, on a positive code, records the reversal
		/// through P_Jxc_Audit with mode "U".
		/// </summary>
		public override DefaultRetData UnAuditing()
		{
			DefaultRetData ret = base.UnAuditing();

			IHashObject retValue = new HashObject();

			dbHelper.AddParameter("@cMode", "D");
			dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
			dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
			dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
			dbHelper.AddParameter("@FactGoodsXML", FBillProcessParams.StocksXml);
			dbHelper.AddInputOutputParameter("@ErrorMessage", "");


			ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(ProcName("Audit"), out retValue);
			ret.errMessage = retValue.GetValue<string>("@ErrorMessage", "");

			if (ret.retCode > 0)
			{
				dbHelper.AddParameter("@cMode", "U");
				dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
				dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
				dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
				dbHelper.AddParameter("@szDate", System.DateTime.Now.ToString("yyyy-MM-dd"));
				dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);


				int ret2 = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");

				// A negative record result turns the outcome into -8236 with the message
				// "单据反审核失败。" (bill unaudit failed).
				if (ret2 < 0)
				{
					ret.retCode = -8236;
					ret.errMessage = "单据反审核失败。";
					return ret;
				}
			}
			return ret;




		}

		/// <summary>
		/// Same first step as UnAuditing; the record call uses mode "R", and its failure message
		/// "单据驳回失败。" reports that rejecting the bill failed.
		/// </summary>
		public override DefaultRetData ReAuditing()
		{
			DefaultRetData ret = base.ReAuditing();

			IHashObject retValue = new HashObject();

			dbHelper.AddParameter("@cMode", "D");
			dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
			dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
			dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
			dbHelper.AddParameter("@FactGoodsXML", FBillProcessParams.StocksXml);
			dbHelper.AddInputOutputParameter("@ErrorMessage", "");

			ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(ProcName("Audit"), out retValue);
			ret.errMessage = retValue.GetValue<string>("@ErrorMessage", "");

			if (ret.retCode > 0)
			{
				dbHelper.AddParameter("@cMode", "R");
				dbHelper.AddParameter("@nvchcode", FBillProcessParams.VchCode);
				dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
				dbHelper.AddParameter("@szEtypeID", FBillProcessParams.OperatorId);
				dbHelper.AddParameter("@szDate", System.DateTime.Now.ToString("yyyy-MM-dd"));
				dbHelper.AddParameter("@szMessage", FBillProcessParams.AuditOpinion);


				int ret2 = dbHelper.ExecuteReturnValueProcedure("P_Jxc_Audit");

				if (ret2 < 0)
				{
					ret.retCode = -8236;
					ret.errMessage = "单据驳回失败。";
					return ret;
				}
			}
			return ret;
		}

		/// <summary>
		/// The Draft procedure takes the bill type instead of a mode flag and receives no stock
		/// XML, only title, detail and serial-number XML.
		/// </summary>
		public override DefaultRetData SaveDraft()
		{
			DefaultRetData ret = base.SaveDraft();

			IHashObject retValue = new HashObject();

			dbHelper.AddParameter("@nVchtype", FBillProcessParams.VchType);
			dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
			dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
			dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
			dbHelper.AddParameter("@SNXML", FBillProcessParams.SerialNoDetailXml);
			dbHelper.AddInputOutputParameter("@ErrorMessage", "");


			ret.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(ProcName("Draft"), out retValue);
			ret.errMessage = retValue.GetValue<string>("@ErrorMessage", "");
			return ret;

		}

	}
}
