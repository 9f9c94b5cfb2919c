/*
 * Serves one announcement attachment as a download. It looks up the stored file name and the
 * display name by the "id" query value, then builds a path under the application's Upload folder.
 * It raises an error message if that file is absent. Otherwise it writes the whole file to the
 * response, with a Content-Type chosen from the display name's extension and an attachment
 * Content-Disposition header.
 */
using Galbenia.Web;
using Galbenia.Web.Script;

namespace GalreLix
{
    public class DownloadAttachment : FileContent
    {
        public override void Initialize()
        {
            base.Initialize();

            string Id = Request.QueryString["id"];

            using (DbHelper db = ServerCommonLibrary.Common.AppUtils.CreateDBHelper())
            {
                string sql = "select name,path from [AnnouncementAttachment] where id = @Id";

                // The id reaches the query as a parameter, not as part of the SQL text.
                db.AddParameter("@Id", Id);
                System.Data.DataTable dt = db.ExecuteSQL(sql);

                // With no matching row, name stays null and the path ends at the Upload folder
                // itself; FileInfo.Exists is false for a folder, so the check below raises the
                // error.
                if (dt.Rows.Count > 0)
                {
                    // The "path" column gives the file name on disk, while the "name" column is
                    // the name offered to the browser.
                    this.name = dt.Rows[0]["path"].ToString();
                    this.filename = dt.Rows[0]["name"].ToString();
                }
            }

            string path = System.AppDomain.CurrentDomain.BaseDirectory + string.Format(@"Upload\{0}", name);

            System.IO.FileInfo file = new System.IO.FileInfo(path);

			ServerCommonLibrary.Common.CommonFunc.CheckError(!file.Exists, "附件可能已经被删除，无法下载。");

            // All three clears run before any header is set, so the response carries only the
            // headers below and the file bytes.
            Response.Clear();
            Response.ClearContent();
            Response.ClearHeaders();

            // The content type is taken from the name before URL-encoding rewrites it.
            Response.ContentType = GetContentType(filename);
            // UrlEncode turns spaces into '+', which a browser would keep literally in the saved
            // name; the replace turns "a b.pdf" into "a%20b.pdf".
            filename = System.Web.HttpUtility.UrlEncode(filename).Replace("+", "%20");
            Response.AddHeader("Content-Disposition", string.Format("attachment; filename=\"{0}\";", filename));

            System.IO.FileStream fs = System.IO.File.OpenRead(file.FullName);

            // The buffer is sized to the file's full length, so the file goes out in a single
            // write.
            byte[] bytes = new byte[fs.Length];
            fs.Read(bytes, 0, bytes.Length);
            Response.OutputStream.Write(bytes, 0, bytes.Length);
            Response.Flush();
            fs.Close();

            End();
        }

        private string name = null;

        private string filename = null;

        private void DeleteDirectory(string path)
        {
            System.IO.File.Delete(path);
        }

        /// <summary>
        /// Built on the first GetContentType call and then shared by every later request, since it
        /// is static.
        /// </summary>
        private static System.Collections.Hashtable mimeMap;

        /// <summary>
        /// The extension is lower-cased before the lookup, so "Report.PDF" gives ".pdf" and maps to
        /// "application/pdf". A missing or unlisted extension falls back to
        /// application/octet-stream.
        /// </summary>
        private static string GetContentType(string filename)
        {
            string extension = System.IO.Path.GetExtension(filename).ToLower();

            if (mimeMap == null)
            {
                mimeMap = new System.Collections.Hashtable();
                mimeMap[".txt"] = "text/html;  charset=gb2312";
                mimeMap[".htm"] = "text/html;  charset=gb2312";
                mimeMap[".html"] = "text/html  charset=gb2312;";
                mimeMap[".xml"] = "text/xml";

                mimeMap[".gif"] = "image/gif";
                mimeMap[".jpg"] = "image/jpeg";
                mimeMap[".jpeg"] = "image/jpeg";
                mimeMap[".png"] = "image/x-png";
                mimeMap[".bmp"] = "image/bmp";

                mimeMap[".js"] = "x-javascript";
                mimeMap[".css"] = "text/css";

                mimeMap[".zip"] = "application/x-zip-compressed";
                mimeMap[".gz"] = "application/x-gzip";
                mimeMap[".pdf"] = "application/pdf";
                mimeMap[".xls"] = "application/x-msexcel";
                mimeMap[".swf"] = "application/x-shockwave-flash";
                mimeMap[".mid"] = "audio/mid";
            }

            string ret = (string)mimeMap[extension];
            if (ret == null) ret = "application/octet-stream";
            return ret;
        }
    }
}
