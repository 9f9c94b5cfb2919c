/*
 * Wires a list screen with a toolbar and a grid to a FixedAssetBeginTimeAndBeMoreAction. The add,
 * copy, update, delete, help and close toolbar buttons each forward Click to the action. A grid
 * row double-click runs the same Update handler as the update button, so both paths share one edit
 * routine. The print button and report action are fetched into fields but get no subscription
 * here.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;

namespace IndustryTradeClient.PAManage.BusinessManage
{
    public class FixedAssetBeginTimeAndBeMoreForm : Form
    {
        internal HiddenField queryParams;
        /// <summary>
        /// Controls from the CMControls namespace are written with their full namespace because
        /// this file has no using directive for it.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnAdd;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnCopy;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnUpdate;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDelete;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

        protected override void InitializeAction()
        {
            this.queryParams = this.GetControl<HiddenField>("queryParams");
            this.btnPrint = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnAdd = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnAdd");
            this.btnCopy = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnCopy");
            this.btnUpdate = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnUpdate");
            this.btnDelete = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnDelete");
            this.btnHelp = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            // The cast throws InvalidCastException unless Action is a
            // FixedAssetBeginTimeAndBeMoreAction.
            FixedAssetBeginTimeAndBeMoreAction act = (FixedAssetBeginTimeAndBeMoreAction)this.Action;
            this.btnAdd.Click += new EventHandler(act.btnAdd);
            this.btnCopy.Click += new EventHandler(act.btnCopyClick);
            this.btnUpdate.Click += new EventHandler(act.Update);
            this.btnDelete.Click += new EventHandler(act.Delete);
            this.btnHelp.Click += new EventHandler(act.HClick);
            this.btnClose.Click += new EventHandler(act.btnClose);
            // Double-clicking a row calls act.Update, just as btnUpdate.Click does, so changing
            // that handler changes both.
            this.grid.RowDoubleClick += new EventHandler(act.Update);
        }
    }
}
