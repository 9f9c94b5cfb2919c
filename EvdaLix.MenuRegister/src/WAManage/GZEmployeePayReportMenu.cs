/*
 * Shows a modal query form built from EmployeePayReportQueryCondition, then validates the chosen
 * begin/end range in the form's Ok handler before opening GZEmployePayReport.gaml. The form's
 * PageParams, with the caller's power-detail string added, are what the handler passes to
 * PageManager.ShowPage.
 */
using System.Windows;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using CommonClient.CommonBox;
namespace EvdaLix.MenuRegister.WAManage
{
    public class GZEmployeePayReportMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams _TBasicParams = new TBasicParams();
            CommonClient.Common.ReportQueryCondition _ReportQueryCondition = new CommonClient.Common.ReportQueryCondition(_TBasicParams);
            BaseQueryFormAction queryform = new BaseQueryFormAction(_ReportQueryCondition.EmployeePayReportQueryCondition());
            queryform.Form.ShowModal();
            IHashObject param = queryform.Form.PageParams;
            param["powerdetail"] = parameters.LoadParams.powerDetailStr;
            queryform.Form.Ok += delegate(object sender, System.ComponentModel.CancelEventArgs e)
            {
                int begindate = queryform.Form.PageParams.GetValue<int>("BeginDate");
                int enddate = queryform.Form.PageParams.GetValue<int>("EndDate");
                // A reversed range, for example BeginDate 5 and EndDate 3, shows a message whose
                // callback runs LoadMenu again with the same parameters, reopening the query form.
                // An equal or ascending range opens the report.
                if (begindate > enddate)
                {

                    Galbenia.Windows.Common.MessageBox.Show("开始会计期间大于结束会计期间，请修改。", delegate { this.LoadMenu(parameters); });
                }
                else
                    PageManager.ShowPage(string.Format("{0}/WAManage/Report/GZEmployePayReport.gaml", CommonProduct.ProductName), param);

            };
        }
    }
}
