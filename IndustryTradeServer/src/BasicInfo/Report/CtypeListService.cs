/*
 * Extends the shared list page for trading units with a client caption. It adds lookups of a
 * unit's child list and of the unit name behind its extra codes, and deletion of a unit's extra
 * codes.
 */
using System.Data;
using Galbenia.Web.Ajax;
using System.Data.SqlClient;
using Galbenia.Web;
using Galbenia.Web.Script;
using Galbenia.XiWa;
using Galbenia.XiWa.Script;
using CommonServer.Report;
using ServerCommonLibrary;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.BasicInfo.Report
{
    /// <summary>
    /// 购销往来单位列表
    /// </summary>
    public class CtypeListService : BaseListService
    {
        public override void Initialize()
        {
            base.Initialize();
            Context["baseInfoCaption"] = "客   户";
        }

        /// <summary>
        /// 根据客户为父节点添加子节点
        /// </summary>
        [WebMethod]
        public IHashObject GetBtypeList(string btypeid, int isclient)
        {
            return BaseInfoProc.GetBtypeList(btypeid, isclient);
        }

        /// <summary>
        /// 根据btypeid查询btypeOtherCode表单位全称
        /// </summary>
        [NeedSyncProxy]
        [WebMethod]
        public string GetBtypeOtherCodeFullName(string btypeid)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@btypeid", btypeid);
                // The left join keeps a row for a btypeid present in BtypeOtherCodeNdx even
                // without a matching Btype. In that case fullname is DBNull and ToString gives an
                // empty string. Only the first row is read.
                DataTable dt = dbHelper.ExecuteSQL("select n.btypeid, b.fullname from BtypeOtherCodeNdx n LEFT JOIN dbo.Btype b ON b.typeId = n.btypeid where n.btypeid = @btypeid");
                if (dt.Rows.Count > 0)
                    return dt.Rows[0]["fullname"].ToString();
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// 删除单位多编码
        /// </summary>
        [WebMethod]
        public void DeleteBtypeOtherCode(string ptypeid)
        {
            BaseInfoProc.P_BAS_DeleteBtypeOtherCode_Btype(ptypeid);
        }
    }
}
