/*
 * Resolves the selector's four buttons, two labels and two grids by markup name and wires them to
 * GJSelectorAction. Each button goes to one click handler, and the index grid's selection change
 * and row double-click also go to the action. Only ndxGrid gets grid events here; detailGrid, both
 * labels and retRecords are just stored for the action to use.
 */
namespace CommonClient.Selector
{
    using System;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Controls;
    using Galbenia.Windows.Common;
    using CommonClient.Selector;
    using Grasp.IndustryTrade.Controls.CMControls;
    
    
    public class GJSelectorForm : Galbenia.Windows.Controls.Form
    {
        
        internal Galbenia.Windows.Controls.HiddenField retRecords;
        
        internal Galbenia.Windows.Controls.Button btnPitch;
        
        internal Galbenia.Windows.Controls.Button btnQuery;
        
        internal Galbenia.Windows.Controls.Button btnRefresh;
        
        internal Galbenia.Windows.Controls.Button btnClose;
        
        internal Galbenia.Windows.Controls.Label lblCondition;
        
        /// <summary>
        /// The index grid, whose SelectionChanged and RowDoubleClick are both handled by the
        /// action.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid ndxGrid;
        
        /// <summary>
        /// The detail grid, exposed to the action with no events attached in this class.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid detailGrid;
        
        internal Galbenia.Windows.Controls.Label lblStatus;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            this.retRecords = this.GetControl<Galbenia.Windows.Controls.HiddenField>("retRecords");
            this.btnPitch = this.GetControl<Galbenia.Windows.Controls.Button>("btnPitch");
            this.btnQuery = this.GetControl<Galbenia.Windows.Controls.Button>("btnQuery");
            this.btnRefresh = this.GetControl<Galbenia.Windows.Controls.Button>("btnRefresh");
            this.btnClose = this.GetControl<Galbenia.Windows.Controls.Button>("btnClose");
            this.lblCondition = this.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            this.ndxGrid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("ndxGrid");
            this.detailGrid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("detailGrid");
            this.lblStatus = this.GetControl<Galbenia.Windows.Controls.Label>("lblStatus");
            // The cast throws InvalidCastException unless Action is a GJSelectorAction, so the
            // form only works with that action.
            CommonClient.Selector.GJSelectorAction action = ((CommonClient.Selector.GJSelectorAction)(this.Action));
            // btnPitch maps to DoBtnSeleceClassClick and btnQuery to BtnQueryConditonClick; the
            // handler names are used exactly as the action declares them.
            this.btnPitch.Click += new System.EventHandler(action.DoBtnSeleceClassClick);
            this.btnQuery.Click += new System.EventHandler(action.BtnQueryConditonClick);
            this.btnRefresh.Click += new System.EventHandler(action.BtnRefreshClick);
            this.btnClose.Click += new System.EventHandler(action.BtnCloseClick);
            // A selection change and a double-click on the same index grid reach two separate
            // handlers.
            this.ndxGrid.SelectionChanged += new System.EventHandler(action.DoSelectionChanged);
            this.ndxGrid.RowDoubleClick += new System.EventHandler(action.DoRowDoubleClick);
        }
        
        public GJSelectorForm() {
        }
    }
}
