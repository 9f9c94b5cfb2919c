/*
 * Drives the system event log page: it shows the current query condition, lets the user choose a
 * new date condition, exports the full log to a text file and clears it. DoQuery builds a date
 * condition from PageParams and opens a query form through LoadMenu, whose Ok handler replaces
 * PageParams and reloads the paged grid. ExportLog asks for a file, fetches every log row from the
 * service and writes a header plus one numbered line per row. When ExportLog is called from
 * DoDelete, it also deletes the log afterwards. The export button stays disabled until ExportLog's
 * completion callback runs. Printing goes through the IPrintReportInterceptor hooks.
 */
using System;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using IndustryTradeServer.SysMaintainManage.Report.Proxy;
using Newtonsoft.Json;
using CommonClient.Common;
using System.Windows.Controls;
using Carpa.Net;
using System.IO;
using Carpa.Collections;
using System.Collections;
using System.Text;
using System.Windows;
using CommonClient.CommonBox;
using MessageBox = Galbenia.Windows.Common.MessageBox;

namespace IndustryTradeClient.SysMaintainManage.Report
{
    public class SysEventLogAction : PageAction<SysEventLogForm, SysEventLogServiceProxy>, IPrintReportInterceptor
    {



        public override void Initialize()
        {
            base.Initialize();

            // QueryParamStr holds the readable text of the current condition; LoadMenu writes it
            // again after each new query.
            Form.lblCondition.Text = PageParams.GetValue<string>("QueryParamStr");


        }

        internal void DoQuery(object sender, EventArgs e)
        {
            // Only BeginDate and EndDate from the current PageParams seed the query form, through
            // the condition that ReportQueryCondition builds from them.
            var tPageParam = new TBasicParams();
            tPageParam.BeginDate = PageParams.GetValue<string>("BeginDate");
            tPageParam.EndDate = PageParams.GetValue<string>("EndDate");
            var queryCondition = new ReportQueryCondition(tPageParam);
            LoadMenu(queryCondition.SysEventLogCondition());

        }

        internal void DoExport(object sender, EventArgs e)
        {
            // Kept disabled until the completion callback runs, so a second export cannot start
            // while the dialog is open or the service call is pending.
            Form.btnExport.IsEnabled = false;
            ExportLog(false,() =>
                {
                    Form.btnExport.IsEnabled = true;
                });
         }

         /// <summary>
         /// isDel chooses whether the log is deleted after exporting. ExportOver runs once the
         /// success or failure message is dismissed, or at once if the save dialog is cancelled.
         /// </summary>
         private void ExportLog(bool isDel,Action ExportOver)
        {
             var mySaveFileDialog = new SaveFileDialog();
             mySaveFileDialog.Filter = "Text Files(*.txt)|*.txt";
             mySaveFileDialog.FilterIndex = 1;

             // ShowDialog returns a nullable bool, so only an explicit true counts as a chosen
             // file.
             if (mySaveFileDialog.ShowDialog() == true)
             {

                 // The current PageParams go to the service, and the rows come back in the
                 // callback; the chosen file is opened only after the data has arrived.
                 Service.GetAllLog(
                                  PageParams,
                                  (IList list) =>
                                      {

                                          Stream myStream;
                                          // Opening fails when the file to be replaced is hidden
                                          // or read-only. In that case the message is shown and
                                          // the method returns without writing anything or
                                          // deleting the log.
                                          try
                                          {
                                              myStream = mySaveFileDialog.OpenFile();
                                          }
                                          catch
                                          {
                                              MessageBox.Show("导出失败：被替换的文件属性是隐藏或者只读，不能替换。", () =>
                                                  {
                                                      ExportOver();
                                                  });
                                              return;
                                          }


                                          byte[] custInfo = new byte[list.Count];
                                          // UTF8Encoding(true) would emit a byte order mark only
                                          // through its preamble, which GetBytes never includes.
                                          // The header is a title line followed by a
                                          // column-heading line.
                                          custInfo = new UTF8Encoding(true).GetBytes("系统日志导出" + "\r\n              日期                        计算机名        操作员            事件\r\n");
                                          myStream.Write(custInfo, 0, custInfo.Length);

                                          // Rows are numbered from 1. The first item is written as
                                          // "1", then its date, hostname, employee and event
                                          // fields, and each line ends in CRLF.
                                          for (int i = 0; i < list.Count; i++)
                                          {
                                              var item = (HashObject)list[i];
                                              custInfo = new UTF8Encoding(true).GetBytes(string.Format("     {0}        {1}         {2}         {3}          {4}{5}",
                                                                                                         (i + 1).ToString(), item.GetValue<string>("date"),
                                                                                                         item.GetValue<string>("hostname"),
                                                                                                         item.GetValue<string>("employee"),
                                                                                                         item.GetValue<string>("event"),
                                                                                                         "\r\n"));
                                              myStream.Write(custInfo, 0, custInfo.Length);
                                          }
                                          myStream.Close();

                                          // The delete below starts right away; it does not wait
                                          // for the user to dismiss this message.
                                          MessageBox.Show("导出日志成功。",() =>
                                              {
                                                  ExportOver();
                                              });
                                          // The delete is reached only after every row has been
                                          // written and the stream closed.
                                          if (isDel)
                                              Service.DeleteEventLog((int a) =>
                                                {
                                                      Form.grid.Pager.Refresh(PageParams,
                                                                              () =>
                                                                              {

                                                                              });
                                                  });
                                      });
             }
             else
             {
                 // A cancelled dialog ends the export at once, but a delete requested by DoDelete
                 // still goes ahead without any file being written.
                 ExportOver();
                 if (isDel)
                     Service.DeleteEventLog((int a) =>
                     {
                         Form.grid.Pager.Refresh(PageParams,
                                                 () =>
                                                 {

                                                 });
                     });
             }
        }

