/*
 * Department picker service and its paged source. The service sets a Dtype as the base info before
 * base initialization and answers tree and leaf lookups on the department table. When GetGridData
 * builds the grid source, it stores the result of CheckBaseRights in the query parameters as
 * IsManageRights. The paged source reads that flag to choose between the rights-filtered and the
 * plain tree and list procedures.
 */
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using System;
using Galbenia.XiWa.Script;
using System.Data;
using ServerCommonLibrary.Proc;

namespace CommonServer.Selector
{
    /// <summary>
    /// 部门选择器
    /// </summary>
    public class DSelectorService : BaseSelectorService
    {
        public override void Initialize()
        {
            basicinfo = new Dtype();
            base.Initialize();
        }

        [WebMethod]
        [NeedSyncProxy]
        public int GetMaxLeveal()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = "Select max(leveal) as maxleveal from department";
                // Returns the largest leveal over all department rows, with no filter on deleted.
                return dbHelper.ExecuteIntSQL(sql);
            }
        }

        public override BaseSelectorPagerSource GetGridData(HashObject queryParams)
        {
            queryParams["IsManageRights"] = CheckBaseRights();
            return new DSelectorPagerSource(AppUtils.ConnectionString, queryParams);
        }

        public override IHashObjectList GetSonData(string parid)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Leaves under a parent are found by typeid prefix: every non-deleted row with
                // sonnum 0 whose typeid starts with parid, so parid 00001 matches 0000100001. An
                // empty parid matches every leaf.
                string sql = "select * from department where typeid like @ParId + '%' and sonnum = 0 and deleted = 0";
                dbHelper.AddParameter("@ParId", parid);
                return DbHelper.DataTableToObjectList(dbHelper.ExecuteSQL(sql));
            }
        }

        public override string GetFullPath(string parid)
        {
            return CommonFunc.GetBaseFullPath("department", parid);
        }

        protected override bool CheckBaseRights()
        {
            // Rights filtering needs both the base check and UseDepartmentRights; when the base
            // check fails, the second is not evaluated.
            bool bResult = base.CheckBaseRights() ;
            if (!bResult)
                return bResult;

            return CommonFunc.UseDepartmentRights() ;
         }

        public override DataTable GetDataFromDB(string tablename)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql;

                // With rights on, only the operator's departments from GetUserHasRightsD are
                // listed; otherwise the whole table is read. Either way, only rows with children
                // (sonnum <> 0) other than typeid 00000 are returned, ordered by usercode and then
                // typeid.
                if (CheckBaseRights())
                {
                    sql = @"Select ParId, typeid, FullName, leveal, sonnum from GetUserHasRightsD(@OperatorId)
                                             where sonnum <> 0 and typeid <> '00000' 
                                             order by usercode, typeid";
                    dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                }
                else
                    sql = @"Select ParId, typeid, FullName, leveal, sonnum from DepartMent
                                             where sonnum <> 0 and typeid <> '00000' 
                                             order by usercode, typeid";
                return dbHelper.ExecuteSQL(sql);
            }
        }
    }

    [Serializable]
    public class DSelectorPagerSource : BaseSelectorPagerSource
    {

        public DSelectorPagerSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
        }

        protected override DataTable QueryTypeTree(DbHelper dbHelper)
        {
            // IsManageRights defaults to false, so a source built without that key uses the
            // unfiltered procedures.
            return queryParams.GetValue<bool>("IsManageRights", false) ? BaseInfoProc.P_Base_GetDepartmentTree_DRights(dbHelper, queryParams)
                : BaseInfoProc.P_Base_GetDepartmentTree(dbHelper, queryParams);
        }

        protected override DataTable QueryTypeList(DbHelper dbHelper)
        {
            return queryParams.GetValue<bool>("IsManageRights", false) ? BaseInfoProc.P_BS_Base_GetDepartmentList_DRights(dbHelper, queryParams)
                : BaseInfoProc.P_BS_Base_GetDepartmentList(dbHelper, queryParams);
        }
    }
}
