/*
 * Loads and builds stock-out bills and supplies the helpers their editor uses. Loaded bills keep
 * only usedtype 1 lines as details. LoadOtherBill narrows those lines further to the DlyOrder
 * values the caller lists. GetTemplateList reads a bill template's lines and fills each line's
 * sixteen freedom columns from BillFunc.GetBillFreeDom. CheckCostModified checks that the bill
 * still exists as a draft-2 row and that the set-cost choice matches its CashOver flag.
 * LoadBuildData builds a new bill from a source bill through one of two build procedures, chosen
 * by the target bill type. LoadPrevNextBillDetail links source bills through DlyOther and later
 * bills through DlyStock.
 */
using System;
using System.Data;
using Galbenia.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.StockManage.Bills
{
    public class BillOutLibService : CommonServer.Bills.BillParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        protected override RetBillData LoadBillData(DbHelper dbHelper, TBillLoadParams FBillLoadParams)
        {
            RetBillData retData = base.LoadBillData(dbHelper, FBillLoadParams);
            if (retData.openBill)
            {
                retData.details = retData.listData.Select("usedtype = 1");
            }

            return retData;
        }

        [WebMethod]
        public override RetBillData LoadOtherBill(int vchcode, int vchtype, int billtype, string dlyorders)
        {
            RetBillData retData = base.LoadOtherBill(vchcode, vchtype, billtype, dlyorders);
            // Details come back null when the load failed or when dlyorders is null or empty, so
            // the caller gets no rows instead of the whole bill.
            if (retData.openBill && !string.IsNullOrEmpty(dlyorders))
            {
                // dlyorders is placed directly into a DataTable filter, so it must be a
                // comma-separated number list; for example "2,5" gives "usedtype = 1 and DlyOrder
                // in (2,5)".
                retData.details = retData.listData.Select("usedtype = 1 and DlyOrder in (" + dlyorders + ")");
            }
            else
            {
                retData.details = null;
            }

            return retData;
        }

        [WebMethod]
        [NeedSyncProxy]
        public DataTable GetTemplateList(int vchtype, string billData, string ktypeId, double AQty, int tempId, string btypeId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Parameters for P_Jxc_GetBillTemplateList: mode 1 for the given bill type, tempId
                // in @Custom3, the current user as operator, and paging turned off. @PageTotal is
                // passed as an input-output value.
                dbHelper.AddParameter("@lMode", 1);
                dbHelper.AddParameter("@Vchtype", vchtype);
                dbHelper.AddParameter("@szPtypeId", "");
                dbHelper.AddParameter("@szComment", "");
                dbHelper.AddParameter("@Custom1", "");
                dbHelper.AddParameter("@Custom2", "");
                dbHelper.AddParameter("@Custom3", tempId);
                dbHelper.AddParameter("@szOperator", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@IsPaging", 0);
                dbHelper.AddParameter("@PageSize", 50);
                dbHelper.AddParameter("@PageIndex", 0);
                dbHelper.AddInputOutputParameter("@PageTotal", 0);
                BillProcFactory billFactory = new BillProcFactory(dbHelper);
                DataTable dtData = billFactory.P_Jxc_GetBillTemplateList();
                // An empty result is passed to CheckError with a message that the template has no
                // lines.
                CommonFunc.CheckError(dtData.Rows.Count <= 0, "您选择的模板无明细，请检查是否被其他用户删除。");
                // The price column and all freedom columns are created before the loop, so the
                // per-row assignments below have columns to write to.
                CommonFunc.CreateColumn(dtData, "price", typeof(decimal));
                CommonFunc.CreateAllFreeDomColumn(dtData);
                // The procedure names depend only on vchtype, so they are fetched once and reused
                // for every template row.
                string procNames = GetBillFreeDomProcName(dbHelper, vchtype);
                foreach (DataRow row in dtData.Rows)
                {
                    // Each row gets its own lookup keyed by that row's ptypeid. The bill date,
                    // btypeId and ktypeId come from the caller, and the custom, block and
                    // production fields are left empty.
                    TBillFreeDomParam paramObj = new TBillFreeDomParam();
                    paramObj.VchType = vchtype;
                    paramObj.ProcNames = procNames;
                    paramObj.BillDate = billData;
                    paramObj.BtypeId = btypeId;
                    paramObj.KtypeId = ktypeId;
                    paramObj.PtypeId = row["ptypeid"].ToString();
                    paramObj.Custom1 = "";
                    paramObj.Custom2 = "";
                    paramObj.Custom3 = "";
                    paramObj.Custom4 = "";
                    paramObj.BlockNo = "";
                    paramObj.ProDate = "";
                    paramObj.BillUnit = 1;//这个不能为0
                    TBillFreeDomInfo retFreeDom = BillFunc.GetBillFreeDom(dbHelper, paramObj);
                    // Copies the sixteen freedom values from the lookup result into the matching
                    // row columns, one by one.
                    row["freedom01"] = retFreeDom.FreeDom01;
                    row["freedom02"] = retFreeDom.FreeDom02;
                    row["freedom03"] = retFreeDom.FreeDom03;
                    row["freedom04"] = retFreeDom.FreeDom04;
                    row["freedom05"] = retFreeDom.FreeDom05;
                    row["freedom06"] = retFreeDom.FreeDom06;
                    row["freedom07"] = retFreeDom.FreeDom07;
                    row["freedom08"] = retFreeDom.FreeDom08;
                    row["freedom09"] = retFreeDom.FreeDom09;
                    row["freedom10"] = retFreeDom.FreeDom10;
                    row["freedom11"] = retFreeDom.FreeDom11;
                    row["freedom12"] = retFreeDom.FreeDom12;
                    row["freedom13"] = retFreeDom.FreeDom13;
                    row["freedom14"] = retFreeDom.FreeDom14;
                    row["freedom15"] = retFreeDom.FreeDom15;
                    row["freedom16"] = retFreeDom.FreeDom16;
                }
                return dtData;
            }
        }

        [WebMethod]
        [NeedSyncProxy]
        public void CheckCostModified(int vchtype, int vchcode, bool cbSetCost)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The first check matches on vchcode and Draft = 2 only, not on vchtype; if no
                // such row exists, CheckError gets the bill-deleted message.
                string sql = @"if exists(Select 1 from dlyndx where vchcode = @VchCode and Draft = 2)
                                    Select 1
                                Else
                                    Select 0";
                dbHelper.AddParameter("@VchCode", vchcode);
                CommonFunc.CheckError(dbHelper.ExecuteIntSQL(sql) <= 0, "该单据已经被删除。");
                sql = @"Select CashOver From DlyNdx Where VchType = @VchType and VchCode = @VchCode";
                dbHelper.AddParameter("@VchCode", vchcode);
                dbHelper.AddParameter("@VchType", vchtype);
                DataRow retData = CommonFunc.ExecuteFirstRowSQL(dbHelper, sql);
                int cashOver = AppUtils.ToInt32(retData["cashover"]);
                // The error condition is a mismatch between CashOver and cbSetCost. CashOver 0
                // with cbSetCost true fails, and so does CashOver 1 with cbSetCost false. CashOver
                // 1 with cbSetCost true passes, and any other CashOver value always passes.
                CommonFunc.CheckError((cashOver == 0 && cbSetCost) || (cashOver == 1 && !cbSetCost), "你没有金额明细权限，不能使用指定成本功能。");
            }
        }

        [WebMethod]
        public RetBillData LoadBuildData(int sourcevchvode, int sourcevchtype,int dvchtype)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                RetBillData retData = new RetBillData();
                // The index data and the details both come from BillProcFactory static calls with
                // the source code and type; the retData here is new and not loaded through
                // LoadBillData.
                retData.ndxData = BillProcFactory.LoadBuildNdxData(sourcevchvode, sourcevchtype);
                DataTable detailData = new DataTable();
                // A target type of 46 uses the stock-in build procedure; every other value uses
                // the stock-out build procedure.
                if(dvchtype == 46)
                    detailData = BillProcFactory.P_BuildBill_ToBillFactStockInLib(sourcevchtype, sourcevchvode);
                else
                    detailData = BillProcFactory.P_BuildBill_ToBillFactStockOutLib(sourcevchtype, sourcevchvode);
                retData.details = detailData.Select(" 1 = 1 ");
                return retData;
            }
        }

        protected override void LoadPrevNextBillDetail(DbHelper dbHelper, int vchcode, int vchtype, ref CommonServer.Bills.RetViewBill retViewBill)
        {
            base.LoadPrevNextBillDetail(dbHelper, vchcode, vchtype, ref retViewBill);
            // This mirrors the allot service with the tables swapped: PrevBill comes from the
            // DlyOther rows of this bill, and NextBill from the DlyStock rows that name it as
            // source.
            string sql = @"Select Vchcode, Vchtype, Number, 0 as BillType From (
                             Select Vchcode, Vchtype, Number From DlyNdx
                             Where exists(Select 1 From DlyOther Where SourceVchcode = DlyNdx.Vchcode and SourceVchtype = DlyNdx.Vchtype and Vchcode = @Vchcode and Vchtype = @Vchtype)
                           ) as a
                           Group By Vchcode, Vchtype, Number
                           Order By Vchtype, Number";
            dbHelper.AddParameter("@Vchcode", vchcode);
            dbHelper.AddParameter("@Vchtype", vchtype);
            retViewBill.PrevBill = dbHelper.ExecuteSQL(sql);
            sql = @"Select Vchcode, Vchtype, Number, BillType From (
                        Select Vchcode, Vchtype, Number, 0 as BillType
                        From DlyNdx Where exists(Select 1 From DlyStock Where SourceVchcode = @Vchcode and SourceVchtype = @Vchtype and Vchcode = DlyNdx.Vchcode)
                    ) as a
                    Group By Vchcode, Vchtype, Number, BillType
                    Order By Vchtype, Number";
            // The command still holds the first query's parameters, so they are cleared before
            // @Vchcode and @Vchtype are added again.
            dbHelper.Command.Parameters.Clear();
            dbHelper.AddParameter("@Vchcode", vchcode);
            dbHelper.AddParameter("@Vchtype", vchtype);
            retViewBill.NextBill = dbHelper.ExecuteSQL(sql);
        }
    }
}
