/*
 * Binds the controls of a form with two grids to fields by their layout names, then routes the
 * form's events to its ExpAllotGetBuildSplitAction. The loading event, the four toolbar buttons,
 * selection changes in the upper grid and ticks in each grid's multi-select column all go to the
 * action. The form itself holds no logic. Events can only be wired once the action exists, because
 * its handlers are attached directly.
 */
using System;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace CommonClient.Bills.BillByVchTypeSelecor
{
    public class ExpAllotGetBuildSplitForm : Form
    {
        internal HiddenField retRecords;
        
        internal CMToolButton btnQuery;
        
        internal CMToolButton btnRefresh;
        
        internal CMToolButton btnPitch;
        
        internal CMToolButton btnClose;
        
        internal Label lblCondition;
        
        internal CMXWGrid ndxGrid;
        
        internal CMXWGrid detailGrid;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            this.retRecords = base.GetControl<HiddenField>("retRecords");
            this.btnQuery = base.GetControl<CMToolButton>("btnQuery");
            this.btnRefresh = base.GetControl<CMToolButton>("btnRefresh");
            this.btnPitch = base.GetControl<CMToolButton>("btnPitch");
            this.btnClose = base.GetControl<CMToolButton>("btnClose");
            this.lblCondition = base.GetControl<Label>("lblCondition");
            this.ndxGrid = base.GetControl<CMXWGrid>("ndxGrid");
            // The multi-select column is looked up by its generated layout name and kept only as a
            // local, so its Change event is the only hook on it.
            MultiSelectColumn ndxSelectColumn = base.GetControl<MultiSelectColumn>("__卍ndxGrid卍multiSelectColumn1");
            this.detailGrid = base.GetControl<CMXWGrid>("detailGrid");
            MultiSelectColumn detailSelectColumn = base.GetControl<MultiSelectColumn>("__卍detailGrid卍multiSelectColumn1");
            // The cast fails with an InvalidCastException if the form was given any other action
            // type, so this form only works with ExpAllotGetBuildSplitAction.
            ExpAllotGetBuildSplitAction a = ((ExpAllotGetBuildSplitAction)(this.Action));
            this.Loading += new System.EventHandler(a.DoLoading);
            this.btnQuery.Click += new System.EventHandler(a.BtnQueryConditonClick);
            this.btnRefresh.Click += new System.EventHandler(a.BtnRefreshClick);
            this.btnPitch.Click += new System.EventHandler(a.DoBtnSeleceClassClick);
            this.btnClose.Click += new System.EventHandler(a.BtnCloseClick);
            this.ndxGrid.SelectionChanged += new System.EventHandler(a.DoSelectionChanged);
            ndxSelectColumn.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(a.DoSelectChange);
            detailSelectColumn.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(a.DoDetailSelectChange);
        }
    }
}
