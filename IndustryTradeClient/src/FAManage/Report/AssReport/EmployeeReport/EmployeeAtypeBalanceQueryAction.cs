/*
 * Runs the employee balance report query, with a form loaded from a gaml layout and an employee
 * selector that offers only last-level entries. Each override calls the base step and then adds
 * the employee part. The employee's code and name go into the summary parameters as condition04
 * and condition05 and are read back when a node is restored. Both the summary and the detail
 * checks require an employee name, but neither checks rights.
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
    public class EmployeeAtypeBalanceQueryAction : AssReportQueryParentAction<EmployeeAtypeBalanceQueryForm, EmployeeAtypeBalanceQueryServiceProxy>
    {
        #region 构造函数

        public EmployeeAtypeBalanceQueryAction(EmployeeAtypeBalanceQueryForm form)
            : base(form)
        {
        }

        public EmployeeAtypeBalanceQueryAction()
        {
        }

        #endregion

        protected override EmployeeAtypeBalanceQueryForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<EmployeeAtypeBalanceQueryForm>("FAManage/Report/AssReport/EmployeeReport/EmployeeAtypeBalanceQuery.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();
            // Only last-level employees can be chosen.
            Form.edtEmployee.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.OnlyLastLevel };
        }

        protected override void SetValueForRootNode()
        {
            base.SetValueForRootNode();
            // Going back to the root node clears the employee filter.
            Form.edtEmployee.Value = "";
            Form.edtEmployee.Text = "";
        }

        protected override void SetValueForNode(IHashObject hs)
        {
            base.SetValueForNode(hs);
            // Keys match those written in SetSummaryQueryParam below.
            Form.edtEmployee.Value = hs["condition04"].ToString();
            Form.edtEmployee.Text = hs["condition05"].ToString();
        }

        /// <summary>
        /// 执行衍生汇总操作当查询条件校验
        /// </summary>
        protected override void CheckSummaryQueryParam()
        {
            base.CheckSummaryQueryParam();
            UIUtils.CheckError(string.IsNullOrEmpty(Form.edtEmployee.Text), "职员条件不能为空，请选择职员。");
        }
        /// <summary>
        /// 执行明细查询当查询条件校验
        /// </summary>
        protected override void CheckQueryParam()
        {
            base.CheckQueryParam();
            // Only the name is checked, and no service rights call is made.
            UIUtils.CheckError(string.IsNullOrEmpty(Form.edtEmployee.Text), "职员条件不能为空，请选择职员。");
        }

        protected override void SetSummaryQueryParam(string as_mode, IHashObject param)
        {
            base.SetSummaryQueryParam(as_mode, param);
            
            param["condition04"] = Form.edtEmployee.Value;//职员代码
            param["condition05"] = Form.edtEmployee.Text; //职员名称
            // These two values overwrite whatever the base call put in condition06 and
            // condition07, so every drill-down carries the fixed "00000" and an empty string.
            param["condition06"] = "00000"; //最终科目
            param["condition07"] = string.Empty; //科目首位
        }

        protected override void SetCondition()
        {
            base.SetCondition();
            // A blank or whitespace-only name sends an empty id instead of a leftover Value.
            PageParams["is_Xtypeid"] = string.IsNullOrEmpty(Form.edtEmployee.Text.Trim()) ? "" : Form.edtEmployee.Value;//职员
        }
    }
}
