/*
 * Binds a log report form's controls and sends the query, export, delete, help and close clicks to
 * a SysEventLogAction. The print button, report action, hidden export field, condition label and
 * grid are bound but get no handlers in this class. No form Loading or Loaded handler is attached.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.SysMaintainManage.Report
{
   /// <summary>
    /// 系统日志报表
    /// </summary>
    public class SysEventLogForm : Form
    {
		#region Fields

		internal HiddenField hfExport;
		internal CMToolPrintButton btnPrint;
		internal CMReportAction printAction;
		internal CMToolButton btnQuery;
		internal CMToolButton btnExport;
		internal CMToolButton btnDelete;
		internal CMToolButton btnHelp;
		internal CMToolButton btnClose;
		internal Label lblCondition;
		internal CMXWGrid grid;

		#endregion Fields

		#region Tool Methods (1)

		/// <summary>
		/// Every lookup runs before the cast, so the Click subscriptions can use the fields.
		/// </summary>
		protected override void InitializeAction()
		{
			hfExport = this.GetControl<HiddenField>("hfExport");
			btnPrint = this.GetControl<CMToolPrintButton>("btnPrint");
			printAction = this.GetControl<CMReportAction>("printAction");
			btnQuery = this.GetControl<CMToolButton>("btnQuery");
			btnExport = this.GetControl<CMToolButton>("btnExport");
			btnDelete = this.GetControl<CMToolButton>("btnDelete");
			btnHelp = this.GetControl<CMToolButton>("btnHelp");
			btnClose = this.GetControl<CMToolButton>("btnClose");
			lblCondition = this.GetControl<Label>("lblCondition");
			grid = this.GetControl<CMXWGrid>("grid");

			// The explicit cast throws InvalidCastException if the form's Action is not a
			// SysEventLogAction.
			SysEventLogAction action = (SysEventLogAction)this.Action;
				// Each toolbar button maps to exactly one action method; print is absent from this
				// list.
				btnQuery.Click += new EventHandler(action.DoQuery);
				btnExport.Click += new EventHandler(action.DoExport);
				btnDelete.Click += new EventHandler(action.DoDelete);
				btnHelp.Click += new EventHandler(action.HClick);
				btnClose.Click += new EventHandler(action.DoClose);
		}

		#endregion Tool Methods
    }
}
