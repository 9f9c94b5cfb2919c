/*
 * Sets up a query-condition page for a management-type analysis report on top of
 * MtypeAnalysisConditionParentAction. It fixes the module code, filters the account selector by
 * the Mtype and Ctype assist kinds, and labels the analysed type 项目. When an account is chosen, it
 * reloads the classification tree for the current MtypeId and clears earlier choices. Before a
 * query runs, the service must confirm that the chosen account qualifies.
 */
using System.Collections.Generic;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using IndustryTradeClient.FAManage.Common;
using IndustryTradeServer.FAManage.Report.MtypeAnalysis.MtypeQueryCondition.Proxy;

namespace IndustryTradeClient.FAManage.Report.MtypeAnalysis.MtypeQueryCondition
{
    public class CustomerMtypeAnalysisConditionAction : MtypeAnalysisConditionParentAction<CustomerMtypeAnalysisConditionForm, CustomerMtypeAnalysisConditionServiceProxy>
    {
        public override void Initialize()
        {
            // Assigned before base.Initialize runs, so the value is already in place during the
            // base setup.
            ModuleName = "CMFX";

            //指定页面被会计科目选择器时,过滤条件应为管理核算能力中的往来客户核算分类
            base.Initialize();
            // The filter built from Mtype and Ctype is handed to the account selector under the
            // "CheckAssis" page parameter.
            edtAtype.SelectorPageParams["CheckAssis"] = GetAtypeAssisFilter(new List<AtypeAssis> { AtypeAssis.Mtype, AtypeAssis.Ctype });

            this.TypeName = "项目";
        }

        protected override void DoAfterAtypeSelected()
        {
            // The parent's handling runs first; the tree, selection and chosen list are then reset
            // for the new account.
            base.DoAfterAtypeSelected();
            //首先清空项目分类的树
            tvXtype.SelectedNode = null;
            //使用管理核算类型ID获取项目分类定义树
            tvXtype.DataSource = ((MtypeAnalysisConditionParentServiceProxy)Service).GetMtypeTreeData(MtypeId);
            //清空已选择的项目
            lbSelected.DataSource = null;
        }

        /// <summary>
        /// 检查查询条件
        /// </summary>
        protected override void CheckQueryConditions()
        {
            // Parent checks run first; then the selected account's value must pass the service's
            // assistant check, otherwise CheckError reports the message.
            base.CheckQueryConditions();
            UIUtils.CheckError(!Service.CheckAtypeAssistant(Form.edtAtype.Value.ToString()), "请先选择正确的会计科目。");
        }

        public CustomerMtypeAnalysisConditionAction(CustomerMtypeAnalysisConditionForm form)
            : base(form)
        {
        }

        public CustomerMtypeAnalysisConditionAction()
        {
        }

        protected override CustomerMtypeAnalysisConditionForm CreateForm()
        {
            return GamlReader.LoadForm<CustomerMtypeAnalysisConditionForm>("FAManage/Report/MtypeAnalysis/MtypeQueryCondition/CustomerMtypeAnalysisCondition.gaml");
        }

    }
}
