/*
 * Bill selector page for loan bills: Initialize puts an ExpenseBillNdxDataSource, built from the
 * page parameters, into the context as NdxData, and the override sets the title.
 */
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Bills;

namespace CommonServer.Bills.BillByVchTypeSelecor
{
    public class ExpenseBillByVchTypeService : BaseBillSelectorService
    {
        public override void Initialize()
        {
            base.Initialize();
            Context["NdxData"] = new ExpenseBillNdxDataSource(AppUtils.ConnectionString, (HashObject)PageParams);
        }

        protected override void SetFormTitleName()
        {
            Context["Title"] = "单据选择：借款单";
        }
    }
}
