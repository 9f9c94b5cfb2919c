/*
 * Serves an office-module attachment as a download. Initialize looks up the stored relative path
 * and the display name for the id query value, places that path under the application base
 * directory and writes the whole file to the response with an attachment header. GetContentType
 * picks the Content-Type from the display name's extension, using a table that is built on its
 * first call and then shared by every instance.
 */
using System;
using System.Data;
using System.IO;
using System.Web;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary;

namespace GalreLix
{
    ///////////////////////////////////////////////////////////////////////////////
    // 文 件 名：DownloadAffix.cs
    // 功 能:办公实用模块附件下载
    // 创建时间：2011-04-02
    /////////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// 类名：DownloadAffix
    /// 功能：办公实用模块附件下载
    /// 创建时间：：2011-04-02
    /// </summary>
    public class DownloadAffix : FileContent
    {
        #region 成员变量

        /// <summary>
        /// Relative path taken from the url column. If no row matches it stays null and the path
        /// built below is only the base directory plus a backslash.
        /// </summary>
        private string name = null;
        /// <summary>
        /// Display name from the affixname column. It is used unencoded for the MIME lookup and
        /// URL-encoded as the saved file name.
        /// </summary>
        private string filename = null;

        #region 文件类型
        
        /// <summary>
        /// Extension-to-MIME table. It is static, so GetContentType fills it once and all later
        /// requests reuse it.
        /// </summary>
        private static System.Collections.Hashtable mimeMap;
        
        #endregion

        #endregion
        #region 重写的方法


        /// <summary>
        /// 函数：Initialize
        /// 功能：按附件id下载附件
        /// 参数：无
        /// 返回：无
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            string id = base.Request.QueryString["id"];
            string sSQL;
            DataTable table;
            using (DbHelper oHelper = AppUtils.CreateDBHelper())
            {
                // Parameterized query. If several rows match, only the first one is read.
                sSQL = "select affixname,url from t_oa_affix where id = @Id";
                oHelper.AddParameter("@Id", id);
                table = oHelper.ExecuteSQL(sSQL);
                if (table.Rows.Count != 0)
                {
                    name = table.Rows[0]["url"].ToString();
                    filename = table.Rows[0]["affixname"].ToString();
                }
            }

            string FilePath = Convert.ToString(System.AppDomain.CurrentDomain.BaseDirectory + string.Format("\\{0}",name));
            FileInfo fileInfo = new FileInfo(FilePath);
            // Called with true when the file does not exist. This happens before the response is
            // cleared or any header is set.
            CommonFunc.CheckError(!fileInfo.Exists, "附件可能已经被删除，无法下载。");

            // Clearing body, content and headers discards anything already buffered, so only the
            // headers below and the file bytes reach the client.
            base.Response.Clear();
            base.Response.ClearContent();
            base.Response.ClearHeaders();
            // The lookup must use the raw name, because the next line rewrites filename into its
            // encoded form.
            base.Response.ContentType = GetContentType(filename);

            // Example: "my file.doc" becomes "my%20file.doc" rather than "my+file.doc".
            filename = HttpUtility.UrlEncode(filename).Replace("+", "%20");                // 不知道为什么。会把 ' ' 替换成 '+'，故必须替换成 %20

            base.Response.AddHeader("Content-Disposition", string.Format("attachment; filename=\"{0}\";", filename));

            // The whole file is read into one array sized to its length, so memory use grows with
            // the file size.
            System.IO.FileStream fs = System.IO.File.OpenRead(fileInfo.FullName);
            byte[] bytes = new byte[fs.Length];
            fs.Read(bytes, 0, bytes.Length);
            base.Response.OutputStream.Write(bytes, 0, bytes.Length);

            // Flushes the written bytes before the stream is closed and the content is ended.
            base.Response.Flush();
            fs.Close();
            base.End();
        }

        private void DeleteDirectory(string path)
        {
            File.Delete(path);
        }
        #endregion
        #region 获取下载类型

        /// <summary>
        /// Example: "Report.PDF" gives ".pdf" and "application/pdf". A name with no extension gives
        /// "", which has no entry, so the result falls back to "application/octet-stream".
        /// </summary>
        private static string GetContentType(string filename)
        {
            string ext = Path.GetExtension(filename).ToLower();
            if ((mimeMap == null))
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
            string result = ((string)(mimeMap[ext]));
            return (((string.IsNullOrEmpty(result)
                         || (result.Length == 0))
                        ? "application/octet-stream"
                        : result));
        }
        #endregion
    }
}
