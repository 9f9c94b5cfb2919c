/*
 * Before a report runs, picks which grid a CMReportAction prints from: CarpaGrid when
 * IsUsingCarpaReport is set, OldGrid otherwise. The chosen name is applied only when it is
 * non-empty; an empty one leaves the sender's Grid as it was. Then, if the form's action
 * implements IPrintBeforeExecuteInterceptor, it receives the same event arguments.
 */
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Grasp.IndustryTrade.Controls.CMControls;

namespace ClientCommonLibrary.Common
{
    public class PrintBeforeExecuteHandler : IBeforeExecuteReportInterceptor
    {
        #region IBeforeExecuteReportInterceptor 成员

        public void DoBeforeExecute(ReportInterceptorBeforeExecuteEventArgs e)
        {
            if (e.Sender is CMReportAction)
            {
                if (e.Sender.IsUsingCarpaReport)
                {
                    if (!string.IsNullOrEmpty((e.Sender as CMReportAction).CarpaGrid))
                        e.Sender.Grid = (e.Sender as CMReportAction).CarpaGrid;
                }
                else
                {
                    if (!string.IsNullOrEmpty((e.Sender as CMReportAction).OldGrid))
                        e.Sender.Grid = (e.Sender as CMReportAction).OldGrid;
                }
            }

            if ((e.Sender as ControlAction).Form.Action as IPrintBeforeExecuteInterceptor != null)
                ((e.Sender as ControlAction).Form.Action as IPrintBeforeExecuteInterceptor).DoBeforePrintExecute(e);
        }

        #endregion
    }
}
