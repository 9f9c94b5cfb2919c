/*
 * Connects the toolbar buttons and the two selection grids of a form to an
 * ExpAllotBillByVchTypeAction. InitializeAction looks up the controls, casts Action to that type
 * and subscribes its handlers. Selection changes in ndxGrid and in each grid's multi-select column
 * go to separate handlers.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Primitives;
using Grasp.IndustryTrade.Controls.CMControls;

namespace CommonClient.Bills.BillByVchTypeSelecor
{
	public class ExpAllotBillByVchTypeForm : Galbenia.Windows.Controls.Form
	{
		internal Galbenia.Windows.Controls.HiddenField retRecords;

		internal CMToolButton btnQuery;

		internal CMToolButton btnPitch;

		internal CMToolButton btnClose;

		internal Galbenia.Windows.Controls.Label lblCondition;

		internal CMXWGrid ndxGrid;

		internal CMXWGrid detailGrid;

		protected override void InitializeAction()
		{
			this.retRecords = base.GetControl<HiddenField>("retRecords");
			this.btnQuery = base.GetControl<CMToolButton>("btnQuery");
			this.btnPitch = base.GetControl<CMToolButton>("btnPitch");
			this.btnClose = base.GetControl<CMToolButton>("btnClose");
			this.lblCondition = base.GetControl<Label>("lblCondition");
			this.ndxGrid = base.GetControl<CMXWGrid>("ndxGrid");
			// The multi-select columns are kept only as locals, just long enough to attach their
			// Change handlers.
			MultiSelectColumn column = base.GetControl<MultiSelectColumn>("__卍ndxGrid卍multiSelectColumn1");
			this.detailGrid = base.GetControl<CMXWGrid>("detailGrid");
			MultiSelectColumn column2 = base.GetControl<MultiSelectColumn>("__卍detailGrid卍multiSelectColumn1");
			// The cast throws InvalidCastException if Action has another type, and then none of
			// the handlers below get attached.
			ExpAllotBillByVchTypeAction action = (ExpAllotBillByVchTypeAction)this.Action;
			base.Loading += new EventHandler(action.DoLoading);
			this.btnQuery.Click += new EventHandler(action.BtnQueryConditonClick);
			this.btnPitch.Click += new EventHandler(action.DoBtnSeleceClassClick);
			this.btnClose.Click += new EventHandler(action.BtnCloseClick);
			// Selection changes and checkbox changes in ndxGrid go to different handlers,
			// DoSelectionChanged and DoSelectChange.
			this.ndxGrid.SelectionChanged += new EventHandler(action.DoSelectionChanged);
			column.Change += new EventHandler<ColumnChangeEventArgs>(action.DoSelectChange);
			column2.Change += new EventHandler<ColumnChangeEventArgs>(action.DoDetailSelectChange);
		}
	}
}
