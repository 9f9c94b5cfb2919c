/*
 * Serves the supplier list report on top of a shared list service. Initialize sets the caption to
 * 供应商 (supplier) for the shared report. The web methods look up suppliers through BaseInfoProc,
 * resolve the full name of a supplier that has an alternate-code index entry, and delete alternate
 * codes.
 */
using System.Linq;
using System.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using System.Data;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.BasicInfo.Report
{
    /// <summary>
    /// 供应商列表 Service
    /// </summary>
    public class BtypeListService : CommonServer.Report.BaseListService
    {
        public override void Initialize()
        {
            base.Initialize();
            // The shared base report reads this caption, so it has to be set after base.Initialize
            // has prepared the Context.
            Context["baseInfoCaption"] = "供应商";
        }
        /// <summary>
        /// 获取供应商信息
        /// </summary>
        /// <param name="btypeid"></param>
        /// <param name="isclient"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetBtypeList(string btypeid, int isclient)
        {
            return ServerCommonLibrary.Proc.BaseInfoProc.GetBtypeList(btypeid,isclient);
        }

        [WebMethod, NeedSyncProxy]
        public string GetBtypeOtherCodeFullName(string btypeid)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                // The query starts from BtypeOtherCodeNdx, so an empty string comes back when the
                // id has no alternate-code entry. With the LEFT JOIN, an entry whose Btype row is
                // missing returns a DBNull fullname, and ToString turns that into an empty string.
                string sqlTxt = @"select n.btypeid, b.fullname from BtypeOtherCodeNdx n LEFT JOIN dbo.Btype b ON b.typeId = n.btypeid where n.btypeid = @btypeid";
                helper.AddParameter("@btypeid", btypeid);
                DataTable dt = helper.ExecuteSQL(sqlTxt);
                if (dt.Rows.Count > 0)
                    return dt.Rows[0]["fullname"].ToString();
                return string.Empty;
            }
        }

        [WebMethod]
        public void DeleteBtypeOtherCode(string ptypeid)
        {
            // The argument is passed on as given, even though it is named ptypeid.
            ServerCommonLibrary.Proc.BaseInfoProc.P_BAS_DeleteBtypeOtherCode_Btype(ptypeid);
        }
    }
}
