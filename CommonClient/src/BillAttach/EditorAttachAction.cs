/*
 * Drives a dialog that either attaches a new file to a bill or edits the comment of an existing
 * attachment, with the mode read from the isAdd page parameter. Initialize adapts the form to the
 * mode, and DoOpenFileClick validates and stores the chosen file. btnOKClick branches to
 * SaveAttach, which uploads and then saves through the service, or to UpdateComment, which checks
 * that the bill exists and then updates. sFileName holds the name returned by the server after an
 * upload, and DeleteFile passes it to the service both on success and whenever the form closes.
 */
using CommonServer.BillAttach.Proxy;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using System.Windows.Input;

namespace CommonClient.BillAttach
{
    public class EditorAttachAction : PageAction<EditorAttachForm, EditorAttachServiceProxy>
    {
        /// <summary>
        /// Set only by DoOpenFileClick after its checks pass. It stays null until the user picks a
        /// file, and SaveAttach rejects that case.
        /// </summary>
        private FileInfo sFileInfo;
        /// <summary>
        /// Stays empty until an upload returns a name from the service. DeleteFile does nothing
        /// while it is empty.
        /// </summary>
        private string sFileName = "";

        public EditorAttachAction(EditorAttachForm form)
            : base(form)
        {
        }

        public EditorAttachAction()
        {
        }

        protected override EditorAttachForm CreateForm()
        {
            return GamlReader.LoadForm<EditorAttachForm>("BillAttach/EditorAttach.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();
            // In edit mode there is no file to choose, so the file selector is hidden and the
            // existing comment is shown for editing.
            if (!PageParams.GetValue<bool>("isAdd"))
            {
                Form.lbeFileName.IsVisible = false;
                Form.lbeComment.Text = PageParams.GetValue<string>("comment");
            }
        }

        internal void btnOKClick(object sender, EventArgs e)
        {
            if (PageParams.GetValue<bool>("isAdd"))
                SaveAttach();
            else
                UpdateComment();
        }

        private void SaveAttach()
        {
            // The null or empty check comes first because every later check dereferences
            // sFileInfo.
            UIUtils.CheckError(sFileInfo == null || string.IsNullOrEmpty(sFileInfo.Name), "文件名不能为空。");
            // Extension keeps its leading dot, so ".pdf" becomes "pdf". The name check below
            // removes "." plus this text, so "report.pdf" leaves "report", 6 characters against
            // the limit of 100.
            string extesion = sFileInfo.Extension.Replace(".", "");
            UIUtils.CheckError(Form.lbeComment.Text.Length > 500, "注释长度超过500，请重新录入。");
            UIUtils.CheckError(sFileInfo.Name.Replace("." + extesion, "").Length > 100, "文件名长度超过100，请重新选择。");
            UIUtils.CheckError(extesion.Length > 10, "文件后缀长度超过10，请重新选择。");
            IList<FileInfo> fileInfos = new List<FileInfo>();
            fileInfos.Add(sFileInfo);
            MultiFileUploader uploader = new MultiFileUploader();
            try
            {
                // The callback takes no arguments. It replaces sFileName with the name from
                // GetUpload, stores name and comment in PageParams, and sends all page parameters
                // to SaveAttach, where an integer result above zero counts as success.
                uploader.Upload(fileInfos, () =>
                                               {
                                                   sFileName = Service.GetUpload(sFileName);
                                                   PageParams["name"] = sFileName;
                                                   PageParams["comment"] = Form.lbeComment.Text;
                                                   Service.SaveAttach(PageParams,
                                                                  (result) =>
                                                                      {
                                                                          if (result > 0)
                                                                          {
                                                                              DeleteFile();
                                                                              Form.DoOk();
                                                                          }
                                                                          else
                                                                          {
                                                                              // A missing vchtype falls back to 11, so only an
                                                                              // explicit 125 selects the first message. Every
                                                                              // other value shows the second one.
                                                                              if (PageParams.GetValue("vchtype", 11) == 125)
                                                                                  MessageBox.Show("源凭证不存在或被删除，不能上传附件。");
                                                                              else
                                                                                  MessageBox.Show("源单据不存在或被删除，不能上传附件。");
                                                                          }
                                                                      });
                                               });
            }
            catch(Exception)
            {
                // Any exception raised while the Upload call runs is reported as a missing file,
                // for example when the chosen file was removed from disk after it was selected.
                MessageBox.Show("文件不存在。请重新选择。");
            }
        }

        private void UpdateComment()
        {
            // The comment is written only after the service confirms that the bill identified by
            // vchtype and vchcode still exists. The attachment itself is addressed by id.
            Service.CheckBillIsExist(PageParams.GetValue<int>("vchtype"), PageParams.GetValue<int>("vchcode"),
                                     (result) =>
                                     {
                                         if (result)
                                             Service.UpdateComment(PageParams.GetValue<int>("id"),
                                                                   Form.lbeComment.Text, () =>
                                                                                             {
                                                                                                 DeleteFile();
                                                                                                 Form.DoOk();
                                                                                             });
                                         else
                                         {
                                             if (PageParams.GetValue("vchtype", 11) == 125)
                                                 MessageBox.Show("源凭证不存在或被删除，不能保存注释。");
                                             else
                                                 MessageBox.Show("源单据不存在或被删除，不能保存注释。");
                                         }
                                     });
        }

        internal void DoOpenFileClick(object sender, EventArgs e)
        {
            // SelectFile returns null when no file is chosen, and the method then leaves the
            // earlier choice untouched.
            FileInfo fileInfo = FileUtils.SelectFile("files (*.*)|*.*");
            if (fileInfo == null) return;
            // ToLower makes the .url check case-insensitive, so "Link.URL" is refused as well.
            UIUtils.CheckError(fileInfo.Extension.ToLower() == ".url", "上述文件名无效。");
            UIUtils.CheckError(fileInfo.Length == 0, "上传文件不能小于等于0KB。");
            // 52428800 is 50 × 1024 × 1024 bytes, which matches the 50M limit in the message.
            // Empty files are refused by the check above.
            UIUtils.CheckError(fileInfo.Length > 52428800, "上传文件不能超过50M。");
            sFileInfo = fileInfo;
            Form.lbeFileName.Text = sFileInfo.Name;
        }

        internal void DoClosing(object sender, CancelEventArgs e)
        {
            // Runs on every close, including cancel, so any name obtained from an upload is passed
            // to FileDelete even when the save did not complete.
            DeleteFile();
        }

        private void DeleteFile()
        {
            // The delete callback is empty, so the outcome of FileDelete is not observed here.
            if (!string.IsNullOrEmpty(sFileName))
                Service.FileDelete(sFileName, () => { });
        }

        internal void DoKeyDown(object sender, EventArgs e)
        {
            // Marking Enter as handled stops further processing of that key in the file name
            // selector. All other keys pass through unchanged.
            if ((e as KeyEventArgs).Key == Key.Enter)
            {
                (e as KeyEventArgs).Handled = true;
                return;
            }
        }
    }
}
