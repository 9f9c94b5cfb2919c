/*
 * Backs a popup selector over WorkProcess records. Initialize sets basicinfo to a GXtype before
 * base initialization. Grid data comes from WPSelectorPagerSource, whose tree and list queries go
 * to BaseInfoProc procedures with the stored query parameters. Child rows are never returned from
 * GetSonData. HaveSons answers separately whether any record has the given parent id.
 */
using System;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace CommonServer.Selector
{
    /// <summary>
    /// 弹出选择器，生产工作点
    /// </summary>
    public class WPSelectorService : BaseSelectorService
    {
        public override void Initialize()
        {
            // This is assigned before base.Initialize runs, so the value is already in place
            // during base initialization.
            basicinfo = new GXtype();
            base.Initialize();
        }

        /// <summary>
        /// 获取分类数据，
        /// </summary>
        /// <returns></returns>
        public override BaseSelectorPagerSource GetGridData(HashObject queryParams)
        {
            return new WPSelectorPagerSource(AppUtils.ConnectionString, queryParams);
        }

        /// <summary>
        /// 获取下级数据
        /// </summary>
        /// <param name="parid"></param>
        /// <returns></returns>
        public override IHashObjectList GetSonData(string parid)
        {
            // This returns an empty list for every parid.
            return new HashObjectList();
        }

        /// <summary>
        /// 获取全路径
        /// </summary>
        /// <param name="parid"></param>
        /// <returns></returns>
        public override string GetFullPath(string parid)
        {
            // The full path is resolved against the WorkProcess table for the given parid.
            return CommonFunc.GetBaseFullPath("WorkProcess", parid);
        }

        /// <summary>
        /// 是否存在下级
        /// </summary>
        /// <param name="typeId"></param>
        /// <returns></returns>
        [WebMethod()]
        [NeedSyncProxy]
        public bool HaveSons(string typeId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // IF EXISTS always yields a single 1 or 0, so the result is true exactly when some
                // WorkProcess row has parid equal to typeId.
                string sql = "IF EXISTS(select * from WorkProcess where parid = @TypeId) SELECT 1 ELSE  SELECT 0";
                dbHelper.AddParameter("@TypeId", typeId);
                return dbHelper.ExecuteIntSQL(sql) == 1;
            }
        }
    }

    /// <summary>
    /// 列表/分类数据
    /// </summary>
    [Serializable]
    public class WPSelectorPagerSource : BaseSelectorPagerSource
    {



        public WPSelectorPagerSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            
        }


        /// <summary>
        /// 分类数据
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <details>
        /// 1、当在搜索栏中输入内容，或者点击展开所有，为true
        /// 2、如果有选择的分类，则返回该分类所在的全路径
        /// </details>
        /// <returns></returns>
        protected override DataTable QueryTypeTree(DbHelper dbHelper)
        {
          
           // The tree rows come from the stored procedure, using the supplied dbHelper and the
           // queryParams held by the base source.
           return BaseInfoProc.P_Base_GetWorkProcessTree(dbHelper, queryParams);
          
        }

        /// <summary>
        /// 列表数据
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <returns></returns>
        protected override DataTable QueryTypeList(DbHelper dbHelper)
        {
           // The list rows come from the list procedure, with the same helper and parameters as
           // the tree query.
           return BaseInfoProc.P_Base_GetWorkProcessList(dbHelper, queryParams);
           
            
        }
    }
}
