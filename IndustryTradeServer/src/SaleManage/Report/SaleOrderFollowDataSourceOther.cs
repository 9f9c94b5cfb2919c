/*
 * Returns the first table of p_Jxc_SaleOrderByPtype through DoExQuery and registers footer total
 * columns by name.
 */
using System;
using System.Data;
using System.Web;
using Galbenia.Web;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.SaleManage.Report
{
    [Serializable]
    public class SaleOrderFollowDataSourceOther : CommonServer.Report.BaseReportPagerSourceOther
    {
        public SaleOrderFollowDataSourceOther(string value, HashObject queryParams) : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }
        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            DataTable[] datas = null;
            datas = OperationReportProc.p_Jxc_SaleOrderByPtype(dbHelper, this.queryParams);
            return datas[0];
        }

        /// <summary>
        /// The four quantity columns are added only when IsShowQtyFooter is true. The userdefined
        /// and freedom columns 14 to 16 are always added, after the quantities.
        /// </summary>
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            if (CommonFunc.IsShowQtyFooter())
            {
                items.Add("qty");
                items.Add("toqty");
                items.Add("qty1");
                items.Add("qty2");
            }
            items.Add("userdefined14");
            items.Add("userdefined15");
            items.Add("userdefined16");
            items.Add("freedom14");
            items.Add("freedom15");
            items.Add("freedom16");
        }
    }
}
