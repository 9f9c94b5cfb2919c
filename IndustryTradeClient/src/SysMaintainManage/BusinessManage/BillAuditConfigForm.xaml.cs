/*
 * Binds the controls of a configuration list form to fields and routes their events to a
 * BillAuditConfigAction. The form has a toolbar, a tree view, a grid and a popup menu with start
 * and stop items. InitializeAction resolves each control by name through GetControl, then casts
 * Action and subscribes that one instance's methods. Row double-clicks in the grid reuse the
 * Modify button's handler. The popup menu reports both its opening and each item's click. The
 * fields stay null until InitializeAction runs, and the subscriptions depend on the lookups having
 * run first.
 */
using System;
using System.ServiceModel;
using Galbenia.Windows.Controls;
using Carpa;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    public class BillAuditConfigForm : Form
    {
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnNew;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnModify;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnCopy;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDelete;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnBarcodeConfig;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnStart;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal Galbenia.Windows.Controls.TreeView tvList;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        /// <summary>
        /// groupMenu is a PopupMenu whose items miStart and miStop are looked up as their own
        /// fields, so each item can get its own Click handler.
        /// </summary>
        internal Galbenia.Windows.Controls.PopupMenu groupMenu;
        internal Galbenia.Windows.Controls.MenuItem miStart;
        internal Galbenia.Windows.Controls.MenuItem miStop;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            this.btnNew = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnNew");
            this.btnModify = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnModify");
            this.btnCopy = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnCopy");
            this.btnDelete = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnDelete");
            this.btnBarcodeConfig = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnBarcodeConfig");
            this.btnStart = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnStart");
            this.btnHelp = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            this.btnClose = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.lblCondition = base.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            this.tvList = base.GetControl<Galbenia.Windows.Controls.TreeView>("tvList");
            this.grid = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            this.groupMenu = base.GetControl<Galbenia.Windows.Controls.PopupMenu>("groupMenu");
            this.miStart = base.GetControl<Galbenia.Windows.Controls.MenuItem>("miStart");
            this.miStop = base.GetControl<Galbenia.Windows.Controls.MenuItem>("miStop");
            #region 事件处理代码


            // The cast throws InvalidCastException if Action is of another type; every handler
            // below is a method of this single instance.
            BillAuditConfigAction action = (BillAuditConfigAction)this.Action;
            //注册事件代码
            this.Loaded += new EventHandler(action.DoFormLoaded);
            this.btnNew.Click += new EventHandler(action.DoNewClick);
            this.btnModify.Click += new EventHandler(action.DoModifyClick);
            this.btnCopy.Click += new EventHandler(action.DoCopyClick);
            this.btnDelete.Click += new EventHandler(action.DoDeleteClick);
            this.btnBarcodeConfig.Click += new EventHandler(action.DoBCClick);
            this.btnStart.Click += new EventHandler(action.DoStartClick);
            this.btnHelp.Click += new EventHandler(action.HClick);
            this.btnClose.Click += new EventHandler(action.DoClose);
            // tvList reports three things to separate handlers: a node double-click, node
            // rendering with TreeNodeRenderingEventArgs, and selection changes through
            // OnTvLeftChanged.
            this.tvList.TreeNodeDoubleClick += new EventHandler(action.OnUserTreeNodeDoubleClick);
            this.tvList.TreeNodeRendering += new EventHandler<TreeNodeRenderingEventArgs>(action.OnUserTreeNodeRendering);
            this.tvList.SelectionChanged += new EventHandler(action.OnTvLeftChanged);
            // A grid row double-click runs DoModifyClick, the same handler as btnModify. That
            // handler therefore sees either the grid or the button as sender and must not depend
            // on which.
            this.grid.RowDoubleClick += new EventHandler(action.DoModifyClick);
            // DoOpening runs when groupMenu opens, before either item is clicked. miStart and
            // miStop use OnStartClick and OnStopClick, which are different handlers from
            // btnStart's DoStartClick.
            this.groupMenu.Opening += new EventHandler(action.DoOpening);
            this.miStart.Click += new EventHandler(action.OnStartClick);
            this.miStop.Click += new EventHandler(action.OnStopClick);
            #endregion
        }
    }
}
