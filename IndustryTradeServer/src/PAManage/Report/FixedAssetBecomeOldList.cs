/*
 * Lists fixed assets through P_XIWA_FixedAssetBecomeOldList: Initialize builds the pager source
 * from the inherited queryParams, whose SelectIndex becomes the procedure's @nPeriod, and DoQuery
 * returns the first result set while keeping any second one as the totals table.
 */
using System;
using System.Data;
using CommonServer.Report;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using IndustryTradeServer.PAManage.BusinessManage;
namespace IndustryTradeServer.PAManage.Report
{
    public class FixedAssetBecomeOldListService : FixedAssetBaseService
    {
        public override void Initialize()
        {
            base.Initialize();
            Context["dataSource"] = GetGridData(queryParams);
        }

        /// <summary>
        /// 获取表格数据源
        /// </summary>
        public FixedAssetBecomeOldListDataSource GetGridData(IHashObject param)
        {
            // The param argument is ignored; the queryParams field is used, and it becomes null in
            // the source if it is not a HashObject.
            return new FixedAssetBecomeOldListDataSource(AppUtils.ConnectionString,
                                        queryParams as HashObject);
        }
    }

    //固定资产使用年限到期明细
    [Serializable]
    public class FixedAssetBecomeOldListDataSource : BaseReportPagerSource
    {
        public FixedAssetBecomeOldListDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper db)
        {

            db.AddParameter("@nPeriod", this.queryParams.GetValue<int>("SelectIndex"));

            DataTable[] _dataTables = db.ExecuteProcedureEx("P_XIWA_FixedAssetBecomeOldList");

            // Only a second result set fills doSumTable; the first is always the returned rows.
            if (_dataTables.Length > 1)
            {
                this.doSumTable = _dataTables[1];
            }

            return _dataTables[0];
        }
    }
}
