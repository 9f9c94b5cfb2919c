/*
 * Opens the employee sales commission query, passing the employee commission condition and a
 * parameter table of fixed starting values to MenuFunc.LoadMenuMul.
 */
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using CommonClient.Common;
using Carpa.Collections;

namespace EvdaLix.MenuRegister.SaleManage
{
    /// <summary>
    /// 员工销售提成查询
    /// </summary>
    public class EmployeeHarvestMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams entity = new TBasicParams();
            ReportQueryCondition reportFilters = new ReportQueryCondition(entity);
           
            //查询条件传到查询界面
            IHashObject para = new HashObject();
            para["powerdetail"] = parameters.LoadParams.powerDetailStr;
            para["cMode"] = "T";
            // ETypeId, DTypeId and ParId all start at the same literal 00000, and none of them is
            // taken from parameters.
            para["ETypeId"] = "00000";
            para["DTypeId"] = "00000";
            para["ParId"] = "00000";
            MenuFunc.LoadMenuMul(reportFilters.EmployeeYJCondition(), string.Format("{0}/SaleManage/Report/EmployeeHarvest.gaml", SysDef.appFilePath), para, parameters.LoadParams,false);
        }
    }
}
