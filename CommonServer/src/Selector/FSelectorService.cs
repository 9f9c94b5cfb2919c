/*
 * Fixed-asset selector. The service supplies no tree or child data of its own and builds a new
 * pager source for each query. The serializable source fills the type tree from
 * P_Base_GetFixedTree, and fills the list from the filter text and the current user id.
 */
using System;
using System.Data;
using System.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace CommonServer.Selector
{
    /// <summary>
    /// 固定资产选择服务类
    /// </summary>
    public class FSelectorService : BaseSelectorService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
        
        // 加载数据
        public override void LoadTreeData(IHashObject param)
        {

        }

        /// <summary>
        /// Each call creates a new source over the connection string with the given query
        /// parameters.
        /// </summary>
        public override BaseSelectorPagerSource GetGridData(HashObject queryParams)
        {
            return new FSelectorPagerSource(AppUtils.ConnectionString, queryParams);
        }

        public override IHashObjectList GetSonData(string parid)
        {
            // Returns an empty list for every parid, so no children are expanded from here.
            return new HashObjectList();
        }

        public override string GetFullPath(string parid)
        {
            // The full path is resolved against the T_GD_FixDetail table.
            return CommonFunc.GetBaseFullPath("T_GD_FixDetail", parid);
        }
    }

    /// <summary>
    /// 固定资产通用选择器
    /// </summary>
    [Serializable]
    public class FSelectorPagerSource : BaseSelectorPagerSource
    {
        public FSelectorPagerSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {

        }

        /// <summary>
        /// 查询类型树
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <returns></returns>
        protected override DataTable QueryTypeTree(DbHelper dbHelper)
        {
            return dbHelper.ExecuteProcedure("P_Base_GetFixedTree");
        }

        /// <summary>
        /// 查询类型列表
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <returns></returns>
        protected override DataTable QueryTypeList(DbHelper dbHelper)
        {
            // filterStr must be present in the query parameters, because it is read with the
            // indexer and ToString before being passed with the current user id.
            return BaseInfoProc.P_Base_GetFtypeList(new object[] { queryParams["filterStr"].ToString(), CurrentUser.GetCurrentUserId() });
        }
    }
}