        internal void DoDelete(object sender, EventArgs e)
        {

            // The clear request is confirmed first. A second prompt then asks whether to export
            // before clearing, and answering no deletes straight away.
            MessageBox.ConfirmOk("是否要清空系统日志？", () =>
                {
                    MessageBox.Confirm("是否要导出系统日志？", (result) =>
                        {
                            if (result == true)
                            {
                                Form.btnExport.IsEnabled = false;
                                ExportLog(true, () =>
                                    {
                                        Form.btnExport.IsEnabled = true;
                                    }
                                );
                            }
                            else
                                Service.DeleteEventLog((int a) =>
                                {
                                    // The grid reloads with the unchanged PageParams so the
                                    // deleted rows drop out of view.
                                    Form.grid.Pager.Refresh(PageParams,
                                                            () =>
                                                            {

                                                            });
                                });

                        });
                  
                });
        }



        /// <summary>
        /// pageParam describes the query form's fields. When the form's Ok fires, its PageParams
        /// replace this page's, the grid reloads and the condition label is rewritten.
        /// </summary>
        public void LoadMenu(Condition pageParam)
        {
            var queryform = new BaseQueryFormAction(pageParam);
            queryform.Form.ShowModal();
            queryform.Form.Ok += (object sender, System.ComponentModel.CancelEventArgs e) =>
            {
                PageParams = queryform.Form.PageParams;
                PageParams = queryform.Form.PageParams;
                Form.grid.Pager.Refresh(PageParams,
                                        () =>
                                        {

                                        });
                Form.lblCondition.Text = PageParams.GetValue<string>("QueryParamStr");
            };
        }

        internal void DoClose(object sender, EventArgs e)
        {
            Form.Close();
        }

        internal void HClick(object sender, System.EventArgs e)
        {
            // Opens the help topic for the system log page.
            AppUtils.ExecHelp("文件/系统日志", false);
        }

        #region IPrintReportInterceptor Members
        public void DoBeforePrint(BusinessReportInterceptorCheckReportEventArgs e)
        {

            // Master data is always loaded first. e.Sender.IsUsingCarpaReport picks which loader
            // fills the detail data, and only then is the report produced.
            PrintCommon.LoadPrintMasterData(ref e);
            if (e.Sender.IsUsingCarpaReport)
                PrintCommon.LoadCarpaPrintDetailData(ref e);
            else
                PrintCommon.LoadOldPrintDetailData(ref e);

            e.DoReport();
        }





        public void DoAfterReport(BusinessReportInterceptorAfterReportEventArgs e)
        {

        }

        #endregion

        public SysEventLogAction(SysEventLogForm form)
            : base(form)
        {
        }

        public SysEventLogAction()
        {
        }

        protected override SysEventLogForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<SysEventLogForm>("SysMaintainManage/Report/SysEventLog.gaml");
        }
    }
}
