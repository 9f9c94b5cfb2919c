/*
 * Drives a dialog that imports serial numbers from an Excel file. Choosing a file through the edit
 * box checks its name and extension, uploads it, and asks the server to parse it, keeping the
 * parsed rows in ReturnList. The OK button requires a file name in the edit, finishes the form
 * through DoOk and hands ReturnList to the OnReturn callback. The IsOut page parameter decides
 * which of two images is shown and is also passed to the parser.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using Carpa.Collections;
using CommonServer.Bills.SerialNumber.Proxy;
using Carpa.Net;

namespace CommonClient.Bills.SerialNumber
{
	public class ImportSerialNumberAction : PageAction<ImportSerialNumberForm,ImportSerialNumberServiceProxy>
	{
		public ImportSerialNumberAction(ImportSerialNumberForm form) : base(form) { }
		
		public ImportSerialNumberAction() { }
		
		protected override ImportSerialNumberForm CreateForm()
		{
			return GamlReader.LoadForm<ImportSerialNumberForm>("Bills/SerialNumber/ImportSerialNumber.gaml");
		}
		
		public override void Initialize()
		{
            base.Initialize();
            // The two images are shown exclusively: IsOut true shows imgOut, false shows imgIn.
            Form.imgIn.IsVisible =!PageParams.GetValue<bool>("IsOut");
            Form.imgOut.IsVisible =PageParams.GetValue<bool>("IsOut");

		}
		
		#region ----------------UI事件----------------
		
		internal void DoBtnOkClick(object sender, EventArgs e)
		{
            // The edit text is set only by the parse callback in DoEditOnClick, so an empty edit
            // means no file has been read.
            UIUtils.CheckError(Form.edit.Text.Trim() == "", "请选择要导入的文件。");

            Form.DoOk();
            if (OnReturn != null)
                OnReturn(ReturnList);
		}
		
		internal void DoEditOnClick(object sender, EventArgs e)
		{
            // Pressing Enter in the button edit does nothing; only a click opens the file picker.
            if ((sender as ButtonEdit).IsEnterPressed)
                return;

            FileInfo fileInfo = FileUtils.SelectFile("Excel files (*.xls,*.xlsx)|*.xls;*.xlsx");
            if (fileInfo == null)
                return;  
          
            bool isError = false;
            // A name with no dot has no extension and is rejected below.
            if (fileInfo.Name.LastIndexOf(".") < 0)
                isError = true;
            else
            {
                // Only the part before the last dot is limited to 64 characters; for "a.b.xlsx"
                // that part is "a.b".
                UIUtils.CheckError(fileInfo.Name.Substring(0, fileInfo.Name.LastIndexOf(".")).Length > 64, "文件名不能超过64个字符。");
                string temp = fileInfo.Name.Substring(fileInfo.Name.LastIndexOf(".") + 1);
                // The comparison is case-sensitive, so "data.XLSX" is rejected even though the
                // picker filter lists it.
                isError = temp != "xls" && temp != "xlsx";
            }
            
            UIUtils.CheckError(isError, "该文件不是有效的序列号模板文件。");           

            IList<FileInfo> flist = new List<FileInfo>();
            flist.Add(fileInfo);
            var uploader = new MultiFileUploader();
            uploader.IsProgressorVisible = false;
            try
            {
                // The server is asked to parse only after the upload finishes, and it receives
                // just the file name plus the IsOut flag.
                uploader.Upload(flist, delegate
                {
                    Service.OpenFile(fileInfo.Name, PageParams.GetValue<bool>("IsOut"), delegate(System.Collections.IList result)
                        {
                            // Parsed rows replace those in ReturnList, so picking a second file
                            // drops the rows of the first.
                            ReturnList = new HashObjectList();
                            foreach (HashObject o in result)
                            {
                                ReturnList.Add(o);
                            }

                            Form.edit.Text = fileInfo.Name;
                        });
                });
            }
            catch
            {
                MessageBox.Show("序列号模板为空或格式不正确，不能正常读入，请检查。");
                Form.Refresh();
            }

		}
		
		#endregion
		
		#region ----------------自定义属性----------------
		
		/// <summary>
		/// Rows from the most recently parsed file; passed to OnReturn when OK is clicked.
		/// </summary>
		private IHashObjectList ReturnList = new HashObjectList();
        public delegate void ReturnEventHandler(IHashObjectList myList);
		public ReturnEventHandler OnReturn;
		
		#endregion
	}
}
