/*
 * Sets up the fixed-asset work-time page by placing a FixedAssetWorkTimeTotalDataSource, built
 * from the connection string and queryParams, in Context. It also offers a lookup of an asset type
 * name by id.
 */
using System;

using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using CommonServer.Report;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.PAManage.BusinessManage {
	/// <summary>
	/// 固定资产使用时间统计
	/// </summary>
	public class FixedAssetWorkTimeTotalService : FixedAssetBaseService {
		public override void Initialize() {
			base.Initialize();

			Context["dataSource"] = GetGridData(queryParams);
		}

		public FixedAssetWorkTimeTotalDataSource GetGridData(IHashObject param) {
            // Builds the source from the queryParams field.
            return new FixedAssetWorkTimeTotalDataSource(AppUtils.ConnectionString, queryParams as HashObject);
		}

		[WebMethod(), NeedSyncProxy()]
        public string GetFixedAssetType(int id)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@id", id);
                // Reads fullname from the mode-1 row with the given orderno. When there is no row,
                // the null scalar converts to an empty string.
                return Convert.ToString(db.ExecuteScalerSQL("Select fullname From t_gd_fixbasic where mode = 1 and orderno = @id"));
            }
        }
	}
}
