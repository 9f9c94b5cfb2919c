/*
 * Sets up a dialog that either attaches a file to a basic record or edits an existing attachment's
 * comment, with the isAdd page parameter choosing the mode. In add mode DoOpenFileClick checks the
 * chosen local file and stores it in sFileInfo. The OK button then uploads it, asks the service
 * for the stored name and saves the attachment record from PageParams. In edit mode the file
 * selector is hidden, and OK updates the comment only after the service confirms the record still
 * exists. Any server file named in sFileName is deleted on success and again when the window
 * closes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using Grasp.IndustryTrade.Controls.CMControls;
using System.Collections;
using System.Windows.Input;
using System.IO;
using Carpa.Collections;
using System.Collections.Generic;
using Carpa.Net;
using CommonServer.BillAttach.Proxy;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;

namespace CommonClient.BillAttach
{
    /// <summary>
    /// 编辑基础资料添加附件
    /// </summary>
    public partial class EditorBasicTypeAttachForm : Galbenia.Windows.Controls.Form
    {
    }
    public class EditorBasicTypeAttachAction : PageAction<EditorBasicTypeAttachForm, EditorBasicTypeAttachServiceProxy>
    {
        /// <summary>
        /// Name returned by the service for the uploaded file; it stays empty until the upload
        /// callback assigns it, and while it is empty DeleteFile does nothing.
        /// </summary>
        string sFileName = "";
        /// <summary>
        /// Local file chosen in DoOpenFileClick; it is null until a file passes that method's
        /// checks, and SaveAttach checks for null before touching it.
        /// </summary>
        FileInfo sFileInfo = null;
        #region 构造函数
        /// <summary>
        /// 无参构造
        /// </summary>
        public EditorBasicTypeAttachAction()
            : base()
        {
        }
        /// <summary>
        /// 带控件参数构造
        /// </summary>
        /// <param name="form">构造此动作的窗体</param>
        public EditorBasicTypeAttachAction(EditorBasicTypeAttachForm form)
            : base(form)
        {
        }
        #endregion
        /// <summary>
        /// 创建窗体
        /// </summary>
        /// <returns></returns>
        protected override EditorBasicTypeAttachForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<EditorBasicTypeAttachForm>("BillAttach/EditorBasicTypeAttach.gaml");
        }
        public override void Initialize()
        {
            base.Initialize();


            // When isAdd is false the dialog only edits an existing comment, so the file selector
            // is hidden and the current text, passed in as the comment parameter, is shown.
            if (!PageParams.GetValue<bool>("isAdd")) //编辑显示
            {
                this.Form.lbeFileName.IsVisible = false;
                this.Form.lbeComment.Text = PageParams.GetValue<string>("comment");
            }

        }

        internal void btnOKClick(object sender, EventArgs e)
        {
           if (PageParams.GetValue<bool>("isAdd")) SaveAttach(); else UpdateComment();
        }
        private void SaveAttach()
        {
            // These checks run before any upload is started.
            UIUtils.CheckError(sFileInfo == null || string.IsNullOrEmpty(sFileInfo.Name), "文件名不能为空。");
            // Extension without its dot, so ".pdf" becomes "pdf".
            string fileExName = sFileInfo.Extension.Replace(".", "");
            UIUtils.CheckError(Form.lbeComment.Text.Length > 500, "注释长度超过500，请重新录入。");
            // The base name is measured by removing "." plus the extension: "report.pdf" gives
            // "report", 6 characters, well under the 100 limit.
            UIUtils.CheckError(sFileInfo.Name.Replace("." + fileExName, "").Length > 100, "文件名长度超过100，请重新选择。");
            UIUtils.CheckError(fileExName.Length > 10, "文件后缀长度超过10，请重新选择。");

            IList<FileInfo> fil = new List<FileInfo>();
            fil.Add(sFileInfo);

            Galbenia.Windows.Controls.MultiFileUploader fileUploader = new Galbenia.Windows.Controls.MultiFileUploader();

            try
            {
                // The lambda runs after the upload; the service converts the name, then the name
                // and current comment are written into PageParams, which is passed whole to
                // SaveAttach.
                fileUploader.Upload(fil, () =>
                {
                    sFileName = this.Service.GetUpload(sFileName);
                    PageParams["name"] = sFileName;
                    PageParams["comment"] = this.Form.lbeComment.Text;
                    this.Service.SaveAttach(PageParams, (int result) =>
                    {
                        // A positive result means the record was saved, after which DeleteFile
                        // runs and the dialog closes with OK; otherwise the record named by
                        // TypeName is reported as missing.
                        if (result > 0)
                        {
                            DeleteFile();
                            this.Form.DoOk();
                        }
                        else
                        {
                            Galbenia.Windows.Common.MessageBox.Show(string.Format("{0}不存在或被删除，不能上传附件。", PageParams.GetValue<string>("TypeName")));
                        }                     
                        
                    }
                );

                 
                
                });                

            }
            catch (Exception)
            {
                // Any exception thrown by the upload call is reported to the user as a missing
                // file.
                Galbenia.Windows.Common.MessageBox.Show("文件不存在。请重新选择。");
            }
        }

        private void UpdateComment()
        {
            // The existence check on TypeId and BasicType must return true before the comment,
            // keyed by the id parameter, is updated; both calls finish through callbacks.
            this.Service.CheckBasicIsExist(PageParams.GetValue<string>("TypeId"),PageParams.GetValue<string>("BasicType"), delegate(bool result)
            {
                if (result)
                    this.Service.UpdateComment(PageParams.GetValue<int>("id"), this.Form.lbeComment.Text, delegate()
                    {
                        DeleteFile();
                        this.Form.DoOk();

                    });
                else
                    Galbenia.Windows.Common.MessageBox.Show(string.Format("{0}不存在或被删除，不能保存注释。", PageParams.GetValue<string>("TypeName"))); 
            }
            );
        }        

        internal void DoOpenFileClick(object sender, EventArgs e)
        {
            // Returns null when the user cancels, which leaves any earlier selection unchanged.
            FileInfo FF = Galbenia.Windows.Common.FileUtils.SelectFile("files (*.*)|*.*");
            if (FF == null)
                return;
            // ".url" files and empty files are rejected, and 52428800 is 50 × 1024 × 1024 bytes,
            // the 50M limit in the message; only a file that passes all three checks becomes
            // sFileInfo.
            UIUtils.CheckError(FF.Extension.ToLower() == ".url", "上述文件名无效。");
            UIUtils.CheckError(FF.Length == 0, "上传文件不能小于等于0KB。");
            UIUtils.CheckError(FF.Length > 52428800, "上传文件不能超过50M。");
            sFileInfo = FF;
            this.Form.lbeFileName.Text = sFileInfo.Name;

        }
        internal void DoClosing(object sender, CancelEventArgs e)
        {
            // Closing the window also removes any server file whose name is held in sFileName.
            DeleteFile();
        }
        private void DeleteFile()
        {
            // The FileDelete callback is empty, so the result of the delete is not looked at.
            if (!string.IsNullOrEmpty(sFileName))
                this.Service.FileDelete(sFileName, delegate { });
           
        }
       
        internal void DoKeyDown(object sender, EventArgs e)
        {
            // Enter pressed in the file name box is marked handled, so it goes no further.
            if ((e as System.Windows.Input.KeyEventArgs).Key == Key.Enter)
            {
                (e as System.Windows.Input.KeyEventArgs).Handled = true;
            }
        }

    }
}
