/*
 * Serves the sales unpaid statistics report. Initialize sets the function number before the base
 * setup, and both grid sources run OperationReportProc.p_XiWa_SaleUnpaidCount with the request's
 * queryParams. The client-paged source keeps a second result table and fills footer values from
 * it. The server-paged source names the same footer columns without values.
 */
using System;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;

using CommonServer.Report;   
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using Common = ServerCommonLibrary.Common;
namespace IndustryTradeServer.SaleManage.Report
{
    /// <summary>
    /// 本类主要用于处理本系统销售未核销统计表
    /// </summary>
    public class SaleUnpaidCountService : DetailReportParentService
    {
        public override void Initialize()
        {
            // Set before base.Initialize, so the base setup already sees 2134 as this report's
            // function number.
            this.functionno = 2134;

            base.Initialize();
        }

        /// <summary>
        /// 取得表格数据,并赋值给DataSource
        /// </summary>
        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new SaleUnpaidCountDataSource(Common.AppUtils.ConnectionString, queryParams);
        }

        /// <summary>
        /// 基于服务器分页,得到数据集
        /// </summary>
        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new SaleUnpaidCountDataSourceOther(Common.AppUtils.ConnectionString, queryParams);
        }  
    }

    /// <summary>
    /// 本类主要用于处理本系统销售未核销统计表的数据
    /// </summary> 
    [Serializable]//这个一定要加
    public class SaleUnpaidCountDataSource : BaseReportPagerSource
    {
        public SaleUnpaidCountDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] dt = OperationReportProc.p_XiWa_SaleUnpaidCount(dbHelper, (HashObject)this.queryParams);

            // Without a second table doSumTable is not set here, and the footer gets no totals
            // from the procedure.
            if (dt.Length > 1)
                this.doSumTable = dt[1];//汇总数据表有数据表示需要显示表格的合计行

            return dt[0];
        }

        #region IXWDataSource 成员
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            IHashObject sumData = GetSumData();

            // The setting is read each time the footer is built. qty and unpaidqty appear only
            // when it is on, while the unpaid amount totals and freedom14 to freedom16 are always
            // added.
            if (CommonFunc.IsShowQtyFooter())
            {
                items.Add("qty", sumData["qty"]);
                items.Add("unpaidqty", sumData["unpaidqty"]);
            }

            items.Add("unpaidtotal", sumData["unpaidtotal"]);
            items.Add("unpaidtaxtotal", sumData["unpaidtaxtotal"]);
            items.Add("unpaidtaxtotal", sumData["unpaidtaxtotal"]);

            items.Add("freedom14", sumData["freedom14"]);
            items.Add("freedom15", sumData["freedom15"]);
            items.Add("freedom16", sumData["freedom16"]);
        }
        #endregion
    }

    /// <summary>
    /// 本类主要用于处理本系统销售未核销统计表的数据(服务器分页)
    /// </summary> 
    [Serializable]//这个一定要加
    public class SaleUnpaidCountDataSourceOther : BaseReportPagerSourceOther
    {
        public SaleUnpaidCountDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override System.Data.DataTable DoExQuery(DbHelper dbHelper)
        {
            // Only dt[0] is used; a summary table, if returned, is dropped.
            DataTable[] dt = OperationReportProc.p_XiWa_SaleUnpaidCount(dbHelper, (HashObject)this.queryParams);

            return dt[0];
        }

        #region IXWDataSource 成员
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // Same quantity gate as the client-paged footer, applied to column names only.
            if (CommonFunc.IsShowQtyFooter())
            {
                items.Add("qty");
                items.Add("unpaidqty");
            }

            items.Add("unpaidtotal");
            items.Add("unpaidtaxtotal");
            items.Add("unpaidtaxtotal");

            items.Add("freedom14");
            items.Add("freedom15");
            items.Add("freedom16");
        }
        #endregion
    }
}
