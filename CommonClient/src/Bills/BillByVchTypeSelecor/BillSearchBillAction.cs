/*
 * Runs a single-selection bill search dialog. The inherited selector code queries bills with the
 * condition returned here, and choosing a row hands back only that bill's vchcode in retRecords.
 * The vchtype page parameter picks the grid configuration at loading and, for two bill types, a
 * reduced set of default columns. The powerdetail parameter decides whether amounts are shown or
 * masked.
 */
using System;
using System.Windows;
using Carpa.Collections;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using CommonClient.Bills;
using CommonClient.Bills.BillByVchTypeSelecor;
using CommonClient.Common;
using CommonServer.Bills.BillByVchTypeSelecor.Proxy;
using Galbenia.Windows.Common;
using System.Windows.Browser;
using CommonServer;
using CommonServer.Report.Proxy;
using CommonServer.Report;
using ClientCommonLibrary.Common;

namespace CommonClient.Bills.BillByVchTypeSelecor
{
    public class BillSearchBillAction : BaseBillSelectorAction<BillSearchBillForm, BillSearchBillServiceProxy>
    {
        public BillSearchBillAction(BillSearchBillForm form)
            : base(form)
        {
        }

        public BillSearchBillAction()
        {
        }

        /// <summary>
        /// 创建Form
        /// </summary>
        /// <returns></returns>
        protected override BillSearchBillForm CreateForm()
        {
            return GamlReader.LoadForm<BillSearchBillForm>(
                "Bills/BillByVchTypeSelecor/BillSearchBill.gaml");
        }

        #region Overridden Methods
        public override void Initialize()
        {
            base.Initialize();
            #region 帐单网格列设置
            // Filtering is switched on for every bill type. The reduced column set below applies
            // only when vchtype is 11 or 34; a missing vchtype reads as 0 and keeps the full
            // layout.
            Form.ndxGrid.AllowFilter = true;
            //提高应收应付款单的查询速度
            if (ExtendFuc.In(PageParams.GetValue<int>("vchtype", 0), 11, 34))//应收款单,应付款单
            {
                ClientCommonLibrary.Common.CommonFunc.SetGridDefaultColumns(Form.ndxGrid, "日期,单据编号,金额,经办人,制单人,摘要", "btypeid", false);
            }
            #endregion
        }
        #endregion
        #region 导航条按钮过滤
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.CondBillQueryBill();
        }
        #endregion
        protected override bool AddSelectRecords()
        {
            // An empty grid returns false before the selection check, so no result and no prompt
            // appear. Rows present with none highlighted reach the CheckError call that carries
            // the prompt to select a row.
            if (ndxGrid.DataSource.Count == 0)
                return false;
            UIUtils.CheckError(ndxGrid.SelectedRowData == null, "请至少选择一行有效数据。");
            #region 明细记录
            // A row whose vchcode is missing or not positive also yields false and leaves
            // retRecords untouched.
            if (ndxGrid.SelectedRowData.GetValue<int>("vchcode", 0) <= 0)
                return false;
            retRecords["VchCode"] = ndxGrid.SelectedRowData.GetValue<int>("vchcode", 0);
            #endregion
            return true;
        }

        internal void DoLoading(object sender, EventArgs e)
        {
            int vchtype = PageParams.GetValue<int>("vchtype", 0);
            // The grid configuration id is vchtype times ten plus five, e.g. vchtype 11 gives 115,
            // and a missing vchtype gives 5.
            Form.ndxGrid.ConfigID = vchtype * 10 + 5;
        }

        #region 控制列表字段显示
        /// <summary>
        /// 若不具备单据金额的功能明细权限，则金额显示为***
        /// </summary>
        internal void DoGetDisplayText(object sender, ColumnGetDisplayTextEventArgs e)
        {
            if (Form.ndxGrid.RecordCount == 0)
                return;
            // The permission table is looked up on every display-text request, before the column
            // is checked. Only the total column is then masked with *** when the amount permission
            // flag is false.
            PowerDetailRelations power_table = ClientCommonLibrary.Common.CommonFunc.GetDetailLimit(PageParams.GetValue<string>("powerdetail", ""));
            if (e.Column.DataField == "total")//金额
            {
                if (!power_table.Detail[FuncDetailPowers.menu_fun_bd_total])
                    e.Text = "***";
            }
        }
        #endregion
    }
}
