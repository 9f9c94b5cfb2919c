/*
 * Records the purchase of a range of cheques. Initialize limits the bank selector to Branch mode,
 * fills in the buyer, sets the purchase date to today, and hooks key handlers onto both number
 * boxes. Those handlers block non-digit characters and the V key. BtnOKClick validates the bank,
 * the number range, the buyer and the date, then calls CheckBuy. The form closes only in the
 * service callback.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;

namespace IndustryTradeClient.GeneralManage.BusinessManage
{
	public class CheckBuyAction : PageAction<CheckBuyForm, IndustryTradeServer.GeneralManage.BusinessManage.Proxy.CheckBuyServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
            Form.aTypeId.SelectorPageParams["Mode"] = TCMSubjectType.Branch;
            Form.user.Text = PageParams.GetValue<string>("user");
            Form.buytime.Value = DateTime.Today;
            Form.startNo.KeyPress += new EventHandler<KeyPressEventArgs>(CheckNum_KeyPress);
            Form.startNo.KeyDown += new EventHandler<KeyEventArgs>(startNo_KeyDown);
            Form.endNo.KeyPress += new EventHandler<KeyPressEventArgs>(CheckNum_KeyPress);
            Form.endNo.KeyDown += new EventHandler<KeyEventArgs>(startNo_KeyDown);
        }

        /// <summary>
        /// Every V key-down is swallowed whatever modifiers are held, which also blocks pasting
        /// with Ctrl+V.
        /// </summary>
        void startNo_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.V)
            {
                e.Handled = true;
            }
        }

        void CheckNum_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only the characters '0' through '9' get through.
            if (e.Char < '0' || e.Char > '9')
            {
                e.Handled = true;
            }
        }

        internal void BtnOKClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(Form.aTypeId.Value.ToString() == string.Empty, "必须选择银行名称。");
            // A number that converts to 0, such as "000", is cleared so the empty-number checks
            // that follow reject it.
            if (Form.startNo.Text.ToDouble() == 0 )
                Form.startNo.Text = string.Empty;
            if (Form.endNo.Text.ToDouble() == 0)
                Form.endNo.Text = string.Empty;
            UIUtils.CheckError(Form.startNo.Text == string.Empty, "必须输入支票起始号。");
            UIUtils.CheckError(Form.endNo.Text == string.Empty, "必须输入支票结束号。");
            UIUtils.CheckError(Form.user.Text == string.Empty, "必须输入购置人。");
            // The numbers are compared as values. The next rule also demands equal length, so
            // "0100" to "100" is rejected even though the two numbers are equal.
            UIUtils.CheckError(Form.startNo.Text.ToDouble() > Form.endNo.Text.ToDouble(), "支票起始号不能大于支票结束号。");
            UIUtils.CheckError(Form.startNo.Text.Length != Form.endNo.Text.Length, "支票起始号和结束号位数不相同。");
            // A date text shorter than 10 characters resets the date to today after the message,
            // and nothing is saved.
            if (Form.buytime.Text.Trim().Length < 10)
            {
                MessageBox.Show("必须输入正确的日期。", () => { Form.buytime.Value = DateTime.Today; });
                return;
            }
            IHashObject param;
            param= Form.SaveData();
            // The bank's display text is added alongside the data collected by SaveData.
            param["bankname"] = Form.aTypeId.Text;
            param["buytime"] = Form.buytime.Text;
            Service.CheckBuy(param, () => { Form.Close(); });
        }

        internal void BtnCancelClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        internal void OnBuyTimeChange(object sender, EventArgs e)
        {
            // Applies the same 10-character minimum as BtnOKClick and falls back to today.
            if(Form.buytime.Text.Trim().Length < 10 )
            {
                Form.buytime.Value = DateTime.Today;
            }
            
        }

        #region 构造函数
        public CheckBuyAction(CheckBuyForm form)
            : base(form)
        {
        }

        public CheckBuyAction()
        {
        }
        #endregion
        protected override CheckBuyForm CreateForm()
        {
            return GamlReader.LoadForm<CheckBuyForm>("GeneralManage/BusinessManage/CheckBuy.gaml");
        }
    }
}
