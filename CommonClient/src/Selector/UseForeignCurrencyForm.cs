/*
 * Binds the currency form's two grids, two hidden fields and seven buttons by markup name and
 * hands each event to UseForeignCurrencyAction. gridset has both selection-change and double-click
 * handlers, while gridExchangeRate has only a double-click one. Each button maps to exactly one
 * click handler: add, update and delete for the entries, then rate update, select, help and
 * cancel.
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
    
    
    public class UseForeignCurrencyForm : Galbenia.Windows.Controls.Form
    {
        
        /// <summary>
        /// Hidden field stored for the action; this class attaches no event to it.
        /// </summary>
        internal Galbenia.Windows.Controls.HiddenField isallowWb;
        
        internal Galbenia.Windows.Controls.HiddenField retRecords;
        
        /// <summary>
        /// Grid whose selection change and row double-click are both passed to the action.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid gridset;
        
        internal Galbenia.Windows.Controls.Button btnAdd;
        
        internal Galbenia.Windows.Controls.Button btnupdate;
        
        internal Galbenia.Windows.Controls.Button btndelete;
        
        /// <summary>
        /// Exchange-rate grid; its only event handled here is RowDoubleClick, through
        /// DoOnRowDoubleClick.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid gridExchangeRate;
        
        internal Galbenia.Windows.Controls.Button btnUpdateRate;
        
        internal Galbenia.Windows.Controls.Button btnSelect;
        
        internal Galbenia.Windows.Controls.Button btnHelp;
        
        internal Galbenia.Windows.Controls.Button btnCancel;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            this.isallowWb = this.GetControl<Galbenia.Windows.Controls.HiddenField>("isallowWb");
            this.retRecords = this.GetControl<Galbenia.Windows.Controls.HiddenField>("retRecords");
            this.gridset = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("gridset");
            this.btnAdd = this.GetControl<Galbenia.Windows.Controls.Button>("btnAdd");
            this.btnupdate = this.GetControl<Galbenia.Windows.Controls.Button>("btnupdate");
            this.btndelete = this.GetControl<Galbenia.Windows.Controls.Button>("btndelete");
            this.gridExchangeRate = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("gridExchangeRate");
            this.btnUpdateRate = this.GetControl<Galbenia.Windows.Controls.Button>("btnUpdateRate");
            this.btnSelect = this.GetControl<Galbenia.Windows.Controls.Button>("btnSelect");
            this.btnHelp = this.GetControl<Galbenia.Windows.Controls.Button>("btnHelp");
            this.btnCancel = this.GetControl<Galbenia.Windows.Controls.Button>("btnCancel");
            // The cast throws InvalidCastException unless Action is a UseForeignCurrencyAction.
            CommonClient.Selector.UseForeignCurrencyAction action = ((CommonClient.Selector.UseForeignCurrencyAction)(this.Action));
            this.gridset.SelectionChanged += new System.EventHandler(action.DoOnSelctionChange);
            this.gridset.RowDoubleClick += new System.EventHandler(action.DoSetDoubleClick);
            // Add, update and delete are three separate handlers rather than one shared one.
            this.btnAdd.Click += new System.EventHandler(action.DoAddClick);
            this.btnupdate.Click += new System.EventHandler(action.DoUpdateClick);
            this.btndelete.Click += new System.EventHandler(action.DoDeleteClick);
            this.gridExchangeRate.RowDoubleClick += new System.EventHandler(action.DoOnRowDoubleClick);
            this.btnUpdateRate.Click += new System.EventHandler(action.DoUpdateRateClick);
            this.btnSelect.Click += new System.EventHandler(action.DoSelectClick);
            // The help button is wired to HClick, as that method is named on the action.
            this.btnHelp.Click += new System.EventHandler(action.HClick);
            // Cancel is wired to DoCloseClick.
            this.btnCancel.Click += new System.EventHandler(action.DoCloseClick);
        }
        
        public UseForeignCurrencyForm() {
        }
    }
}
