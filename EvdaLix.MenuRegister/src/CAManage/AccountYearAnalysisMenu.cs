/*
 * Opens the account query form modally with IsAR set to 1. The report page is opened only from the
 * form's Ok handler. The handler takes the condition hash the form left in its returnvalue hidden
 * field, adds the caller's powerdetail string, and passes the result to AccountYearAnalysis.gaml.
 */
using ClientCommonLibrary.Common;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using System.ComponentModel;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.CAManage
{
    /// <summary>
    /// 应收往来账龄分析
    /// </summary>
    public  class AccountYearAnalysisMenu : IMenu
    {
        #region IMenu 成员

        public void LoadMenu(MenuParameters parameters)
        { 
            IHashObject param=new HashObject();
            // IsAR is 1 here, while PayAccYearAnalysisMenu passes 0 to the same
            // AcountAnalysisQuery.gaml form.
            param["IsAR"] = 1;
            Form queryForm = PageManager.ShowModal(string.Format("{0}/CAManage/Report/AcountAnalysisQuery.gaml", DownPath.IndustryTrade), param);
            // The delegate captures queryForm and parameters, so powerDetailStr is read when Ok
            // fires, not when LoadMenu runs.
            queryForm.Ok += delegate(object sender, CancelEventArgs e)
            {
                HiddenField hiddenNames = (HiddenField)queryForm.FindControl<HiddenField>("returnvalue");
                // The cast expects the hidden field to hold an IHashObject; a value of another
                // type throws InvalidCastException.
                IHashObject param2 = (IHashObject)hiddenNames.Value;
                param2["powerdetail"] = parameters.LoadParams.powerDetailStr;

               PageManager.ShowPage(string.Format("{0}/CAManage/Report/AccountYearAnalysis.gaml", DownPath.IndustryTrade),
                                           param2);
            };
           
        }
        #endregion
    }
}
