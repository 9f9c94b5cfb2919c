/*
 * Backs the page that sets up the debit balance two-dimensional table. Initialize exposes the
 * current year. GetDirection forwards to ReportDAL. The two sub-column methods wrap a ReportDAL
 * result in a HashObject with the keys "value" and "table". GetSonColAtype reads the typed fields
 * retCode and retDataTable, while P_XIWA_GetSonColAtype reads the string keys "retCode" and
 * "retDataTable".
 */
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using CommonServer.Report;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using Galbenia.XiWa.Script;
using Galbenia.XiWa;
using IndustryTradeServer.FAManage.Common;
using IndustryTradeServer.FAManage.DAL.Report;
using ServerCommonLibrary.Bills;

namespace IndustryTradeServer.FAManage.Report
{
    /// <summary>
    /// 设置借方余额二维表
    /// </summary>
    public class DlaSonColService : FAManageService
    {
        public override void Initialize()
        {
            base.Initialize();

            // The year is stored as a string.
            Context["Year"] = CommonFunc.GetCurrentYear().ToString();
        }

        /// <summary>
        /// 获取会计科目的方向
        /// </summary>
        /// <param name="atypeID">会计科目的ID</param>
        /// <returns>科目方向</returns>
        [WebMethod, NeedSyncProxy]
        public string GetDirection(string atypeID)
        {
            return ReportDAL.GetDirection(atypeID);
        }

        /// <summary>
        /// Returns the procedure's return code under "value" and its table under "table".
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetSonColAtype(IHashObject param)
        {
            IHashObject retValue = new HashObject();

            DefaultProcReturnValue retDefaultValue = ReportDAL.P_CW_GetSonColAtype(param);

            // Uses the same "value" and "table" keys as P_XIWA_GetSonColAtype, so the client reads
            // both results in one shape.
            retValue.Add("value", retDefaultValue.retCode);
            retValue.Add("table", retDefaultValue.retDataTable);

            return retValue;
        }

        #region 联查余额调节表（辅助）
        /// <summary>
        /// 获取会计科目的余额
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>返回值与数据表</returns>
        [WebMethod, NeedSyncProxy]
        public IHashObject P_XIWA_GetSonColAtype(IHashObject param)
        {
            IHashObject retValue = new HashObject();

            IHashObject retDefaultValue = ReportDAL.P_XIWA_GetSonColAtype(param);

            // Here the DAL result is a hash object, so the fields are looked up by name rather
            // than read as properties.
            retValue.Add("value", retDefaultValue["retCode"]);
            retValue.Add("table", retDefaultValue["retDataTable"]);

            return retValue;
        }
        #endregion
    }
}
