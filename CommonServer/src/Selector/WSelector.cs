/*
 * Defines selectors for work centers (WorkShop) and work groups (WorkGroup). Each service sets its
 * base-info object, returns its pager source and resolves full paths by table name. Each pager
 * source hands tree and list queries to BaseInfoProc procedures, using the queryParams held by the
 * base pager source. The work-group selector returns no child records.
 */
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;
using System;

namespace CommonServer.Selector
{
    /// <summary>
    /// 工作中心选择界面服务
    /// </summary>
    public class WSelectorService : BaseSelectorService
    {
        public override void Initialize()
        {
            // The Wtype object is set before the base initialization runs, so the base sees it.
            basicinfo = new Wtype();
            base.Initialize();
        }

        public override BaseSelectorPagerSource GetGridData(Galbenia.Web.Script.HashObject queryParams)
        {
            return new WSelectorPagerSource(AppUtils.ConnectionString, queryParams);
        }

        public override IHashObjectList GetSonData(string parid)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Returns the non-deleted leaf work centers whose typeid starts with the parent
                // id. A null parent becomes "", which matches all of them.
                string sql = "select * from WorkShop where typeid like @ParId + '%' and sonnum = 0 and deleted = 0";
                dbHelper.AddParameter("@ParId", parid ?? "");
                return DbHelper.DataTableToObjectList(dbHelper.ExecuteSQL(sql));
            }
        }

        public override string GetFullPath(string parid)
        {
            return CommonFunc.GetBaseFullPath("WorkShop", parid);
        }        
    }

    /// <summary>
    /// 工作中心选择界面数据提供类
    /// </summary>
    [Serializable]
    public class WSelectorPagerSource : BaseSelectorPagerSource
    {
        public WSelectorPagerSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
        }

        /// <summary>
        /// Both query hooks use the queryParams stored by the base constructor, because this class
        /// does not set them itself.
        /// </summary>
        protected override System.Data.DataTable QueryTypeTree(DbHelper dbHelper)
        {
            return BaseInfoProc.P_Base_GetWorkShopTree(dbHelper, queryParams);
        }

        protected override System.Data.DataTable QueryTypeList(DbHelper dbHelper)
        {
            return BaseInfoProc.P_BS_Base_GetWorkShopList(dbHelper, queryParams);
        }
    }

    /// <summary>
    /// 工组选择界面服务
    /// </summary>
    public class WGSelectorService : BaseSelectorService
    {
        public override void Initialize()
        {
            // The GZtype object is set before the base initialization runs.
            basicinfo = new GZtype();
            base.Initialize();
        }

        public override BaseSelectorPagerSource GetGridData(Galbenia.Web.Script.HashObject queryParams)
        {
            return new WGSelectorPagerSource(AppUtils.ConnectionString, queryParams);
        }

        public override IHashObjectList GetSonData(string parid)
        {
            // Always returns an empty list, so choosing a work-group parent adds no child rows.
            return new HashObjectList();
        }

        public override string GetFullPath(string parid)
        {
            return CommonFunc.GetBaseFullPath("WorkGroup", parid);
        }
    }

    /// <summary>
    /// 工组选择界面数据提供类
    /// </summary>
    [Serializable]
    public class WGSelectorPagerSource : BaseSelectorPagerSource
    {
        public WGSelectorPagerSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
        }

        /// <summary>
        /// The work-group tree and list come from their own BaseInfoProc procedures and use the
        /// base's queryParams.
        /// </summary>
        protected override System.Data.DataTable QueryTypeTree(DbHelper dbHelper)
        {
            return BaseInfoProc.P_Base_GetWorkGroupTree(dbHelper, queryParams);
        }

        protected override System.Data.DataTable QueryTypeList(DbHelper dbHelper)
        {
            return BaseInfoProc.P_Base_GetWorkGroupList(dbHelper, queryParams);
        }
    }
}
