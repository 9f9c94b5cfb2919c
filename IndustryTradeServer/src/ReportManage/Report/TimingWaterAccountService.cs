/*
 * Backs a report page that lists documents and lets the client check what may be done to a chosen
 * one. GetGridData and GetGridDataByServerPager build their data sources from PageParams rather
 * than from their own queryParams argument. Both sources run P_Jxc_QueryWorkDlyndx, and the
 * client-pager source also keeps the procedure's second result as its summary table. Most other
 * web methods are thin checks (permissions, system values, existence tests, copy-to-draft) that
 * forward to OperationReportProc, CommonFunc or CheckFunction. UpdateAbs rewrites signs in bakdly
 * rows for one document according to which type list its vchtype is in.
 */
using System;
using System.Data;
using System.Linq;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using CommonServer;
using Galbenia.XiWa.Script;

namespace IndustryTradeServer.ReportManage.Report
{
    public class TimingWaterAccountService : DetailReportParentService
    {
        /// <summary>
        /// 需要剔除数量额和累计的单据
        /// </summary>
        public const string OrderVchTypes = "150,151";
        public const string ProduceVchTypes = "170,171,180,181";
        public const string XjVchTypes = "142,143";
        
        //需要设置大于0的几种
        public const string AbsVchTypes = "6,11,14,25,26,30,34,37,45,48,150,151";
        //需要除上部分外，的设置大于0的几种
        public const string AbsTotalVchTypes = "9,16,21,50";

        /// <summary>
        /// functionno is assigned before base.Initialize runs, so it is already set during the base
        /// setup.
        /// </summary>
        public override void Initialize()
        {
            functionno = 1697;
            base.Initialize();
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            // The queryParams argument is not used; the source is built from PageParams, so
            // filters come from the page's own parameters.
            TimingWaterAccountDataSource dataSource = new TimingWaterAccountDataSource(AppUtils.ConnectionString, (HashObject)PageParams);
            return dataSource;
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            // Like GetGridData, this builds the source from PageParams and does not use
            // queryParams.
            TimingWaterAccountDataSourceOther dataSource = new TimingWaterAccountDataSourceOther(AppUtils.ConnectionString, (HashObject)PageParams);
            return dataSource;
        }


        /// <summary>
        /// 取单据类型
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public DataTable GetVchTypes()
        {
            return OperationReportProc.GetVchtypes();
        }

        /// <summary>
        /// 是否轧账
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public bool IsEndstate()
        {
            // ToLower makes the match case-insensitive, so "IN" and "In" both give true; any other
            // value gives false.
            return CommonFunc.GetSysValue("EndState").ToLower().Equals("in");
        }

        /// <summary>
        /// 过滤要不要红字显示
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        [NeedSyncProxy]
        [WebMethod]
        public IHashObject RedOrNot(string condition)
        {
            // Passes the caller's string straight to P_Gbl_GetSysValue and returns its result
            // unchanged.
            IHashObject ht = OperationReportProc.P_Gbl_GetSysValue(condition);
            return ht;
        }


        /// <summary>
        /// 否能删除当前单据
        /// </summary>
        /// <param name="vchcode"></param>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public DataTable DeleteOrNot(string vchcode)
        {
            return OperationReportProc.DeleteOrNot(vchcode);
        }

        /// <summary>
        /// 判断单据票据勾兑是否对账开票发货 true 可以
        /// </summary>
        /// <param name="vchcode"></param>
        /// <returns></returns>
        [NeedSyncProxy]
        [WebMethod]
        public DataTable TicketOrNot(string vchcode)
        {
            return OperationReportProc.TicketOrNot(vchcode);
        }
        /// <summary>
        /// 判断单据是否存在
        /// </summary>
        /// <param name="vchcode"></param>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public DataTable EndOrNot(string vchcode)
        {
            System.Data.DataTable dtb = OperationReportProc.EndOrNot(vchcode);
            return dtb;
        }

