/*
 * Runs the invoice selector over a bill grid (ndxGrid) and a detail grid (detailGrid). Initialize
 * clears selectedList, which maps a vchcode to the detail lines picked for that bill, and queues
 * the first load on the dispatcher. Selecting or ticking a bill refreshes the details, using
 * parameters from GetParam. Ticking details updates the selection for the current bill.
 * AddSelectRecords then collects the ticked bills and their lines into retRecords.
 */
using System;
using System.Collections;
using Carpa.Collections;
using ArrayList = Carpa.Collections.ArrayList;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonServer.Bills.BillByVchTypeSelecor.Proxy;

namespace CommonClient.Bills.BillByVchTypeSelecor
{
    /// <summary>
    /// 发票选单：选择销售出库单\购货入库单（InvoiceBillByVchTypeService，cMode：0销售\1购货；LMode：0按单据\其它按明细）
    /// </summary>
    public class InvoiceBillByVchTypeAction : BaseBillSelectorAction<InvoiceBillByVchTypeForm, InvoiceBillByVchTypeServiceProxy>
    {
        public InvoiceBillByVchTypeAction(InvoiceBillByVchTypeForm form)
            : base(form)
        {
        }

        public InvoiceBillByVchTypeAction()
        {
        }

        protected override InvoiceBillByVchTypeForm CreateForm()
        {
            return GamlReader.LoadForm<InvoiceBillByVchTypeForm>("Bills/BillByVchTypeSelecor/InvoiceBillByVchType.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();
            selectedList.Clear();
            // BeginInvoke defers the load until the dispatcher is free, so it runs after base
            // initialization and the clear above have finished.
            Form.Dispatcher.BeginInvoke(new Action(() => RefreshNdxGridData(PageParams)));
        }

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.InvoiceCondGetQueryCond(PageParams.GetValue<int>("cMode", 0), PageParams.GetValue<int>("LMode", 0));
        }

        /// <summary>
        /// 明细按选中单据取：InvoiceDetailDataSource 读 vchcodelist、cMode 和上游单据的往来单位 UpBtypeId
        /// </summary>
        protected override IHashObject GetParam(IHashObject param, int rowIndex)
        {
            IHashObject result = new HashObject();
            // With no row there is nothing to look up, and an empty hash is returned.
            if (param == null) return result;
            result["vchcode"] = param.GetValue<int>("vchcode", 0);
            // vchcodelist carries only this one bill's code, as text; vchcode 1203 gives "1203".
            result["vchcodelist"] = param.GetValue<int>("vchcode", 0).ToString();
            result["cMode"] = PageParams.GetValue<int>("cMode", 0);
            result["UpBtypeId"] = param.GetValue<string>("btypeid", "");
            return result;
        }

        /// <summary>
        /// 返回：VchCodeList 选中的单据，DlyOrderList 其中勾选的明细（按明细开票时），VchCode 当前单据
        /// </summary>
        protected override bool AddSelectRecords()
        {
            base.AddSelectRecords();
            IList vchCodes = new ArrayList();
            IList dlyOrders = new ArrayList();
            foreach (IHashObject row in Form.ndxGrid.SelectedItems)
            {
                int vchcode = row.GetValue<int>("vchcode", 0);
                // Rows without a positive vchcode are skipped entirely.
                if (vchcode <= 0) continue;
                IList lines;
                // A bill with no entry in selectedList is still returned, just without detail
                // lines. Only in detail mode does an empty entry drop the bill: with LMode 1, a
                // bill with an empty entry is skipped, while a bill with no entry at all is kept.
                if (selectedList.TryGetValue(vchcode, out lines) && lines != null)
                {
                    // 按明细时只有勾了明细的单据才算选中
                    if (PageParams.GetValue<int>("LMode", 0) != 0 && lines.Count == 0) continue;
                    foreach (object line in lines)
                        dlyOrders.Add(line);
                }
                vchCodes.Add(vchcode);
            }
            retRecords["VchCodeList"] = GetList(vchCodes);
            retRecords["DlyOrderList"] = GetList(dlyOrders);
            // VchCode is the current row's bill, whatever is ticked, and 0 when no row is current.
            retRecords["VchCode"] = ndxGrid.SelectedRowData == null ? 0 : ndxGrid.SelectedRowData.GetValue<int>("vchcode", 0);
            return true;
        }

        internal void DoLoading(object sender, EventArgs e)
        {
            int vchtype = PageParams.GetValue<int>("vchtype", 0);
            // For vchtype 34 the bill grid uses configuration 341 and the detail grid 342.
            Form.ndxGrid.ConfigID = vchtype * 10 + 1;
            Form.detailGrid.ConfigID = vchtype * 10 + 2;
        }

        /// <summary>
        /// 主表单据选择后改变明细表
        /// </summary>
        internal void DoSelectionChanged(object sender, EventArgs e)
        {
            if (Form.ndxGrid.SelectedRowData == null) return;
            RefreshDetailByDic();
        }

        internal void DoSelectChange(object sender, ColumnChangeEventArgs e)
        {
            // Without event args, the grid's selected row index is used.
            RefreshDetailByPtype(e != null ? e.RowIndex : ndxGrid.SelectedRowIndex);
        }

        /// <summary>
        /// 明细行选中后选中源单
        /// </summary>
        internal void DoDetailSelectChange(object sender, EventArgs e)
        {
            if (Form.ndxGrid.SelectedRowData == null) return;
            RefreshSelDlyOrder(Form.ndxGrid.SelectedRowData);
        }

        public override void DetailSortDataBind(Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid, EventArgs e)
        {
            SetDetailCheck();
        }

        internal void DochkAdditionalClick(object sender, EventArgs e)
        {
            // Stores the checkbox state under the page's sourcevchtype, which is 0 when that
            // parameter is missing.
            Service.SaveSelectBillAdditional(PageParams.GetValue<int>("sourcevchtype", 0), Form.chkAdditional.IsChecked);
        }
    }
}
