/*
 * Ties a balance adjustment report form to its BalanceAdjustReportAction. InitializeAction
 * resolves the named controls into internal fields and casts the form's Action. It then attaches
 * handlers for the help and close clicks, for an Atype selection in atypeid, for changes to the
 * todate editor and for the grid's AfterDataBind event.
 */
using System;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;

using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;

using Grasp.IndustryTrade.Controls.CMControls;

using ClientCommonLibrary;

namespace IndustryTradeClient.GeneralManage.Report
{
	public class BalanceAdjustReportForm : Galbenia.Windows.Controls.Form
    {
        /// <summary>
        /// queryParams is a HiddenField; this method only stores it and attaches no handler.
        /// </summary>
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal Galbenia.Windows.Controls.Label rpbegindate;
        internal Galbenia.Windows.Controls.XWSelectorEdit atypeid;
        internal Galbenia.Windows.Controls.Label lblBalanceInfo;
        internal Galbenia.Windows.Controls.DateEdit todate;
        internal Galbenia.Windows.Controls.Label lblDateInfo;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal CMXWGrid grid;

        protected override void InitializeAction()
        {
            queryParams = base.GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
            btnPrint = base.GetControl<CMToolPrintButton>("btnPrint");
            printAction = base.GetControl<CMReportAction>("printAction");
            btnHelp = base.GetControl<CMToolButton>("btnHelp");
            btnClose = base.GetControl<CMToolButton>("btnClose");
            rpbegindate = base.GetControl<Galbenia.Windows.Controls.Label>("rpbegindate");
            atypeid = base.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("atypeid");
            lblBalanceInfo = base.GetControl<Galbenia.Windows.Controls.Label>("lblBalanceInfo");
            todate = base.GetControl<Galbenia.Windows.Controls.DateEdit>("todate");
            lblDateInfo = base.GetControl<Galbenia.Windows.Controls.Label>("lblDateInfo");
            lblCondition = base.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            grid = base.GetControl<CMXWGrid>("grid");

            // If Action is not a BalanceAdjustReportAction, this cast throws InvalidCastException
            // and none of the handlers below are attached.
            BalanceAdjustReportAction action = (BalanceAdjustReportAction)base.Action;
            btnHelp.Click += action.HClick;
            btnClose.Click += action.BtnCloseClick;
            // atypeid reacts to SelectorSelected rather than to a Change event.
            atypeid.SelectorSelected += action.OnATypeIdChange;
            // todate gets two handlers, OnDateChange on Change and OnToDateTextChanged on
            // LostFocus. Editing the date and then leaving the field can therefore run both, in
            // whatever order the editor raises those events.
            todate.Change += action.OnDateChange;
            todate.LostFocus += action.OnToDateTextChanged;
            // OnAfterDataBind is tied to the grid's AfterDataBind event, so it is triggered by the
            // grid's data binding rather than by any button on this form.
            grid.AfterDataBind += action.OnAfterDataBind;
        }
    }
}
