/*
 * Backs the salary item settings page, with Initialize placing the salary item list in Context.
 * Its web methods reload that list, read a system value, delete an item, and move an item up ('U')
 * or down ('D'). They also set the handling type stored as the GZDetainZero system value.
 */
using Galbenia.Web.Ajax;
using ServerCommonLibrary;
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;
using System.Data;
using IndustryTradeServer.WAManage.BusinessManage;

namespace IndustryTradeServer.WAManage.BusinessManage.Setting
{
    public class GZSalaryItemService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            // The grid is filled during initialization, so the page needs no separate first load.
            Context["dataSource"] = GetGridData();
        }

        [WebMethod, NeedSyncProxy]
        public DataTable GetGridData()
        {
            return GZDbHelp.GetSalaryItemList();
        }

        [WebMethod, NeedSyncProxy]
        public string GetSysValue(string name)
        {
            return CommonFunc.GetSysValue(name);
        }
        [WebMethod, NeedSyncProxy]
        public void SaveDetainType(int type)
        {
            // The setting is saved first, and then UpdateGZData applies the same type to the
            // stored salary data.
            CommonFunc.SetSysValue("GZDetainZero", type.ToString());
            GZDbHelp.UpdateGZData(type);
        }

        [WebMethod, NeedSyncProxy]
        public bool CheckHasDetainData()
        {
            return GZDbHelp.CheckHasDetainData();
        }

        [WebMethod, NeedSyncProxy]
        public int DelSalaryItem(int id)
        {
           return GZDbHelp.DeleteSalaryItem(id);
        }

        [WebMethod, NeedSyncProxy]
        public int UpSalaryItem(int id)
        {
            return GZDbHelp.UpDownSalaryItem('U', id);
        }

        [WebMethod, NeedSyncProxy]
        public int DownSalaryItem(int id)
        {
            return GZDbHelp.UpDownSalaryItem('D', id);
        }
    }
}
