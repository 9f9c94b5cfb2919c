/*
 * Opens the sales year-month-day statistics query. The caller's power detail string and fixed
 * starting values for mode, period and date go with the year-month-day condition to
 * MenuFunc.LoadMenuMul.
 */
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using CommonClient.Common;
using Carpa.Collections;

namespace EvdaLix.MenuRegister.SaleManage
{
    /// <summary>
    /// 销售年月日统计查询
    /// </summary>
    public class SaleYearMonthDayMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams entity = new TBasicParams();
            ReportQueryCondition reportFilters = new ReportQueryCondition(entity);
       
            //查询条件传到查询界面
            IHashObject para = new HashObject();
            para["powerdetail"] = parameters.LoadParams.powerDetailStr;
            para["cMode"] = "Y";
            // The trailing true differs from the goods detail and price analysis menus, which pass
            // false.
            para["Period"] = "0";
            para["Date"] = "";
            MenuFunc.LoadMenuMul(reportFilters.SellYearMonthDayCondition(), string.Format("{0}/SaleManage/Report/SaleYearMonthDay.gaml", SysDef.appFilePath), para, parameters.LoadParams,true);
        }
    }
}
