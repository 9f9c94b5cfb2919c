/*
 * Opens the GZDepartmentPayItem report via MenuFunc.LoadMenu with false. It is the only entry here
 * that constructs ReportQueryCondition without TBasicParams, and LoadMenu uses no MenuCheckAction
 * member.
 */
using System.Windows;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.WAManage
{
    public class GZDepartmentPayItemMenu : MenuCheckAction, IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            ReportQueryCondition _ReportQueryCondition = new ReportQueryCondition();
            MenuFunc.LoadMenu(_ReportQueryCondition.DepartmentSalaryItemQueryCondition(), string.Format("{0}/WAManage/Report/GZDepartmentPayItem.gaml", CommonProduct.ProductName), parameters.LoadParams, false);
           
        }
    }
}
