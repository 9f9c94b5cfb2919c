/*
 * Runs the opening-period settlement from a button. The service is first asked whether settlement
 * is already done. A modal hint dialog is then shown, and its Closed handler reads the hidden
 * retValue field that the hint page sets to 0 for period setup, 1 to go on and 2 to cancel. Choice
 * 1 compares the opening data. A non-empty result list opens a result form, where Ok settles and
 * Cancel or closing opens opening-data entry; an empty list settles at once. IniSettleStock asks
 * the server for a status code and, on success, updates shared global state and closes this page.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy;
using ClientCommonLibrary.Common;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    public class IniSettleAccountsAction : PageAction<IniSettleAccountsForm, IniSettleAccountsServiceProxy>
    {
        public IniSettleAccountsAction(IniSettleAccountsForm form)
            : base(form)
        {
        }

        public IniSettleAccountsAction()
            : base()
        { }

        private IHashObject queryParams = new HashObject();

        protected override IniSettleAccountsForm CreateForm()
        {
            return GamlReader.LoadForm<IniSettleAccountsForm>("SysMaintainManage/BusinessManage/IniSettleAccounts.gaml");
        }

        #region Form Events
        public override void Initialize()
        {
            base.Initialize();
            //复制页面参数
            queryParams = this.PageParams.Clone();
        }

        #endregion

        internal void BtnIniAccountsClick(object sender, EventArgs e)
        {
            // IsIniOverd returning 1 means settlement was already done, and the check is given
            // that condition with the already-settled message.
            int flag = Service.IsIniOverd();
            UIUtils.CheckError(flag == 1, "系统已经期初结账。");
            // Both the current year and the period must be set; if either is null, the button does
            // nothing and no dialog appears.
            if (Service.GetCurrentYear() != null && Service.GetPeriod() != null)
            {
                Form form = PageManager.ShowModal(string.Format("{0}/SysMaintainManage/BusinessManage/IniSettleAccountsHint.gaml", "IndustryTrade"));
                // The choice is read in the Closed handler because the hint page writes retValue
                // just before it closes itself.
                form.Closed += new EventHandler(delegate(object sendero, EventArgs eo)
                {
                    HiddenField hdField = (HiddenField)form.FindControl("retValue");

                    // A value other than 0, 1 or 2 matches no case, and nothing happens.
                    switch (AppUtils.ToInt32(hdField.Value))
                    {
                        //期间设置
                        case 0:
                            // Period setup opens only when CheckFunction grants the right;
                            // otherwise a no-permission message is shown.
                            if (!Service.CheckFunction())
                                MessageBox.Show("你没有这个功能的权限，不能打开。");
                            else
                                PageManager.ShowModal(string.Format("{0}/FAManage/Report/PeriodSet.gaml", "IndustryTrade"));
                            break;
                        //期初对账
                        case 1:
                            IList list = Service.IniCompare();
                            if (list.Count > 0)
                            {
                                IniHintResultAction action = new IniHintResultAction();
                                // Shared by the Ok, Cancel and Closing handlers. Ok and Cancel set
                                // it before calling Close, so a Closing event raised by that Close
                                // returns early instead of opening data entry a second time.
                                bool handled = false;
                                action.Form.ShowModal();
                                action.Form.FormParams["HintResult"] = list;

                                //期初结账
                                action.Form.Ok += new EventHandler<CancelEventArgs>(delegate(object sender1, CancelEventArgs e1)
                                {
                                    handled = true;
                                    action.Form.Close();
                                    this.IniSettleStock();
                                });

                                //期初账务录入
                                action.Form.Cancel += new EventHandler<CancelEventArgs>(delegate(object sender1, CancelEventArgs e1)
                                {
                                    handled = true;
                                    action.Form.Close();
                                    UIUtils.CheckError(!Service.GetLimits(), "您没有打开期初账务数据的功能权限。");
                                    PageManager.ShowModal(string.Format("{0}/FAManage/BusinessManage/IniBeginData.gaml", "IndustryTrade"));
                                });
                                //期初账务录入
                                action.Form.Closing += new EventHandler<CancelEventArgs>(delegate(object sender1, CancelEventArgs e1)
                                {
                                    // Closing the result form without Ok or Cancel is treated like
                                    // Cancel: the permission check runs and opening-data entry
                                    // opens.
                                    if (handled)
                                        return;
                                    handled = true;
                                    action.Form.Close();
                                    UIUtils.CheckError(!Service.GetLimits(), "您没有打开期初账务数据的功能权限。");
                                    PageManager.ShowModal(string.Format("{0}/FAManage/BusinessManage/IniBeginData.gaml", "IndustryTrade"));
                                });
                            }
                            else
                            {
                                this.IniSettleStock();
                            }
                            break;
                        //取消
                        case 2:
                            break;
                    }
                });
            }
        }

        private void IniSettleStock()
        {
            // A positive code returns quietly. Codes -1 to -4 are matched to messages for: already
            // settled, unbalanced debits and credits, income or expense balances left, and missing
            // exchange rates. Code 0 performs the settlement on the server.
            int flag = Service.CheckInitOver();
            if (flag > 0)
                return;
            else if (flag < 0)
            {
                UIUtils.CheckError(flag == -1, "系统已经期初结账。");
                UIUtils.CheckError(flag == -2, "账务数据借贷不平，不能期初结账。");
                UIUtils.CheckError(flag == -3, "期初有收入支出类余额，不能期初结账。");
                UIUtils.CheckError(flag == -4, "外币汇率没有设置，不能期初结账。");
            }
            else if (flag == 0)
            {
                Service.IniSettleStock();
            }

            MessageBox.Show("系统期初结账成功。", delegate()
            {
                // The success callback marks settlement done in GlobalStaticParams, reloads the
                // opening date from the server and refreshes the main form's period display before
                // this page closes.
                GlobalStaticParams.IniOver = true;
                GlobalStaticParams.IniDate = Service.GetIniDate();
                CommonFunc.RefreshMainFormPeriod();
                Form.Close();
            });
        }
    }
}
