/*
 * Backs a dialog for editing a personal tax rate group. In mode M, Initialize loads the existing
 * group's name by record number so the page can show it; in any other mode the name starts empty.
 * SaveTaxGroup passes mode, record and name to GZDbHelp with a fixed 0 and returns its result.
 */
using System.Data;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.WAManage.BusinessManage.Setting
{
    public class GZPersonTaxRateGroupEditService : PageService
    {
        /// <summary>
        /// 初始化页面
        /// </summary>  
        public override void Initialize()
        {
            base.Initialize();
            string szTaxGroupName = "";
            // ContainsKey is checked first, so a page opened without cMode takes the empty-name
            // path.
            if (PageParams.ContainsKey("cMode") && PageParams.GetValue<char>("cMode") == 'M') 
            { 
                int nRec = PageParams.GetValue<int>("Rec");
                DataRow row = GZDbHelp.GetTaxRateGroupByRec(nRec);
                if (row != null)
                    szTaxGroupName = row["FullName"].ToString();
            }

            Context["GroupName"] = szTaxGroupName;
        }

        [WebMethod, NeedSyncProxy]
        public int SaveTaxGroup(char mode, int rec, string fullname)
        { 
            return GZDbHelp.SaveTaxGroup(mode,rec,fullname,0);
        }
    }
}
