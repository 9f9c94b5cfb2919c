/*
 * Loads stock-allot bills, which take their detail from usedtype 1 rows. After a bill is loaded,
 * it records in retHash whether each of the bill's two stock types has bPosition set in Stock.
 * LoadOtherBill goes further and also collects the source bill's serial numbers that no draft-2
 * detail has taken yet. LoadBuildData reuses LoadBillData and narrows the details to lines with no
 * source line. LoadPrevNextBillDetail links the bill to its sources through DlyStock and to the
 * bills built from it through DlyOther. GetToQty sums how much of one source line those later
 * bills have taken.
 */
using System;
using System.Data;
using Carpa;
using Galbenia.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.StockManage.Bills
{
    public class BillFactStockAllotService : CommonServer.Bills.BillParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        protected override RetBillData LoadBillData(DbHelper dbHelper, TBillLoadParams FBillLoadParams)
        {
            // Nothing beyond the base load happens unless openBill is true, so a failed load comes
            // back with the base's result untouched.
            RetBillData retData = base.LoadBillData(dbHelper, FBillLoadParams);
            if (retData.openBill)
            {
                retData.details = retData.listData.Select("usedtype = 1");
                // Reads the first ndxData row, so an opened bill must have at least one index row.
                string ktypeId1 = retData.ndxData.Rows[0]["ktypeid"].ToString();
                string ktypeId2 = retData.ndxData.Rows[0]["ktypeid2"].ToString();
                // The query yields 1 when the stock type has bPosition = 1 in Stock and 0
                // otherwise; it runs once per stock type, and the results go into ManagePosition
                // and ManagePosition2.
                string sql = @"if exists(Select 1 From Stock Where bPosition = 1 and TypeId = @KtypeId) 
                            Select 1 
                        Else 
                            Select 0";
                dbHelper.AddParameter("@KtypeId", ktypeId1);
                retData.retHash["ManagePosition"] = dbHelper.ExecuteIntSQL(sql);
                dbHelper.AddParameter("@KtypeId", ktypeId2);
                retData.retHash["ManagePosition2"] = dbHelper.ExecuteIntSQL(sql);
            }
           
            return retData;
        }

        [WebMethod]
        public override RetBillData LoadOtherBill(int vchcode, int vchtype, int billtype, string dlyorders)
        {
            RetBillData retData = base.LoadOtherBill(vchcode, vchtype, billtype, dlyorders);
            if (retData.openBill)
            {
                // Unlike LoadBillData, this keeps only usedtype 1 rows whose sourcedlyorder is 0.
                retData.details = retData.listData.Select("sourcedlyorder = 0 and usedtype = 1");
                // This method gets no DbHelper from the caller, so it opens and disposes its own
                // for the lookups below.
                using (DbHelper dbHelper = AppUtils.CreateDBHelper())
                {
                    string ktypeId1 = retData.ndxData.Rows[0]["ktypeid"].ToString();
                    string ktypeId2 = retData.ndxData.Rows[0]["ktypeid2"].ToString();
                    string sql = @"if exists(Select 1 From Stock Where bPosition = 1 and TypeId = @KtypeId) 
                            Select 1 
                        Else 
                            Select 0";
                    dbHelper.AddParameter("@KtypeId", ktypeId1);
                    retData.retHash["ManagePosition"] = dbHelper.ExecuteIntSQL(sql);
                    dbHelper.AddParameter("@KtypeId", ktypeId2);
                    retData.retHash["ManagePosition2"] = dbHelper.ExecuteIntSQL(sql);

                    // Returns the source bill's serial numbers except those already on a usedtype
                    // 1, draft-2 DlyStock line that points back to the same source line and
                    // carries the same SN in DlyStockSN.
                    sql = @"Select SN, Comment, DlyOrder From DlySN d Where VchType = @VchType and VchCode = @VchCode and 
                                not exists(Select 1 From DlyStock detail Where UsedType = 1 and Draft = 2 and SourceVchType = d.VchType and SourceDlyOrder = d.DlyOrder and 
                                                exists(Select 1 From DlyStockSN Where VchType = detail.VchType and VchCode = detail.VchCode and DlyOrder = detail.DlyOrder and SN = d.SN))";
                    dbHelper.AddParameter("@VchType", vchtype);
                    dbHelper.AddParameter("@VchCode", vchcode);
                    DataTable dtData = dbHelper.ExecuteSQL(sql);
                    // Select("1 = 1") turns every row of the table into the DataRow array that
                    // serialdata expects.
                    retData.serialdata = dtData.Select("1 = 1");
                }
            }
            else
            {
                // A bill that cannot be opened is reported as an exception here instead of being
                // returned with openBill false.
                throw new Exception("装入单据失败，请检查是否已被其他用户删除。");
            }
            return retData;
        }

        [WebMethod]
        public RetBillData LoadBuildData(int sourcevchvode, int sourcevchtype)
        {
            TBillLoadParams param = new TBillLoadParams();
            param.VchCode = sourcevchvode;
            param.VchType = sourcevchtype;
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Goes through the overridden LoadBillData, so the ManagePosition flags are filled
                // as well. The details are then filtered again to keep only lines with
                // sourcedlyorder 0.
                RetBillData retData = LoadBillData(dbHelper, param);
                retData.details = retData.listData.Select("usedtype = 1 and sourcedlyorder = 0");
                return retData;
            }
        }

        protected override void LoadPrevNextBillDetail(DbHelper dbHelper, int vchcode, int vchtype, ref CommonServer.Bills.RetViewBill retViewBill)
        {
            base.LoadPrevNextBillDetail(dbHelper, vchcode, vchtype, ref retViewBill);
            // PrevBill lists the distinct DlyNdx bills that this bill's DlyStock rows name as
            // their source, ordered by Vchtype, then Number.
            string sql = @"Select Vchcode, Vchtype, Number, 0 as BillType From (
                             Select Vchcode, Vchtype, Number From DlyNdx
                             Where exists(Select 1 From DlyStock Where SourceVchcode = DlyNdx.Vchcode and SourceVchtype = DlyNdx.Vchtype and Vchcode = @Vchcode and Vchtype = @Vchtype)
                           ) as a
                           Group By Vchcode, Vchtype, Number
                           Order By Vchtype, Number";
            dbHelper.AddParameter("@Vchcode", vchcode);
            dbHelper.AddParameter("@Vchtype", vchtype);
            retViewBill.PrevBill = dbHelper.ExecuteSQL(sql);
            sql = @"Select Vchcode, Vchtype, Number, BillType From (
                        Select Vchcode, Vchtype, Number, 0 as BillType
                        From DlyNdx Where exists(Select 1 From DlyOther Where SourceVchcode = @Vchcode and SourceVchtype = @Vchtype and Vchcode = DlyNdx.Vchcode)
                    ) as a
                    Group By Vchcode, Vchtype, Number, BillType
                    Order By Vchtype, Number";
            // The first query's @Vchcode and @Vchtype stay on the command, so they are cleared
            // before the same names are added again.
            dbHelper.Command.Parameters.Clear();
            dbHelper.AddParameter("@Vchcode", vchcode);
            dbHelper.AddParameter("@Vchtype", vchtype);
            // NextBill lists the bills whose DlyOther rows name this bill as their source.
            retViewBill.NextBill = dbHelper.ExecuteSQL(sql);
        }

        [WebMethod]
        [NeedSyncProxy]
        public double GetToQty(int vchtype, int vchcode, int dlyorder)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Totals Qty over usedtype 1 dlyother rows that point at this source line; IsNull
                // makes the result 0 when no row matches.
                double result = Convert.ToDouble(dbHelper.ExecuteScalerSQL(string.Format(@"Select IsNull(Sum(Qty),0) as Qty From dlyother Where SourceVchtype = {0} And SourceVchcode = {1} And SourceDlyorder = {2} And usedtype = 1", vchtype, vchcode, dlyorder)));

                return result;
            }
        }
    }
}
