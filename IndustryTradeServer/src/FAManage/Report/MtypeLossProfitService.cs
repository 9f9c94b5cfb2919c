/*
 * Page service for the project profit and loss report. GetMtypeLossData turns the client's list of
 * project rows into an XML document and resolves the begin and end periods. It then calls the
 * P_Xiwa_MtypeLossProfit procedure with paging turned off and returns its table.
 */
using System.Collections;
using System.Data;
using System.Collections.Generic;
using System.Text;
using CommonServer.Common;
using ServerCommonLibrary.Common;
using IndustryTradeServer.FAManage.DAL.Report;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using IndustryTradeServer.FAManage.Common;

namespace IndustryTradeServer.FAManage.Report
{
    /// <summary>
    /// 项目损益表页面服务
    /// </summary>
    public class MtypeLossProfitService : FAManageService
    {
        /// <summary>
        /// 初始化。
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// 获得项目损益表数据。
        /// </summary>
        /// <param name="atypeId">科目代码。</param>
        /// <param name="param">查询条件对象。</param>
        /// <returns>数据表。</returns>
        [WebMethod]
        public DataTable GetMtypeLossData(string atypeId, IHashObject param)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                StringBuilder sbMtypeXml = new StringBuilder();


                // baseInfoList must be present; a null list throws at its Count.
                IList baseInfoList = param.GetValue<IList>("baseInfoList");
                sbMtypeXml.Append("<Root>");

                for (int i = 0; i < baseInfoList.Count; i++)
                {
                    // Each row is read as a HashObject.
                    IHashObject item = baseInfoList[i] as HashObject;
                    // 合计行不要。
                    if (item.GetValue<int>("Sonnum") > 0) 
                        continue;

                    // Each kept row becomes a Record element carrying its original list index and
                    // its TypeId. For example, a list whose row 0 has Sonnum 2 and whose row 1 has
                    // TypeId "A" yields <Root><Record RowNo="1" MtypeId="A" /></Root>. RowNo
                    // therefore keeps the gaps left by skipped rows.
                    sbMtypeXml.Append("<Record ");
                    sbMtypeXml.Append(string.Format("RowNo=\"{0}\"{1}", i, " "));
                    sbMtypeXml.Append(string.Format("MtypeId=\"{0}\"{1}", item.GetValue<string>("TypeId"), " "));
                    sbMtypeXml.Append("/>");
                }
                sbMtypeXml.Append("</Root>");


                // The current period is read through the same DbHelper before any parameters are
                // added.
                int currentPeriod = CommonFunc.GetPeriod(db);

                int beginPeriod = AppUtils.ToInt32(param.GetValue<string>("BeginPeriod"));
                int endPeriod = AppUtils.ToInt32(param.GetValue<string>("EndPeriod"));

                // A value of 0 from AppUtils.ToInt32 falls back to the current period. For
                // example, with BeginPeriod 0, EndPeriod 5 and current period 3, the range sent is
                // 3 to 5.
                beginPeriod = beginPeriod == 0 ? currentPeriod : beginPeriod;
                endPeriod = endPeriod == 0 ? currentPeriod : endPeriod;


                db.AddParameter("@AtypeId", atypeId);
                db.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                db.AddParameter("@MtypeXml", sbMtypeXml.ToString());
                db.AddParameter("@BeginPeriod", beginPeriod);
                db.AddParameter("@EndPeriod", endPeriod);
                // Both flags are sent as 1 or 0; the key isCotainNoAccount is read exactly as
                // spelled.
                db.AddParameter("@nAccount", param.GetValue<bool>("isCotainNoAccount") ? 1 : 0);
                db.AddParameter("@nHideZero", param.GetValue<bool>("HideZero") ? 1 : 0);
                // Paging is switched off with IsPaging 0, and fixed values are passed for page
                // size 50, index 0 and total 0.
                db.AddParameter("@IsPaging", 0);
                db.AddParameter("@PageSize", 50);
                db.AddParameter("@PageIndex", 0);
                db.AddParameter("@PageTotal", 0);

                return db.ExecuteProcedure("P_Xiwa_MtypeLossProfit");
            }
        }
    }
}
