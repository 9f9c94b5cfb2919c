/*
 * Backs the fixed-asset change page. Initialize runs the base setup and then publishes a grid data
 * source built from the shared queryParams field, which SetQueryParams fills with defaults. The
 * web methods guard a new change. isdel reports whether the asset is missing or flagged deleted.
 * CheckNextPeriod builds on isdel and refuses a change when the asset is deleted, already has a
 * type C change in the current or a later period of this year, or has depreciation recorded after
 * the current period.
 */
using System.Data;
using System.Linq;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using Galbenia.Web.Ajax;

namespace IndustryTradeServer.PAManage.BusinessManage
{
    /// <summary>
    /// 固定资产变更
    /// </summary>
    public class FixedAssetChangeService : FixedAssetBaseService
    {
        public override void Initialize()
        {
            base.Initialize();
            // Runs after base.Initialize, so the grid reflects whatever queryParams holds at that
            // point; GetGridData builds its source from the queryParams field, not from its
            // argument.
            Context["dataSource"] = GetGridData(queryParams);
        }
        protected override void SetQueryParams()
        {
            base.SetQueryParams();
            queryParams["szcuroperateid"] = 0;
            queryParams["m1"] = 0;
            queryParams["m2"] = 0;
            queryParams["forderno"] = -1;
            queryParams["szdepid"] = "";
            queryParams["IsChanged"] = "";
        }
        public FixedAssetChangeDataSource GetGridData(IHashObject param)
        {
            return new FixedAssetChangeDataSource(AppUtils.ConnectionString, queryParams as HashObject);
        }
        /// <summary>
        /// 判断是否已删除
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public bool isdel(int id)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // A missing record counts as deleted: when the existence query yields 0, the
                // method returns true without reading the deleted flag.
                string sql = CheckExists("Select 1 from T_GD_fixdetail where vchcode = @id");
                db.AddParameter("@id", id);
                if (db.ExecuteIntSQL(sql) == 0)
                    return true;
                sql = "Select deleted from T_GD_fixdetail where vchcode = @id";
                db.AddParameter("@id", id);
                DataRow dr = db.ExecuteSingleRowSQL(sql);
                // Only a deleted value of 0 means the asset is still live; any other value is
                // reported as deleted.
                if (AppUtils.ToInt32(dr["deleted"]) == 0)
                    return false;
                else
                    return true;
            }
        }
        [WebMethod]
        [NeedSyncProxy]
        public void CheckNextPeriod(int id)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // Each CheckError call gets the condition under which the change is refused,
                // together with the message to show.
                CommonFunc.CheckError(isdel(id), "该固定资产已经被减少或删除，不能再做变更。");
                //判断数据库中是否有当期间或以后期间对该项固定资产的变更
                string sql = CheckExists(
                    "Select 1 from T_GD_fixchange where  ChangeType = @sztype and  period >= @period and [year] = @year and fixcode = @code");
                db.AddParameter("@sztype", "C");
                db.AddParameter("@period", GetCurrentPeriod());
                db.AddParameter("@year", GetCurrentYear());
                db.AddParameter("@code", id);
                // The period test uses >=, so a change already made in the current period also
                // blocks a new one.
                CommonFunc.CheckError(db.ExecuteIntSQL(sql) == 1, "此固定资产本期间或以后期间已有变更，不能再做变更。");
                sql = CheckExists("Select 1 From T_GD_fixdepdetail Where FixCode = @id And Period > @period");
                db.AddParameter("@id", id);
                db.AddParameter("@period", GetCurrentPeriod());
                // This test uses >, so depreciation recorded in the current period itself does not
                // block a change.
                CommonFunc.CheckError(db.ExecuteIntSQL(sql) == 1, "此固定资产本会计期间之后已有固定资产折旧，不能再做变更。");
            }
        }
    }
}
