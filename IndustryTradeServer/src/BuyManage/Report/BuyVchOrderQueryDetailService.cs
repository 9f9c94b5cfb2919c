/*
 * Serves a single page for order execution analysis that handles either purchase or sales orders.
 * The mode comes from cMode. Initialize sets the function number before the base setup runs. Both
 * grid sources are built from PageParams and query through
 * OperationReportProc.QueryVchOrderQueryBill. One source also keeps a second result set for footer
 * values. The web methods check bill and detail rights, check bill relations, and stop or restore
 * order lines through the P_JXC_StopOrRestoreOrder procedure.
 */
using System;
using System.Web;
using CommonServer;
using CommonServer.Report;
using ServerCommonLibrary.Proc;

using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using System.Data;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.BuyManage.Report
{
    /// <summary>
    /// 经营报表 - 采购订单执行分析（同时处理查看销售订单执行分析，1154为销售），需修改功能号functionno  为1090（采购） or 1154（销售)
    /// </summary>
    public class BuyVchOrderQueryService : DetailReportParentService
    {
        public override void Initialize()
        {
            // A cMode of "I" selects 1090 and the caption 采购订单查询. Any other value, including a
            // missing one, selects 1154 and 销售订单查询.
            string cMode = PageParams.GetValue<string>("cMode");
            functionno = cMode == "I" ? 1090 : 1154;
            // functionno and FunNo are set before base.Initialize() runs, so anything it reads
            // from them already reflects the chosen mode.
            PageParams["FunNo"] = functionno;
            base.Initialize();
            Context["FormCaption"] = (cMode == "I" ? "采购订单查询" : "销售订单查询");
            Context["queryParams"] = queryParams;
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            // The queryParams argument is ignored, and PageParams, which now holds FunNo, is
            // passed instead. GetGridDataByServerPager does the same.
            return new VchOrderQueryDataSource(AppUtils.ConnectionString, (HashObject)PageParams);
        }

        public override CommonServer.Report.BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new VchOrderQueryDataSourceOther(AppUtils.ConnectionString, (HashObject)PageParams);
        }

        /// <summary>
        /// 检查当前单据是否能使用该功能
        /// </summary>
        [NeedSyncProxy]
        [WebMethod]
        public void CheckBillDetailLimit(int vchtype, int detailNo, string btnCaption)
        {
            // CheckError raises an error when the user lacks the right for the bill's function
            // number. The detail check below runs only if that check passes.
            string billName = GlobalStaticParams.GetBillName(vchtype);
            //------------------------判断单据是否有使用该功能----------------
            CommonFunc.CheckError(!CommonFunc.GetLimit(GlobalStaticParams.GetBillFunctionNo(vchtype)), string.Format("你没有{0}的权限，不能使用{1}功能。", billName, btnCaption));
            //------------------------判断单据的明细是否有使用该功能----------
            if (detailNo != 0)
            {
                // A detailNo of 0 skips the detail check. Only the caption 中止执行 adds one: for
                // example, detailNo 3 checks detail right 3 of the bill's function number. Every
                // other caption passes.
                switch (btnCaption)
                {
                    case "中止执行":
                        CommonFunc.CheckError(!CommonFunc.GetDetailLimit(GlobalStaticParams.GetBillFunctionNo(vchtype), detailNo), string.Format("你没有{0}的{1}权限，不能使用{1}功能。", billName, btnCaption));
                        break;
                    case "限额设置":
                        break;
                    default:
                        break;
                }

            }
        }

        /// <summary>
        /// 检查vch_order是否有下级单据
        /// </summary>
        /// <param name="vchtype"></param>
        /// <returns>true有下级  false无下级</returns>
        [WebMethod]
        [NeedSyncProxy]
        public bool CheckVchtypeCanDelete(int vchtype)
        {
            CheckFunction check = new CheckFunction();
            // The result comes straight from CheckBillRelation with a fixed second argument of 5.
            // This method adds no logic of its own.
            return check.CheckBillRelation(vchtype, 5);
        }

        /// <summary>
        /// 中止执行，恢复执行
        /// </summary>
        /// <param name="xmlString">从表數據</param>
        /// <param name="aMode">中止执行为0,恢复执行为1</param>
        /// <returns></returns>
        [NeedSyncProxy]
        [WebMethod]
        public IHashObject StopOrRestoreOrder(string xmlString, bool aMode)
        {
            IHashObject result;
            DataTable dataTable;
            // result and dataTable are declared outside the using block, so they are still
            // available after dbHelper is disposed.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@XmlString", xmlString);
                // The operator id comes from the session user, not from the caller. aMode and the
                // fixed vch type 150 are passed to the procedure as given.
                dbHelper.AddParameter("@operatorId", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@aMode", aMode);
                dbHelper.AddParameter("@iVchType", 150);
                // @count is registered as an output parameter starting at 0, so the value the
                // procedure sets is returned in result.
                dbHelper.AddOutputParameter("@count", 0);
                dataTable = dbHelper.ExecuteProcedureAndOutputParameter("P_JXC_StopOrRestoreOrder", out result);
            }
            // The first returned table is added to the output-parameter hash under the key
            // DataTable, so the caller gets both from one object.
            result["DataTable"] = dataTable;
            return result;
        }

        [NeedSyncProxy]
        [WebMethod]
        public override bool GetLimit(int functionNo)
        {
            // Exposed as a web method so that the page can ask for any function right directly.
            return CommonFunc.GetLimit(functionNo);
        }
    }

    /// <summary>
    /// Paged source for the order grid. A second result set from QueryVchOrderQueryBill, when
    /// present, is kept as doSumTable.
    /// </summary>
    [Serializable]
    public class VchOrderQueryDataSource : BaseReportPagerSource
    {

        public VchOrderQueryDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <returns></returns>
        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] dataTable = OperationReportProc.QueryVchOrderQueryBill(dbHelper, (HashObject)queryParams);
            if (dataTable.Length > 1)
                doSumTable = dataTable[1];
            return dataTable[0];
        }
    }

    [Serializable]
    public class VchOrderQueryDataSourceOther : BaseReportPagerSourceOther
    {
        public VchOrderQueryDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }
        /// <summary>
        /// Uses the same query as VchOrderQueryDataSource.DoQuery but returns only the first table.
        /// </summary>
        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            DataTable[] dataTable = OperationReportProc.QueryVchOrderQueryBill(dbHelper, (HashObject)queryParams);
            return dataTable[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // Footer columns are registered by name only; this source supplies no values for them.
            items.Add("total");
            items.Add("tax_total");

            items.Add("userdefined14");
            items.Add("userdefined15");
            items.Add("userdefined16");
        }
    }
}
