/*
 * Runs a page for entering opening balances for a bank-class subject. The user picks a subject
 * through a selector, the action checks that it is a bank-class subject and loads its saved data
 * into the form. Edits to the bank or company balance recompute that side's adjusted balance,
 * which is the balance plus outstanding receipts minus outstanding payments. Two buttons open
 * outstanding-item windows with parameters built by CheckFSubject and reload the outstanding
 * totals when those windows close. The isChanged flag is set by the balance-change handlers and
 * cleared by either save method, and switching subject or closing the page asks whether to save
 * first while it is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using CommonClient.Selector;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using IndustryTradeClient.GeneralManage.Report;
using Carpa.Net;

namespace IndustryTradeClient.GeneralManage.BusinessManage
{
    /// <summary>
    /// Page action bound to SavingSetForm that sends its loads, checks and saves through the
    /// SavingSetServiceProxy service.
    /// </summary>
    public class SavingSetAction : PageAction<SavingSetForm, IndustryTradeServer.GeneralManage.BusinessManage.Proxy.SavingSetServiceProxy>
    {
        /// <summary>
        /// Scratch values shared by the bank and company handlers below; each handler overwrites
        /// all four before using them, so no value carries over between the two sides.
        /// </summary>
        private double balance = 0;
        private double notRecTotal = 0;
        private double notPayTotal = 0;
        private double adjustBalance = 0;
        protected string aTypeText;


        /// <summary>
        /// True once either opening balance has been edited since the last save; OnButtonClick and
        /// DoFormClosing read it to decide whether to ask about saving.
        /// </summary>
        private bool isChanged = false;

        #region "构造函数"

        public SavingSetAction(SavingSetForm form)
            : base(form)
        {
        }
        
        public SavingSetAction()
        { 
        }
        #endregion

        protected override SavingSetForm CreateForm()
        {
            // Builds the form from its GAML layout; the base class calls this when the action has
            // no form passed in.
            return GamlReader.LoadForm<SavingSetForm>("GeneralManage/BusinessManage/SavingSet.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();
            // Recomputes the adjusted balances on every keystroke in the two balance boxes, not
            // only when focus leaves them.
            Form.bankBalance.TextChanged += new EventHandler(BankBalanceTextChange);
            Form.compBalance.TextChanged += new EventHandler(CompBalanceTextChange);
        }

        /// <summary>
        /// Callback from the subject selector. A non-null list is read at index 0, so the selector
        /// must return at least one entry whenever it returns a list. The controls are enabled even
        /// when the list is null.
        /// </summary>
        private void OnBATypeChange(List<BaseInfo> BaseInfo)
        {
            if (BaseInfo != null)
            {
                Form.baTypeId.Text = String.Format("{0} {1}", BaseInfo[0].UserCode, BaseInfo[0].FullName);
            }
            Form.btnEntp.IsEnabled = true;
            Form.btnBank.IsEnabled = true;
            // Save stays disabled when the service reports that the opening-balance setup is
            // already over.
            Form.btnSave.IsEnabled = !Service.CheckRPIniOver();
            Form.bankBalance.IsEnabled = true;
            Form.compBalance.IsEnabled = true;

            // Reads the selector's current value, which is the subject ID later sent to the
            // server.
            string fSubjectid = Form.baTypeId.Value.ToString();

            // The data load is nested inside the bank-class check callback, so the form is only
            // repopulated after the check result arrives; a negative result reports that the
            // subject is not bank-class.
            Service.CheckIsBankClass(fSubjectid, 2, delegate(int result)
            {
                UIUtils.CheckError(result < 0, "选择的科目不属于银行类科目，请重新选择。");

                Service.GetAllObject(Form.baTypeId.Value.ToString(), delegate(IHashObject result1)
                {
                    // Replaces the whole data source, so every bound field, balances and totals
                    // alike, shows the server's values for the new subject.
                    Form.DataSource = result1;
                });
            });
        }
        #region "事件"
        internal void BankBalanceTextChange(object sender, System.EventArgs e)
        {
            balance = AppUtils.ToDouble(Form.bankBalance.Text);
            notRecTotal = AppUtils.ToDouble(Form.bankNotRecTotal.Text);
            notPayTotal = AppUtils.ToDouble(Form.bankNotPayTotal.Text);

            adjustBalance = balance + notRecTotal - notPayTotal;
            Form.bankAdjustBalance.Value = adjustBalance;
        }
        
        internal void CompBalanceTextChange(object sender, System.EventArgs e)
        {
            balance = AppUtils.ToDouble(Form.compBalance.Text);
            notRecTotal = AppUtils.ToDouble(Form.compNotRecTotal.Text);
            notPayTotal = AppUtils.ToDouble(Form.compNotPayTotal.Text);

            adjustBalance = balance + notRecTotal - notPayTotal;
            Form.compAdjustBalance.Value = adjustBalance;
        }

        #endregion

        #region  期初事件
        /// <summary>
        /// Opens the company-side outstanding-item window in modal mode with Type 12 and the
        /// initial-entry flag, using the subject parameters from CheckFSubject.
        /// </summary>
        internal void BtnEntpUnPay(object sender,EventArgs e)
        {
            Carpa.Collections.IHashObject param = CheckFSubject();
            param["Type"] = 12;
            param["IsInit"]=true;

            BankDuiZhangBillAction action = new BankDuiZhangBillAction();
            action.PageParams = param;
            action.Form.Width = 900;
            action.Form.Height = 450;
            action.Form.ShowModal();
            // When the window closes, the four outstanding totals are reloaded so that entries
            // made in the window show on this page.
            action.Form.Closed += delegate(object sender1, EventArgs e1)
            {
                FormRefresh();
            };
        }

        /// <summary>
        /// Bank-side counterpart of BtnEntpUnPay: Type 11 and the bank running-account window, with
        /// the same parameters and refresh on close.
        /// </summary>
        internal void BtnBankUnPay(object sender, EventArgs e)
        {
            Carpa.Collections.IHashObject param = CheckFSubject();
            param["Type"] = 11;
            param["IsInit"]=true;

            BankWaterAccountAction action = new BankWaterAccountAction();
            action.PageParams = param;
            action.Form.Width = 900;
            action.Form.Height = 450;
            action.Form.ShowModal();
            action.Form.Closed += delegate(object sender1, EventArgs e1)
            {
                FormRefresh();
            };
        }

        /// <summary>
        /// 检查科目参照项是否有数据
        /// </summary>
        protected Carpa.Collections.IHashObject CheckFSubject()
        {
            // An empty subject value stops the outstanding-item windows from opening.
            string afullname = Form.baTypeId.Value.ToString();
            UIUtils.CheckError(afullname == string.Empty || afullname == null, "当前没有任何科目，不能打开未达账。");

            Carpa.Collections.IHashObject param = new Carpa.Collections.HashObject();
            // Works on a clone of the form's data, so the keys added below go into the copy passed
            // to the window.
            param = Form.SaveData().Clone();
            param["SubjectID"] = Form.baTypeId.Value.ToString();
            param["InState"] = 2;
            param["RangeType"] = 0;
            // The opening balance passed on is always the company-side balance, whichever button
            // was pressed.
            param["iniBalance"] = AppUtils.ToDouble(Form.compBalance.Value);
            param["Direction"] = 2;
            param["isInit"] = 1;  //表示调用科目余额初始化时。[由核算项目取出进行过期初数据录入的核算项目，
            //只有没有被期初数据录入录入的核算项目才能删除]
            param["afullname"] = Form.baTypeId.Text.ToString();

            return param;
        }

        /// <summary>
        /// 保存单击事件
        /// </summary>
        internal void BtnSaveClick(object sender, System.EventArgs e)
        {
            SaveData();
        }

        /// <summary>
        /// 保存按钮点击事件
        /// </summary>
        protected void SaveData()
        {
            // Only a formal account set may save; query account sets are refused with a message.
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            
            // The form data is sent with the subject ID and its display text added, so the server
            // knows which subject the balances belong to.
            HashObject formData = (HashObject)Form.SaveData();
            formData["SubjectID"] = Form.baTypeId.Value.ToString();
            formData["afullname"] = Form.baTypeId.Text.ToString();

            // The success message appears only when the service callback runs.
            Service.SaveRPSaving(formData, delegate()
            {
                Galbenia.Windows.Common.MessageBox.Show("期初数据保存成功。");
            });

            // The flag is cleared as soon as the request is issued, before the save callback
            // returns.
            isChanged = false;
        }
        /// <summary>
        /// 保存按钮点击事件,不提示
        /// </summary>
        protected void SaveDataWithOutOption()
        {
            // Same save as SaveData, but without the account-set check or the success message. It
            // is used when the user agrees to save before switching subject.
            HashObject formData = (HashObject)Form.SaveData();
            formData["SubjectID"] = Form.baTypeId.Value.ToString();
            formData["afullname"] = Form.baTypeId.Text.ToString();

            Service.SaveRPSaving(formData, delegate()
            {
            });
            isChanged = false;
        }
        /// <summary>
        /// 刷新Form
        /// </summary>
        protected void FormRefresh()
        {
            // Reloads only the four outstanding-total boxes for the current subject and leaves the
            // typed balances alone. These boxes are not hooked to the adjusted-balance handlers.
            Service.GetAllObject(Form.baTypeId.Value.ToString(), delegate(IHashObject result)
            {
                Form.bankNotRecTotal.Text = result.GetValue<string>("BankNotRecTotal");
                Form.bankNotPayTotal.Text = result.GetValue<string>("BankNotPayTotal");
                Form.compNotRecTotal.Text = result.GetValue<string>("CompNotRecTotal");
                Form.compNotPayTotal.Text = result.GetValue<string>("CompNotPayTotal");
            });
        }
        #endregion

        #region 期初录入
        internal void DoBankLstFocus(object sender, EventArgs e)
        {
            if (Form.bankBalance.Text== string.Empty)
                Form.bankBalance.Text = "0";

            if(Convert.ToDouble(Form.bankBalance.Text)<-9999999999.99)
            {
                Form.bankBalance.Text = "-9999999999.99";
            }
        }

        /// <summary>
        /// Company-side version of DoBankLstFocus, with the same empty-to-zero rule and the same
        /// lower limit.
        /// </summary>
        internal void DoCompLstFocus(object sender, EventArgs e)
        {
            if (Form.compBalance.Text == string.Empty)
                Form.compBalance.Text = "0";

            if (Convert.ToDouble(Form.compBalance.Text) < -9999999999.99)
            {
                Form.compBalance.Text = "-9999999999.99";
            }
        }

        internal void HClick(object sender, EventArgs e)
        {
            // Opens the help topic for this page.
            AppUtils.ExecHelp("出纳管理/出纳期初", false);
        }

        /// <summary>
        /// Marks unsaved changes for the company balance; the bank handler below does the same for
        /// the bank balance.
        /// </summary>
        internal void IniCompBalanceTextChange(object sender, EventArgs e)
        {
            isChanged = true;
        }
        internal void IniBankBalanceTextChange(object sender, EventArgs e)
        {
            isChanged = true;
        }
        #endregion

        /// <summary>
        /// Opens the subject selector in mode A2 with user codes shown. With unsaved changes it
        /// first asks Yes/No/Cancel: answer 0 saves silently and then opens the selector, 1 opens
        /// it and drops the edits, and 2 or anything else leaves the page unchanged.
        /// </summary>
        internal void OnButtonClick(object sender, EventArgs e)
        {
            Carpa.Collections.IHashObject Param = new Carpa.Collections.HashObject();
            Param["Mode"] = TCMSubjectType.A2;
            Param["ShowUsercode"] = true;
            if (isChanged)
            {
                Galbenia.Windows.Common.MessageBox.Ask("数据已改变，是否保存？", new string[] { "  是  ", "  否  ", "  取消  " }, delegate(int result)
                {
                    switch (result)
                    {
                        case 0:
                            SaveDataWithOutOption();
                            SelectorIntf.SelectAtype(Form.baTypeId, Param, delegate(List<BaseInfo> res) { OnBATypeChange(res); });
                            break;
                        case 1:
                            SelectorIntf.SelectAtype(Form.baTypeId, Param, delegate(List<BaseInfo> res) { OnBATypeChange(res); });
                            break;
                        case 2:
                            break;
                        default:
                            break;
                    }

                });
            }
            else
            {
                SelectorIntf.SelectAtype(Form.baTypeId, Param, delegate(List<BaseInfo> res) { OnBATypeChange(res); });
            }
        }

        /// <summary>
        /// Closing is cancelled first because the user's answer only arrives later in a callback.
        /// On Yes, SaveData clears isChanged, and on No the flag is cleared directly, so the
        /// Form.Close call inside the callback passes through this handler without asking again. On
        /// Cancel the page stays open.
        /// </summary>
        internal void DoFormClosing(object sender, CancelEventArgs e)
        {
            //屏蔽关闭
            e.Cancel = true;
            if (isChanged)
            {
                Galbenia.Windows.Common.MessageBox.Ask("数据已改变，是否保存？", new string[] { "  是  ", "  否  ", "  取消  " }, delegate(int result)
                {
                    switch (result)
                    {
                        case 0:
                            SaveData();
                            Form.Close();
                            break;
                        case 1:
                            isChanged = false;
                            Form.Close();
                            break;
                        case 2:
                            break;
                    }
                });
            }
            else
            {
                // Without unsaved changes the close goes ahead at once.
                e.Cancel = false;
            }
        }
    }
}
