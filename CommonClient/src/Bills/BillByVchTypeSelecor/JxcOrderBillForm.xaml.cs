/*
 * Binds the order-bill selector form's toolbar buttons, check box, label and two grids to fields,
 * then hooks them to a JxcOrderBillAction. InitializeAction resolves each control by name, along
 * with each grid's multi-select column. It subscribes the form's Loading event, three button
 * clicks, the check box, selection changes in ndxGrid and select-column changes in both grids. All
 * lookups come before the subscriptions that use them.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Primitives;
using IndustryTradeControls = Grasp.IndustryTrade.Controls;
using IndustryTradeControlsCM = Grasp.IndustryTrade.Controls.CMControls;

namespace CommonClient.Bills.BillByVchTypeSelecor
{
    public class JxcOrderBillForm : Form
    {
        internal HiddenField retRecords;
        internal IndustryTradeControlsCM.CMToolButton btnQuery;
        internal IndustryTradeControlsCM.CMToolButton btnPitch;
        internal IndustryTradeControlsCM.CMToolButton btnRefresh;
        internal IndustryTradeControlsCM.CMToolButton btnClose;
        internal CheckBox chkAdditional;
        internal Label lblCondition;
        internal IndustryTradeControlsCM.CMXWGrid ndxGrid;
        internal IndustryTradeControlsCM.CMXWGrid detailGrid;

        protected override void InitializeAction()
        {
            this.retRecords = this.GetControl<HiddenField>("retRecords");
            this.btnQuery = this.GetControl<IndustryTradeControlsCM.CMToolButton>("btnQuery");
            this.btnPitch = this.GetControl<IndustryTradeControlsCM.CMToolButton>("btnPitch");
            this.btnRefresh = this.GetControl<IndustryTradeControlsCM.CMToolButton>("btnRefresh");
            this.btnClose = this.GetControl<IndustryTradeControlsCM.CMToolButton>("btnClose");
            this.chkAdditional = this.GetControl<CheckBox>("chkAdditional");
            this.lblCondition = this.GetControl<Label>("lblCondition");
            this.ndxGrid = this.GetControl<IndustryTradeControlsCM.CMXWGrid>("ndxGrid");
            // The multi-select columns are kept as locals rather than fields because they are
            // needed only to attach their Change handlers below.
            MultiSelectColumn ndxGridDelectColumn = this.GetControl<MultiSelectColumn>("__卍ndxGrid卍multiSelectColumn1");
            this.detailGrid = this.GetControl<IndustryTradeControlsCM.CMXWGrid>("detailGrid");
            MultiSelectColumn detailGridDelectColumn = this.GetControl<MultiSelectColumn>("__卍detailGrid卍multiSelectColumn1");

            JxcOrderBillAction action = (JxcOrderBillAction)this.Action;
            // Loading goes to DoLoading. btnRefresh, retRecords and lblCondition are fetched but
            // get no handler here.
            this.Loading += new EventHandler(action.DoLoading);
            this.btnQuery.Click += new EventHandler(action.BtnQueryConditonClick);
            this.btnPitch.Click += new EventHandler(action.DoBtnSeleceClassClick);
            this.btnClose.Click += new EventHandler(action.BtnCloseClick);
            this.chkAdditional.Click += new EventHandler(action.DochkAdditionalClick);
            // Row selection in the header grid and ticking in each grid's select column go to
            // separate handlers, so the action receives each kind of change through its own
            // method.
            this.ndxGrid.SelectionChanged += new EventHandler(action.DoSelectionChanged);
            ndxGridDelectColumn.Change += new EventHandler<ColumnChangeEventArgs>(action.DoSelectChange);
            detailGridDelectColumn.Change += new EventHandler<ColumnChangeEventArgs>(action.DoDetailSelectChange);
        }
    }
}
