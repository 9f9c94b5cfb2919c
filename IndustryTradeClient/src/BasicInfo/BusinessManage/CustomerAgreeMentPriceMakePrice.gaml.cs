/*
 * Lets the user edit a price rule (a price field, an arithmetic operator and an amount) that is
 * passed in and returned through PageParams. On load the stored values fill the two combos and the
 * amount box, and the operator combo is enabled only while a price field is chosen. Save rejects
 * dividing by a zero amount, writes the values back and accepts the form. Cancel-closing is
 * blocked unless IsEscClose is set; if the values differ from the stored ones, a confirm prompt
 * offers to save or to close.
 */
using System;
using System.ServiceModel;
using System.Windows;
using System.Windows.Controls;

using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;

using IndustryTradeServer.BasicInfo.BusinessManage.Proxy;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls;
using IndustryTradeClient.BasicInfo.BusinessManage;

namespace IndustryTradeClient.BasicInfo.BusinessManage
{
    // 客户差价报价关系维护
    public class CustomerAgreeMentPriceMakePriceAction : PageAction<CustomerAgreeMentPriceMakePriceForm, CustomerAgreeMentPriceMakePriceServiceProxy>
    {
        #region 构造

        public override void Initialize()
        {
            base.Initialize();
        }

        #endregion

        #region ui事件

        internal void DoSaveClick(object sender, EventArgs e)
        {
            // Stops when the operator is "/" and the amount is zero.
            UIUtils.CheckError(Form.cmbOperat.Value.ToString().Equals("/") && Convert.ToDouble(Form.edtPrice.Value) == 0, "除数不能为0。");

            // With no price field the operator is stored empty too, so only the amount remains;
            // OtherPrice is written in both branches.
            if (string.IsNullOrEmpty(Form.cmbPrice.Value.ToString()))
            {
                this.PageParams["PriceField"] = "";
                this.PageParams["Operat"] = "";
            }
            else
            {
                this.PageParams["PriceField"] = Form.cmbPrice.Value;
                this.PageParams["Operat"] = Form.cmbOperat.Value;
            }
            this.PageParams["OtherPrice"] = Form.edtPrice.Value;

            Form.DoOk();

            
        }

        /// <summary>
        /// Set by the close button or by answering "no" to the prompt, so DoCancelClick then lets
        /// the close go through.
        /// </summary>
        private bool IsEscClose = false;
        /// <summary>
        /// Returns 0 instead of dividing when BasicFun.IsZero accepts the divisor, e.g. Divide(6,
        /// 3) = 2 and Divide(5, 0) = 0.
        /// </summary>
        private double Divide(double num1, double num2)
        {
            if (BasicFun.IsZero(num2))
                return 0;
            else
                return num1 / num2;
        }

        internal void DoCloseClick(object sender, EventArgs e)
        {
            IsEscClose = true;
            Form.DoCancel();
        }

        internal void DoPriceChanged(object sender, EventArgs e)
        {
            // Guards the ToString calls below against a null value.
            if (Form.cmbPrice.Value == null)
                return;

            Form.cmbOperat.IsEnabled = !string.IsNullOrEmpty(Form.cmbPrice.Value.ToString());

            if (string.IsNullOrEmpty(Form.cmbPrice.Value.ToString()))
                Form.cmbOperat.Value = "+";
        }

        #endregion
        internal void DoCancelClick(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The close is cancelled first because the confirm answer arrives later in a callback;
            // the "no" branch sets IsEscClose before calling Form.Close so that this handler then
            // allows it.
            if (!IsEscClose)
            {
                e.Cancel = true;
                if (DataChanged)
                    Galbenia.Windows.Common.MessageBox.Confirm("是否保存才编辑的价格？如果是请按[确定]按钮进行保存操作；如果不是请按[取消]按钮退出本模块。", delegate(bool isOk)
                    {
                        if (isOk)
                        {
                            DoSaveClick(sender, e);
                        }
                        else
                        {
                            IsEscClose = true;
                            Form.Close();
                        }
                    });
                else
                    e.Cancel = false;
            }
        }

        internal void DoFormLoaded(object sender, EventArgs e)
        {
            // A missing or null value becomes "" so the later ToString calls on cmbPrice cannot
            // fail.
            Form.cmbPrice.Value = PageParams.GetValue<string>("PriceField", "");
            if (Form.cmbPrice.Value == null)
            {
                Form.cmbPrice.Value = "";
                Form.cmbOperat.Value = "+";
            }
            // An empty stored operator shows as "+", the same default DataChanged applies, so an
            // untouched form compares as unchanged.
            Form.cmbOperat.Value = string.IsNullOrEmpty(PageParams.GetValue<string>("Operat", "")) ? "+" : PageParams.GetValue<string>("Operat", "");
            Form.edtPrice.Value = PageParams.GetValue<double>("OtherPrice", 0);

            // Queued on the dispatcher so the enabled state is read after the loaded values have
            // been applied.
            Form.edtPrice.Dispatcher.BeginInvoke(new Action(() =>
            {
                Form.cmbOperat.IsEnabled = !string.IsNullOrEmpty(Form.cmbPrice.Value.ToString());
            }));
        }

        private bool DataChanged
        {
            get {
                // Both sides are joined with "$", e.g. "Price$+$10"; any difference in field,
                // operator or amount counts as a change.
                string oldStr = string.Format("{0}${1}${2}", this.PageParams.GetValue<string>("PriceField"),
                    string.IsNullOrEmpty(this.PageParams.GetValue<string>("Operat")) ? "+" : this.PageParams.GetValue<string>("Operat"),
                    this.PageParams.GetValue<double>("OtherPrice"));
                double priceText = Convert.ToDouble(Form.edtPrice.Value);
                #region  限制其他金额的值大小
                // Clamps the amount to ±999999, so a typed 1200000 compares as 999999.
                priceText = priceText > 999999 ? 999999 : priceText < -999999 ? -999999 : priceText;
                #endregion
                string newStr = string.Format("{0}${1}${2}", Form.cmbPrice.Value.ToString(), Form.cmbOperat.Value.ToString(), priceText);
                return !oldStr.Equals(newStr);
            }
        }

        #region 自定义方法
        private bool CheckLimit()
        {
            // True only when the service reports no bill detail limit and no price field is
            // stored.
            return !Service.CheckBillDetailLimit() && string.IsNullOrEmpty(PageParams.GetValue<string>("PriceField", ""));
        }
        #endregion

        #region 构造
        public CustomerAgreeMentPriceMakePriceAction(CustomerAgreeMentPriceMakePriceForm form)
            : base(form)
        {
        }

        public CustomerAgreeMentPriceMakePriceAction()
        {
        }
        #endregion

        #region 窗体关联
        protected override CustomerAgreeMentPriceMakePriceForm CreateForm()
        {
            return GamlReader.LoadForm<CustomerAgreeMentPriceMakePriceForm>("BasicInfo/BusinessManage/CustomerAgreeMentPriceMakePrice.gaml");
        }
        #endregion

    }
}
