/*
 * Binds the exchange-rate setting window's controls to fields and connects its two buttons to the
 * form's ExchangeRateSetAction. InitializeAction fetches each control by its string name, so a
 * renamed control in the layout must be renamed here too. It then casts the attached Action and
 * subscribes its save and close handlers, so the action must already be set when this method runs.
 */
namespace CommonClient.BaseTypeInfo {
    
    
    public class ExchangeRateSetForm : Galbenia.Windows.Controls.Form {
        
        internal Galbenia.Windows.Controls.Label lblName;
        
        internal Galbenia.Windows.Controls.Label lblPeriod;
        
        internal Galbenia.Windows.Controls.NumberEdit txtChargeUp;
        
        internal Galbenia.Windows.Controls.NumberEdit txtAdjust;
        
        internal Galbenia.Windows.Controls.Button btnSave;

        internal Galbenia.Windows.Controls.HiddenField hdtypeid;
        
        protected override void InitializeAction() {
            this.lblName = this.GetControl<Galbenia.Windows.Controls.Label>("lblName");
            this.lblPeriod = this.GetControl<Galbenia.Windows.Controls.Label>("lblPeriod");
            this.txtChargeUp = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("txtChargeUp");
            this.txtAdjust = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("txtAdjust");
            this.btnSave = this.GetControl<Galbenia.Windows.Controls.Button>("btnSave");
            // The close button is kept only as a local variable because nothing in the form reads
            // it after its Click handler is attached.
            Galbenia.Windows.Controls.Button __button1 = this.GetControl<Galbenia.Windows.Controls.Button>("__button1");
            this.hdtypeid = this.GetControl<Galbenia.Windows.Controls.HiddenField>("hdtypeid");
            // A direct cast rather than "as", so an Action of any other type throws
            // InvalidCastException here instead of failing later at a handler.
            ExchangeRateSetAction act = ((ExchangeRateSetAction)(this.Action));
            this.btnSave.Click += new System.EventHandler(act.DoSaveClick);
            __button1.Click += new System.EventHandler(act.DoCloseClick);
        }
    }
}
