/*
 * Backs the production template list page. Initialize fills the page context with the template
 * list for PageParams, whether the "生产模板" function is available to the current user, and the
 * quantity-footer setting. Web methods check whether a template exists, delete templates with
 * their detail lines, and return the detail product ids flagged cMode = 1 that are used for cost
 * calculation. They also expose permissions 1552 and 2110 and the initial-setup check to the
 * client.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Data;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Json;
using System.Xml.Serialization;
using Galbenia.XiWa.Script;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.StockManage.BusinessManage
{
    /// <summary>
    /// 生产模板显示页面
    /// </summary>
    public class GetPtypeProdureListService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            // The list is loaded once during page setup with the page's parameters; the client can
            // reload it through GetTemplateData.
            Context["dataSource"] = GetTemplateData(PageParams);
            Context["isVisible"] = CommonFunc.CheckFunction("生产模板", CurrentUser.GetCurrentUserId());
            Context["IsShowQtyFooter"] = CommonFunc.IsShowQtyFooter();
        }

        [WebMethod(), NeedSyncProxy()]
        public DataTable GetTemplateData(HashObject queryParams)
        {
            return BillProcFactory.QueryPtypeProdureList(queryParams);
        }

        [WebMethod(), NeedSyncProxy()]
        public string GetProductTemplateStringLimit()
        {
            return CommonFunc.GetDetailLimitString(1552);
        }

        [WebMethod(), NeedSyncProxy()]
        public bool CheckPtypeProdure(int id)
        {
            DataTable dt = BillProcFactory.GetPtypeProdure(id);
            // True when the lookup returns at least one row in its default view.
            return dt.DefaultView.Count > 0;
        }

        [WebMethod(), NeedSyncProxy()]
        public int DelProductAssemble(List<int> prids)
        {
            // count grows once per id, whatever the statements delete, so it equals the number of
            // ids passed in.
            int count = 0;
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                foreach (int prid in prids)
                {
                    dbHelper.AddParameter("@ID", prid);
                    // Header and detail rows for one id are deleted in a single batch; detail rows
                    // are matched on NDXID.
                    dbHelper.ExecuteNonQuerySQL(@"DELETE FROM PtypeProdureNdx WHERE [ID] = @ID
                                                DELETE FROM PtypeProdureDly WHERE [NDXID] = @ID
                                                SELECT @@ROWCOUNT");
                    count++;
                }
            }
            return count;
        }

        [WebMethod(), NeedSyncProxy()]
        public DataTable GetProductAssembleCostCalcPtype(int id)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@ID", id);
                // Returns the product ids of detail lines with cMode = 1 under template id.
                return dbHelper.ExecuteSQL("select ptypeid from PtypeProduredly where ndxid=@ID and cMode=1");
            }
        }

        [WebMethod(), NeedSyncProxy()]
        public string GetPtypeForCalcCost(int id)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@ID", id);
                // FOR XML PATH('') joins the ids, each followed by a comma, so two lines P1 and P2
                // give "P1,P2,". With no matching lines the subquery is NULL, and
                // DBNull.ToString() returns an empty string.
                DataRow dr = dbHelper.ExecuteFirstRowSQL(@"select (select ptypeid+',' from PtypeProduredly 
                    where cMode = 1 and ndxid = @ID FOR XML PATH('')) as ptypeid");
                return dr["ptypeid"].ToString();
            }
        }

        [WebMethod(), NeedSyncProxy()]
        public bool GetCostCaculateRight()
        {
            // Cost-calculation right, read as permission 2110.
            return CommonFunc.GetLimit(2110);
        }

        [WebMethod(), NeedSyncProxy()]
        public bool CheckIniOver()
        {
            return CommonFunc.CheckIniOver();
        }

        [WebMethod(), NeedSyncProxy()]
        public bool CheckModelIsExists(int modelId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@ID", modelId);
                string strSql = "Select * From PtypeProdureNdx Where ID =@ID";
                // The template counts as present when ExecuteIntSQL returns anything other than 0
                // for the lookup by ID.
                return dbHelper.ExecuteIntSQL(strSql) == 0 ? false : true;
            }
        }
    }
}
