/*
 * Drives a selector page that lists bills in a master grid (ndxGrid) and their detail lines in
 * detailGrid, with both grids shaped by the page's vchtype parameter. DoLoading picks the grid
 * configurations, and Initialize adds detail columns that depend on vchtype. Changes of master
 * selection reload the detail grid, filtered by the selected vchcode values, and then all returned
 * detail rows are selected. Confirming returns the chosen detail dlyorder values and the master
 * vchcode values through retRecords.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonServer.Bills.BillByVchTypeSelecor.Proxy;
namespace CommonClient.Bills.BillByVchTypeSelecor
{
    public class SaleOrderBillByVchTypeAction : BaseBillSelectorAction<SaleOrderBillByVchTypeForm, SaleOrderBillByVchTypeServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
            // A missing vchtype parameter reads as 0, which adds no extra detail columns.
            IniDetailGrid(PageParams.GetValue<int>("vchtype", 0));
        }

        protected override ClientCommonLibrary.Common.Condition GetQueryCondition(CommonClient.Common.ReportQueryCondition queryCondition)
        {
            // Type 151 uses the WeiWaiBillCondition3 condition, and every other value, including a
            // missing one read as 0, uses CondBillBuyExpBuy.
            if (PageParams.GetValue<int>("vchtype", 0) == 151)
                return queryCondition.WeiWaiBillCondition3();
            else
                return queryCondition.CondBillBuyExpBuy();
        }

        void IniDetailGrid(int vchtype)
        {
            DynamicColumn dynColumn = new DynamicColumn(detailGrid, true); //取明细
            // Only types 151 and 34 get extra columns: qty1 and qty2 for 151, and discounttotal
            // and tax_total for 34.
            if (vchtype == 151)
            {
                dynColumn.AddNumberColumn("qty", "累计发货数量", "qty1", -1);
                dynColumn.AddNumberColumn("qty", "未发货数量", "qty2", -1);
            }
            else if (vchtype == 34)
            {
                dynColumn.AddNumberColumn("total", "折后金额", "discounttotal", -1);
                dynColumn.AddNumberColumn("total", "税后金额", "tax_total", -1);
                // When CheckViewCost denies this vchtype, the two amount fields just added are
                // passed to AddFieldLimit.
                if (!Service.CheckViewCost(vchtype))
                {
                    dynColumn.AddFieldLimit("discounttotal,tax_total");
                }

            }
        }


        internal void BtnSelectAllClick(object sender, EventArgs e)
        {
            // The Change handler is detached during SelectAll so the bulk change does not reach
            // DoSelectionChanged, then reattached. The detail grid is then refreshed once with
            // empty parameters, so it is filtered only by the selected vchcode list.
            Form.ndxGrid.FindColumn("selectd").Change -= DoSelectionChanged;
            Form.ndxGrid.SelectAll();
            Form.ndxGrid.FindColumn("selectd").Change += DoSelectionChanged;
            RefreshDetailGridData(new HashObject());
        }

        internal void BtnClearAllClick(object sender, EventArgs e)
        {
            // Same detach, change, reattach and single refresh as BtnSelectAllClick, here clearing
            // every row.
            Form.ndxGrid.FindColumn("selectd").Change -= DoSelectionChanged;
            Form.ndxGrid.DeselectAll();
            Form.ndxGrid.FindColumn("selectd").Change += DoSelectionChanged;
            RefreshDetailGridData(new HashObject());
        }

        internal void BtnCounterSelectClick(object sender, EventArgs e)
        {
            // Same pattern again, with CounterSelect inverting the current selection.
            Form.ndxGrid.FindColumn("selectd").Change -= DoSelectionChanged;
            CounterSelect(Form.ndxGrid);
            Form.ndxGrid.FindColumn("selectd").Change += DoSelectionChanged;
            RefreshDetailGridData(new HashObject());
        }

        protected override void RefreshDetailGridData(IHashObject param)
        {
            // The vchcodelist key is put on a clone, so the passed object, which may be
            // ndxGrid.SelectedRowData, does not itself receive it.
            IHashObject par = param.Clone();
            par["vchcodelist"] = GetSelectList(ndxGrid, "vchcode");
            detailGrid.Pager.Refresh(par, delegate
            {
                // After the page loads, every detail row is selected so that confirming takes all
                // lines by default; an empty result skips SelectAll.
                if (((ICollection)detailGrid.DataSource).Count != 0)
                    detailGrid.SelectAll();
            });
        }

        public override void SortDataBind(object sender, EventArgs e)
        {
            RefreshDetailGridData(new HashObject());
        }

        internal void DoSelectionChanged(object sender, EventArgs e)
        {
            // Nothing is refreshed when no master row is selected.
            if (ndxGrid.SelectedRowData != null)
            {
                RefreshDetailGridData(ndxGrid.SelectedRowData);
            }
        }

        protected override bool AddSelectRecords()
        {
            // Fails with the message when no detail row is selected. Otherwise it stores the
            // selected dlyorder values as OrderList and the selected master vchcode values as
            // VchCodeList.
            UIUtils.CheckError(((ICollection)detailGrid.SelectedItems).Count == 0, "请至少选择一行有效数据。");
            retRecords["OrderList"] = GetSelectList(detailGrid, "dlyorder");
            retRecords["VchCodeList"] = GetSelectList(ndxGrid, "vchcode");
            return true;
        }

        internal void DoLoading(object sender, EventArgs e)
        {
            int vchtype = PageParams.GetValue<int>("vchtype", 0);

            // Each vchtype gets its own pair of grid configurations: vchtype 34 gives 350 for the
            // master grid and 351 for the detail grid, and a missing vchtype gives 10 and 11.
            Form.ndxGrid.ConfigID = vchtype * 10 + 10;
            Form.detailGrid.ConfigID = vchtype * 10 + 11;
        }

        public SaleOrderBillByVchTypeAction(SaleOrderBillByVchTypeForm form)
            : base(form)
        {
        }

        public SaleOrderBillByVchTypeAction()
        {
        }

        protected override SaleOrderBillByVchTypeForm CreateForm()
        {
            return GamlReader.LoadForm<SaleOrderBillByVchTypeForm>("Bills/BillByVchTypeSelecor/SaleOrderBillByVchType.gaml");
        }
    }
}
