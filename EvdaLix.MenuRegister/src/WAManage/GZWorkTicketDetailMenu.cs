/*
 * Opens the work-ticket detail report. A default TBasicParams feeds ReportQueryCondition, and
 * WorkTicketDetailReportQueryCondition goes to MenuFunc.LoadMenu with the product-prefixed
 * GZWorkTicketDetail.gaml path, the caller's load params and false.
 */
using System.Windows;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using CommonClient.Common;
namespace EvdaLix.MenuRegister.WAManage
{
    public class GZWorkTicketDetailMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams _TBasicParams = new TBasicParams();
            ReportQueryCondition _ReportQueryCondition = new ReportQueryCondition(_TBasicParams);
            MenuFunc.LoadMenu(_ReportQueryCondition.WorkTicketDetailReportQueryCondition(), string.Format("{0}/WAManage/Report/GZWorkTicketDetail.gaml", CommonProduct.ProductName), parameters.LoadParams, false);
        }
    }
}
