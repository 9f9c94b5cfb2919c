/*
 * Binds the named controls of a sale report form to typed fields so that other code in the same
 * assembly can reach them. The constructor does nothing beyond the base constructor, so every
 * field stays null until InitializeAction fetches each control by its string name. No event
 * handlers are attached here.
 */
using System.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.SaleManage.Report
{
	public class GetSaleLayForm : Galbenia.Windows.Controls.Form
	{
		internal Galbenia.Windows.Controls.HiddenField queryParams;
		internal CMToolPrintButton btnPrint;
		internal CMReportAction printAction;
		internal CMToolButton btnQueryCond;
		internal CMToolButton btnRefresh;
		internal CMToolButton btnPreLevel;
		internal CMToolButton btnMyQuery;
		internal CMToolButton btnDetailView;
		internal CMToolButton btnListView;
		internal CMToolButton btnHelp;
		internal CMToolButton btnClose;
		internal Galbenia.Windows.Controls.CheckBox ckbShowAllType;
		internal Galbenia.Windows.Controls.Label lblCondition;
		internal CMGridOperationTools GridOperation;
		internal CMXWGrid grid;

		public GetSaleLayForm()
			: base()
		{
		}
		
		/// <summary>
		/// Each string passed to GetControl is the lookup key for one control, and it is separate
		/// from the field name. Renaming a field leaves its key unchanged, so the key must be
		/// edited on its own when the control's name changes.
		/// </summary>
		protected override void InitializeAction()
		{
			this.queryParams = base.GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
			this.btnPrint = base.GetControl<CMToolPrintButton>("btnPrint");
			this.printAction = base.GetControl<CMReportAction>("printAction");
			this.btnQueryCond = base.GetControl<CMToolButton>("btnQueryCond");
			this.btnRefresh = base.GetControl<CMToolButton>("btnRefresh");
			this.btnPreLevel = base.GetControl<CMToolButton>("btnPreLevel");
			this.btnMyQuery = base.GetControl<CMToolButton>("btnMyQuery");
			this.btnDetailView = base.GetControl<CMToolButton>("btnDetailView");
			this.btnListView = base.GetControl<CMToolButton>("btnListView");
			this.btnHelp = base.GetControl<CMToolButton>("btnHelp");
			this.btnClose = base.GetControl<CMToolButton>("btnClose");
			this.ckbShowAllType = base.GetControl<Galbenia.Windows.Controls.CheckBox>("ckbShowAllType");
			this.lblCondition = base.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
			this.GridOperation = base.GetControl<CMGridOperationTools>("GridOperation");
			this.grid = base.GetControl<CMXWGrid>("grid");
		}
	}
}
