/*
 * Backs the Mtype selector. Initialize sets basicinfo to an Mtype before the base setup runs. The
 * grid source hands tree and list queries to base-info procedures. The other overrides query the
 * mtype table directly: leaf rows under a parent code, the full path of a type, and the non-leaf
 * rows that make up the category tree.
 */
using System;
using System.Data;
using System.Data.OleDb;
using Galbenia.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using CommonServer.Selector;
using System.Data.Common;
using ServerCommonLibrary.Proc;

namespace CommonServer.Selector
{ 
	public  class  MSelectorService : BaseSelectorService
	{ 
        public override void Initialize()
        {
            // basicinfo is set before base.Initialize, so it is already in place when the base
            // setup runs.
            this.basicinfo = new Mtype();
            base.Initialize();
        }

        public override BaseSelectorPagerSource GetGridData(HashObject queryParams)
        {            
            return new MSelectorPagerSource(AppUtils.ConnectionString, queryParams);
        }

        public override IHashObjectList GetSonData(string parid)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@parid", parid);
                // The LIKE match on parid plus '%' selects rows by code prefix. sonnum = 0 keeps
                // only leaves and deleted = 0 drops removed rows. For example, parid "001" can
                // return "001002" but not "002001".
                string strSql = "select * from Mtype where typeid like @parid + '%' and sonnum = 0 and deleted = 0";
                return DbHelper.DataTableToObjectList(dbHelper.ExecuteSQL(strSql));
            }
        }

        public override string GetFullPath(string parid)
        {
            return CommonFunc.GetBaseFullPath("mtype", parid);
        }

        public override DataTable GetDataFromDB(string tablename)
        {
            using (DbHelper dbHelper = new DbHelper(AppUtils.ConnectionString))
            {
                // A null levelid becomes "", so the pattern is just '%' and every non-leaf row
                // except the fixed root id is returned, ordered by typeid.
                dbHelper.AddParameter("@levelid", (queryParams.GetValue<string>("levelid") == null ? "" : queryParams.GetValue<string>("levelid")));
                string strSql = @"Select ParId,typeid,FullName,leveal,sonnum from mtype 
                                             where sonnum <>0 and typeid<>'00000' and typeid like @levelid + '%' 
                                             order by typeid";
                return dbHelper.ExecuteSQL(strSql);
            }
        }
     
	} 
    /// <summary>
    /// 币种档案的Paging选择器中显示数据的DataTable
    /// </summary>
    [Serializable]
    public class MSelectorPagerSource : BaseSelectorPagerSource
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="value"></param>
        /// <param name="queryParams"></param>
        public MSelectorPagerSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {            
        }

        protected override DataTable QueryTypeTree(DbHelper dbHelper)
        {
            // Tree rows come from the Mtype tree procedure, which is given this source's
            // queryParams.
            return BaseInfoProc.P_Base_GetMTypeTree(dbHelper, queryParams);
        }
        protected override DataTable QueryTypeList(DbHelper dbHelper)
        {
            // List rows come from the Mtype list procedure, which is given the same queryParams.
            return BaseInfoProc.P_Base_GetMTypeList(dbHelper, queryParams);
        }
    }
}
