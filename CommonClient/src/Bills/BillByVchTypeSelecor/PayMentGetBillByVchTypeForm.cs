/*
 * Binds the controls of a selection window with two grids, ndxGrid and detailGrid, to
 * PayMentGetBillByVchTypeAction. InitializeAction looks up every control by name. It then casts
 * the form's Action to that type and subscribes its handlers for the load stages, the three
 * toolbar buttons, the chkAdditional check box and the check column of each grid. All behaviour
 * lives in the action, and this class only holds the typed references the action reads.
 */
namespace CommonClient.Bills.BillByVchTypeSelecor
{
	public class PayMentGetBillByVchTypeForm: Galbenia.Windows.Controls.Form
		{
			/// <summary><![CDATA[  Control named "retRecords"    ]]></summary>
			internal Galbenia.Windows.Controls.HiddenField retRecords;
			/// <summary><![CDATA[  Control named "btnQuery"    ]]></summary>
			internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQuery;
			/// <summary><![CDATA[  Control named "btnPitch"    ]]></summary>
			internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnPitch;
			/// <summary><![CDATA[  Control named "btnClose"    ]]></summary>
			internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
			/// <summary><![CDATA[  Control named "chkAdditional"    ]]></summary>
			internal Galbenia.Windows.Controls.CheckBox chkAdditional;
			/// <summary><![CDATA[  Control named "lblCondition"    ]]></summary>
			internal Galbenia.Windows.Controls.Label lblCondition;
			/// <summary><![CDATA[  Control named "ndxGrid"    ]]></summary>
			internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid ndxGrid;
			/// <summary><![CDATA[  Control named "detailGrid"    ]]></summary>
			internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid detailGrid;
			/// <summary><![CDATA[  Control named "lblStatus"    ]]></summary>
			internal Galbenia.Windows.Controls.Label lblStatus;
		
			/// <summary>
			/// Initializes the action
			/// </summary>
		[System.Diagnostics.DebuggerNonUserCodeAttribute]
            protected override void InitializeAction() {
                // retRecords, lblCondition and lblStatus get typed fields but no events here. The
                // action can still read or set them through these fields.
                this.retRecords = this.GetControl<Galbenia.Windows.Controls.HiddenField>("retRecords");
                this.btnQuery = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnQuery");
                this.btnPitch = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnPitch");
                this.btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
                this.chkAdditional = this.GetControl<Galbenia.Windows.Controls.CheckBox>("chkAdditional");
                this.lblCondition = this.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
                this.ndxGrid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("ndxGrid");
                // Each grid's multi-select column is found by its generated name as it stands. It
                // is kept only as a local and used solely to attach its Change handler.
                Galbenia.Windows.Controls.MultiSelectColumn __multiSelectColumn1_of_ndxGrid = this.GetControl<Galbenia.Windows.Controls.MultiSelectColumn>("__卍ndxGrid卍multiSelectColumn1");
                this.detailGrid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("detailGrid");
                Galbenia.Windows.Controls.MultiSelectColumn __multiSelectColumn1_of_detailGrid = this.GetControl<Galbenia.Windows.Controls.MultiSelectColumn>("__卍detailGrid卍multiSelectColumn1");
                this.lblStatus = this.GetControl<Galbenia.Windows.Controls.Label>("lblStatus");
                // The cast throws InvalidCastException unless the form's Action is a
                // PayMentGetBillByVchTypeAction, so this form works only with that action.
                CommonClient.Bills.BillByVchTypeSelecor.PayMentGetBillByVchTypeAction action = ((CommonClient.Bills.BillByVchTypeSelecor.PayMentGetBillByVchTypeAction)(this.Action));
                // Both load stages are routed to the action, one handler each, so work can be
                // split between the Loading and Loaded events.
                this.Loading += new System.EventHandler(action.DoLoading);
                this.Loaded += new System.EventHandler(action.DoLoaded);
                this.btnQuery.Click += new System.EventHandler(action.BtnQueryConditonClick);
                this.btnPitch.Click += new System.EventHandler(action.DoBtnSeleceClassClick);
                this.btnClose.Click += new System.EventHandler(action.BtnCloseClick);
                this.chkAdditional.Click += new System.EventHandler(action.DoAdditionalClick);
                // The two check columns feed different handlers, so the action can tell a check in
                // ndxGrid from a check in detailGrid by which handler runs.
                __multiSelectColumn1_of_ndxGrid.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(action.DoNdxCheckedChange);
                __multiSelectColumn1_of_detailGrid.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(action.DoDetailCheckedChange);
            }
	}
	
}
