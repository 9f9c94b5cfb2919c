/*
 * Binds a tax setting form's toolbar buttons, grid and closing event to its GZTaxSetAction.
 * InitializeAction looks up every named control into a field before it subscribes any handler, so
 * no handler can run against an unset field. The print button and report action are fetched but
 * given no handler here.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.WAManage.BusinessManage.Setting
{
	public class GZTaxSetForm : Galbenia.Windows.Controls.Form
	{   
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnTax;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnPeriodTax;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnSave;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

        protected override void InitializeAction()
		{
            #region 添加事件
            btnPrint = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            printAction = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            btnTax = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnTax");
            btnPeriodTax = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnPeriodTax");
            btnSave = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnSave");
            btnHelp = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            btnClose = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            grid = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            // Closing carries CancelEventArgs, so OnClosing can set Cancel to keep the form open.
            // If Action is not a GZTaxSetAction, the cast gives null and this first subscription
            // throws.
            this.Closing += new System.EventHandler<System.ComponentModel.CancelEventArgs>((this.Action as GZTaxSetAction).OnClosing);
            btnTax.Click += new System.EventHandler((this.Action as GZTaxSetAction).BtnTaxSetClick);
            btnPeriodTax.Click += new System.EventHandler((this.Action as GZTaxSetAction).BtnPeriodTaxClick);
            btnSave.Click += new System.EventHandler((this.Action as GZTaxSetAction).BtnSaveClick);
            btnHelp.Click += new System.EventHandler((this.Action as GZTaxSetAction).BtnHelpClick);
            btnClose.Click += new System.EventHandler((this.Action as GZTaxSetAction).BtnCloseClick);
            // Grid edits raise Change into OnGridChange, which is separate from BtnSaveClick; in
            // this method, BtnSaveClick is attached only to the save button.
            grid.Change += new System.EventHandler((this.Action as GZTaxSetAction).OnGridChange);
            #endregion
		}
	}
}
