/*
 * Client logic for a data-export screen. It lists records using the system event log query
 * condition and writes the selected ones to a text file. DoExport confirms with the user, then
 * sends the selected rows to the service. The service returns an error list "dt", the file text
 * "info" and an exported count "count". When errors exist, they are shown first, and the save
 * dialog opens on Ok only if something was exported. Otherwise the dialog opens directly. Print
 * output gets begin and end date fields taken from page parameters.
 */
using System;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonClient.CommonBox;
using CommonClient.Report;
using IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy;
using Galbenia.Windows.Common;
using System.Collections;
using System.Text;
using System.IO;
using Galbenia.Windows;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    public class ExportToJSAction : DetailReportParentAction<ExportToJSForm, ExportToJSServiceProxy>
    {

        public ExportToJSAction(ExportToJSForm form)
            : base(form)
        {
        }

        public ExportToJSAction()
        {
        }

        protected override ExportToJSForm CreateForm()
        {
            return GamlReader.LoadForm<ExportToJSForm>("SysMaintainManage/BusinessManage/ExportToJS.gaml");
        }


        #region public override void Initialize()
        public override void Initialize()
        {
            base.Initialize();
            needRedCol.Add("total");
        }
        #endregion


        #region protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.SysEventLogCondition();
        }
        #endregion


        #region internal void DoExport(object sender, EventArgs e)
        /// <summary>
        /// 执行导出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoExport(object sender, EventArgs e)
        {
            // An empty grid returns silently, before the no-selection message can appear.
            if (Form.grid.DataSource.Count <= 0)
                return; 

            UIUtils.CheckError(Form.grid.SelectedItems.Count < 1, "请先选择您要导出的单据。");

            ShowMessageBoxAction message = new ShowMessageBoxAction();

            message.PageParams["messageInfo"] = "确认要导出选中的单据吗？";

            message.Form.ShowModal();

            // The service call and file writing run only when the confirmation box reports Ok.
            message.Form.Ok += (sender1, e1) =>
            {
                ExportFile(Service.GetInforError(Form.grid.SelectedItems));
            };
        }
        #endregion


        #region private static void ExportFile(IHashObject result)
        /// <summary>
        /// 导出文件
        /// </summary>
        private static void ExportFile(IHashObject result)
        {
            IList IlistError = result.GetValue<IList>("dt");
            string getFileInfo = result.GetValue<string>("info");
            int count = result.GetValue<int>("count");

            if (IlistError.Count > 0)
            {
                ShowExportErrorAction showStockView = new ShowExportErrorAction();
                showStockView.PageParams["dataSource"] = IlistError;
                // checkError is true when count is 0, meaning none of the selected rows could be
                // exported.
                showStockView.PageParams["checkError"] = count > 0 ? false : true;
                showStockView.Form.ShowModal();
                showStockView.Form.Ok += (sender1, e1) =>
                {
                    // With count 0, accepting the error list writes nothing.
                    if (count>0)
                        SavaFileDialog(count, getFileInfo);
                };
            }
            else
            {
                // With no errors, the dialog opens even when count is 0. The success alert is then
                // suppressed by the count check at the end.
                SavaFileDialog(count, getFileInfo);
            }
        }
        #endregion

        #region private static void SavaFileDialog(int count, string getFileInfo)
        private static void SavaFileDialog(int count, string getFileInfo)
        {
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.Filter = "Text Files(*.txt)|*.txt";
            saveFileDialog1.FilterIndex = 1;
            bool? dialogResult = saveFileDialog1.ShowDialog();
            // GetValueOrDefault is true only when the user confirmed a file name.
            if (dialogResult.GetValueOrDefault() && dialogResult != null)
            {
                Stream stream = null;
                try
                {
                    // If the chosen file cannot be opened, for example when it is hidden or
                    // read-only, the user is told and nothing is written.
                    stream = saveFileDialog1.OpenFile();
                }
                catch
                {
                    MessageBox.Show("导出失败：被替换的文件属性是隐藏或者只读，不能替换。");
                    return;
                }

                byte[] bb = new byte[getFileInfo.Length];
                // GetBytes returns only the encoded text. The byte-order-mark flag affects only
                // GetPreamble, so no BOM is written before the UTF-8 bytes.
                bb = new UTF8Encoding(true).GetBytes(getFileInfo);
                stream.Write(bb, 0, bb.Length);
                stream.Close();

                // The success message shows the exported count and appears only when count is
                // above zero.
                UIUtils.CheckAlert((count > 0), string.Format("成功导出{0}张单据。",count.ToString()));
            }
        }
        #endregion

        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("文件/航天金穗数据导出", false);
        }

        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            // The shared master print data is loaded first. The two date fields are then appended,
            // each using its display name as both dataField and the MasterData key.
            PrintCommon.LoadPrintMasterData(ref e);

            MasterFieldData bojieDate = new MasterFieldData();
            bojieDate.name = "开始日期";
            bojieDate.dataField = bojieDate.name;
            // A missing BeginDate or EndDate page parameter yields an empty value rather than
            // failing.
            bojieDate.value = PageParams.GetValue<string>("BeginDate", "");
            e.MasterFields.Add(bojieDate);
            e.MasterData.Add(bojieDate.name, bojieDate.value);

            MasterFieldData jiezhiDate = new MasterFieldData();
            jiezhiDate.name = "结束日期";
            jiezhiDate.dataField = jiezhiDate.name;
            jiezhiDate.value = PageParams.GetValue<string>("EndDate", "");
            e.MasterFields.Add(jiezhiDate);
            e.MasterData.Add(jiezhiDate.name, jiezhiDate.value);
        }
    }
}
