/*
 * Bill-loading services for stock bills. BillIniCommissionService exposes every loaded detail row.
 * BillAllotService narrows details to rows with usedtype = 1. It also builds new bills from an
 * existing one, returning the source time stamp, position-management flags and the serial numbers
 * not yet used. It loads a bill template with freedom values filled in per product, and replaces
 * the previous and next linked-bill lists with queries on DlyOther and DlyStock.
 */
using System;
using System.Data;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.SessionState;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using CommonServer.Bills;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Bills;

namespace IndustryTradeServer.StockManage.Bills {
    public class BillIniCommissionService : BillParentService {

        public override void Initialize() {
            base.Initialize();
        }

        protected override RetBillData LoadBillData(DbHelper dbHelper, TBillLoadParams FBillLoadParams) {
            RetBillData result = base.LoadBillData(dbHelper, FBillLoadParams);

            // The "1 = 1" filter selects every row of listData as a DataRow array; details stays
            // as the base set it when the bill did not open.
            if (result.openBill)
                result.details = result.listData.Select("1 = 1");

            return result;
        }
    }

    public class BillAllotService : BillParentService {

        public override void Initialize() {
            base.Initialize();
        }

        protected override RetBillData LoadBillData(DbHelper dbHelper, TBillLoadParams FBillLoadParams) {
            RetBillData result = base.LoadBillData(dbHelper, FBillLoadParams);

            // Only rows with usedtype = 1 become details; other rows stay in listData.
            if (result.openBill)
                result.details = result.listData.Select("usedtype = 1");

            return result;
        }

        [WebMethod]
        public override RetBillData LoadOtherBill(int vchcode, int vchtype, int billtype, string dlyorders) {
            RetBillData result = base.LoadOtherBill(vchcode, vchtype, billtype, dlyorders);

            // dlyorders is placed straight into the filter as a comma list; for example "3,5"
            // gives "usedtype = 1 and DlyOrder in (3,5)". A null or empty list, or a bill that did
            // not open, leaves details null.
            if (result.openBill && !string.IsNullOrEmpty(dlyorders))
                result.details = result.listData.Select("usedtype = 1 and DlyOrder in (" + dlyorders + ")");
            else
                result.details = null;

            return result;
        }


        [WebMethod]
        public RetBillData LoadBuildBill(int vchcode, int vchtype, int billtype, string dlyorders) {
            // Calls the base LoadOtherBill directly, skipping this class's dlyorders filter;
            // instead, details keeps usedtype = 1 rows with sourcedlyorder = 0.
            RetBillData result = base.LoadOtherBill(vchcode, vchtype, billtype, dlyorders);

            if (result.openBill) {
                result.details = result.listData.Select("usedtype = 1 and sourcedlyorder = 0");

                using (DbHelper dbHelper = AppUtils.CreateDBHelper()) {
                    // Returns the time stamp of the VchType 21 index row as an int, or 0 when no
                    // such row exists, and stores it as sourcetimestamp.
                    string sql = @"if exists(Select 1 From DlyNdx Where VchCode = @VchCode and VchType = 21) 
                                Select CAST(pubufts AS INT) AS TimeStamp From DlyNdx Where VchCode = @VchCode and VchType = 21 
                            Else 
                                Select 0 ";
                    dbHelper.AddParameter("@VchCode", vchcode);
                    result.retHash["sourcetimestamp"] = dbHelper.ExecuteIntSQL(sql);

                    // Reads the first ndxData row, so the loaded bill must have at least one index
                    // row.
                    string ktypeId = result.ndxData.Rows[0]["ktypeid"].ToString();
                    string ktypeId2 = result.ndxData.Rows[0]["ktypeid2"].ToString();

                    // Yields 1 when a Stock row with bPosition = 1 exists for the given TypeId,
                    // else 0; it runs once for ktypeid and once for ktypeid2.
                    sql = @"if exists(Select 1 From Stock Where bPosition = 1 and TypeId = @KtypeId) 
                            Select 1 
                        Else 
                            Select 0";
                    dbHelper.AddParameter("@KtypeId", ktypeId);
                    result.retHash["ManagePosition"] = dbHelper.ExecuteIntSQL(sql);
                    dbHelper.AddParameter("@KtypeId", ktypeId2);
                    result.retHash["ManagePosition2"] = dbHelper.ExecuteIntSQL(sql);

                    // Keeps the serial numbers of this bill that do not yet appear on any DlyStock
                    // line with UsedType = 1 and Draft = 2 sourced from the same line.
                    sql = @"Select SN, Comment, DlyOrder From DlySN d Where VchType = @VchType and VchCode = @VchCode and 
                                not exists(Select 1 From DlyStock detail Where UsedType = 1 and Draft = 2 and SourceVchType = d.VchType and SourceDlyOrder = d.DlyOrder and 
                                                exists(Select 1 From DlyStockSN Where VchType = detail.VchType and VchCode = detail.VchCode and DlyOrder = detail.DlyOrder and SN = d.SN))";
                    dbHelper.AddParameter("@VchType", vchtype);
                    dbHelper.AddParameter("@VchCode", vchcode);
                    DataTable dtSN = dbHelper.ExecuteSQL(sql);
                    result.serialdata = dtSN.Select("1 = 1");
                }
            }
            else
                throw new Exception("装入单据失败，请检查是否已被其他用户删除。");

            return result;
        }

