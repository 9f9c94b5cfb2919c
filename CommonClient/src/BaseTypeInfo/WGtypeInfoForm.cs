/*
 * Binds the named controls of a grid form to typed fields and routes their events to
 * WGtypeInfoAction. InitializeAction first looks up each control by name. It then casts the form's
 * Action to WGtypeInfoAction and subscribes that action's handlers, so all behaviour lives in the
 * action and this class only connects the two. Both selector columns of the grid share one set of
 * handlers, so the action sees the same events whichever column raised them.
 */
namespace CommonClient.BaseTypeInfo
{
	public class WGtypeInfoForm: Galbenia.Windows.Controls.Form
		{
			/// <summary><![CDATA[  Control named "retRecords"    ]]></summary>
			internal Galbenia.Windows.Controls.HiddenField retRecords;
			/// <summary><![CDATA[  Control named "txtUserCode"    ]]></summary>
			internal Galbenia.Windows.Controls.TextEdit txtUserCode;
			/// <summary><![CDATA[  Control named "txtFullName"    ]]></summary>
			internal Galbenia.Windows.Controls.TextEdit txtFullName;
			/// <summary><![CDATA[  Control named "grid"    ]]></summary>
			internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
			/// <summary><![CDATA[  Control named "btnPrint"    ]]></summary>
			internal Galbenia.Windows.Controls.XWPrintButton btnPrint;
			/// <summary><![CDATA[  Control named "printAction"    ]]></summary>
			internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
			/// <summary><![CDATA[  Control named "btnOK"    ]]></summary>
			internal Galbenia.Windows.Controls.Button btnOK;
			/// <summary><![CDATA[  Control named "btnCancel"    ]]></summary>
			internal Galbenia.Windows.Controls.CancelButton btnCancel;
			/// <summary><![CDATA[  Control named "btnColse"    ]]></summary>
			internal Galbenia.Windows.Controls.CancelButton btnColse;
		
			/// <summary>
			/// Initializes the action
			/// </summary>
		[System.Diagnostics.DebuggerNonUserCodeAttribute]
            protected override void InitializeAction() {
                // Each GetControl call fetches the control registered under the given name and
                // returns it typed. The subscriptions below read these fields, so all lookups have
                // to come before any handler is attached.
                this.retRecords = this.GetControl<Galbenia.Windows.Controls.HiddenField>("retRecords");
                this.txtUserCode = this.GetControl<Galbenia.Windows.Controls.TextEdit>("txtUserCode");
                this.txtFullName = this.GetControl<Galbenia.Windows.Controls.TextEdit>("txtFullName");
                this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
                // The two selector columns are kept only as locals. They are found by their
                // generated names as they stand and are used solely to attach handlers within this
                // method.
                Galbenia.Windows.Controls.SelectorColumn __selectorColumn1_of_grid = this.GetControl<Galbenia.Windows.Controls.SelectorColumn>("__卍grid卍selectorColumn1");
                Galbenia.Windows.Controls.SelectorColumn __selectorColumn2_of_grid = this.GetControl<Galbenia.Windows.Controls.SelectorColumn>("__卍grid卍selectorColumn2");
                // btnPrint, printAction and btnColse are looked up and exposed as fields for the
                // action, but no handler is attached to any of them here.
                this.btnPrint = this.GetControl<Galbenia.Windows.Controls.XWPrintButton>("btnPrint");
                this.printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
                this.btnOK = this.GetControl<Galbenia.Windows.Controls.Button>("btnOK");
                this.btnCancel = this.GetControl<Galbenia.Windows.Controls.CancelButton>("btnCancel");
                this.btnColse = this.GetControl<Galbenia.Windows.Controls.CancelButton>("btnColse");
                // The cast throws InvalidCastException if the form's Action is of any other type,
                // so this form can only be paired with WGtypeInfoAction.
                CommonClient.BaseTypeInfo.WGtypeInfoAction action = ((CommonClient.BaseTypeInfo.WGtypeInfoAction)(this.Action));
                this.Closing += new System.EventHandler<System.ComponentModel.CancelEventArgs>(action.DoClosing);
                this.grid.ContextMenu += new System.EventHandler<Galbenia.Windows.Controls.DataGridContextMenuEventArgs>(action.DoContextMenu);
                // Both selector columns receive these same four handlers. A handler that must know
                // which column fired has to tell it from its sender or event arguments.
                __selectorColumn1_of_grid.SelectorInit += new System.EventHandler<Galbenia.Windows.Controls.SelectorInitEventArgs>(action.DoEtypeSelectorColumnInit);
                __selectorColumn1_of_grid.ButtonClick += new System.EventHandler<Galbenia.Windows.Controls.SelectorButtonClickEventArgs>(action.DoEtypeColumnButtonClick);
                __selectorColumn1_of_grid.EnterPress += new System.EventHandler<Galbenia.Windows.Controls.SelectorEnterPressEventArgs>(action.DoSelectorEnterPress);
                __selectorColumn1_of_grid.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(action.OnEtypeChange);
                __selectorColumn2_of_grid.SelectorInit += new System.EventHandler<Galbenia.Windows.Controls.SelectorInitEventArgs>(action.DoEtypeSelectorColumnInit);
                __selectorColumn2_of_grid.ButtonClick += new System.EventHandler<Galbenia.Windows.Controls.SelectorButtonClickEventArgs>(action.DoEtypeColumnButtonClick);
                __selectorColumn2_of_grid.EnterPress += new System.EventHandler<Galbenia.Windows.Controls.SelectorEnterPressEventArgs>(action.DoSelectorEnterPress);
                __selectorColumn2_of_grid.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(action.OnEtypeChange);
                // OK runs action.btnOKClick and Cancel runs DoCancel, while closing the window
                // itself is covered by the Closing handler subscribed above.
                this.btnOK.Click += new System.EventHandler(action.btnOKClick);
                this.btnCancel.Click += new System.EventHandler(action.DoCancel);
            }
	}
	
}
