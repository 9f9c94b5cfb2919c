/*
 * Extends the shared bill service for one kind of voucher: after the base load, an opened bill
 * keeps only detail rows whose usedtype is 1, and the next-bill lookup lists the vouchers that
 * name the current one as their source. A web method lets the client ask, before editing, whether
 * a type 145 draft already names this type 144 voucher as its source.
 */
using System.Data;
using System.Data.SqlClient;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Bills;

namespace IndustryTradeServer.CAManage.Bills
{
    public class BillLoanService : CommonServer.Bills.BillParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        protected override RetBillData LoadBillData(DbHelper dbHelper, TBillLoadParams FBillLoadParams)
        {
            RetBillData retBillData = base.LoadBillData(dbHelper, FBillLoadParams);

            // Filtering happens only when openBill is set; otherwise details keeps whatever the
            // base load produced.
            if (retBillData.openBill)
                retBillData.details = retBillData.listData.Select("usedtype = 1");

            return retBillData;
        }

        protected override void LoadPrevNextBillDetail(DbHelper dbHelper, int vchcode, int vchtype, ref CommonServer.Bills.RetViewBill retViewBill)
        {
            base.LoadPrevNextBillDetail(dbHelper, vchcode, vchtype, ref retViewBill);
            // Group By collapses the several DlyNdx rows one voucher can have into a single entry
            // each, and rows with Draft = 1 are left out.
            string sql = @"Select Vchcode, Vchtype, Number, 0 as BillType 
                            From DlyNdx
                            Where Draft <> 1 and SourceVchcode = @Vchcode and SourceVchtype = @Vchtype
                            Group By Vchcode, Vchtype, Number
                            Order By Vchtype, Number";
            // The helper is shared with the base call above, so its parameters are cleared before
            // these two are added, to avoid clashing names.
            dbHelper.Command.Parameters.Clear();
            dbHelper.AddParameter("@Vchcode", vchcode);
            dbHelper.AddParameter("@Vchtype", vchtype);
            retViewBill.NextBill = dbHelper.ExecuteSQL(sql);
        }

        [WebMethod]
        [NeedSyncProxy]
        public void CheckCanModify(int vchcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string strSql = @"if exists(Select 1 From DlyNdx Where Draft = 2 and VchType = 145 and SourceVchCode = @VchCode and SourceVchType = @VchType)
                                    Select 1
                                Else
                                    Select 0";
                dbHelper.AddParameter("@VchCode", vchcode);
                dbHelper.AddParameter("@VchType", 144);

                // The query yields 1 when such a draft exists and 0 otherwise; that comparison is
                // handed to CheckError together with the message.
                CommonFunc.CheckError(
                    dbHelper.ExecuteIntSQL(strSql) == 1,
                    "单据已经被选用，不能继续。");
            }
        }
    }
}
