/*
 * Loads a fixed group of system settings from T_Gbl_SysCon when the page initializes and publishes
 * them into Context for the client, and lets the client write one setting back. Initialize runs
 * the base setup first and then LoadData. LoadData turns each row's Stats into either a boolean
 * (Stats equal to 1) or a raw integer, and usually pairs it with a key ending in Tag that holds
 * the row's ConId. SaveOneCon updates Stats for one ConId, and the Tag values are exactly such
 * ids.
 */
using System.Data;

using Galbenia.Web.Ajax;
using Galbenia.Web.Script;

using ServerCommonLibrary.Common;

namespace IndustryTradeServer.SysMaintainManage.BusinessManage {
    /// <summary>
    /// 高级设置服务
    /// </summary>
    public class AdvancedConfigService : PageService {

        /// <summary>
        /// 重写Initialize方法进行一些处理
        /// </summary>
        public override void Initialize() {
            base.Initialize();
            //加载数据
            LoadData();
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        private void LoadData() {
            using (var dbHelper = AppUtils.CreateDBHelper()) {

                // Selects ConId 170 through 184 plus 143, 149, 159 and 162. Rows 181 to 184 match
                // this filter but no case below handles them, so they add nothing to Context. A
                // ConId missing from the table leaves its Context keys unset.
                string sql = "Select ConId, Stats, Comment From T_Gbl_SysCon " +
                "Where (ConId >= 170 and ConId <= 184) or ConId in (143, 149, 159, 162)";

                DataTable dt = dbHelper.ExecuteSQL(sql);
                for (int i = 0; i < dt.Rows.Count; i++) {
                    // Columns are read as conid, stats and comment. DataTable column lookup
                    // ignores case, so these match ConId, Stats and Comment in the query.
                    int tag = AppUtils.ToInt32(dt.Rows[i]["conid"]);
                    switch (tag) {
                        case 143:
                            // A flag is true only when Stats is exactly 1; 0, 2 or a negative
                            // value all give false.
                            Context["UseUD34"] = AppUtils.ToInt32(dt.Rows[i]["stats"]) == 1;
                            Context["UseUD34Tag"] = tag;
                            break;
                        case 149:
                            Context["UseBaseSelectorTree"] = AppUtils.ToInt32(dt.Rows[i]["stats"]) == 1;
                            Context["UseBaseSelectorTreeTag"] = tag;
                            break;
                        case 159:
                            Context["UseReportFilter"] = AppUtils.ToInt32(dt.Rows[i]["stats"]) == 1;
                            Context["UseReportFilterTag"] = tag;
                            break;
                        case 162:
                            Context["UsePtypeImagePrint"] = AppUtils.ToInt32(dt.Rows[i]["stats"]) == 1;
                            Context["UsePtypeImagePrintTag"] = tag;
                            break;
                        case 170:
                            Context["BarCodeRepeat"] = AppUtils.ToInt32(dt.Rows[i]["stats"]) == 1;
                            Context["BarCodeRepeatTag"] = tag;
                            break;
                        case 171:
                            // Unlike the flags, 171 is kept as the raw Stats integer and gets no
                            // Tag key; 174 below is handled the same way.
                            Context["DefaultStock"] = AppUtils.ToInt32(dt.Rows[i]["stats"]);
                            break;
                        case 172:
                            Context["ModifyBillEtype"] = AppUtils.ToInt32(dt.Rows[i]["stats"]) == 1;
                            Context["ModifyBillEtypeTag"] = tag;
                            break;
                        case 173:
                            Context["ManageBillDate"] = AppUtils.ToInt32(dt.Rows[i]["stats"]) == 1;
                            Context["ManageBillDateTag"] = tag;
                            break;
                        case 174:
                            Context["VoucherSummary"] = AppUtils.ToInt32(dt.Rows[i]["stats"]);
                            break;
                        case 175:
                            Context["SaleOrderUseCreditControl"] = AppUtils.ToInt32(dt.Rows[i]["stats"]) == 1;
                            Context["SaleOrderUseCreditControlTag"] = tag;
                            break;
                        case 176:
                            Context["SaleOrderCheckMinSalePrice"] = AppUtils.ToInt32(dt.Rows[i]["stats"]) == 1;
                            Context["SaleOrderCheckMinSalePriceTag"] = tag;
                            break;
                        case 177:
                            Context["CanSaleOverDue"] = AppUtils.ToInt32(dt.Rows[i]["stats"]) == 1;
                            // Settings 177 to 180 also expose the row's Comment text as a hint; a
                            // null Comment becomes an empty string through ToString on DBNull.
                            Context["SaleOverDueHint"] = dt.Rows[i]["comment"].ToString();
                            Context["CanSaleOverDueTag"] = tag;
                            break;
                        case 178:
                            Context["SalePriceZero"] = AppUtils.ToInt32(dt.Rows[i]["stats"]) == 1;
                            Context["SalePriceZeroHint"] = dt.Rows[i]["comment"].ToString();
                            Context["SalePriceZeroTag"] = tag;
                            break;
                        case 179:
                            Context["BuyPriceZero"] = AppUtils.ToInt32(dt.Rows[i]["stats"]) == 1;
                            Context["BuyPriceZeroHint"] = dt.Rows[i]["comment"].ToString();
                            Context["BuyPriceZeroTag"] = tag;
                            break;
                        case 180:
                            Context["CheckBillGatheringDate"] = AppUtils.ToInt32(dt.Rows[i]["stats"]) == 1;
                            Context["BillGatheringDateHint"] = dt.Rows[i]["comment"].ToString();
                            Context["CheckBillGatheringDateTag"] = tag;
                            break;
                        case 160:
                        case 161:
                        case 163:
                        case 164:
                        case 165:
                        case 166:
                        case 167:
                        case 168:
                        case 169:
                            //不处理
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// 保存一项配置
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public void SaveOneCon(int AConId, int AStats) {
            // Writes AStats into the row whose ConId equals AConId, binding both as parameters. If
            // no row has that id, nothing changes and no error is raised here. Context is not
            // reloaded, so values read by LoadData stay as they were until the page initializes
            // again.
            using (var dbHelper = AppUtils.CreateDBHelper()) {
                string sql = "Update T_Gbl_SysCon Set Stats = @Stats Where ConId = @ConId";
                dbHelper.AddParameter("@Stats", AStats);
                dbHelper.AddParameter("@ConId", AConId);
                dbHelper.ExecuteNonQuerySQL(sql);
            }
        }
    }
}
