/*
 * Runs the month-end close as a chain of checks. Each check asks the service for a problem and, if
 * one is found, asks the user before going on to the next. After the checkout status, the steps
 * are: (for main version "GM") acceptance bills, then outsourced acceptance bills, then
 * build/split bills, payable fee bills and unaudited bills, each without allocated costs.
 * Declining any Yes/No prompt ends the chain silently. The last step runs the automatic price
 * adjustment, collects bill codes, and calls FinalAccounts. Negative result codes from both the
 * first check and the close are turned into messages by CheckJxcCheckOut.
 */
using System;
using System.Collections;

using ClientCommonLibrary.Common;

using Carpa.Collections;
using Carpa.Common;
using Carpa.Net;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Common;
using CommonClient.CostCalculate;
using CommonClient.Message;
using IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    public class MonthFinalSettleAccountsAction : PageAction<MonthFinalSettleAccountsForm, MonthFinalSettleAccountsServiceProxy>
    {
        private IHashObject queryParams = new HashObject();


        public override void Initialize()
        {
            base.Initialize();
            // The cost-calculation button shows only with the service's right; the spacer width
            // switches between 56 and 123 to match.
            Form.btnCalcCost.IsVisible = Service.GetCostCaculateRight();
            Form.hspacer.Width = Form.btnCalcCost.IsVisible ? 56 : 123;
            queryParams = PageParams.Clone();
        }
        internal void BtnFinalAccountsClick(object sender, EventArgs e)
        {
            // CheckJxcCheckOut stops on any negative code, so the chain below starts only when the
            // checkout status is non-negative.
            CheckJxcCheckOut(Service.GetCheckJxcCheckOut());

            DotAllotBill();
        }


        #region 结账前自动开启的判断方法

        /// <summary>
        /// 调拨多出时判断对应的完工验收单是否尚未做了分配费用
        /// </summary>
        private void DotAllotBill()
        {
            // Outside version "GM", this step and the next step's check are skipped, so the chain
            // goes straight to DoBuildSplit.
            if (VersionSystem.PubMainVersion == "GM")
            {
                //检查是否有单据在本期做了完工验收单，但是没有做费用分配
                string BillCode = Service.GetAllotBill();

                // A non-empty code means at least one bill lacks cost allocation, and its code is
                // shown in the prompt.
                if (BillCode != string.Empty)
                {

                    //弹出选择框选择是或否
                    string msg = string.Format("有[{0}]等完工验收单尚未分配费用，期末结账后不能再进行费用分配，是否继续？", BillCode);
                    // The prompt is asynchronous; answering no just ends here, leaving the form
                    // open.
                    AfterMessageProcess onmessage = new AfterMessageProcess(
                        result =>
                        {
                            if (result)
                            {
                                DoCommissionBill();
                            }
                        }
                        );

                    MessageCommonBox.ConfirmYesNo(msg, onmessage);//问题提示
                }
                else
                {
                    DoCommissionBill();
                }
            }
            else
            {
                DoCommissionBill();
            }
        }

        internal void DoCommissionBill()
        {
            //委外完工验收单
            if (VersionSystem.PubMainVersion == "GM")
            {
                //检查是否有单据在本期做了委外完工验收单，但是没有做费用分配
                string BillCode = Service.GetCommissionBill();

                // Same pattern as the previous step: pending bills ask for confirmation, otherwise
                // the chain moves on.
                if (BillCode != string.Empty)
                {
                    //弹出选择框选择是或否
                    string msg = string.Format("有[{0}]等委外完工验收单尚未分配费用,期末结账后不能再进行费用分配,是否继续？", BillCode);
                    AfterMessageProcess onmessage = new AfterMessageProcess(
                        result =>
                        {
                            if (result)
                            {
                                DoBuildSplit();
                            }
                        }
                        );

                    MessageCommonBox.ConfirmYesNo(msg, onmessage);//问题提示
                }
                else
                {
                    DoBuildSplit();
                }
            }
            else
            {
                DoBuildSplit();
            }
        }


        /// <summary>
        /// 拆卸组装多出时判断对应的拆卸组装完工单是否尚未做了分配费用
        /// </summary>
        internal void DoBuildSplit()
        {
            //检查是否有单据在本期做了组装与拆分单，但是没有做费用分配
            string BillCode = Service.GetBuildSplitBill();

            // Build/split bills are checked in every version, not only "GM".
            if (BillCode != string.Empty)
            {
                //弹出选择框选择是或否
                string msg = string.Format("有[{0}]等组装与拆分单尚未分配费用,期末结账后不能再进行费用分配,是否继续？", BillCode);
                AfterMessageProcess onmessage = new AfterMessageProcess(
                    result =>
                    {
                        if (result)
                        {
                            DoInAllot();
                        }
                    });

                MessageCommonBox.ConfirmYesNo(msg, onmessage);//问题提示
            }
            else
            {
                DoInAllot();
            }
        }
        /// <summary>
        /// 本期应付费用单没有分配费用的时候出现调出提示
        /// </summary>
        internal void DoInAllot()
        {
            string BillCode = Service.GetInAllot();

            if (BillCode != string.Empty)
            {
                //弹出选择框选择是或否
                string msg = string.Format("有[{0}]等应付费用单尚未分配费用,是否进行期末结账？", BillCode);
                AfterMessageProcess onmessage = new AfterMessageProcess(
                    result =>
                    {
                        if (result)
                        {
                            DoNoAuditing();
                        }
                    });

                MessageCommonBox.ConfirmYesNo(msg, onmessage);//问题提示
            }
            else
            {
                DoNoAuditing();
            }
        }

        /// <summary>
        /// 判断是否有未审核单据
        /// </summary>
        internal void DoNoAuditing()
        {
            string BillCode = Service.GetNoAuditing();

            // The service returns a count as a string, and "0" means none. "3" gives the message
            // "本期有3张单据未审核".
            if (BillCode != "0")
            {
                //弹出选择框选择是或否
                string msg = string.Format("本期有{0}张单据未审核。点击“确定”将忽略这些单据进行期末结账，“取消”则返回到单据审核查询处理未审核单据。", BillCode);
                AfterMessageProcess onmessage = new AfterMessageProcess(
                    result =>
                    {
                        if (result)
                        {
                            DoFinalAccounts();
                        }
                        else
                        {
                            // Cancel opens the audit query and then closes this form. If
                            // DoTurnAudit stops on missing rights, Form.Close is not reached.
                            DoTurnAudit();
                            Form.Close();
                        }
                    });

                MessageCommonBox.ConfirmOKCancel(msg, onmessage);//问题提示
            }
            else
            {
                DoFinalAccounts();
            }
        }

        ///<summary>
        /// 进入单据审核查询
        /// </summary>
        internal void DoTurnAudit()
        {
            // Stops with a message unless the audit-center rights check passes.
            UIUtils.CheckError(!Service.GetAuditingCenterRights(1975), "你没有单据审核查询的权限，不能进入。");
            var data = new HashObject();
            data["powerdetail"] = Service.GetDetailLimitString(1975);
            data["VchType"] = 0;
            data["BTypeId"] = "00000";
            data["BeginDate"] = Service.GetPeriodToStartDate();
            data["EndDate"] = Service.GetPeriodToEndDate();
            data["SelectIndex"] = 2;
            // Describes the period as "begin--end " with a trailing space.
            data["QueryParamStr"] = string.Format("{0}--{1} ", data["BeginDate"], data["EndDate"]);
            PageManager.ShowPage(string.Format("{0}/ReportManage/Report/MulAuditQuery.gaml", AppUtils.ImportsPrefix), data);
        }

        /// <summary>
        /// 判断成功后才进行期末结账
        /// </summary>
        internal void DoFinalAccounts()
        {

            // The checkbox state is sent as 1 or 0 to both the price adjustment and FinalAccounts.
            int nAutoBuildAllot = Form.chkAutoImprove.IsChecked ? 1 : 0;
            Service.AutoImproveBillChangePrice(nAutoBuildAllot, delegate(IList automessage)
            {
                // Starts at "0", and each non-negative vchcode is appended. Codes 12 and 15 give
                // "0,12,15".
                string sFIComputeBillId = "0";
                if (automessage != null && automessage.Count > 0)
                {
                    var messageComm = new MessageComm();
                    for (int i = 0; i < automessage.Count; i++)
                    {
                        var auto = automessage[i] as HashObject;

                        // A negative vchcode marks an entry carrying an error message instead of a
                        // bill.
                        if (auto.GetValue<int>("vchcode") < 0)
                        {
                            messageComm.AddMsg(auto.GetValue<string>("errormessage"));
                        }
                        else
                        {
                            sFIComputeBillId = string.Format("{0},{1}", sFIComputeBillId, auto.GetValue<int>("vchcode"));
                        }
                    }
                    // Any error entry shows the warnings and returns before FinalAccounts is
                    // called.
                    if (messageComm.HasMsg())
                    {
                        messageComm.ShowWarningMsg();
                        return;
                    }
                }
                // Passes today's date formatted as yyyy-MM-dd.
                Service.FinalAccounts(nAutoBuildAllot, DateTime.Today.ToString("yyyy-MM-dd"), sFIComputeBillId, delegate(int lResult)
                {
                    if (lResult >= 0)
                    {
                        // After the success message is dismissed, the main form's period is
                        // refreshed and this form closes.
                        MessageBox.Show("本月期末结账成功。", () =>
                       {
                           CommonFunc.RefreshMainFormPeriod();
                           Form.Close();
                       });
                    }
                    else
                    {
                        // A failed close reuses the same code-to-message mapping, which stops on
                        // any negative result.
                        CheckJxcCheckOut(lResult);
                    }
                });
            });
        }

        #endregion
        #region 月末结账检查
        private void CheckJxcCheckOut(int lResult)
        {
            // Each check matches one code: -4, -2, -20 and -6 have their own messages, and -5 is
            // handled separately below.
            UIUtils.CheckError(lResult == -4, "系统尚未进行期初结账，不能做月结存。");

            if (lResult == -5)
            {
                string message = "有存货未计算成本，是否进行成本计算？";

                string[] buttons = new string[] { "是", "否" };
                bool usePageBorder = true;


                // Ask is asynchronous; choosing the first button ("是", index 0) opens cost
                // calculation.
                Galbenia.Windows.Common.MessageBox.Ask(message, buttons, usePageBorder
                    , delegate(int result)
                    {
                        if (result == 0)
                        {
                            BtnCaclCostClick(null, null);
                        }
                    }
                    );
                // Throws right away so the caller's chain ends while the question stays open.
                throw new AbortException();
            }
            UIUtils.CheckError(lResult == -2, "本期间已经做了期末结账。");
            UIUtils.CheckError(lResult == -20, "结转成本的金额太大，系统将无法正确处理，请检查您的单据。");
            UIUtils.CheckError(lResult == -6, "生成新的会计年度时，有期间的天数为负，请在会计期间设置中手动增加新年度。");

            // Any other negative code gets the generic failure message; zero or positive codes
            // pass every check.
            UIUtils.CheckError(lResult < 0, "数据更新失败,请稍后重试。");
        }
        #endregion

        #region 期初结账附属工具实现
        internal void BtnLookAccessoryClick(object sender, EventArgs e)
        {
            PageManager.ShowModal(string.Format("{0}/SysMaintainManage/BusinessManage/CostSettle.gaml", AppUtils.ImportsPrefix));
        }

        internal void BtnCaclCostClick(object sender, EventArgs e)
        {
            CalcCost(null);
        }
        private void CalcCost(Action AfterCalcCost)
        {

            // Opens cost calculation with an empty product id and name.
            var data = new HashObject();
            data["PTypeId"] = "";
            data["PFullName"] = "";
            var costCalculateAction = new CostCalculateAction();
            costCalculateAction.PageParams = data;
            costCalculateAction.ExecuteModal();
            //成本计算确定后执行回调
            costCalculateAction.Form.Ok += (sender1, e1) =>
            {
                if (AfterCalcCost != null)
                {
                    AfterCalcCost();
                }
            };
        }
        #endregion

        internal void chkAutoImproveChange(object sender, EventArgs e)
        {
            // Saves system option 166 with the checkbox state on every change.
            Service.SetSysCon(166, Form.chkAutoImprove.IsChecked);
        }

        internal void chkCostCarryOverChange(object sender, EventArgs e)
        {
            // Saves system option 167 with the cost carry-over checkbox state.
            Service.SetSysCon(167, Form.chkCostCarryOver.IsChecked);
        }

        #region 构造函数
        public MonthFinalSettleAccountsAction(MonthFinalSettleAccountsForm form) : base(form) { }

        public MonthFinalSettleAccountsAction() { }
        #endregion

        #region 重写方法
        protected override MonthFinalSettleAccountsForm CreateForm()
        {
            return GamlReader.LoadForm<MonthFinalSettleAccountsForm>("SysMaintainManage/BusinessManage/MonthFinalSettleAccounts.gaml");
        }
        #endregion
    }
}
