/*
 * Form with two grids, each with a multi-select column, plus a condition label and query, pitch
 * and close toolbar buttons. InitializeAction fetches each control by name and connects form
 * loading, the buttons, ndxGrid's selection change and both select columns to
 * ExpAllotGetBillInLibAction. The action's handlers hold all the behaviour; this class only
 * connects them.
 */
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
namespace CommonClient.Bills.BillByVchTypeSelecor
{
	public class ExpAllotGetBillInLibForm : Form
	{
		#region 已生成代码
		internal HiddenField retRecords;
		internal CMToolButton btnQuery;
		internal CMToolButton btnPitch;
		internal CMToolButton btnClose;
		internal Label lblCondition;
		internal CMXWGrid ndxGrid;
		internal CMXWGrid detailGrid;
		protected override void InitializeAction()
		{
			this.retRecords = this.GetControl<HiddenField>("retRecords");
			this.btnQuery = this.GetControl<CMToolButton>("btnQuery");
			this.btnPitch = this.GetControl<CMToolButton>("btnPitch");
			this.btnClose = this.GetControl<CMToolButton>("btnClose");
			this.lblCondition = this.GetControl<Label>("lblCondition");
			this.ndxGrid = this.GetControl<CMXWGrid>("ndxGrid");
			// Each select column is looked up by a name that embeds its grid's name, so the two
			// columns are fetched separately and kept as locals, needed only for their Change
			// events.
			MultiSelectColumn __卍ndxGrid卍multiSelectColumn1 = this.GetControl<MultiSelectColumn>("__卍ndxGrid卍multiSelectColumn1");
			this.detailGrid = this.GetControl<CMXWGrid>("detailGrid");
			MultiSelectColumn __卍detailGrid卍multiSelectColumn1 = this.GetControl<MultiSelectColumn>("__卍detailGrid卍multiSelectColumn1");
			ExpAllotGetBillInLibAction action = (ExpAllotGetBillInLibAction)this.Action;
			this.Loading += new System.EventHandler(action.DoLoading);
			this.btnQuery.Click += new System.EventHandler(action.BtnQueryConditonClick);
			this.btnPitch.Click += new System.EventHandler(action.DoBtnSeleceClassClick);
			this.btnClose.Click += new System.EventHandler(action.BtnCloseClick);
			// In ndxGrid, moving the selection and ticking the select column go to different
			// handlers, DoSelectionChanged and DoSelectChange.
			this.ndxGrid.SelectionChanged += new System.EventHandler(action.DoSelectionChanged);
			__卍ndxGrid卍multiSelectColumn1.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(action.DoSelectChange);
			// The detail grid's select column has its own handler, DoDetailSelectChange, so ticks
			// there are told apart from ticks in ndxGrid.
			__卍detailGrid卍multiSelectColumn1.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(action.DoDetailSelectChange);
		}
		#endregion
	}
}
