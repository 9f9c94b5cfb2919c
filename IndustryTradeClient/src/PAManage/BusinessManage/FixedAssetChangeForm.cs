/*
 * Wires a toolbar-and-grid screen to a FixedAssetChangeAction. The add button runs Change, while
 * the update button and a grid row double-click both run ChangeHistroy, so those two paths behave
 * alike. Help and close forward to their own handlers, and chkSelect's Change goes to ChkClick.
 * The print button and report action are only fetched.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;

namespace IndustryTradeClient.PAManage.BusinessManage
{
    /// <summary>
    /// Form is written with its full namespace here, though the using directive above already
    /// brings that namespace in.
    /// </summary>
    public class FixedAssetChangeForm : Galbenia.Windows.Controls.Form
    {
        internal HiddenField queryParams;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnAdd;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnUpdate;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal CheckBox chkSelect;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

        protected override void InitializeAction()
        {
            this.queryParams = this.GetControl<HiddenField>("queryParams");
            this.btnPrint = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnAdd = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnAdd");
            this.btnUpdate = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnUpdate");
            this.btnHelp = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.chkSelect = this.GetControl<CheckBox>("chkSelect");
            this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            // The cast throws InvalidCastException unless Action is a FixedAssetChangeAction.
            FixedAssetChangeAction act = (FixedAssetChangeAction)this.Action;
            this.btnAdd.Click += new EventHandler(act.Change);
            this.btnUpdate.Click += new EventHandler(act.ChangeHistroy);
            this.btnHelp.Click += new EventHandler(act.HClick);
            this.btnClose.Click += new EventHandler(act.btnClose);
            this.chkSelect.Change += new EventHandler(act.ChkClick);
            // This subscription shares ChangeHistroy with btnUpdate's Click, so any change to that
            // handler affects both.
            this.grid.RowDoubleClick += new EventHandler(act.ChangeHistroy);
        }
    }
}
