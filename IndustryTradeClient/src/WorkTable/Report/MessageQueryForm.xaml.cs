/*
 * Binds a message query report's controls and routes toolbar and grid events to a
 * MessageQueryAction. InitializeAction looks up two hidden fields, the toolbar buttons, the
 * condition label and the grid by name, then casts Action and subscribes the handlers. Print
 * controls are looked up but not wired here. The grid carries most of the interaction: config
 * reset, row double-click and per-row rendering.
 */
#pragma warning disable 1591



using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Primitives;
using Grasp.IndustryTrade.Controls.CMControls;
namespace IndustryTradeClient.WorkTable.Report
{ 
	public partial class MessageQueryForm : Galbenia.Windows.Controls.Form
	{
		#region 控件
#pragma warning disable 169
		/// <summary>
		/// There are two hidden fields, hf and queryParams. Both are looked up and neither gets an
		/// event.
		/// </summary>
		internal Galbenia.Windows.Controls.HiddenField hf;
		internal Galbenia.Windows.Controls.HiddenField queryParams;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
		internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDelete;
		/// <summary>
		/// btnBack's Click goes to BtnCloseClick, so the button labelled back closes through that
		/// handler.
		/// </summary>
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnBack;
		internal Galbenia.Windows.Controls.Label lblCondition;
		internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
#pragma warning restore 169
		#endregion

		protected override void InitializeAction()
		{
			this.hf = this.GetControl<Galbenia.Windows.Controls.HiddenField>("hf");
			this.queryParams = this.GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
			this.btnPrint = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
			this.printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
			this.btnQueryCond = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnQueryCond");
			this.btnDelete = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnDelete");
			this.btnBack = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnBack");
			this.lblCondition = this.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
			this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
			// The cast throws an InvalidCastException if Action is not a MessageQueryAction.
			MessageQueryAction action = (MessageQueryAction)this.Action;
			// The handler name DoBtnQueryConditonClick is misspelled and must be used exactly as
			// spelled.
			this.btnQueryCond.Click += new System.EventHandler(action.DoBtnQueryConditonClick);
			this.btnDelete.Click += new System.EventHandler(action.DoDeleteClick);
			this.btnBack.Click += new System.EventHandler(action.BtnCloseClick);
			// ConfigResetted tells the action when the grid's configuration is reset. RowRendering
			// passes DataGridRowRenderingEventArgs so DoRowRendering can act on each row as it is
			// drawn.
			this.grid.ConfigResetted += new System.EventHandler<System.EventArgs>(action.OnConfigResetted);
			this.grid.RowDoubleClick += new System.EventHandler(action.DoDoubleClick);
			this.grid.RowRendering += new System.EventHandler<Galbenia.Windows.Controls.DataGridRowRenderingEventArgs>(action.DoRowRendering);
		}
	}
}
