/*
 * Prepares each business report print. DoCheckReport checks the print right, lets the form's
 * action adjust the report name, settles the final name and the direct-print flag, and then either
 * hands over to the form's IPrintReportInterceptor or runs the report itself. DoAfterReport passes
 * the after-report event on to that same interceptor when present. Each step reaches the form by
 * treating the sender as a ControlAction.
 */
using System;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace ClientCommonLibrary.Common
{
    public class PrintReportHandler : IBusinessReportInterceptor
    {
        #region IBusinessReportInterceptor 成员

        public void DoCheckReport(BusinessReportInterceptorCheckReportEventArgs e)
        {
            // The message tells the user they have no print right and cannot continue.
            if ((e.Sender as ControlAction).Form.Action as IPrintReportCheckRight != null)
                UIUtils.CheckError(!((e.Sender as ControlAction).Form.Action as IPrintReportCheckRight).HasPrintRight(), "你没有打印的权限，不能继续。");

            if ((e.Sender as ControlAction).Form.Action as IPrintSetReportName != null)
                if (e.Sender is CMReportAction)
                    ((e.Sender as ControlAction).Form.Action as IPrintSetReportName).SetReportName(e.Sender as CMReportAction);

            // Carpa report names carry the PubPrintPreName prefix. For senders other than
            // CMReportAction, the Contains check keeps a second prefix off a name that already has
            // one.
            if (e.Sender.IsUsingCarpaReport)
            {
                if (e.Sender is CMReportAction)
                    e.Sender.ReportName = VersionSystem.PubPrintPreName + (e.Sender as CMReportAction).CMReportName;
                else
                    //  自定义报表为了自由修改报表模板而不修改注册域用的，报表模板名称变更不会影响到注册域
                    if (!e.Sender.ReportName.Contains(VersionSystem.PubPrintPreName))
                        e.Sender.ReportName = VersionSystem.PubPrintPreName + e.Sender.ReportName;
            }
            else
            {
                if (e.Sender is CMReportAction)
                    e.Sender.ReportName = (e.Sender as CMReportAction).CMReportName;
                // Non-Carpa printing takes its direct-print mode from system setting 69. The mode
                // is written both to the sender and to XWClientSettings.DistributDirectPrint, so
                // the two agree after this step.
                if (GlobalStaticParams.CheckSysCon(69))
                {
                    e.Sender.DirectPrint = true;
                    XWClientSettings.DistributDirectPrint = true;
                }
                else
                {
                    e.Sender.DirectPrint = false;
                    XWClientSettings.DistributDirectPrint = false;
                }
            }

            // When the form supplies an IPrintReportInterceptor, this handler leaves running the
            // report to it and does not call e.DoReport itself.
            if ((e.Sender as ControlAction).Form.Action as IPrintReportInterceptor != null)
                ((e.Sender as ControlAction).Form.Action as IPrintReportInterceptor).DoBeforePrint(e);
            else
                e.DoReport();
        }
        #endregion

        #region IBusinessReportInterceptor 成员


        public void DoAfterReport(BusinessReportInterceptorAfterReportEventArgs e)
        {
            if ((e.Sender as ControlAction).Form.Action as IPrintReportInterceptor != null)
                ((e.Sender as ControlAction).Form.Action as IPrintReportInterceptor).DoAfterReport(e);
        }
        #endregion

        #region IBusinessReportInterceptor 成员

        public void DoNoReport(BusinessReportInterceptorNoReportEventArgs e)
        {
            
        }

        #endregion
    }
}
