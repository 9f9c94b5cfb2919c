/*
 * Connects the layout's named controls to this form and routes their events to a
 * BasicTypeAttachAction. InitializeAction looks up each control by name with GetControl. Controls
 * that other code uses are kept as internal fields; the rest are held only as locals, just long
 * enough to wire their Click. The action receives the form's Loading, the toolbar buttons' clicks,
 * the grid's row double-click and the open button's click, so all behaviour lives in the action
 * and the form only supplies the controls.
 */
#pragma warning disable 1591

namespace CommonClient.BillAttach {
    
    
    /// <summary>
    /// BasicTypeAttachForm
    /// </summary>
    public class BasicTypeAttachForm : Galbenia.Windows.Controls.Form {
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnNew;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDel;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnModify;
        
        internal Galbenia.Windows.Controls.HiddenField retRecords;
        
        internal Galbenia.Windows.Controls.Label lblCondition;
        
        internal Galbenia.Windows.Controls.XWGrid MainGrid;
        
        internal Galbenia.Windows.Controls.HPanel hPanel1;
        
        internal Galbenia.Windows.Controls.Label lblStatus;
        
        internal Galbenia.Windows.Controls.VPanel vPanel1;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            this.btnNew = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnNew");
            this.btnDel = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnDel");
            this.btnModify = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnModify");
            // These two tool buttons and __button1 are not kept in fields, so their handlers can
            // only be attached here, and their names must match the layout's control names for the
            // lookups to find them.
            Grasp.IndustryTrade.Controls.CMControls.CMToolButton __cMToolButton1 = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("__cMToolButton1");
            Grasp.IndustryTrade.Controls.CMControls.CMToolButton __cMToolButton2 = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("__cMToolButton2");
            this.retRecords = this.GetControl<Galbenia.Windows.Controls.HiddenField>("retRecords");
            this.lblCondition = this.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            this.MainGrid = this.GetControl<Galbenia.Windows.Controls.XWGrid>("MainGrid");
            this.hPanel1 = this.GetControl<Galbenia.Windows.Controls.HPanel>("hPanel1");
            Galbenia.Windows.Controls.Button __button1 = this.GetControl<Galbenia.Windows.Controls.Button>("__button1");
            this.lblStatus = this.GetControl<Galbenia.Windows.Controls.Label>("lblStatus");
            this.vPanel1 = this.GetControl<Galbenia.Windows.Controls.VPanel>("vPanel1");
            // The cast throws InvalidCastException if the form's Action is not a
            // BasicTypeAttachAction, so the form must be paired with that action before this runs.
            BasicTypeAttachAction __action = ((BasicTypeAttachAction)(this.Action));
            this.Loading += new System.EventHandler(__action.DoLoading);
            this.btnNew.Click += new System.EventHandler(__action.DoAddAttachClick);
            this.btnDel.Click += new System.EventHandler(__action.DoDelAttachClick);
            this.btnModify.Click += new System.EventHandler(__action.DoModifyClick);
            __cMToolButton1.Click += new System.EventHandler(__action.DoDownClick);
            __cMToolButton2.Click += new System.EventHandler(__action.DoCloseClick);
            this.MainGrid.RowDoubleClick += new System.EventHandler(__action.DoRowDoubleClick);
            __button1.Click += new System.EventHandler(__action.DoOpenAttachClick);
        }
    }
}
