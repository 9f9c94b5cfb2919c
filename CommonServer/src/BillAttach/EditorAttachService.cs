/*
 * Serves the attachment editor page. Initialize picks the page title, and the web methods manage
 * files held by MultiFileReceiver and pass attachment data to BillProcFactory procedures. A client
 * uploads files, may drop received ones through GetUpload or FileDelete, and then calls
 * SaveAttach, which reads a received file from disk and stores it. The received-filename list is
 * the shared state, and SaveAttach accepts only names found in it.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.Web.UI.Silverlight;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;
using System;
using System.IO;

namespace CommonServer.BillAttach
{
    public class EditorAttachService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            // vchtype defaults to 11 when absent; only 125 selects the voucher-attachment title,
            // and every other value gets the bill-attachment title.
            int vchType = this.PageParams.GetValue<int>("vchtype",11);
            if (vchType == 125)
                this.Context["Title"] = "凭证附件";
            else
                this.Context["Title"] = "单据附件";
        }

        #region 客户层调用函数
        /// <summary>
        /// 删除没有保存的上传文件.
        /// </summary>
        /// <param name="delFilename"></param>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public string GetUpload(string delFilename)
        {
            // An empty name skips deletion, so the call only reports the first remaining received
            // file.
            if (delFilename != "")
                MultiFileReceiver.DeleteReceived(delFilename);
            string[] fNames = MultiFileReceiver.ReceivedFilenames;
            return fNames[0];
        }

        /// <summary>
        /// 保存附件.
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        [WebMethod]
        public int SaveAttach(IHashObject param)
        {
            // The name must be both in the received list and present on disk, otherwise CheckError
            // reports that the file does not exist.
            CommonFunc.CheckError(Array.IndexOf(MultiFileReceiver.ReceivedFilenames, param.GetValue<string>("name", "")) < 0 || !File.Exists(param.GetValue<string>("name", "")), "文件不存在。请重新选择。");

            byte[] imageValue = File.ReadAllBytes(param.GetValue<string>("name", ""));
            System.IO.FileInfo fileInfo = new System.IO.FileInfo(param.GetValue<string>("name", ""));
            string suffix = fileInfo.Extension.Replace(".", "");
            param["image"] = imageValue;
            param["suffix"] = suffix;
            param["name"] = fileInfo.Name.Replace("." + suffix, "");
            return BillProcFactory.P_XIWA_UPLoadAttach(param);
        }

        [WebMethod]
        public bool CheckBillIsExist(int vchtype, int vchcode)
        {
            return BillProcFactory.P_XIWA_CheckBillIsExist(vchtype, vchcode);
        }

        [WebMethod]
        public void UpdateComment(int id, string comment)
        {
            // Comments longer than 500 characters are rejected before any update is made.
            CommonFunc.CheckError(comment.Length > 500, "注释长度超过500，请重新录入。");
            BillProcFactory.P_XIWA_UpdateAttachComment(id, comment);
        }

        #endregion


        /// <summary>
        /// 获取文件后缀名
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private string GetFileSuffix(string fileName)
        {
            // Uses the last dot, so "a.b.txt" gives "txt", and a name without a dot gives an empty
            // string.
            int IndexVal = fileName.LastIndexOf(".");
            if (IndexVal >= 0)
                return fileName.Substring(IndexVal + 1, fileName.Length - (IndexVal + 1));
            else
                return string.Empty;
        }

        [WebMethod]
        public void FileDelete(string fileName)
        {
            MultiFileReceiver.DeleteReceived(fileName);
        }
    }

}
