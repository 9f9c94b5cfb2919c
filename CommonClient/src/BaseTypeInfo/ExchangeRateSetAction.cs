/*
 * Drives the exchange-rate edit dialog. The form is loaded from its gaml layout, and the two rate
 * text boxes' starting values are recorded at initialization. On save, both rates are validated,
 * then the form's data is passed to the service's UpdateRate. The dialog closes with OK only when
 * the callback reports true, and the close button cancels it.
 */
using System;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using CommonServer.BaseTypeInfo.Proxy;

namespace CommonClient.BaseTypeInfo
{
    public class ExchangeRateSetAction : PageAction<ExchangeRateSetForm, ExchangeRateSetServiceProxy>
    {
        public bool ischange = false;

        public string changeup = "";

        public string adjust = "";
        
        public ExchangeRateSetAction(ExchangeRateSetForm form)
            : base(form) { }

        public ExchangeRateSetAction() { }

        protected override ExchangeRateSetForm CreateForm()
        {
            return GamlReader.LoadForm<ExchangeRateSetForm>("BaseTypeInfo/ExchangeRateSet.gaml");
        }

      

        /// <summary>
        /// 页面初始化。
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // changeup and adjust keep the rate texts as they were after base initialization,
            // before the user edits anything.
            changeup = Form.txtChargeUp.Text;
            adjust =Form.txtAdjust.Text;
        }

        internal void DoSaveClick(object sender, EventArgs e)
        {
            // Validation runs before the form data is collected and sent to the service.
            CheckBeforeSave();
            IHashObject rates = Form.SaveData();
            Service.UpdateRate(rates, delegate(bool result)
            {
                 // The dialog closes only when the service reports that the rates were saved.
                 if (result)
                 {
                     Form.DoOk();
                 }
            });
        }

        private void CheckBeforeSave()
        {
            UIUtils.CheckError(string.IsNullOrEmpty(Form.txtChargeUp.Text), string.Format("第{0}的汇率录入不正确，请重新输入。", Form.lblPeriod.Text));
            UIUtils.CheckError(Convert.ToDouble(Form.txtChargeUp.Text) <= 0.0000009, string.Format("第{0}的汇率不能小于等于零，请重新输入。", Form.lblPeriod.Text));
            UIUtils.CheckError(string.IsNullOrEmpty(Form.txtAdjust.Text), string.Format("第{0}的调整汇率录入不正确，请重新输入。",Form.lblPeriod.Text));
            UIUtils.CheckError(Convert.ToDouble(Form.txtAdjust.Text) <= 0.0000009, string.Format("第{0}的调整汇率不能小于等于零，请重新输入。", Form.lblPeriod.Text));
        }

        internal void DoCloseClick(object sender, EventArgs e)
        {
            Form.DoCancel();
        }
        
    }
}
