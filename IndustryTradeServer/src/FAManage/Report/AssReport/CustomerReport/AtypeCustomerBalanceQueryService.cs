/*
 * Serves a customer balance query page. On initialization it builds a customer category tree from
 * the current operator's rows and puts it in the page context. It also lets the client check
 * whether one account subject tracks customers. The book name and the missing-subject alert are
 * supplied to the inherited query service.
 */
using System;
using System.Data;
using System.Linq;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using IndustryTradeServer.FAManage.DAL.Report;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.FAManage.Report.AssReport.CustomerReport
{
    public class AtypeCustomerBalanceQueryService : AssReportQueryParentService
    {
        public override void Initialize()
        {
            base.Initialize();

            Context["CustomerTreeData"] = GetCtypeTreeData(CurrentUser.GetCurrentUserId());
        }

        /// <summary>
        /// Builds an unlabeled root holding one fixed top node whose data is "00000", the parid
        /// value of top-level rows, then fills it starting from level 0.
        /// </summary>
        private TreeNodeData GetCtypeTreeData(string operatorId)
        {
            DataTable ctypeData = MtypeAnalysisDAL.GetCtypeData(operatorId);

            TreeNodeData root = new TreeNodeData();

            LoadChild(root.AddChild("客户资料", (object)"00000"), ctypeData, 0);
            return root;
        }

        private void LoadChild(TreeNodeData node, DataTable data, int level)
        {
            // level is a copy, so each recursive call works one depth lower while all siblings
            // share one depth. Example: on the top node with level 0, the select becomes parid
            // '00000' AND leveal 1. A child with typeid 00012 and sonnum 3 then runs parid '00012'
            // AND leveal 2.
            level++;
            DataRow[] childRows = data.Select(string.Format("parid = '{0}' AND leveal = {1}",
                node.Data == null ? "00000" : node.Data.ToString(), level));
            foreach (DataRow row in childRows)
            {
                TreeNodeData childNode = node.AddChild(row["fullname"].ToString(), row["typeid"].ToString());
                // Rows with sonnum 0 are leaves, and no further select runs for them.
                if (AppUtils.ToInt32(row["sonnum"]) > 0)
                    LoadChild(childNode, data, level);
            }
        }

        protected override string GetBookName()
        {
            return "CKX";
        }

        protected override void AlertNotHasAss()
        {
            throw new Exception("系统没有核算客户的会计科目。");
        }

        /// <summary>
        /// 检查科目是否核算了客户
        /// </summary>
        /// <param name="atypeId"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public bool CheckAtypeAsstacnt(string atypeId)
        {
            using (Galbenia.Web.Script.DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Yields 1 only when a subject row with this id has CheckClient set, so an unknown
                // id gives false.
                string sql = @"if exists(Select 1 From AtypeCw Where TypeId = @TypeId and CheckClient = 1)
                                    Select 1
                                Else
                                    Select 0";
                dbHelper.AddParameter("@TypeId", atypeId);
                
                return dbHelper.ExecuteIntSQL(sql) == 1;
            }
        }
    }
}
