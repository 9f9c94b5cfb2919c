/*
 * Looks up six named controls into fields and sends the save button's Click to
 * ExchangeRateSetAction.DoSaveClick. The lookups come first because the subscription reads
 * btnSave, which must already hold its control.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeClient.BasicInfo.BusinessManage;
using System.Windows.Browser;

namespace IndustryTradeClient.BasicInfo.BusinessManage
{
    /// <summary>
    /// 汇率录入
    /// </summary>
    public class ExchangeRateSetForm : Form
    {
        /// <summary>
        /// These fields are internal, so other code in the same assembly can reach the controls.
        /// InitializeAction assigns each one from the control whose name string matches the field
        /// name.
        /// </summary>
        internal Galbenia.Windows.Controls.Label lblName;
        internal Galbenia.Windows.Controls.Label lblPeriod;
        internal NumberEdit txtChargeUp;
        internal NumberEdit txtAdjust;
        internal Galbenia.Windows.Controls.Button btnSave;
        internal HiddenField hdtypeid;

        protected override void InitializeAction()
        {
            this.lblName = this.GetControl<Galbenia.Windows.Controls.Label>("lblName");
            this.lblPeriod = this.GetControl<Galbenia.Windows.Controls.Label>("lblPeriod");
            this.txtChargeUp = this.GetControl<NumberEdit>("txtChargeUp");
            this.txtAdjust = this.GetControl<NumberEdit>("txtAdjust");
            this.btnSave = this.GetControl<Galbenia.Windows.Controls.Button>("btnSave");
            this.hdtypeid = this.GetControl<HiddenField>("hdtypeid");
            // The explicit cast throws InvalidCastException if the form's Action is of any other
            // type, and it does so before the save handler is attached.
            IndustryTradeClient.BasicInfo.BusinessManage.ExchangeRateSetAction action = (IndustryTradeClient.BasicInfo.BusinessManage.ExchangeRateSetAction)this.Action;
            this.btnSave.Click += action.DoSaveClick;
        }
    }
}
