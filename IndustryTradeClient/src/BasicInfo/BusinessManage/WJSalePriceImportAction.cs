/*
 * Lets the user choose an Excel sale-price file, uploads it, asks the server to read it, and on OK
 * passes the rows it returned to the OnReturn subscriber. DoEditOnClick checks the file name,
 * uploads the file, calls Service.OpenFile, and fills ReturnList before it shows the name. The
 * text box is read-only, so a name in it means that whole sequence finished; DoBtnOkClick relies
 * on this.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Controls;

using Carpa.Collections;
using Carpa.Common;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;

using ClientCommonLibrary.Common;
using IndustryTradeServer.BasicInfo.BusinessManage.Proxy;

namespace IndustryTradeClient.BasicInfo.BusinessManage
{
    /// <summary>
    /// 存货售价设置导入窗口的逻辑
    /// </summary>
    public class WJSalePriceImportAction : PageAction<WJSalePriceImportForm, WJSalePriceImportServiceProxy>
    {
        /// <summary>
        /// 返回事件类
        /// </summary>
        /// <param name="myList">返回的列表</param>
        public delegate void ReturnEventHandler(IHashObjectList myList);

        /// <summary>
        /// 返回事件
        /// </summary>
        public ReturnEventHandler OnReturn;

        /// <summary>
        /// Rows read from the last opened file. It is replaced on each successful open and is null
        /// before the first one.
        /// </summary>
        private IHashObjectList ReturnList;

        public override void Initialize()
        {
            base.Initialize();
            // Blocks typing, so the box only ever holds a name set after a file has been read.
            Form.edit.IsReadOnly = true;
        }

        /// <summary>
        /// 选择文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoEditOnClick(object sender, EventArgs e)
        {
            // Returns when the event came from the Enter key, so only a real button click opens
            // the file dialog.
            if ((sender as ButtonEdit).IsEnterPressed == true) return;
            FileInfo fileInfo = FileUtils.SelectFile("Excel files (*.xls,*.xlsx)|*.xls;*.xlsx");
            // A null result means the dialog was cancelled.
            if (fileInfo == null) return;
            bool checkFlag = false;
            // A name without a dot has no extension and is rejected. Otherwise the part before the
            // last dot may have at most 64 characters, and the part after it must equal "xls" or
            // "xlsx" exactly. The check is case-sensitive: "a.xlsx" passes and "a.XLSX" does not.
            if (fileInfo.Name.LastIndexOf(".") < 0)
            {
                checkFlag = true;
            }
            else
            {
                UIUtils.CheckError(fileInfo.Name.Substring(0, fileInfo.Name.LastIndexOf(".")).Length > 64, "文件名不能超过64个字符。");
                string fileName = fileInfo.Name.Substring(fileInfo.Name.LastIndexOf(".") + 1);
                checkFlag = (fileName != "xls" && fileName != "xlsx"); 
            }
            UIUtils.CheckError(checkFlag, "该文件不是有效的存货售价设置模板文件。");
            IList<FileInfo> fileListInfo = new List<FileInfo>();
            fileListInfo.Add(fileInfo);
            MultiFileUploader multiFileUploader = new MultiFileUploader();
            multiFileUploader.IsProgressorVisible = false;
            try
            {
                // The server reads the file by name only after the upload completes. The name is
                // shown only after every row has been copied into ReturnList.
                multiFileUploader.Upload(fileListInfo, () => {
                    Service.OpenFile(fileInfo.Name, (IList result) =>
                    {
                        ReturnList = new HashObjectList();
                        foreach (HashObject item in result)
                        {
                            ReturnList.Add(item);
                        }
                        Form.edit.Text = fileInfo.Name;
                    });
                });
            }
            catch
            {
                // Shows a retry message and refreshes the form when the upload call throws.
                MessageBox.Show("文件打开失败，请稍后重试。若打开的文件正被使用，请先关闭。");
                Form.Refresh();
            }
        }

        /// <summary>
        /// 确定按钮检查
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoBtnOkClick(object sender, EventArgs e)
        {
            // An empty name means no file was read, so ReturnList would still be unset.
            UIUtils.CheckError(Form.edit.Text.Trim() == "", "请选择要导入的文件。");
            // The form is finished with DoOk before the rows are handed on. When no handler is
            // attached, nothing is raised.
            Form.DoOk();
            if (OnReturn != null) OnReturn(ReturnList);
        }

        #region Constructors
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="form">窗体</param>
        public WJSalePriceImportAction(WJSalePriceImportForm form)
            : base(form) { }

        /// <summary>
        /// 构造函数
        /// </summary>
        public WJSalePriceImportAction()
            : base() { }
        #endregion

        #region Form Show
        /// <summary>
        /// 创建窗体对象
        /// </summary>
        /// <returns>窗体对象</returns>
        protected override WJSalePriceImportForm CreateForm()
        {
            return GamlReader.LoadForm<WJSalePriceImportForm>("BasicInfo/BusinessManage/WJSalePriceImport.gaml");
        }
        #endregion
    }
}
