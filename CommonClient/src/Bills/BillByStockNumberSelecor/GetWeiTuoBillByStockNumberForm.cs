/*
 * Sets fields for the hidden return field, four toolbar buttons, the condition label, the grid and
 * the status label, each looked up by its control name. It then routes the form's Loading event,
 * the four button clicks and the grid's row double-click to handlers on
 * GetWeiTuoBillByStockNumberAction. The fields are null until InitializeAction has run.
 */
using System;
using Galbenia.Windows.Controls;

namespace CommonClient.Bills.BillByStockNumberSelecor
{
    public class GetWeiTuoBillByStockNumberForm : Form
    {
        internal HiddenField retRecords;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnPitch;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQuery;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal XWGrid ndxGrid;
        internal Label lblStatus;

        protected override void InitializeAction()
        {
            // Each field receives the control found under the same name in the form's layout,
            // typed by the generic argument.
            retRecords = base.GetControl<HiddenField>("retRecords");
            btnPitch = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnPitch");
            btnQuery = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnQuery");
            btnRefresh = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
            btnClose = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            lblCondition = base.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            ndxGrid = base.GetControl<XWGrid>("ndxGrid");
            lblStatus = base.GetControl<Label>("lblStatus");
            // The cast throws InvalidCastException if the form carries another kind of action;
            // every handler wired below lives on this action.
            GetWeiTuoBillByStockNumberAction act = (GetWeiTuoBillByStockNumberAction)base.Action;
#pragma warning disable 612,618
            this.Loading += new System.EventHandler(act.DoLoading);
#pragma warning restore 612,618
            this.btnPitch.Click += new System.EventHandler(act.DoBtnSeleceClassClick);    //挑货单据
            this.btnQuery.Click += new System.EventHandler(act.BtnQueryConditonClick);
            this.btnRefresh.Click += new System.EventHandler(act.BtnRefreshClick);
            this.btnClose.Click += new System.EventHandler(act.BtnCloseClick);
            this.ndxGrid.RowDoubleClick += new System.EventHandler(act.DoRowDoubleClick);
        }
    }
}