        /// <summary>
        /// 询价单判断单据是否存在 true 存在
        /// </summary>
        /// <param name="vchcode"></param>
        /// <returns></returns>
        [NeedSyncProxy]
        [WebMethod]
        public bool EndOrNotXJ(int vchcode)
        {
            // isnull turns a missing Userover flag into 0, so only a stored 1 gives true. Because
            // vchcode is an int, the formatted SQL holds only digits at that spot.
            int currentSopOut = CommonFunc.GetIntValueFromSQL(string.Format("select isnull(Userover,0) From T_XunJia_DlyNdx where vchcode = {0}", vchcode));
            return currentSopOut == 1;
        }
        /// <summary>
        /// 判断单据存在
        /// </summary>
        /// <param name="vchcode"></param>
        /// <param name="vchtype"></param>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public bool ExistOrNot(int vchcode, int vchtype)
        {
            // Unions code/type pairs from six document tables and counts rows that match both
            // values. For example, vchcode 12 and vchtype 11 count rows where vchcode = '12' and
            // vchtype = '11'. Any count above zero means the document is in at least one of the
            // tables.
            string sql = string.Format("select count(vchcode) as conut from (select vchcode,vchtype from DlyNdx "
            + " union all select vchcode,vchtype from DlyNdxSc union all select vchcode,vchtype from DlyNdxOrder union all select vchcode,vchtype from T_Jxc_InvoiceDlyNdx "
            + " union all select vchcode,vchtype from T_XunJia_DlyNdx "
            + "union all select vchcode,vchtype from DlyNdxGX)a where vchcode = '{0}'  and vchtype = '{1}'", vchcode, vchtype);
            int count = CommonFunc.GetIntValueFromSQL(sql);
            return count > 0;
        }

        /// <summary>
        /// 查询不查询
        /// </summary>
        /// <param name="vchcode"></param>
        /// <returns></returns>
        [NeedSyncProxy]
        [WebMethod]
        public DataTable SelectOrNot(string vchcode)
        {
            return OperationReportProc.SelectOrNot(vchcode);
        }

        /// <summary>
        /// 检查票据发票是否可以删除(存在返回true)
        /// </summary>
        /// <param name="vchtype"></param>
        /// <param name="relation"></param>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public bool CheckBill(int vchtype, int relation)
        {
            // A new CheckFunction is built on each call. relation is passed to CheckBillRelation
            // as the function number, in the same way CheckVchtypeCanDelete passes 5.
            ServerCommonLibrary.Common.CheckFunction cf = new ServerCommonLibrary.Common.CheckFunction();
            bool result = cf.CheckBillRelation(vchtype, relation);
            return result;
        }


        [NeedSyncProxy]
        [WebMethod]
        public string CheckVchtypeCanDelete(int vchtype, string sNumber)
        {
            ServerCommonLibrary.Common.CheckFunction cf = new ServerCommonLibrary.Common.CheckFunction();
            // An empty return string means deletion is allowed. Otherwise the message names
            // sNumber so the client can show which document was refused.
            if (!cf.CheckBillRelation(vchtype, 5))//权限功能号为5表示该单据是否能删除
            {
                return string.Format("您没有删除单据【{0}】的权限。", sNumber);
            }
            return "";
        }

        /// <summary>
        /// 复制成草稿
        /// </summary>
        /// <param name="vchcode"></param>
        /// <param name="vchtype"></param>
        /// <param name="szNumber"></param>
        /// <param name="procName"></param>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public DefaultRetData Copytodraft(string vchcode,string vchtype,string szNumber,string procName) 
        {
            // vchtype and vchcode arrive as strings, and int.Parse throws FormatException on
            // non-numeric text before BillCopyToDraft runs. Note that BillCopyToDraft takes
            // vchtype first.
            return BillFunc.BillCopyToDraft(int.Parse(vchtype), int.Parse(vchcode), szNumber, procName);
        }


