/*
 * Base class for account analysis condition pages. Initialize fills Context with the current
 * period, the login date and the list of account level choices. The web methods build an item tree
 * recursively through LoadChild. They also list basic records chosen by the first letter of
 * ModuleName, either under a chosen parent id or across all levels. Finally, they report, through
 * AssReportDAL, the first item in an XML batch that the query returns as lacking rights. Derived
 * pages such as AtypeItemAnalysisConditionService reuse LoadChild to build their own trees.
 */
namespace IndustryTradeServer.FAManage.Report.AtypeAnalysis
{
    using Galbenia.Web;
    using Galbenia.Web.Ajax;
    using Galbenia.Web.Script;
    using IndustryTradeServer.FAManage.Common;
    using IndustryTradeServer.FAManage.DAL.Report;
    using ServerCommonLibrary.Common;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Runtime.CompilerServices;

    public abstract class AtypeAnalysisConditionParentService : AccountQueryBaseService
    {
        public override void Initialize()
        {
            base.Initialize();
            base.Context["CurPeriod"] = this.GetPeriod();
            base.Context["LoginDate"] = CurrentUser.GetCurrentLogOnDate();
            base.Context["AtypeLeveal"] = GetAtypeLeveal();
        }

        /// <summary>
        /// 返回科目级次
        /// </summary>
        /// <returns></returns>
        public static List<IHashObject> GetAtypeLeveal()
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                // The first choice, value -1, stands for last-level accounts, and numbered levels
                // follow it.
                List<IHashObject> list = new List<IHashObject>();
                IHashObject item = new HashObject();
                item["text"] = "末级科目";
                item["value"] = -1;
                list.Add(item);
                string sQLStatement = "Select Max(Leveal) as nLeveal From AtypeCw Where Deleted = 0";
                int num = helper.ExecuteIntSQL(sQLStatement);
                // The loop runs from 1 to max minus 1, and each entry shows i but carries i + 1.
                // Example: if the deepest undeleted account is at level 3, the list is (-1), ("1",
                // 2), ("2", 3). If max is 1 or less, only the first entry is returned.
                for (int i = 1; i < num; i++)
                {
                    item = new HashObject();
                    item["text"] = i.ToString();
                    item["value"] = i + 1;
                    list.Add(item);
                }
                return list;
            }
        }

        [WebMethod, NeedSyncProxy]
        public TreeNodeData GetMtypeTreeData(string parTypeId)
        {
            DataTable data = MtypeAnalysisDAL.GetMtypeData(parTypeId);
            TreeNodeData node = new TreeNodeData();
            // An empty parent id wraps the rows under a root labelled "项目资料" with data "00000".
            // Otherwise the rows go straight onto an unlabelled root. That root's Data is null, so
            // LoadChild still looks for level-1 rows with parid "00000".
            if (string.IsNullOrEmpty(parTypeId))
            {
                this.LoadChild(node.AddChild("项目资料", "00000"), data, 0);
            }
            else
            {
                this.LoadChild(node, data, 0);
            }
            return node;
        }

        /// <summary>
        /// Attaches rows whose parid equals the node's data, or "00000" for a node without data,
        /// and whose leveal is one more than the caller's level. It then recurses into each row
        /// whose sonnum is above 0, using that row's typeid as the new parent. Example: a call with
        /// level 0 selects leveal 1 under "00000". A child "00001" with sonnum 2 then triggers a
        /// call that selects leveal 2 rows whose parid is "00001".
        /// </summary>
        protected void LoadChild(TreeNodeData node, DataTable data, int level)
        {
            level++;
            DataRow[] rowArray = data.Select(string.Format("parid = '{0}' AND leveal = {1}", (node.Data == null) ? "00000" : node.Data.ToString(), level));
            DataRow child = null;
            foreach (DataRow row in rowArray)
            {
                child = row;
                TreeNodeData childNode = node.AddChild(child["fullname"].ToString(), child["typeid"].ToString());
                if (AppUtils.ToInt32(child["sonnum"]) > 0)
                {
                    this.LoadChild(childNode, data, level);
                }
            }
        }

        [NeedSyncProxy, WebMethod]
        public DataTable GetMtypeBasicInfoBySelect(IHashObject queryParams)
        {
            string sql;
            // A missing MtypeId becomes empty, and single quotes are doubled because the value is
            // placed inside SQL string literals.
            string mtypeId = (queryParams.GetValue<string>("MtypeId") ?? string.Empty).Replace("'", "''");
            int mtypeLeveal = AppUtils.ToInt32(queryParams.GetValue<string>("MtypeLeveal"));
            // Only the first letter of ModuleName picks the source. D reads GetUserHasRightsD for
            // the current user id, and E reads Employee. C and S both read GetUserHasRightsB, with
            // isclient 1 and 0 respectively. M reads Mtype without deleted rows. Any other letter
            // leaves the SQL empty. A null or empty ModuleName makes Substring throw.
            switch (queryParams.GetValue<string>("ModuleName").Substring(0, 1))
            {
                case "D":
                    // This filter is shared by every branch. A parent id of "00000" takes all
                    // rows; otherwise typeId must begin with the id, compared with LIKE. A row's
                    // leveal must be between 1 and the requested level, and the row must either
                    // have sonnum 0 or a typeid five characters long per level. Example: level 2
                    // keeps level-1 rows with sonnum 0 plus level-2 rows whose typeid is 10
                    // characters, sorted by typeid.
                    sql = string.Format("select leveal,typeId,UserCode,FullName from GetUserHasRightsD('{0}') t  \r\n                                        where ('{1}' = '00000' OR LEFT(typeId, LEN('{1}')) like '{1}') and leveal <= {2}  and leveal > 0 \r\n                                        and (sonnum = 0 or len(typeid) = 5 * {2})  order by typeid ", new object[] { CurrentUser.GetCurrentUserId(), mtypeId, mtypeLeveal });
                    break;

                case "E":
                    sql = string.Format("select leveal,typeId,UserCode,FullName from Employee  \r\n                                        where ('{0}' = '00000' OR LEFT(typeId, LEN('{0}')) like '{0}') and leveal <= {1}  and leveal > 0 \r\n                                        and (sonnum = 0 or len(typeid) = 5 * {1})  order by typeid ", mtypeId, mtypeLeveal);
                    break;

                case "C":
                    sql = string.Format("select t.leveal,t.typeId,t.UserCode,t.FullName from GetUserHasRightsB('{0}') t  \r\n                                        where ('{1}' = '00000' OR LEFT(t.typeId, LEN('{1}')) like '{1}') and t.isclient = 1 and t.leveal <= {2}  and t.leveal > 0 \r\n                                        and (t.sonnum = 0 or len(t.typeid) = 5 * {2})  order by t.typeid ", new object[] { CurrentUser.GetCurrentUserId(), mtypeId, mtypeLeveal });
                    break;

                case "S":
                    sql = string.Format("select t.leveal,t.typeId,t.UserCode,t.FullName from GetUserHasRightsB('{0}') t  \r\n                                        where ('{1}' = '00000' OR LEFT(t.typeId, LEN('{1}')) like '{1}') and t.isclient = 0 and t.leveal <= {2}  and t.leveal > 0 \r\n                                        and (t.sonnum = 0 or len(t.typeid) = 5 * {2})  order by t.typeid ", new object[] { CurrentUser.GetCurrentUserId(), mtypeId, mtypeLeveal });
                    break;

                case "M":
                    sql = string.Format("select leveal,typeId,UserCode,FullName from Mtype  \r\n                                        where ('{0}' = '00000' OR LEFT(typeId, LEN('{0}')) like '{0}') and deleted <> 1 and leveal <= {1}  and leveal > 0 \r\n                                        and (sonnum = 0 or len(typeid) = 5 * {1})  order by typeid ", mtypeId, mtypeLeveal);
                    break;

                // An unmatched letter passes an empty SQL string on to SqlOpen.
                default:
                    sql = string.Empty;
                    break;
            }
            return AtypeAnalysisDAL.SqlOpen(sql);
        }

        /// <summary>
        /// Builds the same per-letter queries as GetMtypeBasicInfoBySelect, but without the
        /// parent-id condition, so it returns matching rows from every branch up to the requested
        /// level.
        /// </summary>
        [NeedSyncProxy, WebMethod]
        public DataTable GetMtypeBasicInfoByAll(IHashObject queryParams)
        {
            string sql;
            int mtypeLeveal = AppUtils.ToInt32(queryParams.GetValue<string>("MtypeLeveal"));
            switch (queryParams.GetValue<string>("ModuleName").Substring(0, 1))
            {
                case "D":
                    sql = string.Format("select leveal,typeId,UserCode,FullName from GetUserHasRightsD('{0}') t  \r\n                                        where leveal <= {1}  and leveal > 0 \r\n                                        and (sonnum = 0 or len(typeid) = 5 * {1})  order by typeid ", CurrentUser.GetCurrentUserId(), mtypeLeveal);
                    break;

                case "E":
                    sql = string.Format("select leveal,typeId,UserCode,FullName from Employee  \r\n                                        where leveal <= {0}  and leveal > 0 \r\n                                        and (sonnum = 0 or len(typeid) = 5 * {0})  order by typeid ", mtypeLeveal);
                    break;

                case "C":
                    sql = string.Format("select t.leveal,t.typeId,t.UserCode,t.FullName from GetUserHasRightsB('{0}') t  \r\n                                        where t.isclient = 1 and t.leveal <= {1}  and t.leveal > 0 \r\n                                        and (t.sonnum = 0 or len(t.typeid) = 5 * {1})  order by t.typeid ", CurrentUser.GetCurrentUserId(), mtypeLeveal);
                    break;

                case "S":
                    sql = string.Format("select t.leveal,t.typeId,t.UserCode,t.FullName from GetUserHasRightsB('{0}') t  \r\n                                        where t.isclient = 0 and t.leveal <= {1}  and t.leveal > 0 \r\n                                        and (t.sonnum = 0 or len(t.typeid) = 5 * {1})  order by t.typeid ", CurrentUser.GetCurrentUserId(), mtypeLeveal);
                    break;

                case "M":
                    sql = string.Format("select leveal,typeId,UserCode,FullName from Mtype  \r\n                                        where deleted <> 1 and leveal <= {0}  and leveal > 0 \r\n                                        and (sonnum = 0 or len(typeid) = 5 * {0})  order by typeid ", mtypeLeveal);
                    break;

                default:
                    sql = string.Empty;
                    break;
            }
            return AtypeAnalysisDAL.SqlOpen(sql);
        }

        /// <summary>
        /// The result starts as bRet true with an empty errMsg. If GetNotHaveRightsData returns any
        /// rows, bRet becomes false and errMsg holds only the first row's FullName.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public IHashObject HasBatchRights(string xml)
        {
            IHashObject result = new HashObject();
            result["bRet"] = true;
            result["errMsg"] = string.Empty;
            DataTable notHaveRightsData = AssReportDAL.GetNotHaveRightsData(xml);
            if (notHaveRightsData.Rows.Count > 0)
            {
                result["bRet"] = false;
                result["errMsg"] = notHaveRightsData.Rows[0]["FullName"].ToString();
            }
            return result;
        }

        /// <summary>
        /// Returns an empty string when the query yields no rows; otherwise it returns the first
        /// row's FullName. Callers therefore test for an empty string rather than a flag.
        /// </summary>
        [NeedSyncProxy, WebMethod]
        public string HasDepartmentBatchRights(string xml)
        {
            string str = string.Empty;
            DataTable departmentNoRightsData = AssReportDAL.GetDepartmentNoRightsData(xml);
            if (departmentNoRightsData.Rows.Count > 0)
            {
                str = departmentNoRightsData.Rows[0]["FullName"].ToString();
            }
            return str;
        }
    }
}
