/*
 * Serves the custom stock statistics detail report. SetQueryParams normalises two type-id filters
 * according to LMode before the data source runs P_Xiwa_GoodsStocksListCustom, and Initialize
 * exposes IsGM as the negation of IsCMSQ.
 */
using System;
using System.Web;
using System.Data;
using CommonServer;
using CommonServer.Report;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.StockManage.Report
{
    /// <summary>
    /// 库存统计（自定义统计）明细表;
    /// </summary>
    public class CustomQtyDetailService : DetailReportParentService
    {
        /// <summary>
        /// 全部的ID编号;
        /// </summary>
        private const string AllId = "00000";

        public override void Initialize()
        {
            base.Initialize();
            this.Context["IsGM"] = !CommonFunc.IsCMSQ();
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new CustomQtyDetailDataSource(AppUtils.ConnectionString, queryParams);
        }

        /// <summary>
        /// 查询明细信息;
        /// </summary>
        protected override void SetQueryParams()
        {
            base.SetQueryParams();
            // LMode decides which filter applies. A value of 0 keeps both ids and defaults empty
            // ones to AllId; 1 clears Custom1TypeId and defaults an empty Custom2TypeId; 2 clears
            // Custom2TypeId and defaults an empty Custom1TypeId. For example, LMode 1 with
            // Custom1TypeId "00012" and no Custom2TypeId writes "" and "00000".
            int lmode = queryParams.GetValue<int>("LMode");
            string custom1TypeId = queryParams.GetValue<string>("Custom1TypeId");
            string custom2TypeId = queryParams.GetValue<string>("Custom2TypeId");
            switch (lmode)
            {
                case 0: //存货品牌;
                    if (string.IsNullOrEmpty(custom1TypeId) || custom1TypeId == AllId)
                        custom1TypeId = AllId;
                    if (string.IsNullOrEmpty(custom2TypeId) || custom2TypeId == AllId)
                        custom2TypeId = AllId;
                    break;
                case 1://存货属性;
                    custom1TypeId = "";
                    if (string.IsNullOrEmpty(custom2TypeId))
                        custom2TypeId = AllId;
                    break;
                case 2://仓库;
                    custom2TypeId = "";
                    if (string.IsNullOrEmpty(custom1TypeId))
                        custom1TypeId = AllId;
                    break;
            }

            // Both ids are written back in every case; for any LMode other than 0, 1 or 2, they
            // keep the values that were read.
            queryParams["Custom1TypeId"] = custom1TypeId;
            queryParams["Custom2TypeId"] = custom2TypeId;
        }
    }

    [Serializable]
    public class CustomQtyDetailDataSource : BaseReportPagerSource
    {
        public CustomQtyDetailDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] ds = OperationReportProc.P_Xiwa_GoodsStocksListCustom(dbHelper, queryParams);
            // A second result table, when present, becomes doSumTable, and the first table holds
            // the rows.
            if (ds.Length > 1) doSumTable = ds[1];
            return ds[0];
        }
    }
    
}
