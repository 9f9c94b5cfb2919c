/*
 * Streams a file named by the url query value as an attachment. It first checks that the file's
 * full path lies under the application root and that the file exists. The download name is the
 * text after the last space in that value. That name is URL-encoded with spaces as %20, then
 * HTML-encoded into Content-Disposition. Content-Length is taken from the file size before
 * WriteFile sends the file.
 */
using System;
using System.IO;
using System.Web;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary;

namespace GalreLix
{
    ///////////////////////////////////////////////////////////////////////////////////
    // 文 件 名：CModule.cs
    // 功能描述：流水号文件下载入口
    ///////////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// 类名：DownloadSerialNumber
    /// 功能：流水号文件下载入口
    /// 创建时间：2009年05月29日
    /// </summary>
    public class DownloadSerialNumber : FileContent
    {
        /// <summary>
        /// 函数：Initialize
        /// 功能：流水号文件下载入口
        /// 参数：无
        /// 返回：无
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            string sFullName = base.Request.QueryString["url"];
            // Example: "D:\site\sn\a b.txt" yields "b.txt". A value with no space yields the whole
            // value.
            string sFileName = sFullName.Substring(sFullName.LastIndexOf(" ") + 1);
            FileInfo oFileInfo = new FileInfo(sFullName);
            string root = Path.GetFullPath(HttpRuntime.AppDomainAppPath);
            // The comparison ignores case and runs on the normalized full path, so a value whose
            // ".." segments climb out of the root fails here.
            CommonFunc.CheckError(!oFileInfo.FullName.StartsWith(root, StringComparison.OrdinalIgnoreCase), "无法下载该文件。");
            CommonFunc.CheckError(! oFileInfo.Exists, "附件可能已经被删除，无法下载。");

            base.Response.ContentType = "appliction/octet-stream";
			base.Response.Charset = "GB2312";

            sFileName = HttpUtility.UrlEncode(sFileName).Replace("+", "%20");                // 不知道为什么。会把 ' ' 替换成 '+'，故必须替换成 %20

            base.Response.AddHeader("Content-Disposition", string.Format("attachment; filename=\"{0}\";", HttpUtility.HtmlEncode( sFileName ) ));
            // The length comes from the same FileInfo checked above, so it matches the file
            // WriteFile sends.
            base.Response.AppendHeader("Content-Length", oFileInfo.Length.ToString());
    		base.Response.WriteFile( sFullName );
            
			base.Response.End();
			base.Response.Close();
			base.End();
        }

        private void DeleteDirectory(string path)
        {
            File.Delete(path);
        }

    }
}
