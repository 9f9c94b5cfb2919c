/*
 * Query dialog for the department balance report, restricted to one accounting subject and built
 * on the shared assisted-report query base. It narrows the subject selector and adds a
 * required-subject check to both query validations. When a summary query is built, it stores the
 * subject id and name in condition06 and condition07, which SetValueForNode reads back to refill
 * the selector.
 */
using System.Collections.Generic;
using Galbenia.Windows.Common;
using Carpa.Collections;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using IndustryTradeServer.FAManage.Report.AssReport.DepartmentReport.Proxy;

namespace IndustryTradeClient.FAManage.Report.AssReport.DepartmentReport
{
    /// <summary>
    /// 会计科目余额查询
    /// </summary>
    public class AtypeDepartmentBalanceQueryAction :
        AssReportQueryParentAction<AtypeDepartmentBalanceQueryForm, AtypeDepartmentBalanceQueryServiceProxy>
    {
        public AtypeDepartmentBalanceQueryAction(AtypeDepartmentBalanceQueryForm form)
            : base(form)
        {
        }

        public AtypeDepartmentBalanceQueryAction()
        {
        }

        public override void Initialize()
        {
            base.Initialize();

            #region 会计科目初始化
            // The selector is limited to end-level subjects with user codes shown, and the
            // CheckAssis string is handed to the selector page.
            Form.edtAtype.SelectorPageParams["ShowUsercode"] = true;
            Form.edtAtype.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.OnlyEnd };
            Form.edtAtype.SelectorPageParams["CheckAssis"] = "0001000000";
            #endregion
        }

        protected override void SetValueForRootNode()
        {
            base.SetValueForRootNode();
            // The root node carries no subject, so both the id and the display text are cleared.
            Form.edtAtype.Value = "";
            Form.edtAtype.Text = "";
        }

        protected override void SetValueForNode(IHashObject hs)
        {
            base.SetValueForNode(hs);
            // Keys condition06 and condition07 are the ones SetSummaryQueryParam writes, so a node
            // restores the subject it was saved with.
            Form.edtAtype.Value = ((IDictionary<string, object>)hs)["condition06"].ToString();
            Form.edtAtype.Text = hs["condition07"].ToString();
        }


        protected override void CheckSummaryQueryParam()
        {
            base.CheckSummaryQueryParam();
            // Validation tests the displayed text, not Value, so a selector with empty text fails
            // here with the message.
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

            IDictionary<string, object> o_param = param;
            // The project slot is fixed to "00000" and the structure slot is left empty; only the
            // subject slots take values from the form.
            o_param["condition04"] = "00000"; // 项目
            o_param["condition05"] = string.Empty; // 项目结构  
            o_param["condition06"] = Form.edtAtype.Value;//科目
            o_param["condition07"] = Form.edtAtype.Text;
        }

        protected override void SetCondition()
        {
            base.SetCondition();
            // Copies the subject id into PageParams under is_Xtypeid after the base conditions are
            // set.
            PageParams["is_Xtypeid"] = Form.edtAtype.Value.ToString();
        }

        protected override AtypeDepartmentBalanceQueryForm CreateForm()
        {
            return GamlReader.LoadForm<AtypeDepartmentBalanceQueryForm>("FAManage/Report/AssReport/DepartmentReport/AtypeDepartmentBalanceQuery.gaml");
        }
    }
}
