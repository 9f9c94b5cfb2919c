/*
 * Edits the summary grouping settings for one bill type. Initialize titles the page and loads the
 * grid through GetGroupSetting with false, and SaveSetting hands the edited XML to the procedure
 * wrapper.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using System.Data;

namespace CommonServer.PtypeBatchPrint
{
    /// <summary>
    /// 商品排序汇总设置
    /// </summary>
    public class PtypeBatchPrintSettingService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            Context["Title"] = GlobalStaticParams.GetBillName(PageParams.GetValue<int>("Vchtype")) + "汇总设置";
            Context["dataSource"] = GetGridData(PageParams.GetValue<int>("Vchtype", 0));
        }

        [WebMethod]
        public DataTable GetGridData(int vchtype)
        {
            return PtypeBatchPrintProc.GetGroupSetting(vchtype, false);
        }

        [WebMethod, NeedSyncProxy]
        public bool SaveSetting(int vchtype, string xml)
        {
            // Reports success only when the save returns a positive count; zero or a negative
            // value gives false.
            return PtypeBatchPrintProc.SaveGroupSetting(vchtype, xml) > 0;
        }
    }
}
