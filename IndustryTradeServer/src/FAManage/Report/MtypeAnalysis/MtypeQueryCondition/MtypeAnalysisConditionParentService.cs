/*
 * Shared base for the project analysis condition pages. A subclass sets FirstTypeName and
 * SecondTypeName and overrides AtypeByAssisExist. Initialize then checks that some subject carries
 * both kinds of assistant accounting before running the account-query setup. LoadChild builds
 * trees from flat DataTables, for the project tree here and for the subclasses' own trees, and
 * GetAtypeMtypeId returns the project category id for a subject.
 */
namespace IndustryTradeServer.FAManage.Report.MtypeAnalysis.MtypeQueryCondition
{
    #region 引用命名空间

    using System;
    using System.Data;

    using Galbenia.Web.Ajax;
    using Galbenia.Web.Script;

    using IndustryTradeServer.FAManage.Common;
    using IndustryTradeServer.FAManage.DAL.Report;
    using ServerCommonLibrary.Common;

    #endregion
    /// <summary>
    /// 项目核算分析条件设置父类
    /// </summary>
    public abstract class MtypeAnalysisConditionParentService : AccountQueryBaseService
    {
        #region 成员
        
        /// <summary>
        /// Backing fields, read only through the checked properties below.
        /// </summary>
        private string _firstTypeName;

        private string _secondTypeName;

        #endregion

        #region 属性        

        /// <summary>
        /// 第一分析类型名称
        /// </summary>
        /// <remarks>
        /// 必须赋值，如果没有赋值会报错。
        /// </remarks>
        protected string FirstTypeName
        {
            get 
            {
                // An empty or unassigned name is passed to CheckError as a failing condition, so a
                // subclass that forgets to set it is caught on first read, which happens inside
                // Initialize.
                CommonFunc.CheckError(string.IsNullOrEmpty(_firstTypeName), "FirstTypeName未赋值。");

                return _firstTypeName; 
            }
            set { _firstTypeName = value; }
        }

        /// <summary>
        /// 第二分析类型名称
        /// </summary>
        /// 必须赋值，如果没有赋值会报错。
        /// <remarks>
        /// 在部门项目设置中的项目 部门分析中的部门类似于第一分析类型名称
        /// </remarks>
        protected string SecondTypeName
        {
            get
            {
                CommonFunc.CheckError(string.IsNullOrEmpty(_secondTypeName), "SecondTypeName未赋值。");

                return _secondTypeName;
            }
            set { _secondTypeName = value; }
        }
        #endregion

        #region 重写方法

        /// <summary>
        /// 加载初始化数据
        /// </summary>
        public override void Initialize()
        {
            // The existence check runs before base.Initialize, so the period data is prepared
            // after it. The names are read here, which is why subclasses must assign them first.
            CommonFunc.CheckError(AtypeByAssisExist() == false,
                string.Format("没有同时核算{0}和{1}的科目，不能使用{0}{1}分析。", FirstTypeName, SecondTypeName));

 	        base.Initialize();
        }

        #endregion

        #region 公有方法

        /// <summary>
        /// 获取项目树数据
        /// </summary>
        /// <param name="parTypeId">父Id</param>
        /// <returns>项目树数据</returns>
        [WebMethod, NeedSyncProxy]
        public TreeNodeData GetMtypeTreeData(string parTypeId)
        {
            DataTable dtM = MtypeAnalysisDAL.GetMtypeData(parTypeId);
            TreeNodeData nodeData = new TreeNodeData();
            // With no parent id, the rows are hung under a new 项目资料 node whose id "00000" matches
            // LoadChild's top-level parid filter. With a parent id, they go straight under the
            // returned node, again starting at level 1.
            if (string.IsNullOrEmpty(parTypeId))
            {
                LoadChild(nodeData.AddChild("项目资料", "00000"), dtM,0);
            }
            else
                LoadChild(nodeData, dtM, 0);

            return nodeData;
        }

        /// <summary>
        /// 获取满足条件科目的项目大类Id
        /// </summary>
        /// <param name="atypeId">科目Id</param>
        /// <returns>满足条件科目的项目大类Id</returns>
        [WebMethod,NeedSyncProxy]
        public string GetAtypeMtypeId(string atypeId)
        {
            return MtypeAnalysisDAL.GetAtypeMtypeId(atypeId);
        }

        #endregion

        #region 虚方法

        /// <summary>
        /// 判断是否同时核算第一、第二分析类型
        /// </summary>
        /// <returns>返回是否存在</returns>
        protected virtual bool AtypeByAssisExist()
        {
            // The default throws, so a subclass that does not override it fails on load instead of
            // passing the check.
            throw new Exception("子类未实现ExistAtypeByAssis。");
        }
        #endregion

        #region 私有方法

        /// <summary>
        /// 加载树数据
        /// </summary>
        /// <param name="node">节点</param>
        /// <param name="data">数据源</param>
        /// <param name="level">数据深度</param>
        protected void LoadChild(TreeNodeData node, DataTable data, int level)
        {
            // The level is raised before filtering, so a call with level 0 selects the level-1
            // rows.
            level++;

            // Children are the rows at the next depth whose parid equals this node's Data, or
            // "00000" when Data is null. For example, the root "00000" at level 0 selects parid
            // '00000' AND leveal = 1, and a child X with sonnum 2 then selects parid 'X' AND
            // leveal = 2.
            DataRow[] rows = data.Select(
                string.Format("parid = '{0}' AND leveal = {1}", (node.Data == null ? "00000" : node.Data.ToString()), level));

            foreach (DataRow row in rows)
            {
                TreeNodeData newNode = node.AddChild(row["fullname"].ToString(), row["typeid"].ToString());

                // Only rows with a positive sonnum recurse, and level is passed by value, so all
                // siblings are filtered at the same depth.
                if (AppUtils.ToInt32(row["sonnum"]) > 0)
                {
                    LoadChild(newNode, data, level);
                }
            }
        }

        #endregion
    }
}
