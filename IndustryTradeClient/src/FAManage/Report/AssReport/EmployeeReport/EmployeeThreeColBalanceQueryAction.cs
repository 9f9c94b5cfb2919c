/*
 * Query page for the employee three-column balance report. It limits the account and employee
 * selectors to final items and requires both before a query. It saves them in a summary as
 * condition04 to condition07 and restores or clears them when a saved node or the root is chosen.
 * It hands the chosen ids on through the page parameters is_Xtypeid and is_AtypeId.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Galbenia.Windows;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeServer.FAManage.Report.Proxy;
using Galbenia.Windows.Controls.Extensions;
using System.Windows.Browser;
using IndustryTradeServer.FAManage.Report.AssReport.EmployeeReport.Proxy;

namespace IndustryTradeClient.FAManage.Report.AssReport.EmployeeReport
{
    public class EmployeeThreeColBalanceQueryAction : AssReportQueryParentAction<EmployeeThreeColBalanceQueryForm, EmployeeThreeColBalanceQueryServiceProxy>
    {
        #region 初始化
        /// <summary>
        /// 初始化
        /// </summary>
        public override  void Initialize()
        {
            base.Initialize();

            // The account selector shows user codes, gets the CheckAssis string as given, and like
            // the employee selector allows only final items.
            this.Form.edtAtype.SelectorPageParams["ShowUsercode"]=true;
            this.Form.edtAtype.SelectorPageParams["CheckAssis"] = "1000000000";
            this.Form.edtAtype.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.Final };
            this.Form.edtEmployee.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.Final};
        }

        protected override void SetValueForRootNode()
        {
            base.SetValueForRootNode();
            // Choosing the root node clears both selectors, so no employee or account carries over
            // from an earlier node.
            this.Form.edtEmployee.Value = "";
            this.Form.edtEmployee.Text = "";
            this.Form.edtAtype.Value = "";
            this.Form.edtAtype.Text = "";
        }

        protected override void SetValueForNode(IHashObject hs)
        {
            base.SetValueForNode(hs);
            // Reads back the keys SetSummaryQueryParam writes: condition04 and 05 hold the
            // employee id and name, and condition06 and 07 hold the account id and name.
            this.Form.edtEmployee.Value = hs["condition04"].ToString();
            this.Form.edtEmployee.Text = hs["condition05"].ToString();
            this.Form.edtAtype.Value = hs["condition06"].ToString();
            this.Form.edtAtype.Text = hs["condition07"].ToString();
        }
        #endregion

        #region 验证查询参数
        /// <summary>
        /// 验证查询参数
        /// </summary>
        protected override void CheckSummaryQueryParam()
        {
            // The summary check and the query check apply the same two rules, both tested on the
            // selectors' displayed text, after the base checks.
            base.CheckSummaryQueryParam();

            //会计科目条件
            UIUtils.CheckError(string.IsNullOrEmpty(this.Form.edtAtype.Text), "会计科目条件不能为空，请选择会计科目。");

            //职员条件
            UIUtils.CheckError(string.IsNullOrEmpty(this.Form.edtEmployee.Text), "职员条件不能为空，请选择职员。");
        }
        protected override void CheckQueryParam()
        {
            // Same rules as CheckSummaryQueryParam, applied before a query runs.
            base.CheckQueryParam();

            //会计科目条件
            UIUtils.CheckError(string.IsNullOrEmpty(this.Form.edtAtype.Text), "会计科目条件不能为空，请选择会计科目。");

            //职员条件
            UIUtils.CheckError(string.IsNullOrEmpty(this.Form.edtEmployee.Text), "职员条件不能为空，请选择职员。");
        }
        #endregion

        #region 查询参数
        protected override void SetSummaryQueryParam(string as_mode, IHashObject param)
        {
            // Ids and display texts are stored in pairs, so SetValueForNode can restore both
            // without a lookup.
            base.SetSummaryQueryParam(as_mode, param);
            param["condition04"] = this.Form.edtEmployee.Value;
            param["condition05"] = this.Form.edtEmployee.Text;
            param["condition06"] = this.Form.edtAtype.Value;
            param["condition07"] = this.Form.edtAtype.Text;
        }

        protected override void SetCondition()
        {
            base.SetCondition();
            // is_Xtypeid carries the employee id and is the same key EmployeeAtypeDetailAction
            // reads for its employee selector; is_AtypeId carries the account id.
            this.PageParams["is_Xtypeid"] = this.Form.edtEmployee.Value;
            this.PageParams["is_AtypeId"] = this.Form.edtAtype.Value;
        }
        #endregion

        #region 构造函数
        public EmployeeThreeColBalanceQueryAction(EmployeeThreeColBalanceQueryForm form)
            : base(form)
        {
        }

        public EmployeeThreeColBalanceQueryAction()
        {
        }
        #endregion
        #region 内部方法
        /// <summary>
        /// 加载页面对象
        /// </summary>
        /// <returns></returns>
        protected override EmployeeThreeColBalanceQueryForm CreateForm()
        {
            return GamlReader.LoadForm<EmployeeThreeColBalanceQueryForm>("FAManage/Report/AssReport/EmployeeReport/EmployeeThreeColBalanceQuery.gaml");
        }

        #endregion
    }

}
