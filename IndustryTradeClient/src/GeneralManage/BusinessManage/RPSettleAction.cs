/*
 * Page action for cashier settlement (轧账). Initialize reads the RP opening month and date from the
 * server and seeds the fallback settle date from the server log date. The settle button checks the
 * chosen date against the opening date and, once the user answers Yes, against the previous settle
 * date, then saves it and closes the form.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using Carpa.Common;
using ClientCommonLibrary.Common;
using IndustryTradeServer.GeneralManage.BusinessManage.Proxy;

namespace IndustryTradeClient.GeneralManage.BusinessManage
{
    public class RPSettleAction : PageAction<RPSettleForm, RPSettleServiceProxy>
    {
        protected int period;
        protected String openDate;
        protected String settle;
        public override void Initialize()
        {
            base.Initialize();
            // Initialize fills these three fields, and both OnSettleClick and OnSettleDateChange
            // read them, so it has to run before either handler.
            IHashObject ret = Service.GetInfo();
            period = ret.GetValue<int>("RPOpenMonth");
            openDate = ret.GetValue<String>("RPOpenDate");
            settle = ServerContext["LogDate"].ToString();
        }

        internal void OnSettleClick(object sender, EventArgs e)//轧账
        {
            String settleDate = Form.settleDate.Text;
            // The dates are compared after parsing, not as text; the message pads the opening
            // month to two digits, so month 3 shows as 03.
            UIUtils.CheckError((DateTime.Parse(settleDate) < DateTime.Parse(openDate)), String.Format("轧账月份不能小于出纳启用期间【{0}】。", period.ToString("00")));
            String preSettleDate = Service.GetRPSettleDate();// 获取最近轧账的日期
            String msg = String.Format("提醒:\n1、上次轧账日期为：{0}\n2、轧账后，以前数据不能再修改\n是否确定轧账？", preSettleDate);
             
            MessageBox.Ask(msg, new String[] { " 是 ", " 否 ", "取消" }, delegate(int result)
            {
                switch (result)
                {
                    case 0: //是

                        // A previous date equal to this literal is neither parsed nor compared;
                        // any other value must parse as a date, and the new settle date may not be
                        // earlier than it.
                        if (preSettleDate != "从未轧账")
                            UIUtils.CheckError((DateTime.Parse(settleDate) < DateTime.Parse(preSettleDate)),
                                String.Format("轧账日期不能小于上次轧账日期{0}", preSettleDate));
                        Service.SetRPSettleDate(settleDate, delegate()
                        {
                            Form.Close();
                        });
                        break;
                    // No closes the form without saving, while Cancel leaves the form open for
                    // another attempt.
                    case 1: //否
                        Form.Close();
                        break;
                    case 2: //取消
                        break;
                    default:
                        break;
                }
            });
        }

        internal void OnCancelClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        internal void OnSettleDateChange(object sender, EventArgs e)
        {
            // Text that is not exactly 10 characters after trimming (the yyyy-MM-dd length) is
            // replaced by the last accepted value, which starts as the server log date; a
            // 10-character value becomes the new fallback with no further date check.
            if (Form.settleDate.Text.Trim().Length != 10)
                Form.settleDate.Text = settle;
            else
                settle = Form.settleDate.Text;
        }

        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("出纳管理/日常业务/出纳轧账",false); 
        }

        public RPSettleAction(RPSettleForm form):base(form)
        {
        }

        public RPSettleAction()
        {
        }

        protected override RPSettleForm CreateForm()
        {
            return GamlReader.LoadForm<RPSettleForm>("GeneralManage/BusinessManage/RPSettle.gaml");
        }
    }
}
