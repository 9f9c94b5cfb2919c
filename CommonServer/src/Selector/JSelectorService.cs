/*
 * Configures the generic selector for Jtype records. Initialize assigns a Jtype instance before
 * base initialization. Paging goes through JSelectorPagerSource, whose tree and list queries come
 * from BaseInfoProc. Child lookup and full path read the Jtype table.
 */
using System;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace CommonServer.Selector
{
    public class JSelectorService : BaseSelectorService
    {
        public override void Initialize()
        {
            basicinfo = new Jtype();
            base.Initialize();
        }

        public override BaseSelectorPagerSource GetGridData(HashObject queryParams)
        {
            return new JSelectorPagerSource(AppUtils.ConnectionString, queryParams);
        }

        public override IHashObjectList GetSonData(string parid)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Matches leaf rows (sonnum = 0) that are not deleted and whose typeid starts with
                // parid, at any depth below it. A null parid becomes an empty prefix and matches
                // every leaf.
                string sql = "select * from Jtype where typeid like @ParId + '%' and sonnum = 0 and deleted = 0";
                dbHelper.AddParameter("@ParId", parid ?? "");
                DataTable dt = dbHelper.ExecuteSQL(sql);
                return DbHelper.DataTableToObjectList(dt);
            }
        }

        public override string GetFullPath(string parid)
        {
            return CommonFunc.GetBaseFullPath("Jtype", parid);
        }
    }

    [Serializable]
    public class JSelectorPagerSource : BaseSelectorPagerSource
    {
        /// <summary>
        /// The first argument is passed to the base unchanged; GetGridData supplies the connection
        /// string.
        /// </summary>
        public JSelectorPagerSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
        }

        protected override DataTable QueryTypeTree(DbHelper dbHelper)
        {
            return BaseInfoProc.P_Base_GetJTypeTree(dbHelper, queryParams);
        }

        protected override DataTable QueryTypeList(DbHelper dbHelper)
        {
            return BaseInfoProc.P_Base_GetJTypeList(dbHelper, queryParams);
        }
    }
}
