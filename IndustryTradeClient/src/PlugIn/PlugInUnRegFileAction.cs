/*
 * Shows a grid of plug-in files fetched from the service when the page initializes, and lets the
 * user pick one. The Ok button and a row double-click both go through DoSelectRow. DoSelectRow
 * rejects a missing or unnamed row, stores the row's managename in the page parameters under
 * PlugInFileName, and completes the form with DoOk. The Close button closes the form without
 * setting that parameter.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using IndustryTradeServer.PlugIn.Proxy;
using Carpa.Net;
using System.Collections;

namespace IndustryTradeClient.PlugIn
{
    public class PlugInUnRegFileAction : PageAction<PlugInUnRegFileForm, PlugInUnRegFileServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
            //获取未登记的文件信息
            this.Service.GetAllPlugInFileName((IList result) =>
                {
                    this.Form.MainGrid.Refresh(result);
                });                
        }


        internal void DobtnOkClick(object sender, EventArgs e)
        {
            DoSelectRow();
        }

        internal void DobtnCloseClick(object sender, EventArgs e)
        {
            this.Form.Close();
        }

        internal void DoRowDoubleClick(object sender, EventArgs e)
        {
            DoSelectRow();
        }

        /// <summary>
        /// 选择行点击处理函数
        /// </summary>
        private void DoSelectRow()
        {
            // A negative index means no row is selected, so nothing happens and no message is
            // shown.
            if (this.Form.MainGrid.SelectedRowIndex < 0) return;
            Carpa.Collections.IHashObject data = this.Form.MainGrid.GetRowData(this.Form.MainGrid.SelectedRowIndex);
            // A row counts as unusable when it is null, has no values, or has an empty or missing
            // managename.
            if (data == null || data.Count <= 0 || string.IsNullOrEmpty(data.GetValue<string>("managename", "")))
            {
                Galbenia.Windows.Common.MessageBox.Show("请选择一个应用文件。");
                return;
            }
            // The file name is stored before DoOk is called.
            this.Form.PageParams["PlugInFileName"] = data.GetValue<string>("managename");
            this.Form.DoOk();            
        }

        public PlugInUnRegFileAction(PlugInUnRegFileForm form)
            : base(form)
        {
        }

        public PlugInUnRegFileAction()
        {
        }

        protected override PlugInUnRegFileForm CreateForm()
        {
            return GamlReader.LoadForm<PlugInUnRegFileForm>("PlugIn/PlugInUnRegFile.gaml");
        }
    }
}
