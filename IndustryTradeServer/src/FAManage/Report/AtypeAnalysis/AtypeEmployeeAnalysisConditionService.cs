/*
 * Extends the account analysis condition service by placing an employee tree in the page context
 * under XtypeTreeData once the base initialization has run. The tree has one root node, labelled
 * 职员资料 with key 00000. The inherited LoadChild fills that root from the rows that
 * MtypeAnalysisDAL.GetEtypeData returns, starting at level 0.
 */
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using IndustryTradeServer.FAManage.DAL.Report;

namespace IndustryTradeServer.FAManage.Report.AtypeAnalysis
{
    /// <summary>
    /// 科目职员分析条件服务端处理
    /// </summary>
    public class AtypeEmployeeAnalysisConditionService : AtypeAnalysisConditionParentService
    {
        public override void Initialize()
        {
            base.Initialize();
            this.Context["XtypeTreeData"] = this.GetEtypeTreeData();//助记类型的数据
        }

        /// <summary>
        /// 获得职员助记类型树对比项目
        /// </summary>
        private TreeNodeData GetEtypeTreeData()
        {
            DataTable data = MtypeAnalysisDAL.GetEtypeData();
            TreeNodeData xMTypeData = new TreeNodeData();
            LoadChild(xMTypeData.AddChild("职员资料", "00000"), data, 0);
            return xMTypeData;
        }
    }
}
