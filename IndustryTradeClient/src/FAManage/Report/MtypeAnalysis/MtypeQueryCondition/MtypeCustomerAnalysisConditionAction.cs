/*
 * Configures the same kind of analysis condition page as its sibling, but with module code MCFX
 * and the type label 客户. It does not override the after-account-selected step, so the parent's
 * handling is kept as is.
 */
using System.Collections.Generic;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using IndustryTradeClient.FAManage.Common;
using IndustryTradeServer.FAManage.Report.MtypeAnalysis.MtypeQueryCondition.Proxy;

namespace IndustryTradeClient.FAManage.Report.MtypeAnalysis.MtypeQueryCondition
{
    public class MtypeCustomerAnalysisConditionAction : MtypeAnalysisConditionParentAction<MtypeCustomerAnalysisConditionForm, MtypeCustomerAnalysisConditionServiceProxy>
    {
        public override void Initialize()
        {
            // Set before base.Initialize runs, as in the sibling page.
            ModuleName = "MCFX";

            //指定页面被会计科目选择器时,过滤条件应为管理核算能力中的往来客户核算分类
            base.Initialize();
            edtAtype.SelectorPageParams["CheckAssis"] = GetAtypeAssisFilter(new List<AtypeAssis> { AtypeAssis.Mtype, AtypeAssis.Ctype });

            this.TypeName = "客户";
        }

        /// <summary>
        /// 检查查询条件
        /// </summary>
        protected override void CheckQueryConditions()
        {
            base.CheckQueryConditions();
            // After the parent checks, the selected account must pass the service's assistant
            // check or the message is reported.
            UIUtils.CheckError(!Service.CheckAtypeAssistant(Form.edtAtype.Value.ToString()), "请先选择正确的会计科目。");
        }

        public MtypeCustomerAnalysisConditionAction(MtypeCustomerAnalysisConditionForm form)
            : base(form)
        {
        }

        public MtypeCustomerAnalysisConditionAction()
        {
        }

        protected override MtypeCustomerAnalysisConditionForm CreateForm()
        {
            return GamlReader.LoadForm<MtypeCustomerAnalysisConditionForm>("FAManage/Report/MtypeAnalysis/MtypeQueryCondition/MtypeCustomerAnalysisCondition.gaml");
        }

    }
}
