/*
 * Wires a pay allotment screen to a GZPayAllotAction: a period label, a selector, a date field and
 * four grids are resolved by name, then toolbar clicks and editing events are routed to the
 * action. Of the grids, only gridDebitHand is hooked up, both at grid level for cell editing and
 * at column level through a selector column and a number column fetched by their generated names.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.WAManage.BusinessManage.Pay
{
    public class GZPayAllotForm : Form
    {
        internal CMToolButton btnQuery;
        internal CMToolButton btnAllot;
        internal CMToolButton btnSubject;
        internal CMToolButton btnVoucher;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal Galbenia.Windows.Controls.TextLabel txtPeriod;
        internal XWSelectorEdit txtEType;
        internal Galbenia.Windows.Controls.DateEdit txtDate;
        internal CMXWGrid gridLend;
        internal CMXWGrid gridDebitWithEtype;
        internal CMXWGrid gridDebitWithAtype;
        internal CMXWGrid gridDebitHand;
        protected override void InitializeAction()
        {
            btnQuery = this.GetControl<CMToolButton>("btnQuery");
            btnAllot = this.GetControl<CMToolButton>("btnAllot");
            btnSubject = this.GetControl<CMToolButton>("btnSubject");
            btnVoucher = this.GetControl<CMToolButton>("btnVoucher");
            btnHelp = this.GetControl<CMToolButton>("btnHelp");
            btnClose = this.GetControl<CMToolButton>("btnClose");
            txtPeriod = this.GetControl<Galbenia.Windows.Controls.TextLabel>("txtPeriod");
            txtEType = this.GetControl<XWSelectorEdit>("txtEType");
            txtDate = this.GetControl<Galbenia.Windows.Controls.DateEdit>("txtDate");
            gridLend = this.GetControl<CMXWGrid>("gridLend");
            gridDebitWithEtype = this.GetControl<CMXWGrid>("gridDebitWithEtype");
            gridDebitWithAtype = this.GetControl<CMXWGrid>("gridDebitWithAtype");
            gridDebitHand = this.GetControl<CMXWGrid>("gridDebitHand");
            // The two columns are looked up like any other control but held only in locals, so the
            // subscriptions below are the only reference this form keeps to them.
            XWSelectorColumn __卍gridDebitHand卍xWSelectorColumn1 = this.GetControl<XWSelectorColumn>("__卍gridDebitHand卍xWSelectorColumn1");
            XWNumberColumn __卍gridDebitHand卍xWNumberColumn1 = this.GetControl<XWNumberColumn>("__卍gridDebitHand卍xWNumberColumn1");
            var action = (GZPayAllotAction) this.Action;
	        
            this.btnQuery.Click+= action.DoQueryClick;this.btnAllot.Click+= action.DoAllotClick;this.btnSubject.Click+= action.DoSubjectClick;this.btnVoucher.Click+= action.DoVoucherClick;this.btnHelp.Click+= action.btnHelp_Click;this.btnClose.Click+= action.DoCloseClick;
            this.gridDebitHand.CellBeginEdit+= action.Grid_CellBeginEdit;
            // The selector column raises both Change and SelectorSelected, each with its own
            // handler, while edits to the number column go to DoTotalChanged.
            __卍gridDebitHand卍xWSelectorColumn1.Change+= action.atypeCol_Change;__卍gridDebitHand卍xWSelectorColumn1.SelectorSelected+= action.atypeCol_SelectorSelected;__卍gridDebitHand卍xWNumberColumn1.Change+= action.DoTotalChanged;
}
        public GZPayAllotForm()
        {
        }
    }
}
