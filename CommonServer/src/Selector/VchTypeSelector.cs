/*
 * Bill-type picker service and its paged source. Initialize sets a VchType as the base info.
 * GetDataFromDB builds the tree of bill-type groups from dbo.GetVchtype(). Leaf, full-path and
 * grid queries follow the pattern of the other selectors, with the grid source calling the BS
 * bill-type tree and list procedures.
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
    /// 单据选择器
    /// </summary>
    public class BillSelectorService : BaseSelectorService
    {
        public override void Initialize()
        {
            basicinfo = new VchType();
            base.Initialize();
        }

        public override DataTable GetDataFromDB(string tablename)
        {
            using (DbHelper dbHelper = new DbHelper(AppUtils.ConnectionString))
            {
                string sWhere = "";
                // When IsCMSQ is true, three vchtype values are left out of the tree.
                if (CommonFunc.IsCMSQ())
                    sWhere += " and VchType not in (-5009, -5010, -5011) ";
                //如果是简版的话，只显示简版单据
                string sql = string.Format(@"Select ParId,typeid,name as FullName,leveal,sonnum from dbo.GetVchtype() 
                                             where sonnum <>0 and typeid<>'00000' and (version in ('e', 'em') or (VchType = 0)) {0} ", sWhere);
                // Only parent rows (sonnum <> 0, typeid not 00000) are kept, and only when their
                // version is e or em or their VchType is 0. A Custome2 value of 0 also hides the
                // group 00080. ORDER BY is appended last so the optional filter stays inside the
                // WHERE clause.
                if ((queryParams.GetValue<int>("Custome2") == 0))
                    sql = string.Format("{0} and typeid <>'00080'",sql);
                sql = string.Format("{0} order by typeid", sql);
                return dbHelper.ExecuteSQL(sql);
            }
        }   

        public override BaseSelectorPagerSource GetGridData(HashObject queryParams)
        {
            return new BillSelectorPagerSource(AppUtils.ConnectionString, queryParams);
        }

        public override IHashObjectList GetSonData(string parid)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Leaves are non-deleted rows with sonnum 0 whose typeid begins with parid. The
                // version filter used for the tree is not applied here.
                string sql = "select * from dbo.GetVchtype() where typeid like @ParId + '%' and sonnum = 0 and deleted = 0";
                dbHelper.AddParameter("@ParId", parid);
                return DbHelper.DataTableToObjectList(dbHelper.ExecuteSQL(sql));
            }
        }

        public override string GetFullPath(string parid)
        {
            return CommonFunc.GetBaseFullPath("T_Gbl_Vchtype", parid);
        }
    }

    [Serializable]
    public class BillSelectorPagerSource : BaseSelectorPagerSource
    {

        public BillSelectorPagerSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
        }

        protected override DataTable QueryTypeTree(DbHelper dbHelper)
        {           
            //调用新类型查询存储过程
            return BaseInfoProc.P_BS_Xiwa_GetVchTypeTree(dbHelper, queryParams);
        }

        protected override DataTable QueryTypeList(DbHelper dbHelper)
        {
            //调用新类型查询存储过程
            return BaseInfoProc.P_BS_Xiwa_GetVchTypeList(dbHelper, queryParams);
        }      
    }
}
