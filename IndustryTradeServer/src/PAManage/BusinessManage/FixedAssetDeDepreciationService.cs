/*
 * Exposes one action that reverses depreciation for the current period by running a stored
 * procedure and returning its return value.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.PAManage.BusinessManage
{
    /// <summary>
    /// 反计提折旧
    /// </summary>
    public class FixedAssetDeDepreciationService : FixedAssetBaseService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        #region 反计提折旧显示的方法

        /// <summary>
        /// 反计提折旧
        /// </summary>
        [NeedSyncProxy]
        [WebMethod]
        public int DeDepreciation()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // 需要当前期间
                dbHelper.AddParameter("@szPeriod", GetCurrentPeriod());
                // The page receives the procedure's return value, not a row set.
                int count = dbHelper.ExecuteReturnValueProcedure("P_GD_FixBackdep");
                return count;
            }
        }

        #endregion
    }
}
