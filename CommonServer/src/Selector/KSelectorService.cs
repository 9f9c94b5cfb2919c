/*
 * Configures the selector for stock records, with an optional per-operator rights mode.
 * CheckBaseRights requires both the base check and a T_Gbl_SysCon row with ConId 136 and Stats =
 * 1. GetGridData stores that result in queryParams as IsManageRights, and KSelectorPagerSource
 * reads it to pick rights-filtered procedures. When PTypeID and vchtype are both present, the
 * pager switches to goods queries, with a separate pair for vchtype 46, 47 and 202.
 */
using System;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
namespace CommonServer.Selector
{
    public class KSelectorService : BaseSelectorService
    {
        public override void Initialize()
        {
            basicinfo = new Ktype();
            base.Initialize();
            // IsShowQty is true only when both the PTypeID and vchtype page parameters are
            // non-empty, the same pair that switches the pager to goods queries.
            Context["IsShowQty"] = !string.IsNullOrEmpty(PageParams.GetValue<string>("PTypeID")) && !string.IsNullOrEmpty(PageParams.GetValue<string>("vchtype"));
        }

        public override BaseSelectorPagerSource GetGridData(HashObject queryParams)
        {
            // The flag is computed on the service and carried inside queryParams, overwriting any
            // IsManageRights value the client sent.
            queryParams["IsManageRights"] = CheckBaseRights();
            return new KSelectorPagerSource(AppUtils.ConnectionString, queryParams);
        }

        public override IHashObjectList GetSonData(string parid)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Same prefix and leaf match as the Jtype selector, applied to the stock table; a
                // null parid matches every leaf.
                string sql = "select * from stock where typeid like @ParId + '%' and sonnum = 0 and deleted = 0";
                dbHelper.AddParameter("@ParId", parid ?? "");
                DataTable dt = dbHelper.ExecuteSQL(sql);
                return DbHelper.DataTableToObjectList(dt);
            }
        }

        #region 存货档案权限 ADD
        protected override bool CheckBaseRights()
        {
            bool result = base.CheckBaseRights();
            // When the base check fails, false is returned without touching the database.
            if (!result)
                return result;

            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = "if exists(Select 1 From T_Gbl_SysCon Where ConId = 136 and Stats = 1) Select 1 Else Select 0";
                // The batch yields 1 only when the ConId 136 row has Stats = 1, so the result is
                // true only if both checks pass.
                result = dbHelper.ExecuteIntSQL(sql) == 1;
                return result;
            }
        }

        #endregion


        public override DataTable GetDataFromDB(string tablename)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {

                string sql;

                // With rights on, classes come from GetUserHasRightsK for the current user;
                // otherwise they come from the whole Stock table. Both branches keep only non-leaf
                // classes, skip typeid 00000 and order by usercode then typeid.
                if (CheckBaseRights())
                {
                    sql = @"Select ParId, typeid, FullName, leveal, sonnum from GetUserHasRightsK(@OperatorId) 
                                             where sonnum <> 0 and typeid <> '00000' 
                                             order by usercode, typeid";

                    dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                }
                else
                    sql = @"Select ParId, typeid, FullName, leveal, sonnum from Stock
                                             where sonnum <> 0 and typeid <> '00000' 
                                             order by usercode, typeid";

                return dbHelper.ExecuteSQL(sql);
            }
        }

        public override string GetFullPath(string parid)
        {
            return CommonFunc.GetBaseFullPath("stock", parid);
        }

        [WebMethod]
        public IHashObjectList GetSonData(HashObject param)
        {
            return DbHelper.DataTableToObjectList(BaseInfoProc.P_XIWA_GetStockClassSon(param));
        }
    }

    [Serializable]
    public class KSelectorPagerSource : BaseSelectorPagerSource
    {
        public KSelectorPagerSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
        }

        protected override DataTable QueryTypeTree(DbHelper dbHelper)
        {

            //此处修改常用的存货选择器功能.
            bool rights = queryParams.GetValue<bool>("IsManageRights", false);

            // Chooses among six procedures. With PTypeID and vchtype set, vchtype 46, 47 or 202
            // gives the FactGoods tree and any other vchtype the Goods tree; without them, the
            // plain stock tree is used. Each has a _KRights form used when rights is true, so
            // vchtype 47 with rights calls P_XIWA_GetStockFactGoodsTree_KRights.
            if (!string.IsNullOrEmpty(queryParams.GetValue<string>("PTypeID")) && !string.IsNullOrEmpty(queryParams.GetValue<string>("vchtype")))
            {

                // vchtype is checked above as a non-empty string and read here as an int.
                if (queryParams.GetValue<int>("vchtype").In(46, 47, 202))
                    return rights ? BaseInfoProc.P_XIWA_GetStockFactGoodsTree_KRights(dbHelper, queryParams) : BaseInfoProc.P_XIWA_GetStockFactGoodsTree(dbHelper, queryParams);
                else
                    return rights ? BaseInfoProc.P_XIWA_GetStockGoodsTree_KRights(dbHelper, queryParams) : BaseInfoProc.P_XIWA_GetStockGoodsTree(dbHelper, queryParams);
            }

            return rights ? BaseInfoProc.P_Base_GetStockTree_KRights(dbHelper, queryParams) : BaseInfoProc.P_Base_GetStockTree(dbHelper, queryParams);
        }

        protected override DataTable QueryTypeList(DbHelper dbHelper)
        {

            //此处修改常用的存货选择器功能.

            bool rights = queryParams.GetValue<bool>("IsManageRights", false);

            // Same six-way choice as QueryTypeTree, using list procedures; keep both methods in
            // step so the tree and the list follow the same rules.
            if (!string.IsNullOrEmpty(queryParams.GetValue<string>("PTypeID")) && !string.IsNullOrEmpty(queryParams.GetValue<string>("vchtype")))
            {

                if (queryParams.GetValue<int>("vchtype").In(46, 47, 202))
                    return rights ? BaseInfoProc.P_XIWA_GetStockFactGoodsList_KRights(dbHelper, queryParams) : BaseInfoProc.P_XIWA_GetStockFactGoodsList(dbHelper, queryParams);
                else
                    return rights ? BaseInfoProc.P_XIWA_GetStockGoodsList_KRights(dbHelper, queryParams) : BaseInfoProc.P_XIWA_GetStockGoodsList(dbHelper, queryParams);
            }

            return rights ? BaseInfoProc.P_Base_GetStockList_KRights(dbHelper, queryParams) : BaseInfoProc.P_Base_GetStockList(dbHelper, queryParams);
        }
    }
}
