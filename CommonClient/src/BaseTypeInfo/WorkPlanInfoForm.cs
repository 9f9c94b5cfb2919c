/*
 * Binds a work plan entry form to its WorkPlanInfoAction. The form holds header editors, a detail
 * grid and two buttons. InitializeAction finds each control by name and attaches its events to
 * methods on the action. Every lookup must finish before any handler is attached, because each
 * subscription uses the object that was looked up. All behavior lives in the action; the form only
 * routes closing, date, number, selector, grid, column and button events to it. The internal
 * fields let code in the same assembly, such as the action, reach the header controls and grid
 * after initialization.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
namespace CommonClient.BaseTypeInfo {
    using System.Windows.Controls.Primitives;

    ///<summary>
    /// _WorkPlanInfoForm
    ///</summary>
    public class WorkPlanInfoForm: Form
    {
		#region 设计器生成代码请不要手工改动
		///<summary>
        /// 控件 “InputDate”。
        ///</summary>
        internal Galbenia.Windows.Controls.DateEdit InputDate;

        ///<summary>
        /// 控件 “txtNumber”。
        ///</summary>
        internal Galbenia.Windows.Controls.ButtonEdit txtNumber;

        ///<summary>
        /// 控件 “edtPtype”。
        ///</summary>
        internal Galbenia.Windows.Controls.XWSelectorEdit edtPtype;

        ///<summary>
        /// 控件 “edtSummary”。
        ///</summary>
        internal Galbenia.Windows.Controls.XWSelectorEdit edtSummary;

        ///<summary>
        /// 控件 “grid”。
        ///</summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

        ///<summary>
        /// 控件 “btnOK”。
        ///</summary>
        internal Galbenia.Windows.Controls.Button btnOK;

        ///<summary>
        /// 控件 “btnQuit”。
        ///</summary>
        internal Galbenia.Windows.Controls.Button btnQuit;
		#endregion
        /// <summary>
        /// DebuggerNonUserCode makes the debugger step over this wiring. The method reads
        /// this.Action, so Action must already be set when the base class invokes this override.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        protected override void InitializeAction() { 
			#pragma warning disable 168
            #pragma warning disable 219
            // Each key passed to GetControl must match the control's name in the layout exactly.
            // Controls stored in fields stay reachable after this method returns; the rest are
            // held only in locals so their events can be attached.
            InputDate = GetControl<Galbenia.Windows.Controls.DateEdit>("InputDate");
			txtNumber = GetControl<Galbenia.Windows.Controls.ButtonEdit>("txtNumber");
			edtPtype = GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtPtype");
			// This selector and the date editor on the next line live only in locals. Once their
			// events are attached below, this class keeps no reference to either of them.
			Galbenia.Windows.Controls.XWSelectorEdit  xWSelectorEdit1 = GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("__xWSelectorEdit1");
			Galbenia.Windows.Controls.DateEdit  dateEdit1 = GetControl<Galbenia.Windows.Controls.DateEdit>("__dateEdit1");
			edtSummary = GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtSummary");
			grid = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
			// Grid columns are found by keys that include the grid's name. The keys are used
			// exactly as written and must be kept in step with the layout whenever columns are
			// renamed or reordered.
			Galbenia.Windows.Controls.SelectorColumn  selectorColumn1 = GetControl<Galbenia.Windows.Controls.SelectorColumn>("__卍grid卍selectorColumn1");
			Galbenia.Windows.Controls.SelectorColumn  selectorColumn2 = GetControl<Galbenia.Windows.Controls.SelectorColumn>("__卍grid卍selectorColumn2");
			Galbenia.Windows.Controls.XWSelectorColumn  xWSelectorColumn1 = GetControl<Galbenia.Windows.Controls.XWSelectorColumn>("__卍grid卍xWSelectorColumn1");
			Galbenia.Windows.Controls.XWSelectorColumn  xWSelectorColumn2 = GetControl<Galbenia.Windows.Controls.XWSelectorColumn>("__卍grid卍xWSelectorColumn2");
			Galbenia.Windows.Controls.XWSelectorColumn  xWSelectorColumn3 = GetControl<Galbenia.Windows.Controls.XWSelectorColumn>("__卍grid卍xWSelectorColumn3");
			Galbenia.Windows.Controls.XWSelectorColumn  xWSelectorColumn4 = GetControl<Galbenia.Windows.Controls.XWSelectorColumn>("__卍grid卍xWSelectorColumn4");
			Galbenia.Windows.Controls.XWSelectorColumn  xWSelectorColumn5 = GetControl<Galbenia.Windows.Controls.XWSelectorColumn>("__卍grid卍xWSelectorColumn5");
			Galbenia.Windows.Controls.XWSelectorColumn  xWSelectorColumn6 = GetControl<Galbenia.Windows.Controls.XWSelectorColumn>("__卍grid卍xWSelectorColumn6");
			// The single number column sits between the sixth and seventh selector columns. It
			// gets its own OnAmoutChange handler rather than the handlers shared by the selector
			// columns.
			Galbenia.Windows.Controls.XWNumberColumn  xWNumberColumn1 = GetControl<Galbenia.Windows.Controls.XWNumberColumn>("__卍grid卍xWNumberColumn1");
			Galbenia.Windows.Controls.XWSelectorColumn  xWSelectorColumn7 = GetControl<Galbenia.Windows.Controls.XWSelectorColumn>("__卍grid卍xWSelectorColumn7");
			Galbenia.Windows.Controls.XWSelectorColumn  xWSelectorColumn8 = GetControl<Galbenia.Windows.Controls.XWSelectorColumn>("__卍grid卍xWSelectorColumn8");
			Galbenia.Windows.Controls.XWSelectorColumn  xWSelectorColumn9 = GetControl<Galbenia.Windows.Controls.XWSelectorColumn>("__卍grid卍xWSelectorColumn9");
			Galbenia.Windows.Controls.XWSelectorColumn  xWSelectorColumn10 = GetControl<Galbenia.Windows.Controls.XWSelectorColumn>("__卍grid卍xWSelectorColumn10");
			btnOK = GetControl<Galbenia.Windows.Controls.Button>("btnOK");
			btnQuit = GetControl<Galbenia.Windows.Controls.Button>("btnQuit");
			#pragma warning restore 168
            #pragma warning restore 219
            
			// The cast throws InvalidCastException if Action is some other type. A null Action or
			// a null control makes the first affected subscription throw NullReferenceException,
			// and no later handler is attached.
			var action = (WorkPlanInfoAction)this.Action;
			// Closing gets CancelEventArgs, so OnFormClosing is able to cancel the close.
			this.Closing += new System.EventHandler<System.ComponentModel.CancelEventArgs>(action.OnFormClosing);
			this.InputDate.Change += new System.EventHandler(action.OnChange);
			// Only the number editor's button click is routed to the action; typing in the editor
			// raises nothing wired here.
			this.txtNumber.ButtonClick += new System.EventHandler(action.DoedtBillNumberClick);
			this.edtPtype.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.OnPTypeSelected);
			// These two subscriptions are the only ones the local header selector and date editor
			// receive. Their events go to OnETypeSelected and OnWorkDataChange.
			xWSelectorEdit1.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.OnETypeSelected);
			dateEdit1.Change += new System.EventHandler(action.OnWorkDataChange);
			// Grid-wide changes go to OnGridChange. This subscription is separate from the
			// per-column Change handlers attached below.
			this.grid.Change += new System.EventHandler(action.OnGridChange);
			// Both SelectorColumns get the same four work-process handlers. Each handler therefore
			// receives events from either column and must tell them apart by its sender or
			// arguments if the columns need different behavior.
			selectorColumn1.SelectorInit += new System.EventHandler<Galbenia.Windows.Controls.SelectorInitEventArgs>(action.DoWorkProcessSelectorColumnInit);
			selectorColumn1.ButtonClick += new System.EventHandler<Galbenia.Windows.Controls.SelectorButtonClickEventArgs>(action.DoWorkProcessColumnButtonClick);
			selectorColumn1.EnterPress += new System.EventHandler<Galbenia.Windows.Controls.SelectorEnterPressEventArgs>(action.DoSelectorEnterPress);
			selectorColumn1.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(action.OnWorkProcessChange);
			selectorColumn2.SelectorInit += new System.EventHandler<Galbenia.Windows.Controls.SelectorInitEventArgs>(action.DoWorkProcessSelectorColumnInit);
			selectorColumn2.ButtonClick += new System.EventHandler<Galbenia.Windows.Controls.SelectorButtonClickEventArgs>(action.DoWorkProcessColumnButtonClick);
			selectorColumn2.EnterPress += new System.EventHandler<Galbenia.Windows.Controls.SelectorEnterPressEventArgs>(action.DoSelectorEnterPress);
			selectorColumn2.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(action.OnWorkProcessChange);
			// All ten XWSelectorColumns share OnOtherSelectorInit and OnSelectionChange. A new
			// column added to the layout needs its own lookup above and a matching pair of
			// subscriptions here, or its events reach no handler.
			xWSelectorColumn1.SelectorInit += new System.EventHandler<Galbenia.Windows.Controls.SelectorInitEventArgs>(action.OnOtherSelectorInit);
			xWSelectorColumn1.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(action.OnSelectionChange);
			xWSelectorColumn2.SelectorInit += new System.EventHandler<Galbenia.Windows.Controls.SelectorInitEventArgs>(action.OnOtherSelectorInit);
			xWSelectorColumn2.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(action.OnSelectionChange);
			xWSelectorColumn3.SelectorInit += new System.EventHandler<Galbenia.Windows.Controls.SelectorInitEventArgs>(action.OnOtherSelectorInit);
			xWSelectorColumn3.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(action.OnSelectionChange);
			xWSelectorColumn4.SelectorInit += new System.EventHandler<Galbenia.Windows.Controls.SelectorInitEventArgs>(action.OnOtherSelectorInit);
			xWSelectorColumn4.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(action.OnSelectionChange);
			xWSelectorColumn5.SelectorInit += new System.EventHandler<Galbenia.Windows.Controls.SelectorInitEventArgs>(action.OnOtherSelectorInit);
			xWSelectorColumn5.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(action.OnSelectionChange);
			xWSelectorColumn6.SelectorInit += new System.EventHandler<Galbenia.Windows.Controls.SelectorInitEventArgs>(action.OnOtherSelectorInit);
			xWSelectorColumn6.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(action.OnSelectionChange);
			// The number column gets only a Change handler. It is not a selector column and has no
			// SelectorInit event wired.
			xWNumberColumn1.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(action.OnAmoutChange);
			xWSelectorColumn7.SelectorInit += new System.EventHandler<Galbenia.Windows.Controls.SelectorInitEventArgs>(action.OnOtherSelectorInit);
			xWSelectorColumn7.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(action.OnSelectionChange);
			xWSelectorColumn8.SelectorInit += new System.EventHandler<Galbenia.Windows.Controls.SelectorInitEventArgs>(action.OnOtherSelectorInit);
			xWSelectorColumn8.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(action.OnSelectionChange);
			xWSelectorColumn9.SelectorInit += new System.EventHandler<Galbenia.Windows.Controls.SelectorInitEventArgs>(action.OnOtherSelectorInit);
			xWSelectorColumn9.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(action.OnSelectionChange);
			xWSelectorColumn10.SelectorInit += new System.EventHandler<Galbenia.Windows.Controls.SelectorInitEventArgs>(action.OnOtherSelectorInit);
			xWSelectorColumn10.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(action.OnSelectionChange);
			// The buttons are wired last, and each button gets exactly one Click handler here.
			this.btnOK.Click += new System.EventHandler(action.btnOKClick);
			this.btnQuit.Click += new System.EventHandler(action.btnQiutClick);         		
		}
    }
}
