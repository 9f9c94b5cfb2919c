/*
 * Serves a bill whose details come in two lists, source rows and built rows. Loading a saved bill
 * splits its rows by usedtype, and viewing a bill also lists the bills generated from it.
 * GetTemplateList expands a production template into priced rows with free fields filled, then
 * splits them into the same two lists under the same keys. LoadBuildData prepares stock-in or
 * stock-out details from a source bill. The only state shared between steps is the DbHelper passed
 * along within one call, and its parameters must be cleared between queries that reuse the same
 * command.
 */
using System;
using System.Linq;
using CommonServer.Bills;
using Galbenia.Web.Script;
using System.Data;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.StockManage.Bills
{
    public class BillBuildSplitService : BillParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        protected override RetBillData LoadBillData(DbHelper dbHelper, TBillLoadParams FBillLoadParams)
        {
            RetBillData retBillData = base.LoadBillData(dbHelper, FBillLoadParams);
            // Rows are split only when the base reports the bill as opened; otherwise details stay
            // as the base left them.
            if (retBillData.openBill)
            {
                // Rows with usedtype 1 go to details and rows with usedtype 2 go to details2. A
                // row with any other usedtype appears in neither list.
                retBillData.details = retBillData.listData.Select("usedtype = 1");
                retBillData.details2 = retBillData.listData.Select("usedtype = 2");
            }
            return retBillData;
        }

        protected override void LoadPrevNextBillDetail(Galbenia.Web.Script.DbHelper dbHelper, int vchcode, int vchtype, ref RetViewBill retViewBill)
        {
            base.LoadPrevNextBillDetail(dbHelper, vchcode, vchtype, ref retViewBill);

            // Finds bills linked to this one, either as gathering bills through SplitGatheringDly
            // or through the source columns of DlyStock. Union All can return the same bill from
            // both branches, and the Group By collapses such duplicates. BillType is always 0, and
            // the rows are ordered by bill type and then by number.
            string strSql = @"Select Vchcode, Vchtype, Number, 0 as BillType From (
                            Select Vchcode, Vchtype, Number From DlyNdx
                            Where exists(Select 1 From SplitGatheringDly Where GatheringVchcode = DlyNdx.Vchcode and SourceVchcode = @Vchcode and SourceVchtype = @Vchtype)
                            Union All
                            Select Vchcode, Vchtype, Number
                            From DlyNdx Where exists(Select 1 From DlyStock Where SourceVchcode = @Vchcode and SourceVchtype = @Vchtype and Vchcode = DlyNdx.Vchcode)
                            ) a
                            Group By Vchcode, Vchtype, Number
                            Order By Vchtype, Number";
            // The base call used the same command, so parameters it left behind would otherwise be
            // sent with this query next to @Vchcode and @Vchtype.
            dbHelper.Command.Parameters.Clear();
            dbHelper.AddParameter("@Vchcode", vchcode);
            dbHelper.AddParameter("@Vchtype", vchtype);
            // This assignment replaces any NextBill value set by the base call.
            retViewBill.NextBill = dbHelper.ExecuteSQL(strSql);
        }

        [NeedSyncProxy,WebMethod]
        public IHashObject GetTemplateList(int vchtype,string billData, string ktypeId,string ktypeId2,double AQty, int tempId, int typeId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                BillProcFactory billProc = new BillProcFactory(dbHelper);
                // These parameters are set on the helper the factory was built with, before the
                // list procedure runs. The template id travels in @Custom3 and the other filters
                // are blank.
                dbHelper.AddParameter("@lMode", 1);
                dbHelper.AddParameter("@Custom1", "");
                dbHelper.AddParameter("@Custom2", "");
                dbHelper.AddParameter("@szPtypeID", "");
                dbHelper.AddParameter("@szComment", "");
                dbHelper.AddParameter("@Custom3", tempId);
                DataTable allList = billProc.P_Jxc_GetPtypeProduceList();
                // Stops with the message when the template returns no rows at all, so the loop
                // below always has data.
                CommonFunc.CheckError(allList == null || !(allList.Rows.Count > 0), "您选择的模板无明细，请检查是否被其他用户删除。");
                // The price and free-field columns are added empty here and filled row by row in
                // the loop.
                CommonFunc.CreateColumn(allList, "price", typeof(decimal));
                CommonFunc.CreateAllFreeDomColumn(allList);
                
                // The procedure names depend only on the bill type, so they are looked up once and
                // reused for every row.
                string dataProcNames = GetBillFreeDomProcName(dbHelper, vchtype);
                foreach (DataRow dr in allList.Rows)
                {
                    // ktId stays empty for rows that are not priced, and that empty warehouse is
                    // also what the free-field lookup receives.
                    string ktId = "";
                    // Prices are computed only for the rows that become details below. With typeId
                    // 1 those are the rows with nonzero cmode; otherwise they are the rows with
                    // cmode 0.
                    if (typeId == 1)
                    {
                        if (AppUtils.ToInt32(dr["cmode"]) != 0)
                        {
                            // The row's own warehouse wins; ktypeId2 is used only when the row has
                            // none.
                            ktId = string.IsNullOrEmpty(dr["ktypeid"].ToString()) ? ktypeId2 : dr["ktypeid"].ToString();
                            dr["price"] = BillFunc.GetPtypeCostPrice(dbHelper, dr["ptypeid"].ToString(), ktId, "");
                        }
                    }
                    else
                    {
                        if (AppUtils.ToInt32(dr["cmode"]) == 0)
                        {
                            // The generated quantity is AQty times the template qty. For example,
                            // AQty 2 and qty 60000000 give 120000000, which is above the 100000000
                            // limit, so the call stops.
                            CommonFunc.CheckError(Math.Abs(Func.ToQty(AQty * AppUtils.ToDouble(dr["qty"]))) > 100000000, "模板生成后的数量超过系统允许的值，请重新设置生成数量后再调用该模板。");
                            ktId = string.IsNullOrEmpty(dr["ktypeid"].ToString()) ? ktypeId2 : dr["ktypeid"].ToString();
                            dr["price"] = BillFunc.GetPtypeCostPrice(dbHelper, dr["ptypeid"].ToString(), ktId, "");
                        }
                    }
                    
                    // Only bill type, procedure names, bill date, warehouse and product vary per
                    // row; all other lookup inputs are blank and the unit is fixed at 1.
                    TBillFreeDomParam billFreeDomParam = new TBillFreeDomParam();
                    billFreeDomParam.VchType = vchtype;
                    billFreeDomParam.ProcNames = dataProcNames;
                    billFreeDomParam.BillDate = billData;
                    billFreeDomParam.BtypeId = "";
                    billFreeDomParam.KtypeId = ktId;
                    billFreeDomParam.PtypeId = dr["ptypeid"].ToString();
                    billFreeDomParam.Custom1 = "";
                    billFreeDomParam.Custom2 = "";
                    billFreeDomParam.Custom3 = "";
                    billFreeDomParam.Custom4 = "";
                    billFreeDomParam.BlockNo = "";
                    billFreeDomParam.ProDate = "";
                    billFreeDomParam.BillUnit =1;

                    TBillFreeDomInfo billFreeDomInfo = BillFunc.GetBillFreeDom(dbHelper, billFreeDomParam);
                    // All sixteen free fields are copied from the lookup into the row's columns.
                    dr["freedom01"] = billFreeDomInfo.FreeDom01;
                    dr["freedom02"] = billFreeDomInfo.FreeDom02;
                    dr["freedom03"] = billFreeDomInfo.FreeDom03;
                    dr["freedom04"] = billFreeDomInfo.FreeDom04;
                    dr["freedom05"] = billFreeDomInfo.FreeDom05;
                    dr["freedom06"] = billFreeDomInfo.FreeDom06;
                    dr["freedom07"] = billFreeDomInfo.FreeDom07;
                    dr["freedom08"] = billFreeDomInfo.FreeDom08;
                    dr["freedom09"] = billFreeDomInfo.FreeDom09;
                    dr["freedom10"] = billFreeDomInfo.FreeDom10;
                    dr["freedom11"] = billFreeDomInfo.FreeDom11;
                    dr["freedom12"] = billFreeDomInfo.FreeDom12;
                    dr["freedom13"] = billFreeDomInfo.FreeDom13;
                    dr["freedom14"] = billFreeDomInfo.FreeDom14;
                    dr["freedom15"] = billFreeDomInfo.FreeDom15;
                    dr["freedom16"] = billFreeDomInfo.FreeDom16;
                }
                IHashObject result = new HashObject();
                DataRow[] sourceDataList = null;
                DataRow[] buildList = null;
                // The split matches the pricing rule above: details receive the priced side and
                // details2 receive the other side.
                if (typeId == 1)
                {
                    sourceDataList = allList.Select("cmode <> 0");
                    buildList = allList.Select("cmode = 0");
                }
                else
                {
                    sourceDataList = allList.Select("cmode = 0");
                    buildList = allList.Select("cmode <> 0");
                }
                // Both lists must be non-empty, so a template missing either its source rows or
                // its built rows is rejected.
                CommonFunc.CheckError(!(sourceDataList != null && sourceDataList.Length > 0 && buildList != null && buildList.Length > 0), "该模板无明细，请检查是否被其他用户删除。");
                // The keys details and details2 are the same ones LoadBillData fills, so both
                // paths hand the client the same shape.
                result["details"] = sourceDataList;
                result["details2"] = buildList;
                return result;
            }
        }

        [WebMethod]
        public RetBillData LoadBuildData(int sourcevchvode, int sourcevchtype, int dvchtype)
        {
            using (AppUtils.CreateDBHelper())
            {
                RetBillData retBillData = new RetBillData();
                // The index data is loaded from the source bill, not from a bill of the target
                // type.
                retBillData.ndxData = BillProcFactory.LoadBuildNdxData(sourcevchvode, sourcevchtype);
                DataTable dt = new DataTable();
                // A target type of 46 uses the stock-in procedure and any other type uses the
                // stock-out procedure. Both take the source type first and then the source code.
                if(dvchtype == 46)
                    dt = BillProcFactory.P_BuildBill_ToBillFactStockInLib(sourcevchtype, sourcevchvode);
                 else 
                    dt = BillProcFactory.P_BuildBill_ToBillFactStockOutLib(sourcevchtype, sourcevchvode);
                // The always-true filter turns the whole table into the DataRow array that details
                // expects.
                retBillData.details = dt.Select(" 1 = 1 ");
                return retBillData;
            }
        }
    }
}
