/*
 * Runs the opening-of-accounts check on the system's initial balances and, when it passes, marks
 * the books as opened. A button click first asks the service whether opening is already done, then
 * offers three choices: the accounting-period page, confirmation or cancel. On confirmation, a
 * flag string from the service is read position by position by three static helpers, each filling
 * its own message slots. Any collected mismatch goes to a cancel-or-ignore prompt. Ignoring it, or
 * having no mismatch, leads to the final check, which maps a numeric service code to a blocking
 * message or completes the opening and navigates to the main page.
 */
using System;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using Carpa.Common;
using IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy;
using Carpa.Collections;
using System.ComponentModel;
using System.Windows.Controls;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    /// <summary>
    /// Binds the StartAccount form to its service proxy. Every business rule is decided by service
    /// calls, and this class only turns their results into prompts, page changes and closing the
    /// form.
    /// </summary>
    public class StartAccountAction : PageAction<StartAccountForm, StartAccountServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
        }
        /// <summary>
        /// 开账检查点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void BtnStartClick(object sender, EventArgs e)
        {
            // A result of 0 means the books are already opened, and only a message is shown. Any
            // other value continues, but only when the service reports both a current year and a
            // current period.
            int result = Service.IsCheckIniOverd();
            if (result == 0)
            {
                MessageBox.Show("系统已经开账。");
            }
            else if (Service.GetCurrentYear() != null && Service.GetPeriod() != null)
            {
                // The year and period are fetched again for the text. Placeholder {1} is used
                // twice, so the month appears both as the current period and as the cutoff for
                // entering data.
                string message = string.Format("当前会计期间是{0}年{1}月,你不能录入{1}月以前的数据。如\n果开账期间不对，请到【会计期间设置】中修改，确定开账吗？", Service.GetCurrentYear(), Service.GetPeriod());
                // Button indexes follow the array order: 0 opens period settings, 1 runs the
                // checks, 2 closes the prompt with no action.
                MessageBox.Ask(message, new string[] { "会计期间设置", "确定", "取消" },
                     result0 =>
                     {
                         switch (result0)
                         {
                             case 0:
                                 //会计期间设置
                                 if (Service.CheckFunction())
                                 {
                                     // The period page opens only for users the service grants
                                     // that function. Others get a message, and nothing changes.
                                     PageManager.ShowModal("SystemInfo/PeriodSet.gaml");
                                 }
                                 else
                                     MessageBox.Show("您没有打开会计期间的功能权限，不能调整会计期间。");
                                 break;
                             case 1:
                                 // Custom1 holds one character per check, where '1' at a position
                                 // marks a business-versus-accounts mismatch. Custom2 is a single
                                 // code for data problems that block opening.
                                 IHashObject ht = Service.GetChange();
                                 string checkFlags = ht.GetValue<string>("Custom1");
                                 string str_message3 = ht.GetValue<string>("Custom2");
                                 // Each mismatch owns one slot so the helpers can fill them
                                 // independently. Slots left empty add nothing to the joined text.
                                 string message1 = "";
                                 string message2 = "";
                                 string message3 = "";
                                 string message4 = "";
                                 string message5 = "";
                                 string message6 = "";
                                 string message7 = "";
                                 string message8 = "";
                                 string message9 = "";
                                 string message10 = "";
                                 string message11 = "";
                                 string message12 = "";
                                 string message13 = "";
                                 string message14 = "";
                                 // Code "1" (an opening inventory item with zero cost) is checked
                                 // in every edition.
                                 Galbenia.Windows.Common.UIUtils.CheckError(str_message3 == "1", "期初库存有存货成本为0，不能开账。");
                                 if (VersionSystem.PubMainVersion == "GM")
                                 {
                                     // Codes "2" to "4" cover empty batch numbers in opening
                                     // inventory, production picking and outsourced picking. They
                                     // are checked only in the GM edition.
                                     Galbenia.Windows.Common.UIUtils.CheckError(str_message3 == "2", "期初库存有存货的批号为空，不能开账。");
                                     Galbenia.Windows.Common.UIUtils.CheckError(str_message3 == "3", "期初生产领料有存货的批号为空，不能开账。");
                                     Galbenia.Windows.Common.UIUtils.CheckError(str_message3 == "4", "期初委外领料有存货的批号为空，不能开账。");
                                 }
                                 // Position 2 is the opening inventory mismatch. For example, a
                                 // flag string whose third character is '1' puts that line first
                                 // in the prompt.
                                 if (checkFlags.Substring(2, 1) == "1")
                                     message1 = "期初库存业务与账务不等；\n";
                                 CheckFixedAssets(checkFlags, ref message2, ref message3, ref message4, ref message5);
                                 CheckArAp(checkFlags, ref message6, ref message7, ref message8, ref message9, ref message10);
                                 CheckProduce(checkFlags, ref message11, ref message12, ref message13, ref message14);
                                 // The join order fixes the display order: inventory, fixed
                                 // assets, receivables and payables, then production.
                                 string messageStr = message1 + message2 + message3 + message4 + message5 + message6 + message7 + message8 + message9 + message10 + message11 + message12 + message13 + message14;
                                 if (messageStr != "")
                                 {
                                     // Mismatches are warnings rather than blockers: the user may
                                     // ignore them and go on to the final check.
                                     messageStr += "您要开账吗？【忽略】将继续开账，【取消】将返回修改数据。";
                                     RecordJudge(messageStr);
                                 }
                                 else
                                 {
                                     // With no mismatch, the final check runs without asking.
                                     NotStartCheck();
                                 }
                                 break;
                             case 2: break;
                         }
                     }
                     );
            }
        }

        /// <summary>
        /// Reads production positions only in the GM edition. Each read is guarded by a length
        /// check, so a shorter flag string simply yields no message there. Position 12 is read only
        /// for version 5680, positions 13 and 14 for any GM version.
        /// </summary>
        private static void CheckProduce(string returnStr, ref string message11, ref string message12, ref string message13, ref string message14)
        {
            if (VersionSystem.PubMainVersion == "GM")
            {
                if (VersionSystem.PubVersion2 == 5680)
                {
                    if (returnStr.Length >= 13)
                        if (returnStr.Substring(12, 1) == "1")
                            message11 = "业务部分\"应付加工费\"的期初金额与账务不等；\n";
                }
                if (returnStr.Length >= 14)
                    if (returnStr.Substring(13, 1) == "1")
                        message12 = "业务部分\"预付加工费\"的期初金额与账务不等；\n";
                if (returnStr.Length >= 15)
                    if (returnStr.Substring(14, 1) == "1")
                        message13 = "业务部分\"期初委外领用\"的期初金额与账务不等；\n";
                // Position 10 means production cost here but fixed-asset impairment in
                // CheckFixedAssets under CMSQ. The two readings do not meet, because this block
                // needs GM.
                if (VersionSystem.PubVersion2 == 4680 |
                    VersionSystem.PubVersion2 == 5680)
                {
                    if (returnStr.Length >= 11)
                        if (returnStr.Substring(10, 1) == "1")
                            message14 = "业务部分\"生产成本\"的期初金额与账务部分不等；\n";
                }
            }
        }

        /// <summary>
        /// Positions 5 to 8 are read without a length check, so the flag string must have at least
        /// nine characters. Position 9 is read only if present.
        /// </summary>
        private static void CheckArAp(string returnStr, ref string message6, ref string message7, ref string message8, ref string message9, ref string message10)
        {
            // Consigned inventory at position 5 is checked for GM, or for version 4000 or 3680.
            if (VersionSystem.PubMainVersion == "GM" |
                VersionSystem.PubVersion2 == 4000 |
                VersionSystem.PubVersion2 == 3680)
            {
                if (returnStr.Substring(5, 1) == "1")
                    message6 = "期初委托存货业务与账务不等；\n";
            }
            if (returnStr.Substring(6, 1) == "1")
                message7 = "业务部分\"应收账款\"的期初金额与账务部分不等；\n";
            if (returnStr.Substring(8, 1) == "1")
                message8 = "业务部分\"预收账款\"的期初金额与账务部分不等；\n";
            // Position 7 fills slot 9 while position 8 fills slot 8. The prompt therefore lists
            // advance receipts before payables, following slot order rather than position order.
            if (returnStr.Substring(7, 1) == "1")
            {
                if (VersionSystem.PubMainVersion == "CMSQ")
                    message9 = "业务部分\"应付账款\"的期初金额与账务部分不等；\n";
                else message9 = "业务部分\"应付货款\"的期初金额与账务部分不等；\n";
            }
            if (returnStr.Length >= 10)
                if (returnStr.Substring(9, 1) == "1")
                {
                    if (VersionSystem.PubMainVersion == "CMSQ")
                        message10 = "业务部分\"预付账款\"的期初金额与账务部分不等；\n";
                    else message10 = "业务部分\"预付货款\"的期初金额与账务部分不等；\n";
                }
        }

        /// <summary>
        /// 开账检查：检查固定资产与账务
        /// </summary>
        /// <param name="returnStr"></param>
        /// <param name="message2"></param>
        /// <param name="message3"></param>
        /// <param name="message4"></param>
        /// <param name="message5"></param>
        private static void CheckFixedAssets(string returnStr, ref string message2, ref string message3, ref string message4, ref string message5)
        {
            if (returnStr.Substring(3, 1) == "1")
                message2 = "期初固定资产原值业务与账务不等；\n";
            if (returnStr.Substring(4, 1) == "1")
                message3 = "期初固定资产累计折旧业务与账务不等；\n";
            // Impairment reads position 10 under CMSQ and position 11 otherwise. It fills slot 4
            // or slot 5 with the same text, so at most one of them is set.
            if (VersionSystem.PubMainVersion == "CMSQ")
            {
                if (returnStr.Substring(10, 1) == "1")
                    message4 = "期初固定资产减值准备业务与账务不等；\n";
            }
            else if (VersionSystem.PubMainVersion != "CMSQ")
            {
                if (returnStr.Substring(11, 1) == "1")
                    message5 = "期初固定资产减值准备业务与账务不等；\n";
            }
        }

        protected void RecordJudge(string message)
        {
            // Button 0 is 取消 and button 1 is 忽略. Only ignoring goes on to NotStartCheck. A
            // cancelling user whom GetLimits grants the right sees nothing further; anyone else is
            // told they lack permission to edit opening accounts data.
            MessageBox.Ask(message, new string[] { "取消", "忽略" }, delegate(int results)
            {
                switch (results)
                {
                    case 0:
                        if (Service.GetLimits())
                        {
                         
                        }
                        else
                        {
                            MessageBox.Show("您没有修改期初账务数据的权限。");
                        }
                        break;
                    case 1:
                        NotStartCheck();
                        break;
                }
            }
            );
        }

        /// <summary>
        /// With cond false this does nothing. With cond true it shows the message, closes the form
        /// once the message is acknowledged, and throws AbortException so the caller stops at the
        /// first failing code.
        /// </summary>
        public void ThisPageCheckError(bool cond, string message)
        {
            if (cond)
            {
                MessageBox.Show(message, delegate()
                {
                    Form.Close();
                });
                throw new AbortException();
            }
        }

        internal void OnCloseClick(object sender, EventArgs e)
        {
        }

        /// <summary>  开账检查最终检查  2009.01.08
        /// 
        /// </summary>
        private void NotStartCheck()
        {
            // Negative codes end the check silently. Zero sets the year-opening flag and
            // completes. Positive codes are either blocking errors or the custom-quantity mismatch
            // case.
            int nOk = Service.Nok();
            if (nOk < 0) return;
            if (nOk > 0)
            {
                // Checks run in order and the first match aborts. For example, nOk 5 passes the
                // first two calls and stops at the income-and-expense balance message.
                ThisPageCheckError(nOk == 4, "账务数据借贷不平，不能开账。");
                ThisPageCheckError(nOk == 2, "系统已经开账，可以作账了，不能再开账。");
                ThisPageCheckError(nOk == 5, "期初有收入支出类余额，不能开账。");
                ThisPageCheckError(nOk == 6, "外币汇率没有设置，不能开账。");
                ThisPageCheckError(nOk == 101, "期初库存业务与账务不等，不能开账。");

                // Codes from 215 up differ by edition. CMSQ uses 217 to 219 for custom-quantity
                // mismatches; GM uses 218 to 220 for them and gives 216 and 217 other meanings.
                if (VersionSystem.PubMainVersion == "CMSQ")
                {
                    ThisPageCheckError(nOk == 215, "个别计价法下不能有负库存，请在期初库存中修改。");
                    ThisPageCheckError(nOk == 216, "个别计价法下有期初库存没有批号，请在期初库存中修改。");
                    if (nOk == 217 || nOk == 218 || nOk == 219)
                    {
                        string str = "管理自定义数量的存货，期初自定义数量和账面库存数量不等，请修改。";
                        MessageBox.Show(str, delegate()
                        {
                            // The code is passed to the Diversity page as nOk. The form closes
                            // only when that modal page raises Ok, and the return skips the
                            // completion steps below.
                            IHashObject arg = new HashObject();
                            arg["nOk"] = nOk;
                            PageManager.ShowModal("SystemInfo/Diversity.gaml", arg).Ok += (delegate(object s, CancelEventArgs e)
                            {
                                Form.Close();
                            });
                        });
                        return;
                    }
                }
                else
                    if (VersionSystem.PubMainVersion == "GM")
                    {
                        ThisPageCheckError(nOk == 215, "个别计价法下不能有负库存或者负成本库存，请在期初库存中修改。");
                        ThisPageCheckError(nOk == 216, "您有期初生产任务单，单据日期在开账期间之后，不能开账。");
                        ThisPageCheckError(nOk == 217, "您有期初委外加工单，单据日期在开账期间之后，不能开账。");
                        if (nOk == 218 || nOk == 219 || nOk == 220)
                        {
                            string str = "管理自定义数量的存货，期初自定义数量和账面库存数量不等，请修改。";
                            MessageBox.Show(str, delegate()
                            {
                                IHashObject arg = new HashObject();
                                arg["nOk"] = nOk;
                                PageManager.ShowModal("SystemInfo/Diversity.gaml", arg).Ok += (delegate(object s, CancelEventArgs e)
                                {
                                    Form.Close();
                                });
                            });
                            return;
                        }
                    }
            }
            else if (nOk == 0)
            {
                //-----设置年开账标识
                Service.SetConfig();
            }
            // A positive code matched by none of the checks above also reaches this point, but
            // without SetConfig. Both paths then run the same steps in this order: voucher type
            // visibility, the opening data system tables, then the final message.
            Service.SetVchTypeVisible(1, 161);
            Service.SetVchTypeVisible(0, 57);
            //------------设置期初数据系统表
            Service.SysDataCw();
            // Navigation to Main.gaml, with show set to false, waits until the user acknowledges
            // the message; the form closes after navigation.
            MessageBox.Show("系统期初建账已经结束，可以开始过账了。", delegate()
            {
                IHashObject param = new Carpa.Collections.HashObject();
                param["show"] = false;
                PageManager.Navigate("Main.gaml", param);
                Form.Close();
            });
        }
        /// <summary>
        /// 一般情况下，请直接使用Create方法，该构造方法仅提供给部分自定义场景使用。
        /// </summary>
        public StartAccountAction(StartAccountForm form)
            : base(form)
        {

        }

        /// <summary>
        /// 一般情况下，请勿直接使用该构造方法，建议使用Create方法。
        /// </summary>
        public StartAccountAction()
        {

        }

        /// <summary>
        /// Supplies the form this action controls, read from its gaml layout.
        /// </summary>
        protected override StartAccountForm CreateForm()
        {
            return GamlReader.LoadForm<StartAccountForm>("SysMaintainManage/BusinessManage/StartAccount.gaml");
        }
    }
}
