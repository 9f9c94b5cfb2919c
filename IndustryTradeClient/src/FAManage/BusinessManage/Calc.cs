/*
 * Opens the calculator modally with a starting value and wires its OK and Cancel events to the
 * caller's callbacks, where the failure callback may be null.
 */
using System.Windows.Controls;
using Galbenia.Windows.Common;
using System.Windows;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using IndustryTradeServer.FAManage.BusinessManage.Proxy;
using Galbenia.Windows.Gaml;
using Carpa.Net;
using IndustryTradeClient.FAManage.Common;
using ClientCommonLibrary.Common;
using System.Windows.Browser;
using IndustryTradeServer.FAManage.Report.Proxy;
using Grasp.IndustryTrade.Controls.CMControls;
using Grasp.IndustryTrade.Controls;
using CommonClient.Selector;



namespace IndustryTradeClient.FAManage.BusinessManage
{
    // 计算器
    public static class Calc
    {
        public delegate void OnCalcSuccess();
        public delegate void OnCalcFaield();
        // 显示计算窗口
        public static void ShowCalc(int value, OnCalcSuccess success, OnCalcFaield faield)
        {
            CalcAction action = new CalcAction(value);
            // Each call creates a new CalcAction, so these handlers are attached to a fresh form
            // and never accumulate across calls.
            action.Form.Ok += delegate { success(); };
            // The failure callback is optional; a null one is skipped when the form is cancelled.
            action.Form.Cancel += delegate { if(faield != null) faield(); };
            action.Form.ShowModal();
        }
    }
}
