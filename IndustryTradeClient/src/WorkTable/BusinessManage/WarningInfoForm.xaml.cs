/*
 * Wires a warning information screen to its WarningInfoAction, pairing a grid with a tree in a
 * split layout and a popup menu. InitializeAction resolves every named control, including layout
 * blocks that receive no handlers, then subscribes the form's Loaded event, the toolbar clicks, an
 * auto checkbox, tree rendering and selection, a child-form event on run, and one menu item.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary;
using System.Net.NetworkInformation;

namespace IndustryTradeClient.WorkTable.BusinessManage
{
    public class WarningInfoForm : Form
    {
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnQuery;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnSet;
        internal VPanel bb;
        internal CMTitleLable lblTitle;
        internal Galbenia.Windows.Controls.CheckBox ckbAuto;
        internal Galbenia.Windows.Controls.Label lblEarlyDays;
        internal XWGrid grid;
        internal HBlock hBlock;
        internal VBlock cBlock1;
        internal TreeView tvPG;
        internal VBlock cBlock2;
        internal Galbenia.Windows.Controls.Run run;
        internal PopupMenu groupMenu;
        internal MenuItem miFirstShow;
        protected override void InitializeAction()
        {
            btnPrint = this.GetControl<CMToolPrintButton>("btnPrint");
            printAction = this.GetControl<CMReportAction>("printAction");
            btnQuery = this.GetControl<CMToolButton>("btnQuery");
            btnRefresh = this.GetControl<CMToolButton>("btnRefresh");
            btnSet = this.GetControl<CMToolButton>("btnSet");
            // The help and close buttons have generated names and stay in locals, reachable later
            // only through their BtnHelpClick and OnClose subscriptions.
            CMToolButton __cMToolButton1 = this.GetControl<CMToolButton>("__cMToolButton1");
            CMToolButton __cMToolButton2 = this.GetControl<CMToolButton>("__cMToolButton2");
            bb = this.GetControl<VPanel>("bb");
            lblTitle = this.GetControl<CMTitleLable>("lblTitle");
            ckbAuto = this.GetControl<Galbenia.Windows.Controls.CheckBox>("ckbAuto");
            lblEarlyDays = this.GetControl<Galbenia.Windows.Controls.Label>("lblEarlyDays");
            grid = this.GetControl<XWGrid>("grid");
            hBlock = this.GetControl<HBlock>("hBlock");
            cBlock1 = this.GetControl<VBlock>("cBlock1");
            tvPG = this.GetControl<TreeView>("tvPG");
            cBlock2 = this.GetControl<VBlock>("cBlock2");
            run = this.GetControl<Galbenia.Windows.Controls.Run>("run");
            groupMenu = this.GetControl<PopupMenu>("groupMenu");
            miFirstShow = this.GetControl<MenuItem>("miFirstShow");
            var action = (WarningInfoAction) this.Action;
	        this.Loaded+= action.DoLoaded;
            // ckbAuto reports through Change rather than Click, so DoAutoChange fires on any
            // change to the checkbox, and run's ChildFormInitialized lets the action act on a
            // child form once it has been initialised.
            this.btnQuery.Click+= action.OnQuery;this.btnRefresh.Click+= action.btnRefreshClick;this.btnSet.Click+= action.OnSetting;__cMToolButton1.Click+= action.BtnHelpClick;__cMToolButton2.Click+= action.OnClose;this.ckbAuto.Change+= action.DoAutoChange;this.tvPG.TreeNodeRendering+= action.DoTreeNodeRendering;this.tvPG.SelectionChanged+= action.DoTreeSelectionChanged;this.run.ChildFormInitialized+= action.DoChildFormInitialized;
            // The menu item's click is the one subscription tied to the popup menu; groupMenu
            // itself gets no handler here.
            this.miFirstShow.Click+= action.OnFirstShowClick;
        }
        public WarningInfoForm()
        {
        }
    }
}