        [WebMethod, NeedSyncProxy]
        public DataTable GetTemplateList(int vchtype,string billData, string ktypeId,double AQty, int tempId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // lMode 1 with Custom3 carrying tempId selects the template, and IsPaging 0
                // requests unpaged rows, so PageSize and PageIndex are only placeholders.
                dbHelper.AddParameter("@lMode", 1);
                dbHelper.AddParameter("@Vchtype", vchtype);                                         //单据类型
                dbHelper.AddParameter("@szPtypeId", "");                                            //商品ID
                dbHelper.AddParameter("@szComment", "");                                            //表身备注
                dbHelper.AddParameter("@Custom1", "");                                              //表头自定义1
                dbHelper.AddParameter("@Custom2", "");                                              //表头自定义2
                dbHelper.AddParameter("@Custom3", tempId);                                              //表头自定义3(模板ID)
                dbHelper.AddParameter("@szOperator", CurrentUser.GetCurrentUserId());               //制单人
                dbHelper.AddParameter("@IsPaging", 0);
                dbHelper.AddParameter("@PageSize", 50);//每页条数
                dbHelper.AddParameter("@PageIndex", 0);//页码
                dbHelper.AddInputOutputParameter("@PageTotal", 0);//总页数

                BillProcFactory f = new BillProcFactory(dbHelper);
                DataTable dtResult = f.P_Jxc_GetBillTemplateList();
                // The condition passed is an empty result, with a message that the selected
                // template has no details.
                CommonFunc.CheckError(dtResult.Rows.Count<=0,"您选择的模板无明细，请检查是否被其他用户删除。");
                // The price and freedom columns are added before the loop so each row can be
                // assigned below.
                CommonFunc.CreateColumn(dtResult,"price",typeof(Decimal));
                CommonFunc.CreateAllFreeDomColumn(dtResult);

                // The freedom procedure name depends only on vchtype, so it is looked up once,
                // outside the row loop.
                string freedomProcName = GetBillFreeDomProcName(dbHelper, vchtype);
                foreach (DataRow r in dtResult.Rows)
                {
                    TBillFreeDomParam param = new TBillFreeDomParam();
                    param.VchType = vchtype;
                    param.ProcNames = freedomProcName;
                    param.BillDate = billData;
                    param.BtypeId = "";
                    param.KtypeId = ktypeId;
                    // Only the product varies per row; every row uses the same date, warehouse and
                    // a bill unit of 1.
                    param.PtypeId = r["ptypeid"].ToString();
                    param.Custom1 = "";
                    param.Custom2 = "";
                    param.Custom3 = "";
                    param.Custom4 = "";
                    param.BlockNo = "";
                    param.ProDate = "";
                    param.BillUnit = 1;
                    TBillFreeDomInfo bi = BillFunc.GetBillFreeDom(dbHelper, param);
                    r["freedom01"] = bi.FreeDom01;
                    r["freedom02"] = bi.FreeDom02;
                    r["freedom03"] = bi.FreeDom03;
                    r["freedom04"] = bi.FreeDom04;
                    r["freedom05"] = bi.FreeDom05;
                    r["freedom06"] = bi.FreeDom06;
                    r["freedom07"] = bi.FreeDom07;
                    r["freedom08"] = bi.FreeDom08;
                    r["freedom09"] = bi.FreeDom09;
                    r["freedom10"] = bi.FreeDom10;
                    r["freedom11"] = bi.FreeDom11;
                    r["freedom12"] = bi.FreeDom12;
                    r["freedom13"] = bi.FreeDom13;
                    r["freedom14"] = bi.FreeDom14;
                    r["freedom15"] = bi.FreeDom15;
                    r["freedom16"] = bi.FreeDom16;
                }
                return dtResult;
            }
        }

        protected override void LoadPrevNextBillDetail(DbHelper dbHelper,int vchcode, int vchtype, ref RetViewBill retViewBill) {
            // The base runs first; PrevBill and NextBill are then overwritten by the two queries
            // below.
            base.LoadPrevNextBillDetail(dbHelper, vchcode, vchtype, ref retViewBill);

            // Previous bills are the DlyNdx bills named as the source of this bill's DlyOther
            // rows, grouped to one row each and tagged with BillType 0.
            string prevSql = @"Select Vchcode, Vchtype, Number, 0 as BillType From (
                             Select Vchcode, Vchtype, Number From DlyNdx
                             Where exists(Select 1 From DlyOther Where SourceVchcode = DlyNdx.Vchcode and SourceVchtype = DlyNdx.Vchtype and Vchcode = @Vchcode and Vchtype = @Vchtype)
                           ) as a
                           Group By Vchcode, Vchtype, Number
                           Order By Vchtype, Number";

            dbHelper.AddParameter("@Vchcode", vchcode);
            dbHelper.AddParameter("@Vchtype", vchtype);
            retViewBill.PrevBill = dbHelper.ExecuteSQL(prevSql);

            // Next bills are the DlyNdx bills whose DlyStock rows name this bill as their source.
            string nextSql = @"Select Vchcode, Vchtype, Number, BillType From (
                        Select Vchcode, Vchtype, Number, 0 as BillType
                        From DlyNdx Where exists(Select 1 From DlyStock Where SourceVchcode = @Vchcode and SourceVchtype = @Vchtype and Vchcode = DlyNdx.Vchcode)
                    ) as a
                    Group By Vchcode, Vchtype, Number, BillType
                    Order By Vchtype, Number";

            // Clearing before re-adding @Vchcode and @Vchtype keeps the command from holding two
            // copies of each name.
            dbHelper.Command.Parameters.Clear();
            dbHelper.AddParameter("@Vchcode", vchcode);
            dbHelper.AddParameter("@Vchtype", vchtype);
            retViewBill.NextBill = dbHelper.ExecuteSQL(nextSql);
        }
    }
}
