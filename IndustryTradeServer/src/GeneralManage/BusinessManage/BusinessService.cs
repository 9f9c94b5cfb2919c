/*
 * Bill management page, built on the receive-and-pay report base. SetQueryParams adds an Id of 0
 * and the login date as ToDate to the base query values. GetGridData wraps those values in
 * BankBillManageDataSource, whose DoQuery runs P_Xiwa_GetTicket. If a second table comes back,
 * DoQuery keeps it as the summary. The web methods complete a bill through P_CN_GetTicket and look
 * up a counterparty full name. They also read the Finish flag or the row count of T_CN_Ticket for
 * a bill id.
 */
using System;
using System.Data;
using ServerCommonLibrary.Common;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa;
using Galbenia.XiWa.Script;
using Galbenia.Web;
using ServerCommonLibrary.Proc;
using IndustryTradeServer.GeneralManage.Report;
using CommonServer.Report;

namespace IndustryTradeServer.GeneralManage.BusinessManage
{
    /// <summary>
    /// 票据管理页面服务
    /// </summary>
    public class BankBillManageService : RPBaseReportService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void SetQueryParams()
        {
            // The base values are set first, so these two keys replace any base value with the
            // same name.
            base.SetQueryParams();
            queryParams["Id"] = 0;
            queryParams["ToDate"] = CurrentUser.GetCurrentLogOnDate();
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            // A new data source is made per call from the connection string and the given query
            // values.
            return new BankBillManageDataSource(AppUtils.ConnectionString, queryParams);
        }

        /// <summary>
        /// 票据完成
        /// </summary>
        /// <param name="param">参数</param>
        [WebMethod]
        public void BillOver(IHashObject param)
        {
            // total is set to 0 in the caller's object before the procedure call.
            param["total"] = 0;
            int result = ReceiveAndPayOutProc.P_CN_GetTicket((HashObject)param);
            // A negative result reports the failure message; zero or more is taken as success.
            CommonFunc.CheckError(result < 0, "完成票据错误，请稍候重试。");
        }

        /// <summary>
        /// 通过uc中的对方单位id获得全名
        /// </summary>
        /// <param name="typeId">编码</param>
        /// <returns>全名</returns>
        [WebMethod, NeedSyncProxy]
        public string GetBtypeFullName(string typeId)
        {
            // The lookup is delegated to BaseLocalData.
            return BaseLocalData.GetBtypeFullName(typeId);
        }

        /// <summary>
        /// 判断票据是否完成
        /// </summary>
        /// <param name="billId">票据Id</param>
        /// <returns>如果票据已完成返回true，否则返回false</returns>
        [WebMethod, NeedSyncProxy]
        public bool BillIsFinished(int billId)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                const string SQL = @"SELECT Finish FROM dbo.T_CN_Ticket WHERE ID = @BillId";
                db.AddParameter("@BillId", billId);
                // Only a Finish value that converts to 1 counts as finished; any other value gives
                // false.
                int result = AppUtils.ToInt32(db.ExecuteScalerSQL(SQL));
                return result == 1;
            }
        }
        #region 检测票据是否存在
        /// <summary>
        /// 检测票据是否存在
        /// </summary>
        /// <param name="billId">票据Id</param>
        /// <returns>如果票据存在返回true，否则返回false</returns>
        [WebMethod, NeedSyncProxy]
        public bool BillIsExists(int billId)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                const string SQL = @"SELECT Count(*) FROM dbo.T_CN_Ticket WHERE ID = @BillId";
                db.AddParameter("@BillId", billId);
                // COUNT(*) always returns one value, so a missing bill gives 0 and false.
                int result = AppUtils.ToInt32(db.ExecuteScalerSQL(SQL));
                return  result > 0;
            }
        }
        #endregion
    }
    /// <summary>
    /// 银行票据管理，用于银行票据管理查询时使用
    /// </summary>
    [Serializable]
    public class BankBillManageDataSource : BaseReportPagerSource
    {
        public BankBillManageDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
        }
        /// <summary>
        /// The procedure returns an array of tables. The first holds the grid rows; a second, when
        /// present, is kept in doSumTable, otherwise doSumTable is left unchanged.
        /// </summary>
        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] dts = ReceiveAndPayOutProc.P_Xiwa_GetTicket(dbHelper, queryParams);
            if (dts.Length > 1)
                this.doSumTable = dts[1];

            return dts[0];
        }
    }
}
