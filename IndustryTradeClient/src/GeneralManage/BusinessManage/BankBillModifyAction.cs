/*
 * Edits, or only views, a single bank bill. Initialize binds PageParams as the form's data source,
 * remembers the todate value, and makes the five edit fields read-only in view mode. BtnOKClick
 * validates the input, sends the form data plus the date text to BillModify, and turns the
 * negative result codes into messages. The form closes whether or not a message is shown.
 * OnTotalChange caps the amount, and OnDateChange keeps toDate as the last date text that was
 * accepted.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;

namespace IndustryTradeClient.GeneralManage.BusinessManage
{
	public class BankBillModifyAction : PageAction<BankBillModifyForm, IndustryTradeServer.GeneralManage.BusinessManage.Proxy.BankBillModifyServiceProxy>
    {
        /// <summary>
        /// Holds the last accepted date text and is restored when an edit has the wrong length.
        /// </summary>
        protected string toDate;
		public override void Initialize()
        {
            base.Initialize();
            Form.DataSource = PageParams;
            toDate = PageParams.GetValue<string>("todate");
            // IsView only toggles read-only on the fields; the buttons keep their state.
            SetControls(PageParams.GetValue<bool>("IsView"));
        }

        private void SetControls(bool IsView)
        {
            Form.ticketno.IsReadOnly = IsView;
            Form.btype.IsReadOnly = IsView;
            Form.todate.IsReadOnly = IsView;
            Form.total.IsReadOnly = IsView;
            Form.memo.IsReadOnly = IsView;
        }

		internal void BtnOKClick(object sender, EventArgs e)
        {
            // CheckError stops at the first failing rule, in this order: the amount must convert
            // to a value above 0, the ticket number must be non-blank, a unit must be chosen, and
            // the service must confirm the unit is usable.
            UIUtils.CheckError(Form.total.Text.ToDouble() <= 0, "请填写正确的金额。");
            UIUtils.CheckError(Form.ticketno.Text.Trim() == "" || Form.ticketno.Text == null, "请填写票号。");
            string type = Form.btype.Value.ToString();
            UIUtils.CheckError(string.IsNullOrEmpty(type), "请选择往来单位。");
            UIUtils.CheckError(Service.BTypeNotExistsOrClass(type), "该往来单位已删除或分类，不能保存。");
            IHashObject param = Form.SaveData();
            // The date is sent as the control's text alongside the data collected by SaveData.
            param["todate"] = Form.todate.Text;
            Service.BillModify(param, delegate(int result)
            {
                string resultStr = "";
                // Codes -101, -102 and -103 map to an edit error, a duplicate ticket number, and a
                // bill deleted by another user. Any other result leaves resultStr empty.
                switch(result)
                {
                    case -101 :
                        resultStr = "修改票据错误，请重新添加。";
                        break;
                    case -102 :
                        resultStr = "数据库中已有相同的票号，不能修改。";
                        break;
                    case -103 :
                        resultStr = "该票据已被其他用户删除，请重新查询刷新数据。";
                        break;
                }
                if (resultStr != "")
                {
                    // The form closes only after the user dismisses the message.
                    MessageBox.Show(resultStr, () => { Form.Close(); });
                    return;
                }
                Form.Close();
            });
        }

		internal void BtnCancelClick(object sender, EventArgs e)
        {
            Form.Close();
        }
		internal void OnTotalChange(object sender, EventArgs e)
        {
            // Any amount above 100000000 is cut back to that value; for example, 150000000 becomes
            // "100000000".
            if(Form.total.Text.ToDouble() > 1E+8)
            {
                Form.total.Text = "100000000";
            }
        }
		
        internal void OnDateChange(object sender, EventArgs e)
        {
            // Only a 10-character text is accepted; one of 9 characters is replaced by the
            // previous value.
            if(Form.todate.Text.Trim().Length != 10)
                Form.todate.Text = toDate;
            else
                toDate = Form.todate.Text;
            
        }

        #region 构造函数
        public BankBillModifyAction(BankBillModifyForm form)
            : base(form)
        {
        }

        public BankBillModifyAction()
        {
        }
        #endregion
        protected override BankBillModifyForm CreateForm()
        {
            return GamlReader.LoadForm<BankBillModifyForm>("GeneralManage/BusinessManage/BankBillModify.gaml");
        }
    }
}
