/*
 * Connects a query form's toolbar and grid to its CheckManageAction. InitializeAction looks up
 * each control by name into an internal field, casts the form's Action, then attaches one action
 * handler per button click plus two for the grid. Lookups have to come first, since attaching to a
 * field that is still null throws NullReferenceException.
 */
using System;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.GeneralManage.BusinessManage
{
	public class CheckManageForm : Form
	{
		internal HiddenField queryParams;

		internal CMToolPrintButton btnPrint;

		internal CMReportAction printAction;

		internal CMToolButton btnQueryCond;

		internal CMToolButton btnCheckBuy;

		internal CMToolButton btnCheckUse;

		internal CMToolButton btnDelete;

		internal CMToolButton btnHelp;

		internal CMToolButton btnClose;

		internal Label lblCondition;

		internal CMXWGrid grid;

		protected override void InitializeAction()
		{
			this.queryParams = base.GetControl<HiddenField>("queryParams");
			this.btnPrint = base.GetControl<CMToolPrintButton>("btnPrint");
			this.printAction = base.GetControl<CMReportAction>("printAction");
			this.btnQueryCond = base.GetControl<CMToolButton>("btnQueryCond");
            this.btnCheckBuy = base.GetControl<CMToolButton>("btnCheckBuy");
            this.btnCheckUse = base.GetControl<CMToolButton>("btnCheckUse");
            this.btnDelete = base.GetControl<CMToolButton>("btnDelete");
			this.btnHelp = base.GetControl<CMToolButton>("btnHelp");
			this.btnClose = base.GetControl<CMToolButton>("btnClose");
			this.lblCondition = base.GetControl<Label>("lblCondition");
			this.grid = base.GetControl<CMXWGrid>("grid");
            // A form whose Action is not a CheckManageAction fails here with InvalidCastException,
            // before any handler is attached.
            var Action = (CheckManageAction) this.Action;
			btnQueryCond.Click += Action.BtnQueryConditonClick;
            btnCheckBuy.Click += Action.BtnCheckBuyClick;
            btnCheckUse.Click += Action.BtnCheckUseClick;
            btnDelete.Click += Action.BtnDeleteClick;
			btnHelp.Click += Action.HClick;
			btnClose.Click += Action.BtnCloseClick;
			// Double-click and Enter on a row go to two separate handlers, DoRowDblClick and
			// DoRowEnterPress.
			grid.RowDoubleClick += Action.DoRowDblClick;
			grid.RowEnterPress += Action.DoRowEnterPress;
		}
	}
}
