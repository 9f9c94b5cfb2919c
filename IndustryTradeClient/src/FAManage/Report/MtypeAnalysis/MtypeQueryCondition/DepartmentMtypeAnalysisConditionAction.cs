/*
 * Sets up the query-condition screen for department analysis by Mtype. Initialize restricts the
 * account selector to AtypeAssis.Mtype and Dtype accounts. Choosing an account reloads the Mtype
 * tree from the service for MtypeId and empties the selected list. The query check adds a service
 * validation of the chosen account after the base checks.
 */
using Galbenia.Windows.Gaml;
using System.Collections.Generic;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls.Extensions;
using IndustryTradeClient.FAManage.Common;
using Galbenia.Windows.Controls;


namespace IndustryTradeClient.FAManage.Report.MtypeAnalysis.MtypeQueryCondition
{
    public class DepartmentMtypeAnalysisConditionAction : MtypeAnalysisConditionParentAction<DepartmentMtypeAnalysisConditionForm, IndustryTradeServer.FAManage.Report.MtypeAnalysis.MtypeQueryCondition.Proxy.DepartmentMtypeAnalysisConditionServiceProxy>
    {
        public override void Initialize()
        {
            this.ModuleName = "DMFX";
            base.Initialize();

            var param = edtAtype.SelectorPageParams;
            // The selector page receives a filter built from both assistant kinds, so only
            // matching accounts are offered.
            param["CheckAssis"] = GetAtypeAssisFilter(new List<AtypeAssis>() { AtypeAssis.Mtype, AtypeAssis.Dtype });

            //告诉前台会计科目辅助核算类型位置
            this.TypeName = "项目";
        }

        protected override void DoAfterAtypeSelected()
        {
            base.DoAfterAtypeSelected();
            // Clears the old selection before the tree is replaced, so no node from the previous
            // account's tree stays selected.
            tvXtype.SelectedNode = null;
            tvXtype.DataSource = this.Service.GetMtypeTreeData(MtypeId);
            // Picks made against the previous tree are dropped.
            lbSelected.DataSource = null;
        }

        /// <summary>
        /// 检查是否选择会计科目辅助核算为：项目、预算项目
        /// </summary>
        protected override void CheckQueryConditions()
        {
            base.CheckQueryConditions();
            // The error fires when the service returns false for the selected account's value.
            UIUtils.CheckError(!this.Service.CheckAtypeAssistant(this.Form.edtAtype.Value.ToString()), "请先选择正确的会计科目。");
        }
        public DepartmentMtypeAnalysisConditionAction() { }
        public DepartmentMtypeAnalysisConditionAction(DepartmentMtypeAnalysisConditionForm form) : base(form) { }

        #region Create
        protected override DepartmentMtypeAnalysisConditionForm CreateForm()
        {
            // The form layout comes from this gaml markup path.
            return GamlReader.LoadForm<DepartmentMtypeAnalysisConditionForm>("FAManage/Report/MtypeAnalysis/MtypeQueryCondition/DepartmentMtypeAnalysisCondition.gaml");
        }
        #endregion
    }
}
