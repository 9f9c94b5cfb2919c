using System;
using System.Windows;
using Galbenia.Windows.Controls;
namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    public class ContraMonthFinalAccountsForm : Form
    {

        internal Button btnOk;
        internal CloseButton btnCancel;

        //CarpaDesignerExcludeStart
        protected override void InitializeAction()
        {
            btnOk = GetControl<Button>("btnOk");
            btnCancel = GetControl<CloseButton>("btnCancel");
            ContraMonthFinalAccountsAction action = (ContraMonthFinalAccountsAction)Action;
            btnOk.Click += action.BtnOkClick;
        }
        //CarpaDesignerExcludeEnd


    }
}
