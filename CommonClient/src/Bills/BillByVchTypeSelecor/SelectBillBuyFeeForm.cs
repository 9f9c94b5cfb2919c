/*
 * Binds a two-grid bill picker to SelectBillBuyFeeAction. InitializeAction looks up the controls
 * by name, including each grid's multi-select column. It then sends the form's loading, the query,
 * pitch and close buttons, main-grid selection changes and both columns' Change events to the
 * action. A change in either column reaches the action with ColumnChangeEventArgs, which carries
 * the changed row.
 */
using System;
using Grasp.IndustryTrade.Controls.CMControls;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using CommonClient.Bills.BillByVchTypeSelecor;

namespace CommonClient.Bills.BillByVchTypeSelecor
{
    public class SelectBillBuyFeeForm : Form
    {
        internal HiddenField retRecords;
        internal CMToolButton btnQuery;
        internal CMToolButton btnPitch;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnClose;
        internal Label lblCondition;
        internal CMXWGrid ndxGrid;
        internal CMXWGrid detailGrid;

        public SelectBillBuyFeeForm()
        {
            
        }
        protected override void InitializeAction()
        {
                retRecords = GetControl<HiddenField>("retRecords");
                btnQuery = GetControl<CMToolButton>("btnQuery");
                btnPitch = GetControl<CMToolButton>("btnPitch");
                btnRefresh = GetControl<CMToolButton>("btnRefresh");
                btnClose = GetControl<CMToolButton>("btnClose");
                lblCondition = GetControl<Label>("lblCondition");
                ndxGrid = GetControl<CMXWGrid>("ndxGrid");
                // The multi-select columns are looked up by their generated names and kept only as
                // locals; here they serve just to attach Change handlers.
                MultiSelectColumn ndxMultiSelectColumn = GetControl<MultiSelectColumn>("__卍ndxGrid卍multiSelectColumn1");
                detailGrid = GetControl<CMXWGrid>("detailGrid");
                MultiSelectColumn detailMultiSelectColumn = GetControl<MultiSelectColumn>("__卍detailGrid卍multiSelectColumn1");

                // Any Action that is not a SelectBillBuyFeeAction makes this cast throw
                // InvalidCastException before a handler is attached.
                SelectBillBuyFeeAction Action_ = (SelectBillBuyFeeAction)Action;
                this.Loading += new System.EventHandler(Action_.DoLoading);
                this.btnQuery.Click += new System.EventHandler(Action_.BtnQueryConditonClick);
                this.btnPitch.Click += new System.EventHandler(Action_.DoBtnSeleceClassClick);
                this.btnClose.Click += new System.EventHandler(Action_.BtnCloseClick);
                this.ndxGrid.SelectionChanged += new System.EventHandler(Action_.DoSelectionChanged);
                ndxMultiSelectColumn.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(Action_.DoSelectChange);
                detailMultiSelectColumn.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(Action_.DoDetailSelectChange);
        }
    }
}
