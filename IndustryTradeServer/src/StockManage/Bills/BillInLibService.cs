/*
 * Handles stock-in bills. When a bill or a linked source bill is opened, only detail rows with
 * usedtype = 1 are returned, and for a source bill also only the rows the client picked. The file
 * also finds the bills linked before and after a bill, loads production template lines with their
 * free fields filled per product, and loads source-bill data for build bills. Each web method
 * opens its own DbHelper, except LoadOtherBill, which relies on the base method.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Data;
using System.Globalization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Json;
using System.Xml.Serialization;
using Galbenia.XiWa.Script;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using CommonServer.Bills;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Bills;

namespace IndustryTradeServer.StockManage.Bills
{
    public class BillInLibService : BillParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        #region 载入单据
        /// <summary>
        /// 将整单中的未入库的记录显示
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="FBillLoadParams"></param>
        /// <returns></returns>
        protected override RetBillData LoadBillData(DbHelper dbHelper, TBillLoadParams FBillLoadParams)
        {
            // The base loads the whole bill. For an opened bill, details is then narrowed to the
            // listData rows whose usedtype is 1; otherwise the base result is returned unchanged.
            RetBillData ret = base.LoadBillData(dbHelper, FBillLoadParams);
            if (ret.openBill)
                ret.details = ret.listData.Select("usedtype = 1");
            return ret;

        }
        #endregion

        #region 单据查联支持
        protected override void LoadPrevNextBillDetail(DbHelper dbHelper, int vchcode, int vchtype, ref RetViewBill retViewBill)
        {
            // The base runs first; PrevBill and NextBill are then replaced by the two queries
            // below.
            base.LoadPrevNextBillDetail(dbHelper, vchcode, vchtype, ref retViewBill);
            // Previous bills are the source bills named in this bill's DlyOther rows. GROUP BY
            // folds a source that several rows point to into one row. BillType is a constant 0 on
            // every row.
            string strSql = @"Select Vchcode, Vchtype, Number, 0 as BillType From (
                             Select Vchcode, Vchtype, Number From DlyNdx
                             Where exists(Select 1 From DlyOther Where SourceVchcode = DlyNdx.Vchcode and SourceVchtype = DlyNdx.Vchtype and Vchcode = @Vchcode and Vchtype = @Vchtype)
                           ) as a
                           Group By Vchcode, Vchtype, Number
                           Order By Vchtype, Number";
            // Values for the first query; the second query below adds the same names again before
            // it runs.
            dbHelper.AddParameter("@Vchcode", vchcode);
            dbHelper.AddParameter("@Vchtype", vchtype);
            retViewBill.PrevBill = dbHelper.ExecuteSQL(strSql);
            // Next bills combine bills tied to this vchcode through GatheringDlyJh with bills
            // whose DlyStock rows name this bill as their source. UNION ALL keeps duplicates, and
            // the GROUP BY then removes them.
            strSql = @"Select Vchcode, Vchtype, Number, 0 as BillType From (
                        Select Vchcode, Vchtype, Number From DlyNdx
                        Where exists(Select 1 From GatheringDlyJh Where GatheringVchcode = DlyNdx.Vchcode and Vchcode = @Vchcode)
                        Union All
                        Select Vchcode, Vchtype, Number
                        From DlyNdx Where exists(Select 1 From DlyStock Where SourceVchcode = @Vchcode and SourceVchtype = @Vchtype and Vchcode = DlyNdx.Vchcode)
                    ) a
                    Group By Vchcode, Vchtype, Number
                    Order By Vchtype, Number";
            dbHelper.AddParameter("@Vchcode", vchcode);
            dbHelper.AddParameter("@Vchtype", vchtype);
            retViewBill.NextBill = dbHelper.ExecuteSQL(strSql);
        }
        #endregion

        #region 载入其他单据
        /// <summary>
        /// 将单据的未入库记录显示
        /// </summary>
        /// <param name="vchcode"></param>
        /// <param name="vchtype"></param>
        /// <param name="billtype"></param>
        /// <param name="dlyorders"></param>
        /// <returns></returns>
        [WebMethod()]
        public override RetBillData LoadOtherBill(int vchcode, int vchtype, int billtype, string dlyorders)
        {
            RetBillData ret = base.LoadOtherBill(vchcode, vchtype, billtype, dlyorders);
            // Details are filled only when the bill opened and at least one DlyOrder was given; an
            // empty or null list yields null details, not all rows.
            if (ret.openBill && !string.IsNullOrEmpty(dlyorders))
                ret.details = ret.listData.Select("usedtype = 1 and DlyOrder in (" + BuildDlyOrderList(dlyorders) + ")");
            else
                ret.details = null;
            return ret;
        }

        /// <summary>
        /// Turns a comma list into an IN list for DataTable.Select. Each entry is parsed as an int
        /// and written back in invariant form, so only integers reach the filter. For example, "3,
        /// 5,,7" becomes "3,5,7". Empty entries are dropped. An entry that is not an integer makes
        /// int.Parse throw FormatException, and one outside the int range throws OverflowException.
        /// </summary>
        private static string BuildDlyOrderList(string dlyorders)
        {
            List<string> orders = new List<string>();
            foreach (string item in dlyorders.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                orders.Add(int.Parse(item.Trim(), CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
            return string.Join(",", orders.ToArray());
        }
        #endregion

        #region 单据载入生产模板
        [WebMethod(), NeedSyncProxy()]
        public DataTable GetTemplateList(int vchtype, string billData, string ktypeId, double AQty, int tempId, string btypeId)
        {
            // The template lines are read through BillProcFactory.P_Jxc_GetBillTemplateList using
            // the parameters added below. The template is picked by @Custom3 = tempId, and paging
            // is off.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@lMode", 1);   //litemindex
                dbHelper.AddParameter("@Vchtype", vchtype);   //ivchtype
                dbHelper.AddParameter("@szPtypeId", "");   //PTYPEID,模板名称
                dbHelper.AddParameter("@szComment", "");   //Comment,备注
                dbHelper.AddParameter("@Custom1", "");   //defName1,备用字段一
                dbHelper.AddParameter("@Custom2", "");   //defName2,备用字段二
                dbHelper.AddParameter("@Custom3", tempId);   //TemplateID,模板ID
                dbHelper.AddParameter("@szOperator", CurrentUser.GetCurrentUserId());   //szOperator,操作员
                dbHelper.AddParameter("@IsPaging", 0);
                dbHelper.AddParameter("@PageSize", 50);   //pageSize,每页记录数
                dbHelper.AddParameter("@PageIndex", 0);   //pageIndex,页码
                // Input-output parameter the procedure can write the page count into; its value is
                // not read here.
                dbHelper.AddInputOutputParameter("@PageTotal", 0);   //pageTotal页码总数 
                BillProcFactory proc = new BillProcFactory(dbHelper);
                DataTable dt = proc.P_Jxc_GetBillTemplateList();
                // An empty result goes to CheckError with a message saying the template has no
                // lines and may have been deleted by another user; this check comes before any
                // columns are added.
                CommonFunc.CheckError(dt.Rows.Count <= 0, "您选择的模板无明细，请检查是否被其他用户删除。");
                // The price column and the freedom01–freedom16 columns are added so that the
                // per-row assignments below have columns to write into.
                CommonFunc.CreateColumn(dt, "price", typeof(decimal));
                CommonFunc.CreateAllFreeDomColumn(dt);
                // The free-field procedure name depends only on vchtype, so it is looked up once
                // and reused for every row.
                string procName = GetBillFreeDomProcName(dbHelper, vchtype);
                TBillFreeDomParam billFreeDomParam;
                TBillFreeDomInfo billFreeDom;
                foreach (DataRow dr in dt.Rows)
                {
                    // A fresh parameter object for each row. Only PtypeId changes between rows;
                    // the bill date, counterparty and warehouse come from the call, the custom,
                    // batch and production-date fields are empty, and BillUnit is 1.
                    billFreeDomParam = new TBillFreeDomParam();
                    billFreeDomParam.VchType = vchtype;
                    billFreeDomParam.ProcNames = procName;
                    billFreeDomParam.BillDate = billData;
                    billFreeDomParam.BtypeId = btypeId;
                    billFreeDomParam.KtypeId = ktypeId;
                    billFreeDomParam.PtypeId = dr["ptypeid"].ToString();
                    billFreeDomParam.Custom1 = "";
                    billFreeDomParam.Custom2 = "";
                    billFreeDomParam.Custom3 = "";
                    billFreeDomParam.Custom4 = "";
                    billFreeDomParam.BlockNo = "";
                    billFreeDomParam.ProDate = "";
                    billFreeDomParam.BillUnit = 1;
                    billFreeDom = BillFunc.GetBillFreeDom(dbHelper, billFreeDomParam);
                    // All sixteen free-field values from BillFunc.GetBillFreeDom are copied onto
                    // the template row.
                    dr["freedom01"] = billFreeDom.FreeDom01;
                    dr["freedom02"] = billFreeDom.FreeDom02;
                    dr["freedom03"] = billFreeDom.FreeDom03;
                    dr["freedom04"] = billFreeDom.FreeDom04;
                    dr["freedom05"] = billFreeDom.FreeDom05;
                    dr["freedom06"] = billFreeDom.FreeDom06;
                    dr["freedom07"] = billFreeDom.FreeDom07;
                    dr["freedom08"] = billFreeDom.FreeDom08;
                    dr["freedom09"] = billFreeDom.FreeDom09;
                    dr["freedom10"] = billFreeDom.FreeDom10;
                    dr["freedom11"] = billFreeDom.FreeDom11;
                    dr["freedom12"] = billFreeDom.FreeDom12;
                    dr["freedom13"] = billFreeDom.FreeDom13;
                    dr["freedom14"] = billFreeDom.FreeDom14;
                    dr["freedom15"] = billFreeDom.FreeDom15;
                    dr["freedom16"] = billFreeDom.FreeDom16;
                }
                return dt;
            }
        }
        #endregion

        #region 单据载入成份卡
        /// <summary>
        /// 单据载入单据反启数据
        /// </summary>
        /// <param name="sourcevchvode">货源源单单据号</param>
        /// <param name="sourcevchtype">货源源单单据代码</param>
        /// <param name="dvchtype">载入单据代码</param>
        /// <returns></returns>
        [WebMethod()]
        public RetBillData LoadBuildData(int sourcevchvode, int sourcevchtype, int dvchtype)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                RetBillData retData = new RetBillData();

                // Header data comes from the source bill, given by sourcevchvode and
                // sourcevchtype.
                retData.ndxData = BillProcFactory.LoadBuildNdxData(sourcevchvode, sourcevchtype);

                DataTable tmpTable = new DataTable(); 
                // A dvchtype of 46 takes its details from the stock-in build procedure; any other
                // value takes them from the stock-out build procedure.
                if(dvchtype==46)
                    tmpTable = BillProcFactory.P_BuildBill_ToBillFactStockInLib(sourcevchtype, sourcevchvode);
                else
                    tmpTable = BillProcFactory.P_BuildBill_ToBillFactStockOutLib(sourcevchtype, sourcevchvode);
               
                // The filter " 1 = 1 " matches every row, so details holds all rows of the build
                // result as a DataRow array.
                retData.details = tmpTable.Select(" 1 = 1 ");

                return retData;
            }
        }
        #endregion
    }
}
