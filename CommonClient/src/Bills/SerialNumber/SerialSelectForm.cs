/*
 * Binds the serial selection dialog's named layout controls to fields and wires their events to
 * SerialSelectAction handlers. InitializeAction looks up each control by name with GetControl. It
 * then casts Action to SerialSelectAction and subscribes the load, button, grid-bind and
 * select-all events. The fields are all set before any handler is attached, so the handlers find
 * them filled when they read them.
 */
namespace CommonClient.Bills.SerialNumber
{
    using Galbenia.Windows.Controls;
    using Galbenia.Windows.Gaml;
    using Grasp.IndustryTrade.Controls.CMControls;
    using System;
    
    
    public class SerialSelectForm : Form
    {
        
        internal Galbenia.Windows.Controls.HiddenField retRecords;
        
        /// <summary>
        /// Toolbar button wired to DoBtnSeleceClassClick, which confirms the ticked serials.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnPitch;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        
        internal Galbenia.Windows.Controls.Label lblCondition;
        
        internal Galbenia.Windows.Controls.TextEdit txtKCode;
        
        internal Galbenia.Windows.Controls.TextEdit txtBlockNo;
        
        internal Galbenia.Windows.Controls.TextEdit txtQty;
        
        /// <summary>
        /// Search text read by BtnQueryClick.
        /// </summary>
        internal Galbenia.Windows.Controls.TextEdit txtSelect;
        
        internal Galbenia.Windows.Controls.Button btnQuery;
        
        /// <summary>
        /// Grid whose rows carry the sn and comment fields that the action reads.
        /// </summary>
        internal Galbenia.Windows.Controls.XWGrid grid;
        
        /// <summary>
        /// Label updated with the count of ticked rows.
        /// </summary>
        internal Galbenia.Windows.Controls.Label lblStatus;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            this.retRecords = base.GetControl<Galbenia.Windows.Controls.HiddenField>("retRecords");
            this.btnPitch = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnPitch");
            this.btnClose = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.lblCondition = base.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            this.txtKCode = base.GetControl<Galbenia.Windows.Controls.TextEdit>("txtKCode");
            this.txtBlockNo = base.GetControl<Galbenia.Windows.Controls.TextEdit>("txtBlockNo");
            this.txtQty = base.GetControl<Galbenia.Windows.Controls.TextEdit>("txtQty");
            this.txtSelect = base.GetControl<Galbenia.Windows.Controls.TextEdit>("txtSelect");
            this.btnQuery = base.GetControl<Galbenia.Windows.Controls.Button>("btnQuery");
            this.grid = base.GetControl<Galbenia.Windows.Controls.XWGrid>("grid");
            // The multi-select column is kept only in a local and used just to hook its select-all
            // toggle.
            Galbenia.Windows.Controls.MultiSelectColumn multiSelectColumn1 = base.GetControl<Galbenia.Windows.Controls.MultiSelectColumn>("__卍grid卍multiSelectColumn1");
            this.lblStatus = base.GetControl<Galbenia.Windows.Controls.Label>("lblStatus");
            // The cast requires the form's Action to be a SerialSelectAction; any other action
            // type makes it throw InvalidCastException.
            CommonClient.Bills.SerialNumber.SerialSelectAction action = ((CommonClient.Bills.SerialNumber.SerialSelectAction)(this.Action));
            this.Loaded += new System.EventHandler(action.DoFormLoaded);
            this.btnPitch.Click += new System.EventHandler(action.DoBtnSeleceClassClick);
            this.btnClose.Click += new System.EventHandler(action.BtnCloseClick);
            this.btnQuery.Click += new System.EventHandler(action.BtnQueryClick);
            // BeforeDataBind and AfterDataBind bracket every rebind, so ticked serials are saved
            // and then restored.
            this.grid.BeforeDataBind += new System.EventHandler(action.DoBeforeDataBind);
            this.grid.AfterDataBind += new System.EventHandler(action.DoAfterDataBind);
            multiSelectColumn1.AfterToggleSelectAll += new System.EventHandler<Galbenia.Windows.Controls.MultiSelectColumnAfterToggleSelectAllEventArgs>(action.DoAfterSelectAll);
        }
    }
}
