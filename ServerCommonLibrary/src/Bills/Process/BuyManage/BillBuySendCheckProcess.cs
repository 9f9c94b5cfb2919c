/*
 * Validates, saves, updates and deletes one bill type through stored procedures. CheckBill hands
 * validation to BillCheckFunc and turns any reported error into retCode -10. SaveBill, Update and
 * Delete each call the base method first and then run P_Bill_Save_BuySendCheck with mode N, M or D
 * plus the voucher code and the title and detail XML. Each stores the procedure's return value as
 * retCode and its @ErrorMessage output as errMessage.
 */
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;

namespace ServerCommonLibrary.Bills.Process.BuyManage
{
    public class BillBuySendCheckProcess : BillBaseProcess
    {
        public BillBuySendCheckProcess(DbHelper dbHelper, TBillProcessParam ABillProcessParams)
            : base(dbHelper, ABillProcessParams)
        {
        }

        /// <summary>
        /// BillCheckFunc receives the dbHelper argument, not the inherited field. When HasErrMsg
        /// finds nothing, the default DefaultRetData is returned untouched.
        /// </summary>
        public override DefaultRetData CheckBill(DbHelper dbHelper)
        {
            DefaultRetData result = new DefaultRetData();

            //检查单据有效性
            IHashObject checkResult = BillCheckFunc.CheckBillBuySendCheck(dbHelper, FBillProcessParams);

            if (HasErrMsg(checkResult))
            {
                // A validation failure is reported as -10, with the whole check result returned in
                // rethash.
                result.retCode = -10;
                result.rethash = checkResult;
                return result;
            }

            return result;
        }

        public override DefaultRetData SaveBill()
        {
            // The base method's result object is kept, but its retCode is overwritten below by the
            // procedure's return value.
            DefaultRetData funcresult = base.SaveBill();

            IHashObject checkResult = new HashObject();
            dbHelper.AddParameter("@cMode", "N");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            // The output parameter starts empty. If the key is absent from the output hash,
            // errMessage falls back to "".
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            funcresult.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_BuySendCheck", out checkResult);
            funcresult.errMessage = checkResult.GetValue<string>("@ErrorMessage", "");
            return funcresult;
        }

        public override DefaultRetData Update()
        {
            DefaultRetData funcresult = base.Update();

            IHashObject checkResult = new HashObject();
            // Mode M sends an update to the same procedure that saves.
            dbHelper.AddParameter("@cMode", "M");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            funcresult.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_BuySendCheck", out checkResult);
            funcresult.errMessage = checkResult.GetValue<string>("@ErrorMessage", "");
            return funcresult;
        }

        public override DefaultRetData Delete()
        {
            DefaultRetData funcresult = base.Delete();

            IHashObject checkResult = new HashObject();
            // Mode D deletes, and the title and detail XML are still sent.
            dbHelper.AddParameter("@cMode", "D");
            dbHelper.AddParameter("@nVchcode", FBillProcessParams.VchCode);
            dbHelper.AddParameter("@NdxXML", FBillProcessParams.TitleXml);
            dbHelper.AddParameter("@DlyXML", FBillProcessParams.DetailXml);
            dbHelper.AddInputOutputParameter("@ErrorMessage", "");
            funcresult.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Bill_Save_BuySendCheck", out checkResult);
            funcresult.errMessage = checkResult.GetValue<string>("@ErrorMessage", "");
            return funcresult;
        }
    }
}
