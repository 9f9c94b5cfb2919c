/*
 * Sets up the condition form for the project analysis report. Initialize fills in the module name
 * and limits the account selector to accounts carrying two kinds of assistant accounting. Choosing
 * an account reloads the project tree from the service for the current MtypeId and empties the
 * selected list. Checking the query conditions runs the base checks first and then asks the
 * service whether the chosen account is valid.
 */
namespace IndustryTradeClient.FAManage.Report.MtypeAnalysis.MtypeQueryCondition
{
    using System.Collections.Generic;

    using Carpa.Collections;


    using IndustryTradeClient.FAManage.Common;
    using IndustryTradeServer.FAManage.Report.MtypeAnalysis.MtypeQueryCondition.Proxy;
    using Galbenia.Windows.Controls;
    using Galbenia.Windows.Common;
    using Galbenia.Windows.Gaml;

    /// <summary>
    /// 项目类辅助选择器处理类
    /// </summary>
    public class VendorMtypeAnalysisConditionAction : MtypeAnalysisConditionParentAction<VendorMtypeAnalysisConditionForm, VendorMtypeAnalysisConditionServiceProxy>
    {
        /// <summary>
        /// 初始表单界面元素
        /// </summary>
        public override void Initialize()
        {
            // Assigned before base.Initialize, so anything that reads ModuleName during base
            // initialization sees "SMFX".
            this.ModuleName = "SMFX";
            base.Initialize();

            // The selector page shows only accounts that match the filter built from the Mtype and
            // Stype assistant kinds.
            edtAtype.SelectorPageParams["CheckAssis"] = this.GetAtypeAssisFilter(new List<AtypeAssis>
                {
                    AtypeAssis.Mtype,
                    AtypeAssis.Stype
                });

            this.TypeName = "项目";
        }

        /// <summary>
        /// 选择科目后执行事件
        /// </summary>
        protected override void DoAfterAtypeSelected()
        {
            base.DoAfterAtypeSelected();
            // The selected node is cleared before the data source is swapped, so no node from the
            // previous account's tree stays selected.
            this.tvXtype.SelectedNode = null;
            this.tvXtype.DataSource = this.Service.GetMtypeTreeData(MtypeId);
            // Items picked under the previous account do not belong to the new tree, so the
            // selected list is emptied.
            this.lbSelected.DataSource = null;
        }

        /// <summary>
        /// 检查查询条件
        /// </summary>
        protected override void CheckQueryConditions()
        {
            base.CheckQueryConditions();
            // Runs after the base checks. It raises the error when the service reports that the
            // text of the account field is not a valid account for this analysis.
            UIUtils.CheckError(!this.Service.CheckAtypeAssistant(this.Form.edtAtype.Value.ToString()), "请先选择正确的会计科目。");
        }
        #region 重载构造

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="form">表单VendorMtypeAnalysisConditionForm类型</param>
        public VendorMtypeAnalysisConditionAction(VendorMtypeAnalysisConditionForm form)
            : base(form)
        {
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        public VendorMtypeAnalysisConditionAction()
        {
        }

        /// <summary>
        /// 创建表单控件
        /// </summary>
        /// <returns>VendorMtypeAnalysisConditionForm类型</returns>
        protected override VendorMtypeAnalysisConditionForm CreateForm()
        {
            return GamlReader.LoadForm<VendorMtypeAnalysisConditionForm>("FAManage/Report/MtypeAnalysis/MtypeQueryCondition/VendorMtypeAnalysisCondition.gaml");
        }
        #endregion
    }
}
