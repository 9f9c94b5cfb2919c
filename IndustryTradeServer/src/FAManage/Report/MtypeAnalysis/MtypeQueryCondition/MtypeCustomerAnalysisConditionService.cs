/*
 * Configures the project analysis condition page for the project-by-customer case. It names the
 * two analysis types and uses the project-customer module for the parent's existence check. After
 * the parent's setup it adds a customer tree for the current user to Context under XtypeTreeData.
 * It also offers a web check of whether one subject is accounted by both project and customer.
 */
namespace IndustryTradeServer.FAManage.Report.MtypeAnalysis.MtypeQueryCondition
{
    #region 引用命名空间

    using System.Data;

    using Galbenia.Web.Ajax;
    using Galbenia.Web.Script;

    using IndustryTradeServer.FAManage.DAL.Report;
    using ServerCommonLibrary.Common;

    #endregion

    /// <summary>
    /// 项目客户分析条件设置
    /// </summary>
    public class MtypeCustomerAnalysisConditionService : MtypeAnalysisConditionParentService
    {
        #region 重写方法

        /// <summary>
        /// 加载初始化数据
        /// </summary>
        public override void Initialize()
        {
            // The names must be assigned before base.Initialize, which reads them for its check
            // message.
            FirstTypeName = "项目";

            SecondTypeName = "客户";

            base.Initialize();

            // The customer tree is built only after the parent's subject check and period setup
            // have run, and it is keyed to the current user's id.
            Context["XtypeTreeData"] = GetCtypeTreeData(CurrentUser.GetCurrentUserId());
        }

        /// <summary>
        /// 判断是否同时核算第一、第二分析类型
        /// </summary>
        /// <returns>返回是否存在</returns>
        protected override bool AtypeByAssisExist()
        {
            return MtypeAnalysisDAL.GetAssisAtypeIsExist(MtypeAnalysisDAL.ModuleType.MtypeCustomer);
        }
        #endregion

        /// <summary>
        /// 获取客户树数据
        /// </summary>
        /// <param name="operatorId">操作员Id</param>
        /// <returns>客户树数据</returns>
        private TreeNodeData GetCtypeTreeData(string operatorId)
        {
            DataTable dtM = MtypeAnalysisDAL.GetCtypeData(operatorId);
            TreeNodeData nodeData = new TreeNodeData();
            // The customer rows hang under a 客户资料 root with id "00000", so LoadChild's first pass
            // selects rows with parid '00000' at level 1.
            LoadChild(nodeData.AddChild("客户资料", "00000"),dtM,0);
            return nodeData;
        }

        #region 公有方法

        /// <summary>
        /// 科目核算客户项目
        /// </summary>
        /// <param name="atypeId">科目Id</param>
        /// <returns>true-科目核算了客户项目,false-没有核算</returns>
        [WebMethod, NeedSyncProxy]
        public bool CheckAtypeAssistant(string atypeId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Yields 1 only when the subject has both CheckMtype and CheckClient set to 1;
                // this is the department version's query with CheckClient in place of CheckDep.
                string strSql = @"if exists(Select 1 From AtypeCw Where TypeId = @TypeId and CheckMtype = 1 and CheckClient = 1)
                                    Select 1
                                Else
                                    Select 0";

                dbHelper.AddParameter("@TypeId", atypeId);

                return dbHelper.ExecuteIntSQL(strSql) == 1;
            }
        }
        #endregion
    }
}
