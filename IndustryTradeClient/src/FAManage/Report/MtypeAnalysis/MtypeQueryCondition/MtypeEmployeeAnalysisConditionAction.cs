/*
 * Query-condition dialog for analysis by employee. It sets ModuleName before base initialization,
 * and it restricts the account selector with an assistant filter built from Mtype and Etype. The
 * validation step adds a server check that the chosen account carries the required assistant
 * items.
 */
using System.Collections.Generic;
using ClientCommonLibrary.Common;

using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using Carpa.Collections;

using IndustryTradeServer.FAManage.Report.MtypeAnalysis.MtypeQueryCondition.Proxy;


namespace IndustryTradeClient.FAManage.Report.MtypeAnalysis.MtypeQueryCondition
{
    /// <summary>
    /// 按职员分析查询条件的程控类。
    /// </summary>
    public class MtypeEmployeeAnalysisConditionAction
        : MtypeAnalysisConditionParentAction<MtypeEmployeeAnalysisConditionForm, MtypeEmployeeAnalysisConditionServiceProxy>
    {
        public override void Initialize()
        {
            // ModuleName is set before base.Initialize, so the base class already has it during
            // initialization.
            ModuleName = "MEFX";
            base.Initialize();

            // 设置必须选择职员的查询条件
            edtAtype.SelectorPageParams["CheckAssis"] = GetAtypeAssisFilter(new List<AtypeAssis> { AtypeAssis.Mtype, AtypeAssis.Etype });

            // TypeName is assigned only after the selector filter has been set.
            TypeName = "职员";
        }

        /// <summary>
        /// 检查查询语句的有效性
        /// </summary>
        protected override void CheckQueryConditions()
        {
            base.CheckQueryConditions();
            // The base checks run first. If the server rejects the account value from the form,
            // CheckError raises an error asking for a correct account.
            UIUtils.CheckError(!Service.CheckAtypeAssistant(Form.edtAtype.Value.ToString()), "请先选择正确的会计科目。");
        }

        public MtypeEmployeeAnalysisConditionAction(MtypeEmployeeAnalysisConditionForm form)
            : base(form)
        {
        }

        public MtypeEmployeeAnalysisConditionAction()
        {
        }

        protected override MtypeEmployeeAnalysisConditionForm CreateForm()
        {
            return GamlReader.LoadForm<MtypeEmployeeAnalysisConditionForm>("FAManage/Report/MtypeAnalysis/MtypeQueryCondition/MtypeEmployeeAnalysisCondition.gaml");
        }
    }
}
