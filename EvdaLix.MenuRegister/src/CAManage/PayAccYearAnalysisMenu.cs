/*
 * Opens the account query form modally with IsAR set to 0. The report page is opened only from the
 * form's Ok handler. The handler takes the condition hash the form stored in its returnvalue
 * hidden field, adds the caller's powerdetail string, and passes it to PayAccYearAnalysis.gaml.
 */
using ClientCommonLibrary.Common;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using System.ComponentModel;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.CAManage
{
    /// <summary>
    /// 应付往来账龄分析
    /// </summary>
    public  class PayAccYearAnalysisMenu : IMenu
    {
        #region IMenu 成员

        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject param = new HashObject();
            // IsAR is 0 here; AccountYearAnalysisMenu opens the same query form with 1 and a
            // different report page.
            param["IsAR"] = 0;
            Form queryForm = PageManager.ShowModal(string.Format("{0}/CAManage/Report/AcountAnalysisQuery.gaml", DownPath.IndustryTrade), param);
            // The delegate captures queryForm and parameters, so powerDetailStr is read at the
            // time Ok fires.
            queryForm.Ok += delegate(object sender, CancelEventArgs e)
            {
                HiddenField hiddenNames = (HiddenField)queryForm.FindControl<HiddenField>("returnvalue");
                // This cast needs the hidden field's value to be an IHashObject; any other type
                // throws InvalidCastException.
                IHashObject param2 = (IHashObject)hiddenNames.Value;
                param2["powerdetail"] = parameters.LoadParams.powerDetailStr;
             
                PageManager.ShowPage(string.Format("{0}/CAManage/Report/PayAccYearAnalysis.gaml", DownPath.IndustryTrade),
                                           param2);
            };
          
        }
        #endregion
    }
}
