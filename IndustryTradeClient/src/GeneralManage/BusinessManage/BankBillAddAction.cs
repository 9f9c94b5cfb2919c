/*
 * Dialog for adding a bank bill. OK validates the amount, ticket number and counterparty unit,
 * then sends the form data to the server and closes once the reply arrives. The date box starts
 * from the server's log date and falls back to the last accepted value when an entry has the wrong
 * length, and the amount box is capped.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using IndustryTradeServer.GeneralManage.BusinessManage.Proxy;
using Carpa.Collections;
using Carpa.Net;
using ClientCommonLibrary.Common;
using MessageBox = Galbenia.Windows.Common.MessageBox;

namespace IndustryTradeClient.GeneralManage.BusinessManage
{
    public class BankBillAddAction : PageAction<BankBillAddForm, BankBillAddServiceProxy>
    {
        /// <summary>
        /// Last accepted date text, seeded from the server context's logDate; OnDateChange reverts
        /// to it.
        /// </summary>
        protected string toDate;

        public override void Initialize()
        {
            base.Initialize();
            toDate = ServerContext["logDate"].ToString();
        }
        

        #region 事件

        internal void BtnOKClick(object sender, EventArgs e)
        {
            // Checks run in this order: positive amount, non-blank ticket number, a chosen unit,
            // then a server-side check that the unit still exists and is not a class.
            UIUtils.CheckError(AppUtils.ToDouble(Form.total.Text) <= 0, "请填写正确的金额。");
            //票号
            UIUtils.CheckError(Form.ticketno.Text == null || Form.ticketno.Text.Trim() == "", "请填写票号。");
            string btypeid = Convert.ToString(Form.btype.Value);
            UIUtils.CheckError(string.IsNullOrEmpty(btypeid), "请选择往来单位。");
            UIUtils.CheckError(Service.BTypeNotExistsOrClass(btypeid), "该往来单位已删除或分类，不能保存。");
            IHashObject billdata = Form.SaveData();
            // Overrides todate with the box's raw text after SaveData collects the other fields.
            billdata["todate"] = Form.todate.Text;
            Service.AddBill(billdata, (result) =>
            {
                string error = "";
                // Known codes -101 and -102 get a message, and any other result is treated as
                // success. The form closes in every case, after the message is dismissed when one
                // is shown.
                if (result == -101)
                    error = "修改票据错误，请重新添加。";
                else if (result == -102)
                    error = "数据库中已有相同的票号，不能添加。";
                if (error != "")
                    MessageBox.Show(error, () => { Form.Close(); });
                else
                    Form.Close();
            });
        }


        internal void OnTotalChange(object sender, EventArgs e)
        {
            // Caps the amount at 100000000; e.g. 150000000 is replaced by 100000000, while
            // anything at or below the cap stays as typed.
            if (AppUtils.ToDouble(Form.total.Text) > 100000000)
            {
                Form.total.Text = "100000000";
            }
                
        }

        internal void BtnCancelClick(object sender, EventArgs e)
        {
            Form.Close();
        }


        internal void OnDateChange(object sender, EventArgs e)
        {
            // Only the trimmed text length is checked: a nine-character entry reverts to toDate,
            // while any ten-character entry is accepted and becomes the new fallback.
            if (Form.todate.Text.Trim().Length != 10)
            {
                Form.todate.Text = toDate;
                
            }
            else
            {
                toDate = Form.todate.Text;
            }
        }
        #endregion


        #region 构造方法

        public BankBillAddAction(BankBillAddForm form)
            : base(form)
        {
        }

        public BankBillAddAction()
        {
        }
        #endregion


        #region 创建窗体对象

        protected override BankBillAddForm CreateForm()
        {
            return GamlReader.LoadForm<BankBillAddForm>("GeneralManage/BusinessManage/BankBillAdd.gaml");
        }

        #endregion
    }
}
