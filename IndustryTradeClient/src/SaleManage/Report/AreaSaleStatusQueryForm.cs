/*
 * Declares internal fields for the controls of a regional sales report form, for other code in the
 * assembly to use. Unlike VchOrderStatListForm, it does not override InitializeAction, so it
 * neither looks controls up by name nor attaches any event handlers.
 */
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.SaleManage.Report {
	/// <summary>
	/// Form shell for the regional sales report. Its fields, including ckbShowAllType and
	/// btnQueryByCType, are not assigned in this class, so they stay null unless set somewhere
	/// else.
	/// </summary>
	public class AreaSaleStatusQueryForm : Galbenia.Windows.Controls.Form {
		/// <summary>
		/// queryParams is a HiddenField, so any query values it carries are not shown to the user.
		/// </summary>
		internal global::Galbenia.Windows.Controls.HiddenField queryParams;
		internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
		internal global::Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
		internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;
		internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
		internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnPreLevel;
		internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnListView;
		internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryByCType;
		internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton BtnCostCaculate;
		internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
		internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
		internal global::Grasp.IndustryTrade.Controls.CMControls.CMTitleLable lbTitle;
		internal global::Galbenia.Windows.Controls.CheckBox ckbShowAllType;
		internal global::Galbenia.Windows.Controls.Label lblCondition;
		/// <summary>
		/// GridOperation and grid are separate fields, and nothing in this class connects the grid
		/// toolbar's events to the grid.
		/// </summary>
		internal global::Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
		internal global::Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

		/// <summary>
		/// The constructor is empty and the class overrides nothing, so creating this form runs
		/// only the Form base behavior.
		/// </summary>
		public AreaSaleStatusQueryForm() {
		}
	}
}
