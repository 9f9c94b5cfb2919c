/*
 * Loads the unit names, rates and unit numbers of one product into the page context when the page
 * starts, for entering quantities by unit.
 */
using System.Data;

using Galbenia.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;

using ServerCommonLibrary.Common;


namespace CommonServer.Selector
{
	/// <summary>
	/// BillQtyInputService
	/// 换算百分比输入
	/// </summary>
	public class BillQtyInputService : PageService
	{
		public override void Initialize()
		{
            base.Initialize();
            // The query runs once during Initialize, and the page gets a finished table rather
            // than a pager.
            this.Context["dataSource"] = GetData();
		}

        private DataTable GetData()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Units with an empty name are skipped, and rows come back in nUnit order. A
                // missing ptypeid is bound as an empty string.
                string sql = @"Select UnitName as Units,UnitRate,nUnit as UnitType From T_Jxc_PtypeUnit Where PTypeID=@PTypeID and UnitName <>'' order by nUnit";
                dbHelper.AddParameter("@PTypeID", this.PageParams.GetValue<string>("ptypeid", ""));
                return dbHelper.ExecuteSQL(sql);
            }
        }
    }
}
