/*
 * Web methods for account backup files and SQL script loading. CreatText and Delete build a path
 * under the backup directory of the current user's public database and pass it through
 * GetBackUpFullPath, which rejects anything outside that directory. Uploads come from
 * MultiFileReceiver, and DoLoad runs a script and refreshes account users on a non-empty result.
 */
using System;

using System.Web;
using Carpa;
using Galbenia.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.Web.UI.Silverlight;  

using System.IO;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.SysMaintainManage.BusinessManage
{
    public class UpdateAccService : PageService
    {
        const int requestTimeOut = 300;
        public override void Initialize()
        {
            base.Initialize();          
        }

        /// <summary>
        /// Runs one statement in its own transaction; on a SqlException it closes the caller's
        /// reader and rethrows only the message as a plain Exception.
        /// </summary>
        static void ExecSql(string commandText, DbHelper dbHelper, StreamReader sr)
        {
            dbHelper.BeginTransaction();
            try
            {
                dbHelper.ExecuteNonQuerySQL(commandText);
                dbHelper.CommitTransaction();
            }
            catch (System.Data.SqlClient.SqlException sqlex)
            {
                sr.Close();
                throw new Exception(sqlex.Message);
            }                          
        }

        [WebMethod]
        [NeedSyncProxy]
        public string GetBackUpPath()
        {
            return CommonFunc.GetBackUpPath(CurrentUser.GetCurrentPubDBName());
        }

        private string GetBackUpFullPath(string path)
        {
            string backUpPath = CommonFunc.GetBackUpPath(CurrentUser.GetCurrentPubDBName());
            // A null or empty backup path falls back to the process's current directory.
            string baseDir = Path.GetFullPath(string.IsNullOrEmpty(backUpPath) ? "." : backUpPath);
            // The trailing separator keeps a sibling such as D:\bak2 from passing the prefix check
            // for a base of D:\bak.
            if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
                baseDir += Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(path);
            // Example: base D:\bak\ and input D:\bak\..\x.sql resolve to D:\x.sql, which fails
            // this case-insensitive prefix check and throws.
            if (!fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
                throw new UnauthorizedAccessException();
            return fullPath;
        }

        [WebMethod]
        public void CreatText(string filename)
        {
            var path = GetBackUpFullPath(String.Format("{0}{1}", CommonFunc.GetBackUpPath(CurrentUser.GetCurrentPubDBName()), filename));
            if (!File.Exists(path))
            {
                // Close releases the handle returned by CreateText so the new empty file is not
                // left open.
                File.CreateText(path).Close();
            }            
        }

        [NeedSyncProxy]
        [WebMethod]
        public string GetUpload(string filename, string delFilename)
        {
            if(delFilename!="")
                MultiFileReceiver.DeleteReceived(delFilename);
            string[] files = MultiFileReceiver.ReceivedFilenames;
            // Returns the first received name; with no received files the index throws.
            return files[0];
        }

        [NeedSyncProxy]
        [WebMethod]
        public string DoLoad(string filename)
        {
            var db = new DataBaseHelper(AppUtils.ConnectionString);

            string result  = db.LoadSqlScript(filename);
            // UpdateOneSysAccUser runs only when the script loader returned non-empty text.
            if (!string.IsNullOrEmpty(result))
                SystemAccCommon.UpdateOneSysAccUser(CurrentUser.GetCurrentPubDBName());
            return result;
        }

        [WebMethod]
        public void Delete(string filename)
        {
            string backUpPath = CommonFunc.GetBackUpPath(CurrentUser.GetCurrentPubDBName());
            File.Delete(GetBackUpFullPath(Path.Combine(backUpPath ?? "", filename)));
        }

       
    }
}
