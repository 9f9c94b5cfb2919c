/*
 * Serves the purchase and sales order query. cMode "I" selects the purchase function number and
 * caption, and any other value selects the sales ones. Both grid sources are built from
 * PageParams. Further web methods check bill permissions, ask whether a bill type can be deleted,
 * stop or restore orders through a stored procedure, and expose the function limit check to the
 * client.
 */
using System;
using System.Data;
using System.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.SaleManage.Report
{
    /// <summary>
    /// 采购订单、销售订单 服务
    /// </summary>
    public class VchOrderQueryService : DetailReportParentService
    {
        public override void Initialize()
        {
            var cMode = PageParams.GetValue<string>("cMode");
            // Any cMode other than "I", including a missing one, gives 1154. The number is also
            // stored in PageParams as FunNo before base.Initialize runs.
            functionno = cMode == "I" ? 1090 : 1154;
            PageParams["FunNo"] = functionno;
            base.Initialize();
            Context["FormCaption"] = cMode == "I" ? "采购订单查询" : "销售订单查询";
            Context["queryParams"] = queryParams;
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            // The source is built from PageParams, which carries cMode and FunNo as set in
            // Initialize.
            return new VchOrderQueryDataSource(AppUtils.ConnectionString, PageParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(Galbenia.Web.Script.HashObject queryParams)
        {
            return new VchOrderQueryDataSourceOther(AppUtils.ConnectionString, PageParams);
        }

        /// <param name="vchtype"></param>
        /// <param name="detailNo"></param>
        /// <param name="btnCaption"></param>
        [NeedSyncProxy]
        [WebMethod]
        public void CheckBillDetailLimit(int vchtype, int detailNo, string btnCaption)
        {
            var vchName = GlobalStaticParams.GetBillName(vchtype);
            // The bill's general permission is checked first. The stop-execution detail permission
            // is checked only when detailNo is nonzero and the button caption equals the
            // stop-execution text; any other caption with a nonzero detailNo gets no further
            // check.
            CommonFunc.CheckError(!CommonFunc.GetLimit(GlobalStaticParams.GetBillFunctionNo(vchtype)), string.Format("你没有{0}的权限，不能使用{1}功能。", vchName, btnCaption));
            if (detailNo != 0)
            {
                if (btnCaption == "中止执行")
                {
                    CommonFunc.CheckError(!CommonFunc.GetDetailLimit(GlobalStaticParams.GetBillFunctionNo(vchtype), detailNo), string.Format("你没有{0}的中止执行权限，不能使用{1}功能。", vchName, btnCaption));
                }
            }
        }
        
        [NeedSyncProxy]
        [WebMethod]
        public bool CheckVchtypeCanDelete(int vchtype)
        {
            CheckFunction checkFunction = new CheckFunction();
            // The result is whatever CheckBillRelation returns for this bill type with a second
            // argument of 5.
            return checkFunction.CheckBillRelation(vchtype, 5);
        }

        [WebMethod]
        [NeedSyncProxy]
        public IHashObject StopOrRestoreOrder(string xmlString, bool aMode)
        {
            IHashObject returnValue = new HashObject();
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@XmlString", xmlString);
                dbHelper.AddParameter("@operatorId", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@aMode", aMode);
                // The bill type parameter is always 151 here, whatever cMode the page was opened
                // with.
                dbHelper.AddParameter("@iVchType", 151);
                // The @count output starts at 0 and comes back, with the other output values, in
                // returnValue.
                dbHelper.AddOutputParameter("@count", 0);

                // The out argument replaces the HashObject created above, and the returned table
                // is then added to it under the DataTable key.
                DataTable billNumbersTable = dbHelper.ExecuteProcedureAndOutputParameter("P_JXC_StopOrRestoreOrder", out returnValue);
                returnValue["DataTable"] = billNumbersTable;
            }

            return returnValue;
        }

        [WebMethod]
        [NeedSyncProxy]
        public override bool GetLimit(int functionNo)
        {
            // Exposes the permission check as a web method; the result is CommonFunc.GetLimit for
            // the given number.
            return CommonFunc.GetLimit(functionNo);
        }
    }

    [Serializable]
    public class VchOrderQueryDataSource : BaseReportPagerSource
    {
        public VchOrderQueryDataSource(string value, Galbenia.Web.Script.HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(Galbenia.Web.Script.DbHelper dbHelper)
        {
            var returnData = OperationReportProc.QueryVchOrderQueryBill(dbHelper, queryParams);
            // A second result table, when present, becomes the footer sum table; any further
            // tables are ignored.
            if (returnData.Length > 1)
                doSumTable = returnData[1];

            return returnData[0];
        }
    }

    [Serializable]
    public class VchOrderQueryDataSourceOther : BaseReportPagerSourceOther
    {
        public VchOrderQueryDataSourceOther(string value, Galbenia.Web.Script.HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(Galbenia.Web.Script.DbHelper dbHelper)
        {
            var returnData = OperationReportProc.QueryVchOrderQueryBill(dbHelper, queryParams);
            return returnData[0];
        }

        /// <summary>
        /// The footer lists columns by name only. The client-paged source in this file defines no
        /// footer list of its own.
        /// </summary>
        public override void AddSummaryItems(Galbenia.Web.Script.SummaryItemCollection items)
        {
            items.Add("total");
            items.Add("tax_total");
            items.Add("userdefined14");
            items.Add("userdefined15");
            items.Add("userdefined16");
        }
    }
}
