/*
 * Provides a detail report whose rows come from P_XunJia_GetPleaseBuyBill, together with
 * permission checks and a stop/restore action on bill lines. The client-paged source also keeps
 * the procedure's second table as totals, while the server-paged source returns only the first.
 * CheckBillDetailLimit, CheckVchtypeCanDelete and GetLimit only query permission or relation
 * state. StopOrRestoreOrder is the method that changes data, through the
 * P_XunJia_StopOrRestoreOrder procedure.
 */
using System;
using System.Data;
using CommonServer.Report;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.BuyManage.Report
{
    public class PleaseBuyDetailService : DetailReportParentService
    {
        public override void Initialize()
        {
            // Set before base.Initialize so the function number is already in place while the base
            // initialization runs.
            functionno = 2048;
            base.Initialize();
        }
        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new PleaseBuyDetailDataSource(AppUtils.ConnectionString, queryParams);

        }
        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new PleaseBuyDetailDataSourceOther(AppUtils.ConnectionString, queryParams);

        }

        #region 业务基本功能

        [WebMethod, NeedSyncProxy]
        /// <summary>
        /// 权向控制方法
        /// </summary>
        /// <param name="vchtype">单据类型</param>
        /// <param name="detailNo">明细ID</param>
        /// <param name="btnCaption">按钮名称</param>
        public void CheckBillDetailLimit(int vchtype, int detailNo, string btnCaption)
        {
            // CommonFunc.CheckError receives true when the permission is missing, together with a
            // message naming the bill and the button caption.
            string billName = GlobalStaticParams.GetBillName(vchtype);
            //判断是否有单据权向
            CommonFunc.CheckError(!CommonFunc.GetLimit(GlobalStaticParams.GetBillFunctionNo(vchtype)), string.Format("你没有{0}的权限，不能使用{1}功能。", billName, btnCaption));
            // A detailNo of 0 skips the stop/restore permission check, so only the bill-level
            // permission is tested.
            if (detailNo != 0)
                //判断是否有中止/恢复执行权限
                CommonFunc.CheckError(!CommonFunc.GetDetailLimit(GlobalStaticParams.GetBillFunctionNo(vchtype), detailNo), string.Format("你没有{0}的中止/恢复执行权限，不能使用{1}功能。", billName, btnCaption));
        }

        /// <summary>
        ///  single判断方法
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public bool CheckVchtypeCanDelete(int vchtype)
        {
            // Passes the vchtype with the fixed argument 5 and returns the relation check's answer
            // unchanged.
            CheckFunction function = new CheckFunction();
            return function.CheckBillRelation(vchtype, 5);
        }

        [WebMethod, NeedSyncProxy]
        /// <summary>
        /// 执行,中止方法
        /// </summary>
        /// <param name="aMode">T执行/F中止</param>
        public IHashObject StopOrRestoreOrder(string xmlString, bool aMode)
        {
            IHashObject result = new HashObject();
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The document type is fixed at 142 here rather than taken from the caller. @count
                // is registered as an output parameter initialised to 0.
                dbHelper.AddParameter("@XmlString", xmlString);
                dbHelper.AddParameter("@operatorId", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@aMode", aMode);
                dbHelper.AddParameter("@iVchType", 142);
                dbHelper.AddOutputParameter("@count", 0);
                // Output parameters come back through result, replacing the empty hash created
                // above. The returned table is then stored in it under the key DataTable, so the
                // caller gets both in one object.
                DataTable resultTable = dbHelper.ExecuteProcedureAndOutputParameter("P_XunJia_StopOrRestoreOrder", out result);
                result["DataTable"] = resultTable;
            }
            return result;

        }

        [WebMethod, NeedSyncProxy]
        public override bool GetLimit(int functionNo)
        {
            return CommonFunc.GetLimit(functionNo);
        }

        #endregion

    }

    [Serializable]
    public class PleaseBuyDetailDataSource : BaseReportPagerSource
    {
        public PleaseBuyDetailDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] result = OperationReportProc.P_XunJia_GetPleaseBuyBill(dbHelper, (HashObject)queryParams);
            // The second table becomes the totals only when the procedure returns more than one
            // table.
            if (result.Length > 1)
                doSumTable = result[1];
            return result[0];
        }
    }

    [Serializable]
    public class PleaseBuyDetailDataSourceOther : BaseReportPagerSourceOther
    {
        public PleaseBuyDetailDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            // Only the first table is returned. This source does not keep the totals table.
            DataTable[] result = OperationReportProc.P_XunJia_GetPleaseBuyBill(dbHelper, (HashObject)queryParams);
            return result[0];
        }
    }
}
