/*
 * Rewrites the voucher serial numbers of the current accounting period on user request. Initialize
 * caches the period from the server context, and the OK handler relies on it. The handler refuses
 * when the year-end close flag is set and otherwise asks for confirmation. It asks again when the
 * period already holds vouchers, then calls one of two server procedures and reports the outcome.
 * Cancel closes the form and the help button opens a help topic.
 */
using System;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using IndustryTradeServer.FAManage.BusinessManage.Proxy;
using Carpa.Collections;

namespace IndustryTradeClient.FAManage.BusinessManage
{
    public class AccountSerialNumberAction :
        PageAction<AccountSerialNumberForm, AccountSerialNumberServiceProxy>
    {
        #region -------- 变量定义 --------

        /// <summary>
        /// Current period read from ServerContext in Initialize; it stays 0 until then, so the OK
        /// handler must not run before Initialize.
        /// </summary>
        private int curPeriod;

        private IHashObject queryParams = new HashObject();

        #endregion -------- 变量定义 --------

        public AccountSerialNumberAction(AccountSerialNumberForm form)
            : base(form)
        {
        }

        public AccountSerialNumberAction()
        {
        }

        #region -------- 初始化界面 --------

        public override void Initialize()
        {
            base.Initialize();
            curPeriod = AppUtils.ToInt32(ServerContext["curPeriod"]);
            
        }

        #endregion -------- 初始化界面 --------

        #region -------- 点击对象事件代码 --------

        internal void BtnCancelClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("账务处理/辅助工具", false);
        }

        internal void BtnOKClick(object sender, EventArgs e)
        {
            // A YearClose system value of 1 blocks renumbering; any other value lets the
            // confirmation flow go on.
            var  hasReported = Service.GetSysValue("YearClose");
            if (hasReported == 1)
            {
                MessageBox.Show("当前系统已做年结存，不能进行凭证自动编号。");
            }
            else
            {
                MessageBox.ConfirmOk("你确定要重写本月所有编号吗？", () =>
                {
                    
                    // Declared outside the nested callbacks because both branches assign it inside
                    // lambdas that run only after the user answers.
                    int resultCode;
                    if (Service.CheckPeriodHasVoucher(curPeriod))
                    {
                        MessageBox.Ask("本期已有记账凭证，你要继续吗？", new[] { "是", "否" }, (result) =>
                        {
                            // Index 0 is the first button, "是"; choosing "否" ends the flow without
                            // any server call.
                            if (result == 0)
                            {
                                // CheckVoucherFromOne picks the procedure: true runs
                                // P_CW_CleanUpAccount for curPeriod, false runs
                                // P_CW_AccountSerialNumber, which takes no period. The same block
                                // is repeated in the else branch, so a change here must be made in
                                // both places.
                                if (Service.CheckVoucherFromOne())
                                {
                                    resultCode = Service.P_CW_CleanUpAccount(curPeriod);
                                }
                                else
                                {
                                    resultCode = Service.P_CW_AccountSerialNumber();
                                }

                                // A non-negative code counts as success and closes the form once
                                // the message is dismissed; a negative code is reported as no
                                // vouchers needing renumbering.
                                if (resultCode >= 0)
                                {
                                    MessageBox.Show("重写本月编号成功。", () =>
                                    {
                                        Form.Close();
                                    });
                                }
                                else
                                {
                                    MessageBox.Show("没有凭证需要重新编号。");
                                }
                            }
                        });
                    }
                    else
                    {
                        if (Service.CheckVoucherFromOne())
                        {
                            resultCode = Service.P_CW_CleanUpAccount(curPeriod);
                        }
                        else
                        {
                            resultCode = Service.P_CW_AccountSerialNumber();
                        }

                        if (resultCode >= 0)
                        {
                            MessageBox.Show("重写本月编号成功。", () =>
                            {
                                Form.Close();
                            });
                        }
                        else
                        {
                            MessageBox.Show("没有凭证需要重新编号。");
                        }
                    }
                });
            }
        }

        #endregion -------- 点击对象事件代码 -------- 

        #region -------- send函数 --------

        protected override AccountSerialNumberForm CreateForm()
        {
            return GamlReader.LoadForm<AccountSerialNumberForm>("FAManage/BusinessManage/AccountSerialNumber.gaml");
        }

        #endregion -------- send函数 --------
    }
}
