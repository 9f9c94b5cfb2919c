/*
 * Fetches this window's toolbar buttons, grid and print controls by markup name and attaches
 * FixedAssetDepreciationAction handlers. The depreciation and no-depreciation buttons map to
 * btnBeOld and btnDeBeOld, and a grid row double-click goes to DoRowDBClick. queryParams, btnPrint
 * and printAction are fetched but get no handler here.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.PAManage.BusinessManage
{
    public class FixedAssetDepreciationForm : Form
    {
        internal HiddenField queryParams;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnSee;
        internal CMToolButton btnChoseAll;
        internal CMToolButton btnDepreciation;
        internal CMToolButton btnNoDepreciation;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal CMXWGrid grid;

        #region "Constructor"

        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            this.queryParams = this.GetControl<HiddenField>("queryParams");
            this.btnPrint = this.GetControl<CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<CMReportAction>("printAction");
            this.btnSee = this.GetControl<CMToolButton>("btnSee");
            this.btnChoseAll = this.GetControl<CMToolButton>("btnChoseAll");
            this.btnDepreciation = this.GetControl<CMToolButton>("btnDepreciation");
            this.btnNoDepreciation = this.GetControl<CMToolButton>("btnNoDepreciation");
            this.btnHelp = this.GetControl<CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<CMToolButton>("btnClose");
            this.grid = this.GetControl<CMXWGrid>("grid");
            // The cast throws InvalidCastException unless Action is a
            // FixedAssetDepreciationAction; each handler below comes from that one instance.
            FixedAssetDepreciationAction action = (FixedAssetDepreciationAction)(this.Action);
            // Several handlers share their button's name (btnSee, btnChoseAll, btnClose), so
            // action.btnSee is a method on the action, not this form's field.
            this.btnSee.Click += new System.EventHandler(action.btnSee);
            this.btnChoseAll.Click += new System.EventHandler(action.btnChoseAll);
            this.btnDepreciation.Click += new System.EventHandler(action.btnBeOld);
            this.btnNoDepreciation.Click += new System.EventHandler(action.btnDeBeOld);
            this.btnHelp.Click += new System.EventHandler(action.HClick);
            this.btnClose.Click += new System.EventHandler(action.btnClose);
            this.grid.RowDoubleClick += new System.EventHandler(action.DoRowDBClick);
        }

        #endregion
    }
}
