/*
 * Sets the report name offered by a print button's drop-down. The form's action, if it implements
 * IPrintSetReportName, runs first so it can adjust the CMReportAction. The name is then taken from
 * CMReportName, prefixed with VersionSystem.PubPrintPreName when e.UseCarpaReport is set.
 */
using System;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using Galbenia.Windows.Common;

namespace ClientCommonLibrary.Common
{
    public class PrintDropDownHandler : IPrintButtonReportInterceptor
    {
        #region IPrintButtonReportInterceptor 成员

        public void DoBeforeDropDown(PrintButtonReportInterceptorBeforeDropDownEventArgs e)
        {
            if ((e.Sender as ControlAction).Form.Action as IPrintSetReportName != null)
                ((e.Sender as ControlAction).Form.Action as IPrintSetReportName).SetReportName(e.Sender as CMReportAction);

            if (e.Sender is CMReportAction)
                if (e.UseCarpaReport)
                    e.ReportName = VersionSystem.PubPrintPreName + (e.Sender as CMReportAction).CMReportName;
                else
                    e.ReportName = (e.Sender as CMReportAction).CMReportName;
        }

        #endregion
    }
}
