using System;
using System.Data;
using Galbenia.XiWa.Script;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using System.Web.UI.WebControls;
using Carpa;

namespace IndustryTradeServer.StockManage.Report {
    /// <summary>
    /// 存货批号数量明细表
    /// </summary>
    public class StockBatchNumberQuantityListService : DetailReportParentService {
        public override void Initialize()
        {
            base.Initialize();
            //查询条件表头显示 多余字段，以免列宽变化，用来模拟列宽查询条件
            queryParams["queryFields"] = null;
            Context["Title"] = "存货批号数量明细表";
        }
        /// <summary>
        /// 创建明细账查询数据数据源
        /// </summary>
        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new StockBatchNumberQuantityListDataSource(AppUtils.ConnectionString, queryParams);            
        }

        #region 分页获取数据
        /// <summary>
        /// 获取数据通过后台分页
        /// </summary>
        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new StockBatchNumberQuantityListDataSourceOther(AppUtils.ConnectionString, queryParams);
        }
        #endregion
    }
    #region 数据源类
    /// <summary>
    /// 批次号数量查询
    /// </summary>
    [Serializable]
    public class StockBatchNumberQuantityListDataSource : BaseReportPagerSource {
        public StockBatchNumberQuantityListDataSource(string value, HashObject queryParams)
            : base(value, queryParams) {
            this.queryParams = queryParams;
        }
        protected override DataTable DoQuery(DbHelper dbHelper) {
            DataTable[] data = OperationReportProc.p_XIWA_BatchGoodsDetail(dbHelper, queryParams);
            
            return data[0];
        }         
    }
    #endregion
     #region 数据源类
    /// <summary>
    /// 批次号数量查询
    /// </summary>
    [Serializable]
    public class StockBatchNumberQuantityListDataSourceOther : BaseReportPagerSourceOther
    {
        public StockBatchNumberQuantityListDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }
        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            DataTable[] data = OperationReportProc.p_XIWA_BatchGoodsDetail(dbHelper, this.queryParams);            
            return data[0];
        }
    }
    #endregion
}
