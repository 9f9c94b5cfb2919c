/*
 * Opens the work-ticket gather list report. A default TBasicParams feeds ReportQueryCondition, and
 * WorkTicketGatherReportQueryCondition goes to MenuFunc.LoadMenu with the product-prefixed
 * GZWorkTicketGatherList.gaml path, the caller's load params and false.
 */
using System.Windows;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using CommonClient.Common;
namespace EvdaLix.MenuRegister.WAManage
{
    public class GZWorkTicketGatherListMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams _TBasicParams = new TBasicParams();
            ReportQueryCondition _ReportQueryCondition = new ReportQueryCondition(_TBasicParams);
            MenuFunc.LoadMenu(_ReportQueryCondition.WorkTicketGatherReportQueryCondition(), string.Format("{0}/WAManage/Report/GZWorkTicketGatherList.gaml", CommonProduct.ProductName), parameters.LoadParams, false);
        }
        
    }
}
