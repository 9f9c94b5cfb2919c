/*
 * Pager source for the position selector. It runs the position procedure with the query parameters
 * and returns the first table as rows. When a second table comes back, it keeps that table as the
 * summary read by the base class's DoSum.
 */
using System;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace CommonServer.Selector
{
    [Serializable]
    public class PositionSelectorPagerSoure : BaseSelectorPagerSource
    {
        bool isShowQtyFooter = false;
        public PositionSelectorPagerSoure(string value, HashObject queryParams)
   : base(value, queryParams)
        {
            this.queryParams = queryParams;

            isShowQtyFooter = CommonFunc.IsShowQtyFooter();
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] dt = BaseInfoProc.P_XIWA_GetPosition(dbHelper, queryParams);

            // When only one table comes back, doSumTable keeps its previous value.
            if (dt.Length > 1)
                doSumTable = dt[1];

            return dt[0];
        }
    }
}
