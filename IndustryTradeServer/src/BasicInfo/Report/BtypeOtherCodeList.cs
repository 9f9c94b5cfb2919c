/*
 * Serves the list of additional codes for trading units. LoadTreeData builds a tree with a
 * supplier root and a client root, each filled with child rows from P_XIWA_GetBtypeOtherCodeTree.
 * Initialize stores that tree and a grid data source in the page context. IsDBToPager decides
 * which data source is used, but both read the "rec" query parameter and return the first table of
 * P_BAS_GetBtypeOtherCodeList. DeleteInfo removes one code record by its rec number.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Galbenia.Web;
using Galbenia.Web.Script;
using Galbenia.XiWa;
using Galbenia.XiWa.Script;
using CommonServer.Report;
using ServerCommonLibrary;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;
using Galbenia.Web.Ajax;
using IndustryTradeServer.BasicInfo.Report;

namespace IndustryTradeServer.BasicInfo.Report
{
    /// <summary>
    /// 往来单位多编码列表
    /// </summary>
    public class BtypeOtherCodeListService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            Context["Caption"] = "存货多编码";
            Context["treeList"] = LoadTreeData("");
            if (IsDBToPager())
                Context["dataSource"] = new OtherCodePagerSource(AppUtils.ConnectionString, PageParams.Clone() as HashObject);
            else
                Context["dataSource"] = new OtherCodePagerSourceOther(AppUtils.ConnectionString, PageParams.Clone() as HashObject);
        }

        /// <summary>
        /// 是否物理分页
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public bool IsDBToPager()
        {
            // Returns true when the DBToPagerType system setting is off, which selects
            // OtherCodePagerSource; when the setting is on, OtherCodePagerSourceOther is used.
            return !CommonFunc.GetSysCon(GlobalSysCon.DBToPagerType);
        }

        [WebMethod]
        public Galbenia.Web.Script.TreeNodeData LoadTreeData(string szFilter)
        {
            // The returned root carries no data itself. Its two children hold the typeid that
            // GetDataFromDB sends as @IsClient, and the rec values -1 and -2.
            Galbenia.Web.Script.TreeNodeData rootNodeData = new Galbenia.Web.Script.TreeNodeData();

            //供应商
            HashObject hashTitle = new HashObject();
            hashTitle["typeid"] = "0";
            hashTitle["fullname"] = "供应商";
            hashTitle["rec"] = "-1";
            hashTitle["isclient"] = "0";
            GetDataFromDB(rootNodeData.AddChild("供应商", hashTitle), szFilter);

            //客户
            hashTitle = new HashObject();
            hashTitle["typeid"] = "1";
            hashTitle["fullname"] = "客户";
            hashTitle["rec"] = "-2";
            hashTitle["isclient"] = "1";
            GetDataFromDB(rootNodeData.AddChild("客户", hashTitle), szFilter);

            return rootNodeData;
        }

        /// <summary>
        /// 删除多编码
        /// </summary>
        [NeedSyncProxy]
        [WebMethod]
        public void DeleteInfo(int rec)
        {
            BaseInfoProc.P_BAS_DeleteBtypeOtherCode(rec);
        }

        /// <summary>
        /// 加载往来单位节点
        /// </summary>
        private void GetDataFromDB(Galbenia.Web.Script.TreeNodeData node, string szFilter)
        {
            // The parent's typeid, "0" for the supplier root and "1" for the client root, is sent
            // as @IsClient together with szFilter to choose the rows loaded under that node.
            string szTypeId = (node.Data as IHashObject).GetValue<string>("typeid");

            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@IsClient", szTypeId);
                dbHelper.AddParameter("@szFilter", szFilter);
                DataTable dt = dbHelper.ExecuteProcedure("P_XIWA_GetBtypeOtherCodeTree");
                if (dt.Rows.Count > 0)
                {
                    IHashObject param;
                    foreach (DataRow dr in dt.Rows)
                    {
                        param = new HashObject();
                        // Columns are read by position, so the procedure must return typeid,
                        // fullname, rec and isclient in that order. Each row becomes a direct
                        // child of the given node, labelled with its fullname.
                        param["typeid"] = dr[0].ToString();
                        param["fullname"] = dr[1].ToString();
                        param["rec"] = dr[2].ToString();
                        param["isclient"] = dr[3].ToString();
                        node.AddChild(param.GetValue<string>("fullname"), param);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 多编码列表数据（物理分页）
    /// </summary>
    [Serializable]
    public class OtherCodePagerSource : BaseReportPagerSource
    {
        public OtherCodePagerSource(string dbConnection, HashObject queryParams)
            : base(dbConnection, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // A missing "rec" parameter defaults to 0 before it is passed to the list procedure.
            int rec = queryParams.GetValue<int>("rec", 0);
            DataTable[] dt = BaseInfoProc.P_BAS_GetBtypeOtherCodeList(dbHelper, rec);
            return dt[0];
        }
    }

    /// <summary>
    /// 多编码列表数据
    /// </summary>
    [Serializable]
    public class OtherCodePagerSourceOther : BaseReportPagerSourceOther
    {
        public OtherCodePagerSourceOther(string dbConnection, HashObject queryParams)
            : base(dbConnection, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            // Runs the same query as OtherCodePagerSource.DoQuery, reached through the DoExQuery
            // override of the other pager base class.
            int rec = queryParams.GetValue<int>("rec", 0);
            DataTable[] dt = BaseInfoProc.P_BAS_GetBtypeOtherCodeList(dbHelper, rec);
            return dt[0];
        }
    }
}
