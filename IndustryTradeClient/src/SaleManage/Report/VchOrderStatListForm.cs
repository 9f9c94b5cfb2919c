/*
 * Report list form whose InitializeAction binds its controls by layout name, casts Action to
 * VchOrderStatListAction and hooks both form lifecycle events, Loading and Loaded. It also wires
 * the refresh, help and close buttons, a checkbox, and the three grid operation commands to that
 * action. No grid row or cell events are attached here, unlike the other grid forms.
 */
using System;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.SaleManage.Report {
    public class VchOrderStatListForm : Galbenia.Windows.Controls.Form {
        internal global::Galbenia.Windows.Controls.HiddenField queryParams;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal global::Galbenia.Windows.Controls.CheckBox ckAbeyantOrder;
        internal global::Galbenia.Windows.Controls.Label lblCondition;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

        public  VchOrderStatListForm()
        {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            // The controls are fetched and stored before any subscription, since each subscription
            // below reads one of these fields.
            this.queryParams = base.GetControl<global::Galbenia.Windows.Controls.HiddenField>("queryParams");
            this.btnPrint = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnRefresh = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
            this.btnHelp = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            this.btnClose = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.ckAbeyantOrder = base.GetControl<global::Galbenia.Windows.Controls.CheckBox>("ckAbeyantOrder");
            this.lblCondition = base.GetControl<global::Galbenia.Windows.Controls.Label>("lblCondition");
            this.GridOperation = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools>("GridOperation");
            this.grid = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            // The cast throws InvalidCastException unless Action is a VchOrderStatListAction.
            VchOrderStatListAction a = (VchOrderStatListAction) this.Action;
            // FormLoading is attached to Loading and OnFormLoaded to Loaded, giving the action one
            // handler for each of the two form lifecycle events.
            base.Loading += new System.EventHandler(a.FormLoading);
            base.Loaded += new System.EventHandler(a.OnFormLoaded);
            // btnRefresh goes to BtnRefreshData, while GridOperation's refresh goes to the
            // separate DoGridRefresh below.
            btnRefresh.Click += new System.EventHandler(a.BtnRefreshData);
            btnHelp.Click += new System.EventHandler(a.HClick);
            btnClose.Click += new System.EventHandler(a.BtnCloseClick);
            // The checkbox is hooked through Click rather than Change, so only this event, not a
            // Change notification, reaches the handler.
            ckAbeyantOrder.Click += new System.EventHandler(a.ckIsShowAbeyantOrderClick);
            // The three grid operation commands each have their own handler on the action.
            GridOperation.GridFilterClick += new System.EventHandler(a.DoFilterClick);
            GridOperation.GridLocateClick += new System.EventHandler(a.DoLocateClick);
            GridOperation.GridRefreshClick += new System.EventHandler(a.DoGridRefresh);
        }    
    }
}
