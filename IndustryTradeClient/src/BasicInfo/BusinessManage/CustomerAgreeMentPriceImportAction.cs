/*
 * Lets the user pick an Excel file, uploads it and has the service open it, then hands the rows it
 * returns to whoever subscribed to OnReturn. DoEditOnClick checks the file name, uploads the file,
 * and in the completion callbacks fills ReturnList and shows the file name in the read-only edit
 * box. DoBtnOkClick refuses to continue while that box is empty, so the import step has to finish
 * before confirming. The returned rows are passed on only after Form.DoOk.
 */
using System;
using System.Collections.Generic;
using Carpa.Net;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using IndustryTradeServer.BasicInfo.BusinessManage.Proxy;
using Carpa.Collections;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using ClientCommonLibrary.Common;

namespace IndustryTradeClient.BasicInfo.BusinessManage
{

    public class CustomerAgreeMentPriceImportAction : PageAction<CustomerAgreeMentPriceImportForm, CustomerAgreeMentPriceImportServiceProxy>
    {
        /// <summary>
        /// 将要返回的参数
        /// </summary>
        public delegate void ReturnEventHandler(IHashObjectList myList);

        /// <summary>
        /// 实现return
        /// </summary>
        public ReturnEventHandler OnReturn;

        /// <summary>
        /// 要返回到fromForm的List
        /// </summary>
        IHashObjectList ReturnList;

        public override void Initialize()
        {
            base.Initialize();
            Form.edit.IsReadOnly = true;
        }

        internal void DoEditOnClick(object sender, EventArgs e)
        {
            // Leaves the handler when the sender reports Enter was pressed, so the file picker
            // opens only through other triggers.
            if ((sender as ButtonEdit).IsEnterPressed)
                return;

            System.IO.FileInfo fileInfo = FileUtils.SelectFile("Excel files (*.xls,*.xlsx)|*.xls;*.xlsx");//过滤只选择Excel文件
            if (fileInfo == null)
                return;

            // For example, "price.xlsx" has its last dot at index 5, a base name of "price" and a
            // type of "xlsx". A name with no dot is rejected, and "PRICE.XLS" is rejected too
            // because the comparison is case-sensitive.
            bool notTemplateFile = false;
            if (fileInfo.Name.LastIndexOf(".") < 0)
            {
                notTemplateFile = true;
            }
            else
            {
                // The 64-character limit counts only the part before the last dot.
                UIUtils.CheckError(fileInfo.Name.Substring(0, fileInfo.Name.LastIndexOf(".")).Length > 64, "文件名不能超过64个字符。");
                string fileType = fileInfo.Name.Substring(fileInfo.Name.LastIndexOf(".") + 1);
                notTemplateFile = fileType != "xls" && fileType != "xlsx";
            }

            UIUtils.CheckError(notTemplateFile, @"该文件不是有效的协议价模板文件。");

            IList<System.IO.FileInfo> model = new List<System.IO.FileInfo>();
            model.Add(fileInfo);

            MultiFileUploader uploader = new MultiFileUploader();//与服务器连接
            uploader.IsProgressorVisible = false;
            try
            {
                // OpenFile runs only after the upload callback fires, and it passes just the file
                // name to the service.
                uploader.Upload(model, delegate()
                {
                    Service.OpenFile(fileInfo.Name, delegate(IList result)
                    {
                        // A fresh list replaces any earlier one, so picking a second file drops
                        // the rows from the first.
                        ReturnList = new HashObjectList();
                        foreach (HashObject hs in result)
                        {
                            ReturnList.Add(hs);
                        }
                        Form.edit.Text = fileInfo.Name;
                    });
                });

            }
            catch
            {
                // The form is refreshed only after the user dismisses the message.
                MessageBox.Show("文件打开失败，请稍后重试。若打开的文件正被使用，请先关闭。", delegate()
                {
                    Form.Refresh();
                });
                return;
            }
        }

        internal void DoBtnOkClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(Form.edit.Text.Trim() == "", @"请选择要导入的文件。");
            // The dialog is closed first; then the subscriber, if any, receives ReturnList.
            Form.DoOk();

            if (OnReturn != null)
                OnReturn(ReturnList);

        }
        public CustomerAgreeMentPriceImportAction(CustomerAgreeMentPriceImportForm form)
            : base(form)
        { 
        }

        public CustomerAgreeMentPriceImportAction()
        {
        }

        protected override CustomerAgreeMentPriceImportForm CreateForm()
        {
            return GamlReader.LoadForm<CustomerAgreeMentPriceImportForm>("BasicInfo/BusinessManage/CustomerAgreeMentPriceImport.gaml");
        }
    }
}
