/*
 * Condition-setup page service for vendor analysis. After the base initialization it builds a
 * vendor tree for the current operator. It stores that tree in the page context under
 * XtypeTreeData, where it is available to the page.
 */
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

using IndustryTradeServer.FAManage.DAL.Report;

namespace IndustryTradeServer.FAManage.Report.AtypeAnalysis
{
    /// <summary>
    /// 供应商分析条件设置页面服务
    /// </summary>
    public class AtypeVendorAnalysisConditionService : AtypeAnalysisConditionParentService
    {
        /// <summary>
        /// 初始化服务
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // The tree is built from the session user's id rather than a client value, so it
            // follows whoever is logged in.
            Context["XtypeTreeData"] = GetStypeTreeData(CurrentUser.GetCurrentUserId());
        }

        /// <summary>
        /// 取得供应商树数据。
        /// </summary>
        /// <param name="operatorId">操作员。</param>
        /// <returns></returns>
        private TreeNodeData GetStypeTreeData(string operatorId)
        {
            DataTable dtStype = MtypeAnalysisDAL.GetStypeData(operatorId);
            TreeNodeData stypeData = new TreeNodeData();

            // One root node with code 00000 is added, and LoadChild fills it from the vendor
            // table. The call passes 0 as its last argument.
            LoadChild(stypeData.AddChild("供应商资料", "00000"), dtStype, 0);
            return stypeData;
        }
    }
}
