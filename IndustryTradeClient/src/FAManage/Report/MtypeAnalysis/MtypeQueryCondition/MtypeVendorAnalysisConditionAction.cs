/*
 * Drives the query-condition window for the vendor analysis. It supplies a module code, an
 * account-selector filter and a type label to the shared parent action, and adds an account check
 * on top of the parent's checks.
 */
using System.Collections.Generic;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using IndustryTradeClient.FAManage.Report.AssReport.EmployeeReport;
using Galbenia.Windows.Common;
using IndustryTradeServer.FAManage.Report.MtypeAnalysis.MtypeQueryCondition.Proxy;
using IndustryTradeClient.FAManage.Common;

namespace IndustryTradeClient.FAManage.Report.MtypeAnalysis.MtypeQueryCondition
{
    /// <summary>
    /// 供应商分析条件查询窗体
    /// </summary>
    public class MtypeVendorAnalysisConditionAction : MtypeAnalysisConditionParentAction<MtypeVendorAnalysisConditionForm, MtypeVendorAnalysisConditionServiceProxy>
    {
        /// <summary>
        /// 初始化Grid/Query
        /// </summary>
        public override void Initialize()
        {
            // Assigned before base.Initialize, so the module code is already set when the parent's
            // setup runs.
            ModuleName = "MSFX";
            base.Initialize();
            // The account selector filter is built from the Mtype and Stype assistant kinds, after
            // the base has set up the selector.
            edtAtype.SelectorPageParams["CheckAssis"] = GetAtypeAssisFilter(new List<AtypeAssis>() { AtypeAssis.Mtype, AtypeAssis.Stype });
            TypeName = "供应商";
        }

        #region 检查参数
        protected override void CheckQueryConditions()
        {
            base.CheckQueryConditions();
            // Runs after the parent's checks. The query is rejected with "请先选择正确的会计科目。" when the
            // service reports that the chosen account fails its assistant check.
            UIUtils.CheckError(!Service.CheckAtypeAssistant(Form.edtAtype.Value.ToString()), "请先选择正确的会计科目。");
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// 默认的
        /// </summary>
        public MtypeVendorAnalysisConditionAction(MtypeVendorAnalysisConditionForm form) : base(form) { }

        /// <summary>
        /// 构造函数
        /// </summary>
        public MtypeVendorAnalysisConditionAction()
            : base() { }

        protected override MtypeVendorAnalysisConditionForm CreateForm()
        {
            // Loads the window layout from its GAML definition.
            return GamlReader.LoadForm<MtypeVendorAnalysisConditionForm>(@"FAManage/Report/MtypeAnalysis/MtypeQueryCondition/MtypeVendorAnalysisCondition.gaml");
        }
        #endregion
    }
}
