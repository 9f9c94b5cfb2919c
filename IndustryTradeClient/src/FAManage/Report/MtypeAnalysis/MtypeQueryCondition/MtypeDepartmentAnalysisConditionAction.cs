/*
 * Condition dialog for the project-by-department analysis. Initialize sets the module name before
 * the base initialisation, then limits the subject selector to subjects carrying both project and
 * department assistant accounting, and sets the type label. Query checking runs the base checks
 * first, then asks the service whether the chosen subject has that assistant accounting, raising
 * the wrong-subject message through CheckError when it does not.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;


using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Galbenia.Windows.Controls.Primitives;
using IndustryTradeClient.FAManage.Common;
using Galbenia.Windows.Common;

namespace IndustryTradeClient.FAManage.Report.MtypeAnalysis.MtypeQueryCondition
{
    /// <summary>
    /// 查询条件窗体的方法实现类(按主体部门分析)
    /// </summary>
    public class MtypeDepartmentAnalysisConditionAction : MtypeAnalysisConditionParentAction<MtypeDepartmentAnalysisConditionForm,IndustryTradeServer.FAManage.Report.MtypeAnalysis.MtypeQueryCondition.Proxy.MtypeDepartmentAnalysisConditionServiceProxy>
    {
        #region 初始化方法
        /// <summary>
        /// 初始化方法
        /// </summary>
        public override void Initialize()
        {
            // Assigned before base.Initialize so it is already set when the base runs.
            this.ModuleName = "MDFX"; 
            base.Initialize();
            
            //科目参照的过滤条件
            this.edtAtype.SelectorPageParams["CheckAssis"] = base.
                GetAtypeAssisFilter(new List<AccountQueryBaseAction<MtypeDepartmentAnalysisConditionForm,
                IndustryTradeServer.FAManage.Report.MtypeAnalysis.MtypeQueryCondition.Proxy.MtypeDepartmentAnalysisConditionServiceProxy>.AtypeAssis>
                { AtypeAssis.Mtype, AtypeAssis.Dtype });
            this.TypeName = "部门" ;

        }
        #endregion
        #region 对查询条件数据进行检查
        protected override void CheckQueryConditions()
        {
            // Base checks run first; the assistant check below runs only if they pass without
            // raising.
            base.CheckQueryConditions();
            //检查输入的科目参照数据是否合法
            //要求科目必须具备主辅核算“M”主体，“D”单位辅助核算同时存在的情况。
            UIUtils.CheckError(!this.Service.CheckAtypeAssistant(this.Form.edtAtype.Value.ToString())
                ,"请先选择正确的会计科目。");


        }
        #endregion 
        #region construct
        public MtypeDepartmentAnalysisConditionAction(MtypeDepartmentAnalysisConditionForm form) : base(form)
        {
        }
        public MtypeDepartmentAnalysisConditionAction()
        {
        }
        #endregion
        #region 加载窗体的方法
        protected override MtypeDepartmentAnalysisConditionForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<MtypeDepartmentAnalysisConditionForm>("FAManage/Report/MtypeAnalysis/MtypeQueryCondition/MtypeDepartmentAnalysisCondition.gaml");
        }
        #endregion
    }
}
