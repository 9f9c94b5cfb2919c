/*
 * Lists salary items with their tax setting for the page and lets the client change one item's tax
 * value, first asking whether salary data already exists for it.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;

namespace IndustryTradeServer.WAManage.BusinessManage.Setting
{
    public class GZTaxSetService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            Context["dataSource"] = GZDbHelp.GetSalaryItemTaxList();
        }

        [NeedSyncProxy,WebMethod]
        public bool CheckHasSalaryData(int id)
        {
            // Id 3 is checked against piece-work records, and any other id against salary item
            // data.
            if (id == 3)
            {
                return GZDbHelp.CheckHasSalaryPiece();
            }
            else
            {
                return GZDbHelp.CheckSalaryItemData(id);
            }
        }

        [NeedSyncProxy, WebMethod]
        public void UpdateSalaryItemTax(int id, int tax)
        {
            GZDbHelp.UpdateSalaryItemTax(id, tax);
        }
    }
}
