/*
 * Lists the product price columns and lets the page change each column's visibility and display
 * name in T_JXC_PtypePriceColumn, with every statement keyed by the column's DataField. Initialize
 * loads the list once through the same ReadData method the page can call later, and
 * GetShowNameCount reports how many other columns already use a candidate name.
 */
using Galbenia.Web.Ajax;
using System.Data;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.BasicInfo.BusinessManage
{
    /// <summary>
    /// 商品价格配置
    /// </summary>
    public class PtypePriceSettingService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            // The page receives the price column list on its first load, through the same query
            // that ReadData runs when called later.
            Context["DataSource"] = ReadData();
        }

        [WebMethod]
        public DataTable ReadData()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteProcedure("P_XIWA_LoadPtypePriceConfig");
            }
        }

        /// <summary>
        /// 设置显示与否
        /// </summary>
        [WebMethod]
        public void SetVisible(IHashObject RowData)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@DataField", RowData.GetValue<string>("datafield"));
                // Only the Visible value of the row whose DataField matches is changed; the other
                // fields in RowData are not read.
                dbHelper.AddParameter("@Visible", RowData.GetValue<int>("visible"));
                dbHelper.ExecuteNonQuerySQL("update T_JXC_PtypePriceColumn set Visible = @Visible where DataField = @DataField");
            }
        }

        [NeedSyncProxy]
        [WebMethod]
        public int GetShowNameCount(string showname, string datafield)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@DataField", datafield);
                dbHelper.AddParameter("@ShowName", showname);
                // ShowName is compared after falling back to fieldname when it is empty, so a
                // column with ShowName '' and fieldname 'Price1' counts as 'Price1'. The column
                // identified by DataField is left out, so renaming a column to its current name
                // returns 0.
                return dbHelper.ExecuteIntSQL("SELECT COUNT(1) AS c FROM T_JXC_PtypePriceColumn WHERE CASE WHEN ShowName = '' THEN fieldname ELSE ShowName end = @ShowName and DataField <> @DataField");
            }
        }

        [WebMethod]
        public void UpdateShowName(string showname, string datafield)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@DataField", datafield);
                dbHelper.AddParameter("@ShowName", showname);
                // The new name is written as given, with no check of its own; GetShowNameCount is
                // the separate check for duplicates.
                dbHelper.ExecuteNonQuerySQL("update T_JXC_PtypePriceColumn set ShowName = @ShowName where DataField = @DataField");
            }
        }
    }
}
