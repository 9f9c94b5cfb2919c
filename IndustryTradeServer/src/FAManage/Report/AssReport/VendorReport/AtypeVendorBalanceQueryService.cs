/*
 * Configures the vendor balance query. Initialize builds a vendor-type tree for the current user
 * and places it in the context. GetBookName and AlertNotHasAss give the base its book name and its
 * error for a missing account. CheckAtypeAsstacnt reports whether an account has CheckBtype set.
 * The tree comes from recursive LoadChild calls over a single table returned by GetStypeData.
 */
using Galbenia.Web.Ajax;
using System;
using System.Data;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using IndustryTradeServer.FAManage.DAL.Report;
namespace IndustryTradeServer.FAManage.Report.AssReport.VendorReport
{
    public class AtypeVendorBalanceQueryService : AssReportQueryParentService
    {
        public override void Initialize()
        {
            base.Initialize();
            Context["VendorTreeData"] = GetCtypeTreeData(CurrentUser.GetCurrentUserId());
        }

        /// <summary>
        /// 获取供应商类型树
        /// </summary>
        private TreeNodeData GetCtypeTreeData(string operatorId)
        {
            DataTable stypes = MtypeAnalysisDAL.GetStypeData(operatorId);
            TreeNodeData rootNode = new TreeNodeData();
            // The first child carries data "00000", which LoadChild then uses as the parent id for
            // the top level.
            LoadChild(rootNode.AddChild("供应商资料", "00000"), stypes, 0);
            return rootNode;
        }

        /// <summary>
        /// 递归加载分类树
        /// </summary>
        private void LoadChild(TreeNodeData node, DataTable data, int level)
        {
            // level is incremented first, so the initial call with 0 selects rows with leveal 1,
            // and each recursion goes one level deeper.
            level++;
            // The parent id is quoted into the filter text; a node with null Data falls back to
            // "00000".
            DataRow[] nodes = data.Select(string.Format("parid = '{0}' AND leveal = {1}",
                node.Data == null ? "00000" : node.Data.ToString(), level));
            foreach (var item in nodes)
            {
                TreeNodeData n = node.AddChild(item["fullname"].ToString(), item["typeid"].ToString());
                // Recurses only for rows whose sonnum is above 0, so leaf rows end the descent.
                if (AppUtils.ToInt32(item["sonnum"]) > 0)
                    LoadChild(n, data, level);
            }
        }

        protected override string GetBookName()
        {
            return "SKX";
        }

        protected override void AlertNotHasAss()
        {
            throw new Exception("系统没有核算供应商的会计科目。");
        }

        [NeedSyncProxy, WebMethod]
        public bool CheckAtypeAsstacnt(string atypeId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = @"if exists(Select 1 From AtypeCw Where TypeId = @TypeId and CheckBtype = 1)
                                    Select 1
                                Else
                                    Select 0";
                dbHelper.AddParameter("@TypeId", atypeId);
                // The SQL yields 1 when a matching AtypeCw row has CheckBtype = 1 and 0 otherwise,
                // so the method returns true only in the first case.
                return dbHelper.ExecuteIntSQL(sql) == 1;
            }
        }
    }
}
