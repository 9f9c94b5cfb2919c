/*
 * Builds the starting state for a bill data export query page. Initialize gathers a date range,
 * four type ids each paired with its looked-up full name, a draft flag and a summary into one
 * HashObject stored as Context["dataSource"], and stores the list of document types as
 * Context["VchList"]. Every type id passes through GetDefaultValue, so a missing id is stored as
 * "00000" and its name is looked up for that code.
 */
using System.Linq;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using System.Data;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.SysMaintainManage.BusinessManage
{
    public class ExportBillDataQueryService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            HashObject data = new HashObject();
            // When no dates are passed, the range covers the current period from its start date to
            // its end date.
            data["BeginDate"] = PageParams.GetValue<string>("BeginDate", CommonFunc.CurrJxcPeriodToStartDate());
            data["EndDate"] = PageParams.GetValue<string>("EndDate", CommonFunc.CurrJxcPeriodToEndDate());

            data["btypeid"] = GetDefaultValue("btypeid");
            // The id and the name both read the same parameter, so they always match.
            data["bfullname"] = BaseLocalData.GetBtypeFullName(GetDefaultValue("btypeid"));

            data["etypeid"] = GetDefaultValue("etypeid");
            data["efullname"] = BaseLocalData.GetEtypeFullName(GetDefaultValue("etypeid"));

            data["projectid"] = GetDefaultValue("projectid");
            data["dfullname"] = BaseLocalData.GetDtypeFullName(GetDefaultValue("projectid"));

            data["ktypeid"] = GetDefaultValue("ktypeid");
            data["kfullname"] = BaseLocalData.GetKtypeFullName(GetDefaultValue("ktypeid"));

            // An absent isDraft reads as false, and an absent summary reads as an empty string.
            data["isDraft"] = PageParams.GetValue<bool>("isDraft", false);
            data["summary"] = PageParams.GetValue<string>("summary", "");
            Context["dataSource"] = data;

            Context["VchList"] = GetVchType();
        }

        private string GetDefaultValue(string key)
        {
            if (string.IsNullOrEmpty(PageParams.GetValue<string>(key)))
            {
                // A missing or empty parameter falls back to "00000", which the name lookups treat
                // as the default type.
                return "00000";
            }
            else
            {
                return PageParams.GetValue<string>(key);
            }
        }

        private DataTable GetVchType()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // This is a fixed list of document types offered for export, listed in type order.
                return dbHelper.ExecuteSQL(@"select [Name],Vchtype from dbo.GetVchtype() where Vchtype in(0,6,34,11,25,26,30,45,150,151,50,9,14,140,141) order by Vchtype");
            }
        }
    }
}
