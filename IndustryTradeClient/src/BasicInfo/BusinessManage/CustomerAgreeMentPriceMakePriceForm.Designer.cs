namespace IndustryTradeClient.BasicInfo.BusinessManage
{
    using System;

    public class CustomerAgreeMentPriceMakePriceForm : Galbenia.Windows.Controls.Form
    {

        internal Galbenia.Windows.Controls.HPanel vpanle;
        internal Galbenia.Windows.Controls.DropDownEdit cmbPrice;
        internal Galbenia.Windows.Controls.DropDownEdit cmbOperat;
        internal Galbenia.Windows.Controls.NumberEdit edtPrice;

        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction()
        {

            this.vpanle = this.GetControl<Galbenia.Windows.Controls.HPanel>("vpanle");
            this.cmbPrice = this.GetControl<Galbenia.Windows.Controls.DropDownEdit>("cmbPrice");
            this.cmbOperat = this.GetControl<Galbenia.Windows.Controls.DropDownEdit>("cmbOperat");
            this.edtPrice = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("edtPrice");
            Galbenia.Windows.Controls.Button __button1 = this.GetControl<Galbenia.Windows.Controls.Button>("__button1");
            Galbenia.Windows.Controls.Button __button2 = this.GetControl<Galbenia.Windows.Controls.Button>("__button2");

            CustomerAgreeMentPriceMakePriceAction action = ((CustomerAgreeMentPriceMakePriceAction)(this.Action));
            this.Loaded += new System.EventHandler(action.DoFormLoaded);
            this.Cancel += new System.EventHandler<System.ComponentModel.CancelEventArgs>(action.DoCancelClick);
            ((Galbenia.Windows.Controls.TextEditBase)(this.cmbPrice)).TextChanged += new System.EventHandler(action.DoPriceChanged);
            ((Galbenia.Windows.Controls.Primitives.ButtonBase)(__button1)).Click += new System.EventHandler(action.DoSaveClick);
            ((Galbenia.Windows.Controls.Primitives.ButtonBase)(__button2)).Click += new System.EventHandler(action.DoCloseClick);
        }
    }
}
