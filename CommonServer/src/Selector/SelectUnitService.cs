/*
 * During initialization, loads the unit rows of one ptype, named by the ptypeid page parameter,
 * into Context. Rows with an empty UnitName are skipped and the rest are ordered by nUnit.
 */
using System.Data;

using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace CommonServer.Selector
{
    public class SelectUnitService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            Context["dataSource"] = GetData();
        }

        DataTable GetData()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = "Select UnitName as Units,UnitRate,nUnit as UnitType,BarCode From T_Jxc_PtypeUnit Where PTypeID=@PTypeID and UnitName <> '' order by nUnit";
                // A missing ptypeid is sent as an empty string.
                dbHelper.AddParameter("@PTypeID", PageParams.GetValue<string>("ptypeid", ""));
                return dbHelper.ExecuteSQL(sql);
            }
        }
    }
}
