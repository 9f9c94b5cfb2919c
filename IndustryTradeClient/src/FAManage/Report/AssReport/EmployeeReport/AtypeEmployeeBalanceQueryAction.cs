/*
 * Query-condition page for the account-and-employee balance summary, adding a required accounting
 * account to the shared query parent. The account id and name travel through condition06 and
 * condition07: SetSummaryQueryParam writes them, SetValueForNode reads them back into the
 * selector, and SetValueForRootNode clears it. SetCondition also hands the account id to the
 * report as is_Xtypeid.
 */
using System.Collections.Generic;
using System.Windows;

using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;

using ClientCommonLibrary.Common;
using IndustryTradeClient.FAManage.Report.AssReport;
using IndustryTradeServer.FAManage.Report.AssReport.EmployeeReport.Proxy;

using IndustryTradeServer.FAManage.Report.AssReport.Proxy;

namespace IndustryTradeClient.FAManage.Report.AssReport.EmployeeReport
{
    /// <summary>
    /// 会计科目余额汇总查询
    /// </summary>
    public class AtypeEmployeeBalanceQueryAction : AssReportQueryParentAction<AtypeEmployeeBalanceQueryForm, AtypeEmployeeBalanceQueryServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();

            //设置科目帐意义属性（该属性个各个控件可能都在使用）
            Form.edtAtype.SelectorPageParams["ShowUsercode"] = true;
            // These options are set after base.Initialize, so they are the values left in place:
            // user codes shown and only detail accounts selectable.
            Form.edtAtype.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.DetailOnly };
            Form.edtAtype.SelectorPageParams["CheckAssis"] = "1000000000";
        }

        protected override void SetValueForRootNode()
        {
            base.SetValueForRootNode();
            Form.edtAtype.Value = "";
            Form.edtAtype.Text = "";
        }

        protected override void SetValueForNode(IHashObject hs)
        {
            base.SetValueForNode(hs);
            // Reads the same keys SetSummaryQueryParam writes; a null entry makes ToString throw.
            Form.edtAtype.Value = hs["condition06"].ToString();
            Form.edtAtype.Text = hs["condition07"].ToString();
        }

        /// <summary>
        /// 检查查询条件
        /// </summary>
        protected override void CheckSummaryQueryParam()
        {
            base.CheckSummaryQueryParam();
            // Both the summary query and the plain query refuse an empty account name.
            UIUtils.CheckError(string.IsNullOrEmpty(Form.edtAtype.Text), "会计科目不能为空，请选择会计科目。");
        }

        protected override void CheckQueryParam()
        {
            base.CheckQueryParam();
            UIUtils.CheckError(string.IsNullOrEmpty(Form.edtAtype.Text), "会计科目不能为空，请选择会计科目。");
        }

        protected override void SetSummaryQueryParam(string as_mode, IHashObject param)
        {
            base.SetSummaryQueryParam(as_mode, param);

            // condition04 and condition05 are fixed values; only condition06 and condition07
            // follow the form.
            param["condition04"] = "00000";
            param["condition05"] = string.Empty;
            param["condition06"] = Form.edtAtype.Value;
            param["condition07"] = Form.edtAtype.Text;
        }

        protected override void SetCondition()
        {
            base.SetCondition();

            // Value.ToString throws if no account id is set.
            PageParams["is_Xtypeid"] = Form.edtAtype.Value.ToString(); //为报表查询时，传入科目参数
        }

        public AtypeEmployeeBalanceQueryAction(AtypeEmployeeBalanceQueryForm form)
            : base(form)
        {
        }

        public AtypeEmployeeBalanceQueryAction()
        {
        }

        protected override AtypeEmployeeBalanceQueryForm CreateForm()
        {
            return GamlReader.LoadForm<AtypeEmployeeBalanceQueryForm>
                ("FAManage/Report/AssReport/EmployeeReport/AtypeEmployeeBalanceQuery.gaml");
        }
    }
}
