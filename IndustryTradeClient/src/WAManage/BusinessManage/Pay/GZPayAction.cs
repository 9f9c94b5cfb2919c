/*
 * Drives the wage payment page. On start it selects the current period's month and loads the
 * unpaid wage figures from the service. The voucher button then validates the dates and amounts,
 * re-reads the payment data to confirm the totals have not moved, and only then saves. ReadData
 * and btnVoucherClick both call ReadPayData, so the form's DataSource and the voucher button's
 * enabled state follow the latest server reply. The account field is filled from the first record
 * returned by either selector handler, and SaveData sends it together with the employee, date,
 * year and month.
 */
using System;
using System.Collections.Generic;
using System.Runtime;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Carpa;
using Carpa.Collections;
using Carpa.Net;
using ClientCommonLibrary;
using ClientCommonLibrary.Common;
using IndustryTradeServer.WAManage.BusinessManage.Pay.Proxy;
using CommonClient.Selector;

namespace IndustryTradeClient.WAManage.BusinessManage.Pay
{
    public class GZPayAction : PageAction<GZPayForm, GZPayServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
            //初始化月份下拉列表选择的索引号
            Form.txtMonth.SelectedIndex = AppUtils.ToInt32(ServerContext["Period"]) - 1;
            // Loading after the month is set makes the first read use the current period.
            ReadData();
        }

        internal void btnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        internal void btnHelpClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("工资管理/工资发放/支付工资", false);
        }

        //生成凭证
        internal void btnVoucherClick(object sender, EventArgs e)
        {
            //检查制单日期
            DateTime startDate = Convert.ToDateTime(ServerContext["StartDate"]);
            DateTime endDate = Convert.ToDateTime(ServerContext["EndDate"]);
            DateTime date = Convert.ToDateTime(Form.txtDate.Value);
            // Two date windows are checked: the account set's accounting date range returned by
            // the service, and the StartDate to EndDate window of the current period held in
            // ServerContext.
            IHashObject periodDate = Service.GetAccDateRange();
            UIUtils.CheckError(date < periodDate.GetValue<DateTime>("startdate") || date > periodDate.GetValue<DateTime>("enddate"), "制单日期不在当前账套所设置的会计期间内，请设置相应的会计期间。");
            UIUtils.CheckError(date < startDate || date > endDate, "支付工资的制单日期应该在本会计期间的日期内。");
            //检查应付工资总额
            double dtotal = Convert.ToDouble(Form.dtotal.Value);
            double payvalue = Convert.ToDouble(Form.txtTotal.Value);

            UIUtils.CheckError((dtotal < 0), "应付工资总额为负数,请做手工凭证调整。");
            UIUtils.CheckError((payvalue < 0), "支付工资不能为负，请调整。");
            // Totals under 0.001 count as zero, so a leftover of 0.0004 still blocks payment.
            UIUtils.CheckError((dtotal < 0.001), "未发放的工资总额为0,不能支付工资，请先进行工资分配或做手工凭证调整。");
            // A tiny excess is tolerated. With dtotal 1000, a payvalue of 1000.000005 passes,
            // while 1000.01 is rejected and the message shows 1000.
            UIUtils.CheckError(payvalue > dtotal && !(Math.Abs(payvalue - dtotal) < 0.00001), String.Format("你修改后的金额大于未发放的工资总额，请修改。未发放的工资总额为：{0}", dtotal));
            UIUtils.CheckError(!CheckData(), "数据无效，其中：账户名称、金额、经办人均不能空缺。");

            // 重新读取支付数据，核对工资总额和已支付金额未变动后再生成凭证。
            Service.ReadPayData(AppUtils.ToInt32(Form.txtYear.Value), AppUtils.ToInt32(Form.txtMonth.Value), -100, dtotal, obj =>
            {
                UIUtils.CheckError(obj == null, "工资费用已取消分配，请重新进入支付工资界面。");
                UIUtils.CheckError(!IsTotalEqual((obj as HashObject).GetValue<double>("PayTotal"), Convert.ToDouble(Form.txtGZTotal.Value)), "工资总额已变动，请重新进入支付工资界面。");
                UIUtils.CheckError(!IsTotalEqual((obj as HashObject).GetValue<double>("PayPay"), Convert.ToDouble(Form.txtPayTotal.Value)), "支付工资已变动，请重新进入支付工资界面。");
                SaveData();
            });
        }
        /// <summary>
        /// 检查两个支付金额否相等
        /// </summary>
        /// <param name="total1"></param>
        /// <param name="total2"></param>
        /// <returns></returns>
        private bool IsTotalEqual(double total1, double total2)
        {
            // Amounts within one cent match: 100.004 and 100 are equal, while 100.02 and 100 are
            // not.
            return Math.Abs(total1 - total2) < 0.01 ? true : false;
        }
        /**
       * 保存
       * @return
       */
        private bool SaveData()
        {
            int month = AppUtils.ToInt32(Form.txtMonth.Value);
            // Form fields are collected first, and the listed keys are then set over them. ATypeId
            // comes from the AccruedWagesID context value rather than from a form field.
            IHashObject data = Form.SaveData();
            data["ETypeId"] = Form.txtEType.Value;
            data["ATypeId"] = ServerContext["AccruedWagesID"].ToString();
            data["AccountId"] = Form.txtAccount.Value;
            data["Date"] = Form.txtDate.Value;
            data["Year"] = Form.txtYear.Value;
            data["Month"] = Form.txtMonth.Value;

            // The outcome is only known in the callback. A non-null reply refreshes the form and
            // the voucher button. A positive vchcode then opens the new voucher; otherwise a
            // success message is shown.
            Service.SaveData(data, -300, reobj =>
            {
                if (reobj != null)
                {
                    int vchCode = reobj.GetValue<int>("vchcode");
                    Form.btnVoucher.IsEnabled = reobj.GetValue<bool>("Voucher");
                    Form.DataSource = reobj;
                    if (vchCode > 0)
                        CommonFunc.LoadVoucher(vchCode, false, false, true, null);
                    else
                        Galbenia.Windows.Common.MessageBox.Show("工资已支付成功。");
                }
                else
                {
                    // A null reply clears the form data before the message is shown.
                    Form.DataSource = null;
                    Galbenia.Windows.Common.MessageBox.Show("分录的借贷方不能同时为零，不能保存。");
                }
            });
            // The true result does not report whether the save succeeded; that is handled in the
            // callback.
            return true;
        }
        /// <summary>
        /// 数据的检查
        /// </summary>
        /// <returns></returns>
        private bool CheckData()
        {
            //该项目的金额要大余零
            if (Convert.ToDouble(Form.txtTotal.Value) <= 0)
                return false;
            //付款账户信息，付款项目，凭证摘要，金额均不能为空
            if (string.IsNullOrEmpty(Convert.ToString(Form.txtEType.Value)) ||
              string.IsNullOrEmpty(Convert.ToString(Form.txtAType.Value)) ||
              string.IsNullOrEmpty(Form.txtAccount.Text) ||
              string.IsNullOrEmpty(Form.txtTotal.Text)
              )
                return false;

            return true;
        }
        //当日期改变时,应付工资总额有变化
        internal void OnDateChange(object sender, EventArgs e)
        {
            ReadData();
        }

        private void ReadData()
        {
            // An empty unpaid total is sent as 0.
            double dtotal = Form.dtotal.Value == null ? 0 : Convert.ToDouble(Form.dtotal.Value);
            Service.ReadPayData(AppUtils.ToInt32(Form.txtYear.Value), AppUtils.ToInt32(Form.txtMonth.Value), -100, dtotal, obj =>
            {
                Form.DataSource = obj;
                if (obj != null)
                {
                    // The server's Voucher flag decides whether the voucher button is enabled;
                    // with no data the button is disabled.
                    Form.btnVoucher.IsEnabled = obj.GetValue<bool>("Voucher");
                }
                else
                    Form.btnVoucher.IsEnabled = false;
            });
        }

        //会计年度
        internal void OnLostFcusyear(object sender, EventArgs e)
        {
            Form.txtYear.Focus(false);
        }

        //会计期间
        internal void OnLostFcusmonth(object sender, EventArgs e)
        {
            Form.txtMonth.Focus(false);
        }
        //帐户
        internal void SelectorClick(object sender, EventArgs e)
        {
            SelectorEdit selector = new SelectorEdit();
            IHashObject condition = new HashObject();
            condition["AddType"] = true;   //按级添加下属
            condition["Mode"] = (int)SelectorType.当前级;

            condition["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.加入下级添加 };


            // Only the first selected record is used. Its TypeId becomes the value, and its code
            // and full name, separated by two spaces, become the text.
            SelectorIntf.SelectAtype(selector, condition,(retRecords) =>
            {
                Form.txtAccount.Value = retRecords[0].TypeId;
                Form.txtAccount.Text = retRecords[0].UserCode + "  " + retRecords[0].FullName;
            });
        }
        /// <summary>
        /// Opens the same account selector with the same conditions as SelectorClick and fills the
        /// account field the same way.
        /// </summary>
        internal void OnSelectorSelected(object sender, SelectorSelectedEventArgs e)
        {
            SelectorEdit selector1 = new SelectorEdit();
            IHashObject condition1 = new HashObject();
            condition1["AddType"] = true;
            condition1["Mode"] = (int)SelectorType.当前级;
            condition1["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.加入下级添加 };

            SelectorIntf.SelectAtype(selector1, condition1, (retRecords) =>
            {
                Form.txtAccount.Text = retRecords[0].UserCode + "  " + retRecords[0].FullName;
                Form.txtAccount.Value = retRecords[0].TypeId;
            });
        }

        #region 构造函数
        public GZPayAction(GZPayForm form) : base(form)
        {
        }

        public GZPayAction() : base()
        {
        }
        #endregion

        override protected GZPayForm CreateForm()
        {
            return GamlReader.LoadForm<GZPayForm>("WAManage/BusinessManage/Pay/GZPay.gaml");
        }
    }
}
