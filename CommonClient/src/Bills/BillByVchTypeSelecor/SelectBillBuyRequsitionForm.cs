/*
 * Binds the controls declared in the bill-selection gaml, looking each one up by name. It then
 * casts the form's Action to SelectBillBuyRequsitionAction and routes its buttons, its master-grid
 * selection and both grids' multi-select columns to that action's handlers.
 */
namespace CommonClient.Bills.BillByVchTypeSelecor
{
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    using System;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;

    public class SelectBillBuyRequsitionForm : Form
    {
        internal Label lblCondition;
        internal CMToolButton btnClose;
        internal CMToolButton btnPitch;
        internal CMToolButton btnQuery;
        internal CMToolButton btnRefresh;
        internal CMXWGrid detailGrid;
        internal CMXWGrid ndxGrid;
        internal HiddenField retRecords;

        [DebuggerNonUserCode]
        public SelectBillBuyRequsitionForm()
        {
        }

        [DebuggerNonUserCode]
        protected override void InitializeAction()
        {
            // The control names passed to GetControl must match those in the gaml.
            this.retRecords = base.GetControl<HiddenField>("retRecords");
            this.btnQuery = base.GetControl<CMToolButton>("btnQuery");
            this.btnPitch = base.GetControl<CMToolButton>("btnPitch");
            this.btnRefresh = base.GetControl<CMToolButton>("btnRefresh");
            this.btnClose = base.GetControl<CMToolButton>("btnClose");
            this.lblCondition = base.GetControl<Label>("lblCondition");
            this.ndxGrid = base.GetControl<CMXWGrid>("ndxGrid");
            // The multi-select columns are looked up by their generated names and kept only as
            // locals, because they are needed just to attach their Change handlers.
            MultiSelectColumn column = base.GetControl<MultiSelectColumn>("__卍ndxGrid卍multiSelectColumn1");
            this.detailGrid = base.GetControl<CMXWGrid>("detailGrid");
            MultiSelectColumn column2 = base.GetControl<MultiSelectColumn>("__卍detailGrid卍multiSelectColumn1");
            // The cast requires the form's action to be a SelectBillBuyRequsitionAction; the
            // handlers below are bound to that instance.
            SelectBillBuyRequsitionAction action = (SelectBillBuyRequsitionAction)base.Action;
            this.btnQuery.Click += new EventHandler(action.BtnQueryConditonClick);
            this.btnPitch.Click += new EventHandler(action.DoBtnSeleceClassClick);
            this.btnRefresh.Click += new EventHandler(action.BtnRefreshClick);
            this.btnClose.Click += new EventHandler(action.BtnCloseClick);
            this.ndxGrid.SelectionChanged += new EventHandler(action.DoSelectionChanged);
            column.Change += new EventHandler<ColumnChangeEventArgs>(action.DoSelectChange);
            column2.Change += new EventHandler<ColumnChangeEventArgs>(action.DoDetailSelectChange);
        }
    }
}
