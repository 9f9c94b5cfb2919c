/*
 * Condition-setup page service for the project/vendor analysis. Initialize names the two
 * dimensions, runs the base setup, and then puts a vendor tree for the current operator into the
 * page context. AtypeByAssisExist answers the base class's question with the MtypeVendor module
 * type. CheckAtypeAssistant lets the page confirm that a chosen account code has both project and
 * counterparty auxiliary accounting.
 */
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

using IndustryTradeServer.FAManage.DAL.Report;

namespace IndustryTradeServer.FAManage.Report.MtypeAnalysis.MtypeQueryCondition
{
    /// <summary>
    /// 供应商分析条件设置页面服务
    /// </summary>
    public class MtypeVendorAnalysisConditionService : MtypeAnalysisConditionParentService
    {
        /// <summary>
        /// 初始化服务
        /// </summary>
        public override void Initialize()
        {
            // Both names are assigned before base.Initialize, so any use of them during the base
            // call sees these values. Moving these lines after the call would change that.
            FirstTypeName = "项目";
            SecondTypeName = "供应商";
            base.Initialize();
            Context["XtypeTreeData"] = GetStypeTreeData(CurrentUser.GetCurrentUserId());
        }

        /// <summary>
        /// 判断科目辅助核算供应商是否存在
        /// </summary>
        /// <returns>科目辅助核算供应商存在返回true，不存在返回false</returns>
        protected override bool AtypeByAssisExist()
        {
            // 判断是否有辅助核算供应商的科目
            return MtypeAnalysisDAL.GetAssisAtypeIsExist(MtypeAnalysisDAL.ModuleType.MtypeVendor);
        }

        /// <summary>
        /// 取得供应商树数据。
        /// </summary>
        /// <param name="operatorId">操作员。</param>
        /// <returns></returns>
        private TreeNodeData GetStypeTreeData(string operatorId)
        {
            // Vendor rows come from the operator id passed in, which Initialize takes from the
            // session user.
            DataTable dtStype = MtypeAnalysisDAL.GetStypeData(operatorId);
            TreeNodeData stypeData = new TreeNodeData();
            
            // A single root node with code 00000 is filled by LoadChild from the vendor table,
            // with 0 as the last argument.
            LoadChild(stypeData.AddChild("供应商资料", "00000"), dtStype, 0);
            return stypeData;
        }

        /// <summary>
        /// 检测条件，科目辅助核算是否是项目核算和供应商/往来单位核算。
        /// </summary>
        /// <param name="atypeId">科目编码。</param>
        /// <returns>true - 合法且满足，false - 不满足或不合法。</returns>
        [WebMethod, NeedSyncProxy]
        public bool CheckAtypeAssistant(string atypeId)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // The IF EXISTS form always returns exactly one value. It is 1 only when the code
                // exists with both CheckMtype = 1 and CheckBtype = 1, and 0 for an unknown code or
                // one missing either flag.
                const string SQL =
                @"if exists(Select 1 From AtypeCw Where TypeId = @TypeId and CheckMtype = 1 and CheckBtype = 1)
                                    Select 1
                                Else
                                    Select 0";
                db.AddParameter("@TypeId", atypeId);
                // Anything other than 1 gives false.
                return db.ExecuteIntSQL(SQL) == 1;
            }
        }
    }
}
