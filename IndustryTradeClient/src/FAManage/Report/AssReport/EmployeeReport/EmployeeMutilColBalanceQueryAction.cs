/*
 * Runs the multi-column employee balance query, with a form loaded from a gaml layout and a
 * last-level employee selector. SetValueForNode does not call the base. It restores the node's
 * state by itself from condition01 to condition07: the period-or-date mode, the range, the account
 * checkbox, the employee and the selected subject tree node. SetSummaryQueryParam moves the value
 * the base put in condition09 into condition07 and clears condition09. CheckSummaryQueryParam also
 * skips the base and checks only the employee.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using IndustryTradeServer.FAManage.Report.AssReport.EmployeeReport.Proxy;

namespace IndustryTradeClient.FAManage.Report.AssReport.EmployeeReport
{
    public class EmployeeMutilColBalanceQueryAction : AssReportQueryParentAction<EmployeeMutilColBalanceQueryForm, EmployeeMutilColBalanceQueryServiceProxy>
    {
        #region 构造函数

        public EmployeeMutilColBalanceQueryAction(EmployeeMutilColBalanceQueryForm form)
            : base(form)
        {
        }

        public EmployeeMutilColBalanceQueryAction()
        {
        }

        #endregion

        protected override EmployeeMutilColBalanceQueryForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<EmployeeMutilColBalanceQueryForm>("FAManage/Report/AssReport/EmployeeReport/EmployeeMutilColBalanceQuery.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();
            Form.edtEmployee.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.OnlyLastLevel };
        }

        protected override void SetValueForRootNode()
        {
            base.SetValueForRootNode();
            Form.edtEmployee.Value = "";
            Form.edtEmployee.Text = "";
        }

        protected override void SetValueForNode(IHashObject hs)
        {
            // condition07 defaults to 1. The branch compares it as the string "1", so the period
            // fields are used only when it is "1".
            periodOrDate.Value = hs.GetValue<int>("condition07", 1);
            if (hs.GetValue<string>("condition07") == "1")
            {
                // The mode is switched before the range is filled, so values go into the controls
                // of the mode that is active.
                DoDateQueryCheck(true);
                beginPeriod.Value = hs.GetValue<string>("condition01");
                endPeriod.Value = hs.GetValue<string>("condition02");
            }
            else
            {
                DoDateQueryCheck(false);
                // In date mode condition01 and condition02 are read as DateTime values, not period
                // strings.
                beginDate.Value = hs.GetValue<DateTime>("condition01");
                endDate.Value = hs.GetValue<DateTime>("condition02");
            }
            // A missing condition03 defaults to 1, so the account box is checked.
            chkAccount.IsChecked = hs.GetValue<int>("condition03", 1) == 1;
            Form.edtEmployee.Value = hs["condition04"].ToString();
            Form.edtEmployee.Text = hs["condition05"].ToString();

            // Only the direct children of myAtype are searched, and the first node whose text
            // equals condition06 is selected. If none matches, the selection stays as it was.
            foreach (Galbenia.Windows.Controls.TreeNode tn in myAtype.ChildNodes)
            {
                if (tn.Text.Equals((hs["condition06"]).ToString()))
                {
                    myAtype.SelectedNode = tn;
                    SetAtypeTreeNodeImage(tn, myAtype.SelectedNode);
                    break;
                }
            }
        }

        /// <summary>
        /// 执行衍生汇总操作当查询条件校验
        /// </summary>
        protected override void CheckSummaryQueryParam()
        {
            // The base check is not called, so only the employee name is checked here.
            UIUtils.CheckError(string.IsNullOrEmpty(Form.edtEmployee.Text), "职员条件不能为空，请选择职员。");
        }

        /// <summary>
        /// 执行明细查询当查询条件校验
        /// </summary>
        protected override void CheckQueryParam()
        {
            base.CheckQueryParam();
            UIUtils.CheckError(string.IsNullOrEmpty(Form.edtEmployee.Text), "职员条件不能为空，请选择职员。");
        }
        protected override void SetSummaryQueryParam(string as_mode, IHashObject param)
        {
            base.SetSummaryQueryParam(as_mode, param);
            // This must come after the base call, because it reads the condition09 the base has
            // set. SetValueForNode later reads this condition07 as its mode selector.
            param["condition07"] = param["condition09"];//如果是衍生取度上一层的开区间时间
            param["condition09"] = "";//执行下级查询时将完整区间传过去 （衍生取度上一层）

            param["condition04"] = Form.edtEmployee.Value;//职员代码
            param["condition05"] = Form.edtEmployee.Text; //职员名称
        }
        protected override void SetCondition()
        {
            base.SetCondition();
            // The employee code is sent as it is, with no check on the text.
            PageParams["is_Xtypeid"] = Form.edtEmployee.Value;//条件参数-职员代码
        }
    }
}
