/*
 * Binds a selector form's controls to fields and routes their events to a GetIniGoodsStockAction.
 * The form has a query toolbar, an index grid and a detail grid, all looked up by name. Query,
 * pitch and close clicks, selection changes in the index grid, and check changes in each grid's
 * multi-select column all go to that action. The action holds the logic; this class only wires the
 * events to it.
 */
using System;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using Carpa.Collections;

namespace CommonClient.Bills.BillByVchTypeSelecor
{
    public class GetIniGoodsStockForm : Form
    {
        internal HiddenField retRecords;
        internal CMToolButton btnQuery;
        internal CMToolButton btnPitch;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnClose;
        internal Label lblCondition;
        internal CMXWGrid ndxGrid;
        internal CMXWGrid detailGrid;
        internal Label lblStatus;

        [System.Diagnostics.DebuggerNonUserCode]
        protected override void InitializeAction()
        {
            this.retRecords = this.GetControl<Galbenia.Windows.Controls.HiddenField>("retRecords");
            this.btnQuery = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnQuery");
            this.btnPitch = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnPitch");
            this.btnRefresh = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
            this.btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.lblCondition = this.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            this.ndxGrid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("ndxGrid");
            // Each grid's multi-select column is fetched from the form by a composite key rather
            // than from the grid. It is kept as a local because it is needed only to attach its
            // Change handler.
            MultiSelectColumn multiSelectColumn1 = this.GetControl<Galbenia.Windows.Controls.MultiSelectColumn>("__卍ndxGrid卍multiSelectColumn1");
            this.detailGrid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("detailGrid");
            MultiSelectColumn detailMultiSelectColumn1 = this.GetControl<Galbenia.Windows.Controls.MultiSelectColumn>("__卍detailGrid卍multiSelectColumn1");
            this.lblStatus = this.GetControl<Galbenia.Windows.Controls.Label>("lblStatus");
            // The cast throws at run time if the form's Action is not a GetIniGoodsStockAction.
            GetIniGoodsStockAction action = (GetIniGoodsStockAction)this.Action;
            this.btnQuery.Click += new System.EventHandler(action.BtnQueryConditonClick);
            this.btnPitch.Click += new System.EventHandler(action.DoBtnSeleceClassClick);
            this.btnClose.Click += new System.EventHandler(action.BtnCloseClick);
            this.ndxGrid.SelectionChanged += new System.EventHandler(action.DoSelectionChanged);
            multiSelectColumn1.Change += new System.EventHandler<ColumnChangeEventArgs>(action.DoSelectChange);
            detailMultiSelectColumn1.Change += new System.EventHandler<ColumnChangeEventArgs>(action.DoDetailSelectChange);
        }
    }
}
