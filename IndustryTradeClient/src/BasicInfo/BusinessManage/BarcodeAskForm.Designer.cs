using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Carpa;
using CommonClient;
using Newtonsoft.Json.Linq;

namespace IndustryTradeClient.BasicInfo.BusinessManage
{
    partial class BarcodeAskForm : Form
    {
        #region control
		internal Galbenia.Windows.Controls.NumberEdit num;
		internal Galbenia.Windows.Controls.Button btnOk;
		internal Galbenia.Windows.Controls.Button btnClose;
        #endregion

        [System.Diagnostics.DebuggerNonUserCode]
        protected override void InitializeAction()
        {
            num = GetControl<Galbenia.Windows.Controls.NumberEdit>("num");
            btnOk = GetControl<Galbenia.Windows.Controls.Button>("btnOk");
            btnClose = GetControl<Galbenia.Windows.Controls.Button>("btnClose");
            BarcodeAskAction action = (BarcodeAskAction)Action;
            btnOk.Click += action.DobtnOkClick;
            btnClose.Click += action.DobtnCloseClick;
        }
    }
}
