/*
 * Runs the prepaid-expense bill selector. CreateForm loads the layout and GetQueryCondition takes
 * the expense condition. AddSelectRecords hands back the current row's vchcode as VchCode.
 * DoLoading, wired to the form's Loading event, sets the grid configuration from the page's
 * vchtype.
 */
using System;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonServer.Bills.BillByVchTypeSelecor.Proxy;

namespace CommonClient.Bills.BillByVchTypeSelecor
{
    /// <summary>
    /// 待摊费用选单：选一张待摊费用录入单（ExpenseBillByVchTypeService 的 NdxData），返回 VchCode
    /// </summary>
    public class ExpenseBillByVchTypeAction : BaseBillSelectorAction<ExpenseBillByVchTypeForm, ExpenseBillByVchTypeServiceProxy>
    {
        public ExpenseBillByVchTypeAction(ExpenseBillByVchTypeForm form)
            : base(form)
        {
        }

        public ExpenseBillByVchTypeAction()
        {
        }

        protected override ExpenseBillByVchTypeForm CreateForm()
        {
            return GamlReader.LoadForm<ExpenseBillByVchTypeForm>("Bills/BillByVchTypeSelecor/ExpenseBillByVchType.gaml");
        }

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.ExpenseCondGetQueryCond();
        }

        /// <summary>
        /// 返回选中的一张单据；表格为空或该行没有单据时不返回
        /// </summary>
        protected override bool AddSelectRecords()
        {
            if (ndxGrid.RecordCount == 0)
                return false;
            UIUtils.CheckError(ndxGrid.SelectedRowData == null, "请至少选择一行有效数据。");
            // A row whose vchcode is missing or not positive returns false, so nothing is handed
            // back.
            if (ndxGrid.SelectedRowData.GetValue<int>("vchcode", 0) <= 0)
                return false;
            retRecords["VchCode"] = ndxGrid.SelectedRowData.GetValue<int>("vchcode", 0);
            return true;
        }

        internal void DoLoading(object sender, EventArgs e)
        {
            int vchtype = PageParams.GetValue<int>("vchtype", 0);
            // The grid configuration id is vchtype*10+5. For vchtype 34 that is 345, and a missing
            // vchtype gives 5.
            Form.ndxGrid.ConfigID = vchtype * 10 + 5;
        }
    }
}
