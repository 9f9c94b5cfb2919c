/*
 * Looks up the report form's query field, print button, print action, two toolbar buttons, label
 * and grid by name and stores them in typed fields. It then casts the shared base action to
 * FixedAssetBecomeOldListAction and subscribes two of its methods to button clicks. Only the
 * condition and close buttons are routed here. The print pieces, label and grid are fetched but
 * get no handlers in this method.
 */
using System;
using System.ServiceModel;
using Grasp.IndustryTrade.Controls;

namespace IndustryTradeClient.PAManage.Report
{
	public class FixedAssetBecomeOldListForm : Galbenia.Windows.Controls.Form
	{
		internal Galbenia.Windows.Controls.HiddenField queryParams;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
		/// <summary>
		/// printAction is requested through GetControl like the visible controls, so it is looked
		/// up by its name "printAction".
		/// </summary>
		internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnCondition;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
		internal Galbenia.Windows.Controls.Label lbl;
		internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

		[System.Diagnostics.DebuggerNonUserCode()]
		protected override void InitializeAction()
		{
			this.queryParams = base.GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
			this.btnPrint = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
			this.printAction = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
			this.btnCondition = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnCondition");
			this.btnClose = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
			this.lbl = base.GetControl<Galbenia.Windows.Controls.Label>("lbl");
			this.grid = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");

			// This cast throws InvalidCastException if the form was given an action of another
			// type. It runs before the subscriptions because they bind to the action's methods.
			FixedAssetBecomeOldListAction action = (FixedAssetBecomeOldListAction)base.Action;



			//UI control events
			this.btnCondition.Click += new System.EventHandler(action.BtnQueryConditonClick);
			// The handler for btnClose is the action method named btnClose, not the button field
			// of the same name.
			this.btnClose.Click += new System.EventHandler(action.btnClose);

		}
	}
}
