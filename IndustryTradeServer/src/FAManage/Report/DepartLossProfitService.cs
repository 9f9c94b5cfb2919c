/*
 * Produces department profit and loss data. GetDepartmentLossData turns the client's department
 * list into an XML string containing only entries without children. It then replaces zero periods
 * with the current period and calls P_Xiwa_DepartLossProfit with paging turned off.
 */
using System;
using System.Data;
using System.Text;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Proc;
using IndustryTradeServer.FAManage.Common;
using ServerCommonLibrary.Bills;

namespace IndustryTradeServer.FAManage.Report
{
    /// <summary>
    /// 部门损益表
    /// </summary>
    public class DepartLossProfitService : FAManageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

                
        /// <summary>
        /// 根据用户、部门信息获取部门损益表数据
        /// </summary>
        /// <param name="atypeId">会计科目的ID</param>
        /// <param name="param">参数</param>
        /// <returns>数据</returns>
        [WebMethod]
        public DataTable GetDepartmentLossData(string atypeId, IHashObject param)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                StringBuilder sbDepartMent = new StringBuilder();

                // The list comes from the client, and each entry is read as a HashObject.
                System.Collections.IList baseInfoList = param.GetValue<System.Collections.IList>("baseInfoList");

                sbDepartMent.Append("<Root>");

                int i = 0;

                while (i < baseInfoList.Count)
                {

                    IHashObject itemInfo = baseInfoList[i] as HashObject;
                    // Entries with Sonnum above 0 fall into the empty branch and are skipped, so
                    // only leaf entries become Record elements.
                    if (itemInfo.GetValue<int>("Sonnum") > 0)
                    {
                      
                    }
                    else 
                    {
                        // RowNo is the entry's index in the full list, so skipped parents leave
                        // gaps. For example, the list [parent, leaf, leaf] gives RowNo="1" and
                        // RowNo="2".
                        sbDepartMent.Append("<Record "); sbDepartMent.Append(string.Format("RowNo=\"{0}\"{1}", i, " "));
                        // Each record ends up as <Record RowNo="n" ProjectId="TypeId" /> inside
                        // <Root>.
                        sbDepartMent.Append(string.Format("ProjectId=\"{0}\"{1}", itemInfo.GetValue<string>("TypeId"), " "));
                        sbDepartMent.Append("/>");
                    }
                    i++;
                }


                sbDepartMent.Append("</Root>");

                // The current period is read once and used as the default for both ends of the
                // range.
                int nCurrentPeriod = CommonFunc.GetPeriod(db);
                int nBeginPeriod = AppUtils.ToInt32(param.GetValue<string>("BeginPeriod"));
                int nEndPeriod = AppUtils.ToInt32(param.GetValue<string>("EndPeriod"));
                // A period of 0 is replaced with the current period. For example, BeginPeriod 0
                // with current period 5 gives 5, while an EndPeriod of 7 stays 7.
                nBeginPeriod = nBeginPeriod == 0 ? nCurrentPeriod : nBeginPeriod;
                nEndPeriod = nEndPeriod == 0 ? nCurrentPeriod : nEndPeriod;

                db.AddParameter("@AtypeId", atypeId);
                db.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                db.AddParameter("@DepartMentXml", sbDepartMent.ToString());
                db.AddParameter("@BeginPeriod", nBeginPeriod);
                db.AddParameter("@EndPeriod", nEndPeriod);
                // Boolean flags become 1 or 0. The key "isCotainNoAccount" must match the client's
                // spelling exactly.
                db.AddParameter("@nAccount", param.GetValue<bool>("isCotainNoAccount") ? 1 : 0);
                db.AddParameter("@nHideZero", param.GetValue<bool>("HideZero") ? 1 : 0);
                // Paging is disabled, and the page size, index and total are passed as fixed
                // values.
                db.AddParameter("@IsPaging", 0);
                db.AddParameter("@PageSize", 50);
                db.AddParameter("@PageIndex", 0);
                db.AddParameter("@PageTotal", 0);

                return db.ExecuteProcedure("P_Xiwa_DepartLossProfit");
            }
        }
    }
}
