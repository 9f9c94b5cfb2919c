/*
 * Backs an attachment page for a basic type record. MultiFileReceiver holds the uploaded files,
 * and the client lists or discards them with GetUpload and FileDelete. SaveAttach then reads one
 * received file from disk and stores its bytes, bare name and extension through a stored
 * procedure. CheckBasicIsExist asks whether a type id has rows in a named table, and UpdateComment
 * edits a saved attachment's comment.
 */
using System;
using System.Text.RegularExpressions;
using Galbenia.Web.Ajax;
using Galbenia.Web;
using Galbenia.Web.Script;
using Galbenia.Web.UI.Silverlight;
using System.Web.SessionState;
using System.IO;

using CommonServer;
using ServerCommonLibrary.Common;



namespace CommonServer.BillAttach
{
    public class EditorBasicTypeAttachService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            // The page title is the TypeName page parameter followed by the word for attachment.
            Context["Title"] = PageParams.GetValue<string>("TypeName") + "附件";
        }

        #region WebMethod
        [WebMethod, NeedSyncProxy]
        public string GetUpload(string delFilename)
        {
            // An empty name skips the deletion, so the call only reads the received list and
            // returns its first name.
            if (delFilename != "")
                MultiFileReceiver.DeleteReceived(delFilename);
            string[] Filenames = MultiFileReceiver.ReceivedFilenames;
            return Filenames[0];
        }

        [WebMethod]
        public int SaveAttach(IHashObject param)
        {
            // The name must be one that MultiFileReceiver received and must still exist on disk;
            // otherwise CheckError reports the file as missing.
            CommonFunc.CheckError(Array.IndexOf(MultiFileReceiver.ReceivedFilenames, param.GetValue<string>("name", "")) < 0 || !File.Exists(param.GetValue<string>("name", "")), "文件不存在。请重新选择。");

            byte[] imgBuffer = File.ReadAllBytes(param.GetValue<string>("name", ""));

            FileInfo file = new FileInfo(param.GetValue<string>("name", ""));
            var suffix = file.Extension.Replace(".", "");
            param["image"] = imgBuffer;
            param["suffix"] = suffix;
            // The stored name drops the extension: for "report.v1.pdf", Extension is ".pdf",
            // suffix becomes "pdf" and name becomes "report.v1".
            param["name"] = file.Name.Replace("." + suffix, "");
            using (var db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@TypeId", param.GetValue<string>("TypeId"));
                db.AddParameter("@BasicType", param.GetValue<string>("BasicType"));
                db.AddParameter("@InputNo", CurrentUser.GetCurrentUserId());
                db.AddParameter("@Name", param.GetValue<string>("name"));
                db.AddParameter("@Suffix", param.GetValue<string>("suffix"));
                db.AddParameter("@Comment", param.GetValue<string>("comment"));
                db.AddParameter("@Accessory", param.GetValue<byte[]>("image"));
                // The procedure's return value goes back to the client as an int.
                return (int)db.ExecuteReturnValueProcedure("P_XIWA_UPLoadBasicTypeAttach");

            }
        }

        [WebMethod]
        public bool CheckBasicIsExist(string typeid, string basictype)
        {
            // The table name is formatted into the SQL, so it must match an identifier, optionally
            // qualified like "dbo.Ptype"; anything else returns false without a query.
            if (basictype == null || !Regex.IsMatch(basictype, @"^[A-Za-z_][A-Za-z0-9_]*(\.[A-Za-z_][A-Za-z0-9_]*)?$"))
                return false;
            using (var db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@typeid", typeid);
                return db.ExecuteIntSQL(string.Format("select count(1) from {0} where typeid = @typeid", basictype)) > 0;
            }
        }

        [WebMethod]
        public void UpdateComment(int id, string comment)
        {
            // Comments longer than 500 characters are rejected before any database call.
            CommonFunc.CheckError(comment.Length > 500, "注释长度超过500，请重新录入。");
            using (var db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@id", id);
                db.AddParameter("@Comment", comment);
                db.ExecuteNonQueryProcedure("P_XIWA_UpdateBasicTypeAttachmentComment");
            }
        }

        [WebMethod]
        public void FileDelete(string fileName)
        {
            MultiFileReceiver.DeleteReceived(fileName);
        }

        #endregion

        #region private method
        private string GetFileSuffix(string fileName)
        {
            // Only the last dot counts: "a.b.txt" gives "txt", and a name without a dot gives an
            // empty string.
            int index = fileName.LastIndexOf(".");
            if (index >= 0)
                return fileName.Substring(index + 1, fileName.Length - (index + 1));
            else
                return String.Empty;
        }
        #endregion
    }
}