        /// <summary>
        /// 设置大于0
        /// </summary>
        /// <param name="vchcode"></param>
        /// <param name="vchtype"></param>
        /// <returns></returns>
        private int UpdateAbs(int vchcode, string vchtype,DbHelper dbHelper)
        {
            // Builds one SQL batch for document vchcode from the first type rule that matches and
            // runs it on the caller's dbHelper. It returns -1 only when ExecuteNonQuerySQL reports
            // a negative count. It returns 0 when no rule matches or when execution succeeds.
            string sql = "";
            // For types in AbsVchTypes, Qty and all prices become non-negative, and totals are
            // made absolute except on the rows the filter below excludes.
            if (AppUtils.CheckExists(vchtype, AbsVchTypes))
            {
                sql = string.Format("Update bakdly Set Qty = abs(Qty) Where VchCode = {0}", vchcode);
                sql = string.Format("{0}{1}",sql,
                    string.Format("Update bakdly Set DisCountPrice = abs(DisCountPrice), costprice = abs(costprice), price = abs(price), taxprice = abs(taxprice) Where VchCode ={0}", vchcode));
                sql = string.Format("{0}{1}",sql,
                    string.Format("Update bakdly Set discounttotal = abs(discounttotal), costtotal = abs(costtotal) Where VchCode ={0} and ((vchtype not in (6,11,34,45) or qty<>0) or UsedType <> 1) and (UsedType <> 6)", vchcode));
                sql = string.Format("{0}{1}",sql,
                    string.Format("Update bakdly Set total = abs(total), taxtotal = abs(taxtotal), tax_total = abs(tax_total) Where VchCode = {0} and ((vchtype not in (6,11,34,45) or qty<>0) or UsedType <> 1) and (UsedType <> 6)", vchcode));
            }
            else if (AppUtils.CheckExists(vchtype, AbsTotalVchTypes))
            {
                sql = string.Format("Update bakdly Set Qty = abs(Qty) Where VchCode = {0}", vchcode);
                // Each total takes the sign of its matching price. A price of -2 forces
                // -ABS(total), a price of 0 keeps the stored total, and a price of 3 forces
                // ABS(total). TaxTotal is set to 0, and the prices themselves are not changed in
                // this branch.
                sql = string.Format("{0}{1}", sql,
                    string.Format(@"Update bakdly Set 
                DisCountTotal = (CASE WHEN DisCountPrice<0 THEN -ABS(DisCountTotal) WHEN DisCountPrice = 0 THEN DisCountTotal ELSE ABS(DisCountTotal) END),  
                CostTotal = (CASE WHEN CostPrice<0 THEN -ABS(CostTotal) WHEN CostPrice=0 THEN CostTotal ELSE ABS(CostTotal) END), 
                Total = (CASE WHEN Price<0 THEN -ABS(Total) WHEN Price=0 THEN TOTAL ELSE ABS(Total) END), 
                Tax_Total = (CASE WHEN TaxPrice<0 THEN -ABS(Tax_Total) WHEN TaxPrice=0 THEN Tax_Total ELSE ABS(Tax_Total) END), 
                TaxTotal = 0 Where VchCode ={0}  ", vchcode));
            }
            else if (vchtype == "140")
            {
                // For type 140, totals are signed by Qty instead. With Qty -4 and a nonzero price,
                // Total becomes -ABS(Total); a zero price keeps the stored value, except for
                // DisCountTotal, which has no price test. The prices are made absolute in the next
                // statement of the same batch, so these CASE tests still see the original prices.
                sql = string.Format(@"Update bakdly Set DisCountTotal = (CASE WHEN Qty<0 THEN -ABS(DisCountTotal) ELSE ABS(DisCountTotal) END), 
                CostTotal = (CASE WHEN CostPRICE=0 THEN CostTotal WHEN QTY<0 THEN -ABS(CostTotal) ELSE ABS(CostTotal) END), 
                Total = (CASE WHEN PRICE=0 THEN Total WHEN QTY<0 THEN -ABS(Total) ELSE ABS(Total) END), 
                Tax_Total = (CASE WHEN TaxPRICE=0 THEN Tax_Total WHEN QTY<0 THEN -ABS(Tax_Total) ELSE ABS(Tax_Total) END), 
                TaxTotal = 0 Where VchCode = {0}", vchcode);
                sql = string.Format("{0}{1}",sql,string.Format("Update bakdly Set DisCountPrice = abs(DisCountPrice), costprice = abs(costprice), price = abs(price), taxprice = abs(taxprice) Where VchCode ={0}",vchcode));
            }
            else if (vchtype == "141")
            {
                // For type 141, only discount is made absolute.
                sql = string.Format("Update bakdly Set discount = abs(discount) Where VchCode = {0}", vchcode);
            }
            if (sql == "")
                return 0;
            else if (dbHelper.ExecuteNonQuerySQL(sql) < 0)
                return -1;
            return 0;
        }

        /// <summary>
        /// 是否是批量表订单
        /// </summary>
        /// <param name="iVchCode"></param>
        /// <param name="nVchtype"></param>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public int IsBatchOrder(string iVchCode, string nVchtype)
        {
            return OperationReportProc.IsBatchOrder(iVchCode, nVchtype);
        }

        /// <summary>
        /// 是否是采购交货的AbsType类型
        /// </summary>
        /// <param name="iVchCode"></param>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public int IsBuySelectedOrder(string iVchCode)
        {
            return OperationReportProc.IsBuySelectedOrder(iVchCode);
        }


        /// <summary>
        /// 是否是销售交货的AbsType类型
        /// </summary>
        /// <param name="iVchCode"></param>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public int IsSellSelectedOrder(string iVchCode)
        {
            return OperationReportProc.IsSellSelectedOrder(iVchCode);
        }


        /// <summary>
        /// 判断单据是否存在上游单据
        /// </summary>
        /// <param name="iVchCode"></param>
        /// <param name="iVchType"></param>
        /// <returns></returns>
        [NeedSyncProxy]
        [WebMethod()]
        public bool IsBillUpGridNull(string iVchCode, string iVchType)
        {
            return OperationReportProc.IsBillUpGridNull(iVchCode, iVchType);
        }

        /// <summary>
        /// 调拨出库单是否能复制到草稿
        /// </summary>
        /// <param name="iVchCode"></param>
        /// <param name="iVchType"></param>
        /// <returns></returns>
        [WebMethod()]
        [NeedSyncProxy]
        public bool IsBillAllotOutStockRight(string iVchCode, string iVchType)
        {
            return OperationReportProc.IsBillAllotOutStockRight(iVchCode, iVchType);
        }

        /// <summary>
        /// Uses CommonFunc.GetLimit to check the given function number in place of the base class
        /// check.
        /// </summary>
        [NeedSyncProxy]
        [WebMethod]
        public override bool GetLimit(int functionNo)
        {
            return CommonFunc.GetLimit(functionNo);
        }

    }

    [Serializable]
    public class TimingWaterAccountDataSource : BaseReportPagerSource
    {
        public TimingWaterAccountDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            // Assigns queryParams explicitly; DoQuery casts this field back to HashObject when
            // calling the procedure.
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] tables = OperationReportProc.P_Jxc_QueryWorkDlyndx(dbHelper, (HashObject)queryParams);

            // When the procedure returns a second table, it becomes doSumTable. Otherwise only the
            // first table is returned and doSumTable is left as it was.
            if (tables.Length > 1)
            {
                doSumTable = tables[1];
            }
            return tables[0];
        }
    }

    [Serializable]
    public class TimingWaterAccountDataSourceOther : BaseReportPagerSourceOther
    {
        public TimingWaterAccountDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            // Only the first result table is used here; the footer for this source comes from
            // AddSummaryItems.
            DataTable[] tables = OperationReportProc.P_Jxc_QueryWorkDlyndx(dbHelper, (HashObject)queryParams);
            return tables[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // Only the total column is summed in the footer.
            items.Add("total");
        }
    }
}
