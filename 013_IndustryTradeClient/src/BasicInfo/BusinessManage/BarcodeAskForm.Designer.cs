using System;
using System.Windows;
using System.Windows.Controls;
using Carpa.Silverlight;
using System.Windows.Controls.DataVisualization;
using Galbenia.Windows.Controls.DataVisualization;
using Galbenia.Windows.Controls.DataVisualization.Charting;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.DataVisualization.Charting.Primitives;
using Galbenia.Windows.Controls.ControlBuilder;
using Carpa.Studio.Core.DataSharpening;
using Carpa.Silverlight.Reflection;
using Carpa.Silverlight.Cache;
using Carpa;
using Galbenia.Windows.Controls.Extensions.Util;
using CommonClient;
using System.Windows.Controls.DataVisualization.Charting;
using Galbenia.Windows.Controls.Extensions.DataVisualization.Charting;
using Carpa.ReportEngine;
using Carpa.ReportEngine.Client;
using Carpa.ReportEngine.Client.Core;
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
