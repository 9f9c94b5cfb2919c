/*
 * Sets up a query-condition page for analysis under an accounting subject chosen in edtAtype.
 * Initialize fixes the module name, limits the subject selector to subjects carrying both the
 * Mtype and Etype assistant flags, and sets the type label. Choosing a subject reloads the tree
 * from the service for the current MtypeId. Before a query runs, the service must confirm the
 * chosen subject.
 */
using ClientCommonLibrary.Common;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using CommonClient;
using IndustryTradeClient.FAManage.Common;
using System.Collections.Generic;

namespace IndustryTradeClient.FAManage.Report.MtypeAnalysis.MtypeQueryCondition
{
    /// <summary>
    /// 项目分析查询条件的Action
    /// </summary>
    public class EmployeeMtypeAnalysisConditionAction
        : MtypeAnalysisConditionParentAction<EmployeeMtypeAnalysisConditionForm,
        IndustryTradeServer.FAManage.Report.MtypeAnalysis.MtypeQueryCondition.Proxy.EmployeeMtypeAnalysisConditionServiceProxy>
    {

        #region 事件处理
        public override void Initialize()
        {
            // Assigned before base.Initialize runs, so any use of ModuleName during the base
            // initialization already sees this value.
            ModuleName = "EMFX";
            base.Initialize();

            this.edtAtype.SelectorPageParams["CheckAssis"] = this.GetAtypeAssisFilter(new List<AtypeAssis>() { AtypeAssis.Mtype, AtypeAssis.Etype });
            this.TypeName = "项目";
        }
        #endregion

        protected override void DoAfterAtypeSelected()
        {
            base.DoAfterAtypeSelected();
            this.tvXtype.SelectedNode = null;
            // The tree is rebuilt for the newly chosen subject. The node selection is cleared
            // first, and the selected list is emptied so nothing picked under the previous subject
            // remains.
            this.tvXtype.DataSource = Service.GetMtypeTreeData(MtypeId);
            this.lbSelected.DataSource = null;
        }

        protected override void CheckQueryConditions()
        {
            base.CheckQueryConditions();
            // Runs after the base checks. It raises the message when the service rejects the
            // subject's assistant settings.
            UIUtils.CheckError(!Service.CheckAtypeAssistant(Form.edtAtype.Value.ToString()), "请先选择正确的会计科目。");
        }

        public EmployeeMtypeAnalysisConditionAction(EmployeeMtypeAnalysisConditionForm form)
            : base(form)
        {
        }

        public EmployeeMtypeAnalysisConditionAction()
        {
        }

        /// <summary>
        /// 创建窗体
        /// </summary>
        /// <returns>窗体对象</returns>
        protected override EmployeeMtypeAnalysisConditionForm CreateForm()
        {
            return GamlReader.LoadForm<EmployeeMtypeAnalysisConditionForm>(
                "FAManage/Report/MtypeAnalysis/MtypeQueryCondition/EmployeeMtypeAnalysisCondition.gaml");
        }
    }
}
