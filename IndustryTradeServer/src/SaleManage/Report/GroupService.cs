/*
 * Backs the "my query" grouping page for function number 1655, scoped to the current user.
 * Initialize loads the group list, the stock list and the saved group configuration into the
 * context by calling the same web methods the page can call later. Reads and single-entry saves go
 * through P_Jxc_Group and P_Jxc_Group_Save, and SaveGroup repeats SetGroup for each submitted
 * entry. The whole configuration is read with a parameterized query on t_jxc_GroupDetail and
 * written back as one XML string through P_Jxc_SaveGroupCondition.
 */
using System.Data;
using System.Web;

using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using CommonServer.Report;

using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.SaleManage.Report
{
    public class GroupService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();

            this.Context["FormCaption"] = "我的查询";
            this.Context["GroupCaption"] = "组列表";
            this.Context["ChooseCaption"] = "请选择";

            // Both lists use lmode "G" with empty name and type filters and group 0; they differ
            // only in cmode, "M" for groups and "N" for stocks.
            this.Context["group"] = GetGroups("M", "G", "", "", 0);
            this.Context["stock"] = GetStocks("N", "G", "", "", 0);
            this.Context["GroupConfig"] = GetAllGroupConfig();
        }

        /// <summary>
        /// 返回商品信息
        /// </summary>
        /// <param name="cmode"></param>
        /// <param name="lmode"></param>
        /// <param name="fullname"></param>
        /// <param name="typeid"></param>
        /// <param name="groupid"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public DataTable GetStocks(string cmode, string lmode, string fullname, string typeid, int groupid)
        {
            DataTable result = OperationReportProc.P_Jxc_Group(cmode, lmode, fullname, typeid, groupid, CurrentUser.GetCurrentUserId(), 1655);

            // Numbers each row by position: a row at index 0 with fullname "Bolt" becomes
            // "1:Bolt", and the row at index 1 gets the prefix "2:".
            for (int i = 0; i < result.DefaultView.Count; i++)
            {
                DataRow parentRow = result.Rows[i];
                parentRow["fullname"] = string.Format("{0}:{1}", (i + 1).ToString(), parentRow["fullname"].ToString());
                result.Rows[i].SetParentRow(parentRow);
            }

            return result;
        }

        /// <summary>
        /// 返回分组信息
        /// </summary>
        /// <param name="cmode"></param>
        /// <param name="lmode"></param>
        /// <param name="fullname"></param>
        /// <param name="typeid"></param>
        /// <param name="groupid"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public DataTable GetGroups(string cmode, string lmode, string fullname, string typeid, int groupid)
        {
            return OperationReportProc.P_Jxc_Group(cmode, lmode, fullname, typeid, groupid, CurrentUser.GetCurrentUserId(), 1655);
        }

        /// <summary>
        /// 保存组代码和组名
        /// </summary>
        /// <param name="cmode"></param>
        /// <param name="lmode"></param>
        /// <param name="fullname"></param>
        /// <param name="typeid"></param>
        /// <param name="groupid"></param>
        [WebMethod, NeedSyncProxy]
        public int SetGroup(string cmode, string lmode, string fullname, string typeid, int groupid)
        {
            return OperationReportProc.P_Jxc_Group_Save(cmode, lmode, fullname, typeid, groupid, CurrentUser.GetCurrentUserId(), 1655);
        }

        /// <summary>
        /// 保存分组信息
        /// </summary>
        /// <param name="param"></param>
        /// <param name="groupid"></param>
        [WebMethod, NeedSyncProxy]
        public void SaveGroup(HashObjectList param,int groupid)
        {
            int result;
            foreach (HashObject entry in param)
            {
                // A missing cmode defaults to "I" and a missing typeid to an empty string; lmode
                // is always "G", fullname is empty, and every entry uses the same groupid.
                result = SetGroup(entry.GetValue<string>("cmode", "I"), "G", "", entry.GetValue<string>("typeid", ""), groupid);
                // Each save result is checked before the next entry is processed, and entries
                // already saved are not rolled back by this method.
                CommonFunc.CheckError(result < 0, "保存失败。");
            }
        }

        //获取配置设置的分组条件
        [WebMethod, NeedSyncProxy]
        public DataTable GetAllGroupConfig()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@FunctionNo", 1655);
                dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());

                // Parameters carry the function number and the current user, and the ORDER BY
                // keeps the rows of one group together, sorted by BaseType and then TypeID.
                return dbHelper.ExecuteSQL(@"SELECT GroupID, TypeID, BaseType 
                                            FROM dbo.t_jxc_GroupDetail
                                            WHERE FunctionNo = @FunctionNo
                                            AND etypeId = @OperatorID
                                            ORDER BY GroupID, BaseType, TypeID");
            }
        }

        /// <summary>
        /// Sends the whole configuration as one XML string, together with function 1655 and the
        /// current user, to P_Jxc_SaveGroupCondition; the XML is passed through without being read
        /// here.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public void SaveAllGroupConfig(string saveDataXml)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@DetailXML", saveDataXml);
                dbHelper.AddParameter("@FunctionNo", 1655);
                dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                dbHelper.ExecuteNonQueryProcedure("P_Jxc_SaveGroupCondition");
            }
        }
    }
}
