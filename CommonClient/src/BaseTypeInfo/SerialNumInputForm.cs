/*
 * Looks up the form's named controls, stores them in fields and routes their events to the form's
 * action object. InitializeAction fills every field first, then casts Action to
 * SerialNumInputAction and subscribes that action's handlers, so clicks and main-grid selection
 * changes end up in the action.
 */
using System;
using System.Windows;
using Carpa.Collections;
using Galbenia.Windows;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonServer.BaseTypeInfo;
using CommonServer.BaseTypeInfo.Proxy;
using Grasp.IndustryTrade.Controls.CMControls;

namespace CommonClient.BaseTypeInfo
{
	/// <summary>
	/// Serial number entry form; binds the gaml controls and routes clear, batch-generate, grid
	/// selection and OK events to SerialNumInputAction.
	/// </summary>
	public class SerialNumInputForm : Form
	{
		
		internal HiddenField hdnPTypeId;

		
		internal VPanel vpanel;
		
        internal DropDownEdit ddeRules;

        internal Button btnClear;

        internal Button btnBatchGenerate;
		
        internal PageControl pcMain;
		
        internal CMXWGrid MainGrid1;
		
        internal CMXWGrid OtherGrid1;
		
        internal CMXWGrid MainGrid2;
		
        internal CMXWGrid OtherGrid2;
		
        internal Button btnOK;
		
        /// <summary>
        /// Cancel has no handler here.
        /// </summary>
        internal CancelButton btnCancel;
		
		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		protected override void InitializeAction() {
			// Each control is found by the name string passed here, so renaming a control in the
			// layout means changing the matching string.
			this.hdnPTypeId = this.GetControl<global::Galbenia.Windows.Controls.HiddenField>("hdnPTypeId");
			this.vpanel = this.GetControl<global::Galbenia.Windows.Controls.VPanel>("vpanel");
			this.ddeRules = this.GetControl<global::Galbenia.Windows.Controls.DropDownEdit>("ddeRules");
			this.btnClear = this.GetControl<global::Galbenia.Windows.Controls.Button>("btnClear");
			this.btnBatchGenerate = this.GetControl<global::Galbenia.Windows.Controls.Button>("btnBatchGenerate");
			this.pcMain = this.GetControl<global::Galbenia.Windows.Controls.PageControl>("pcMain");
			this.MainGrid1 = this.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("MainGrid1");
			this.OtherGrid1 = this.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("OtherGrid1");
			this.MainGrid2 = this.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("MainGrid2");
			this.OtherGrid2 = this.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("OtherGrid2");
			this.btnOK = this.GetControl<global::Galbenia.Windows.Controls.Button>("btnOK");
			this.btnCancel = this.GetControl<global::Galbenia.Windows.Controls.CancelButton>("btnCancel");
            // The cast throws an InvalidCastException if Action holds any other type, before any
            // handler is attached.
            SerialNumInputAction action = ((SerialNumInputAction)(this.Action));

            // The handlers are added with +=, so running this method a second time would subscribe
            // each of them twice.
            btnClear.Click += new EventHandler(action.DoClearData);
            btnBatchGenerate.Click += new EventHandler(action.DoBatchGenerateSn);
            // MainGrid1 and MainGrid2 each have their own selection handler; OtherGrid1,
            // OtherGrid2 and ddeRules get no handler here.
            MainGrid1.SelectionChanged += new EventHandler(action.DoSelectionChanged1);
            MainGrid2.SelectionChanged += new EventHandler(action.DoSelectionChanged2);
            btnOK.Click += new EventHandler(action.OKClick);
		}
	}
}
