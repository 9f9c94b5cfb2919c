/*
 * Opens the monthly sales report directly as a modal page, without building a ReportQueryCondition
 * first.
 */
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using CommonClient.Common;
using Carpa.Collections;

namespace EvdaLix.MenuRegister.SaleManage
{
    /// <summary>
    /// 销售月报表
    /// </summary>
    public class GetSaleLayMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject para = new HashObject();
            para["powerdetail"] = parameters.LoadParams.powerDetailStr;
            para["PTypeId"] = "00000";
            para["Custom1"] = "0";
            // The date range comes from SysDef.BeginDate and EndDate as they stand when the menu
            // opens. isInter is stored as a bool, while PTypeId and Custom1 are strings.
            para["BeginDate"] = SysDef.BeginDate;
            para["EndDate"] = SysDef.EndDate;
            para["isInter"] = true;
            PageManager.ShowModal(string.Format("{0}/SaleManage/Report/Group.gaml", SysDef.appFilePath), para);
        }
    }
}
