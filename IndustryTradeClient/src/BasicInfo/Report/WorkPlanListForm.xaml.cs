/*
 * Binds a work-plan list screen's toolbar buttons and grid to the methods of its
 * WorkPlanListAction. InitializeAction first fetches each named control from the form into a
 * field, then subscribes the action's methods to their events. The form itself holds no logic: a
 * click or a row double-click lands in the action object.
 */
using System;
using System.Windows;
using Grasp.IndustryTrade.Controls.CMControls;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.BasicInfo.Report
{
    public class WorkPlanListForm : Form
    {
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnClassed;
        internal CMToolButton btnModify;
        internal CMToolButton btnDelete;
        internal CMToolButton btnCopy;
        internal CMToolButton btnDisable;
        internal CMToolButton btnEnable;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal CMXWGrid grid;

        protected override void InitializeAction()
        {
            // The explicit cast throws InvalidCastException if Action holds any other action type,
            // so this form must be paired with a WorkPlanListAction.
            var action = (WorkPlanListAction)Action;

            // All lookups run before any subscription below, because each += dereferences its
            // field and a field still null would throw there.
            this.btnPrint = this.GetControl<CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<CMReportAction>("printAction");
            this.btnClassed = this.GetControl<CMToolButton>("btnClassed");
            this.btnModify = this.GetControl<CMToolButton>("btnModify");
            this.btnDelete = this.GetControl<CMToolButton>("btnDelete");
            this.btnCopy = this.GetControl<CMToolButton>("btnCopy");
            this.btnDisable = this.GetControl<CMToolButton>("btnDisable");
            this.btnEnable = this.GetControl<CMToolButton>("btnEnable");
            this.btnHelp = this.GetControl<CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<CMToolButton>("btnClose");
            this.grid = this.GetControl<CMXWGrid>("grid");

            // The button named btnClassed raises action.DoAdd. The print button and printAction
            // get no handler in this method.
            this.btnClassed.Click += new EventHandler(action.DoAdd);
            this.btnModify.Click += new EventHandler(action.DoModify);
            this.btnDelete.Click += new EventHandler(action.DoDelete);
            this.btnCopy.Click += new EventHandler(action.DoCopy);
            this.btnDisable.Click += new EventHandler(action.DoDisable);
            this.btnEnable.Click += new EventHandler(action.DoEnable);
            this.btnHelp.Click += new EventHandler(action.HClick);
            this.btnClose.Click += new EventHandler(action.DoClose);
            this.grid.RowDoubleClick += new EventHandler(action.OnRowDblClick);
        }
    }
}
