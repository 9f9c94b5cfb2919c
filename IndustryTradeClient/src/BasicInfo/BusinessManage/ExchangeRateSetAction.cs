/*
 * Edits one period's exchange rate and adjusted rate in a dialog loaded from a GAML layout.
 * Initialize records the starting text of both boxes in fields. On save, CheckBeforeSave validates
 * the two texts, the form's data goes to UpdateRate, and the dialog closes once the service
 * callback reports success.
 */
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using Carpa.Collections;
using Carpa.Net;
using IndustryTradeServer.BasicInfo.BusinessManage.Proxy;
using IndustryTradeServer.BasicInfo.BusinessManage;

namespace IndustryTradeClient.BasicInfo.BusinessManage
{
    public class ExchangeRateSetAction : PageAction<ExchangeRateSetForm, ExchangeRateSetServiceProxy>
    {
        public bool ischange = false;
        /// <summary>
        /// Filled from the two text boxes in Initialize; nothing in this class reads these fields
        /// afterwards.
        /// </summary>
        public string changeup = "";
        public string adjust = "";        
        public ExchangeRateSetAction(ExchangeRateSetForm form)
            : base(form)
        { 
        }

        public ExchangeRateSetAction()
        {
        }

        protected override ExchangeRateSetForm CreateForm()
        {
            return GamlReader.LoadForm<ExchangeRateSetForm>("BasicInfo/BusinessManage/ExchangeRateSet.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();
            changeup = Form.txtChargeUp.Text;
            adjust = Form.txtAdjust.Text;
        }

        #region Events

        /// <summary>
        /// 保存确定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoSaveClick(object sender, EventArgs e)
        {
            // CheckError aborts the click on the first failed rule, so nothing is sent to the
            // server with an invalid rate.
            CheckBeforeSave();

            IHashObject input = Form.SaveData();
            Service.UpdateRate(input, delegate(bool result)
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
            UIUtils.CheckError(string.IsNullOrEmpty(Form.txtAdjust.Text), string.Format("第{0}的调整汇率录入不正确，请重新输入。", Form.lblPeriod.Text));
            // Same order and cutoff as the two rate checks above, applied to the adjusted rate.
            UIUtils.CheckError(Convert.ToDouble(Form.txtAdjust.Text) <= 0.0000009, string.Format("第{0}的调整汇率不能小于等于零，请重新输入。", Form.lblPeriod.Text));    
        }

        #endregion
    }
}
