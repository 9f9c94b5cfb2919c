///////////////////////////////////////////////////////////////////////////////
// 文 件 名：DownloadBaseInfoDemo.cs
// 功能描述：下载系统资料模块Excel模板
///////////////////////////////////////////////////////////////////////////////

using System;
using System.IO;
using System.Web;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary;

namespace GalreLix
{
    /// <summary>
    /// 类名：DownloadBaseInfoDemo
    /// 功能：下载系统资料模块Excel模板
    /// 创建时间：2011年09月26日
    /// </summary>
    public class DownloadBaseInfoDemo : FileContent
    {
        #region 重写的方法

        /// <summary>
        /// 函数：Initialize
        /// 功能：下载模板文件
        /// 参数：无
        /// 返回：无
        /// 1) 以文件路径为参数下载文件。
        /// 2) 验证文件是否存在，不存在则抛出异常。
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // The url value is the file path itself and must be present, since Substring is called
            // on it next.
            string updown = base.Request.QueryString["url"];

            // The download name is the text after the last space. With no space, LastIndexOf
            // returns -1 and the whole value is used. Example: "C:\site\tpl a.xls" gives "a.xls".
            string name = updown.Substring(updown.LastIndexOf(" ") + 1);

            FileInfo ff = new FileInfo(updown);

            // FileInfo.FullName is the normalized path, so ".." segments are resolved before the
            // prefix check. Example: root D:\site\ and url "D:\site\..\x.xls" resolve to D:\x.xls,
            // which is refused.
            string root = Path.GetFullPath(HttpRuntime.AppDomainAppPath);
            CommonFunc.CheckError(!ff.FullName.StartsWith(root, StringComparison.OrdinalIgnoreCase), "无法下载该文件。");

            CommonFunc.CheckError(!ff.Exists, "附件可能已经被删除，无法下载。");
            base.Response.ContentType = "appliction/octet-stream";
            
            base.Response.Charset = "GB2312";
            // URL-encoding runs first and HTML-encoding is applied to that result inside the
            // quoted header value.
            name = HttpUtility.UrlEncode(name).Replace("+", "%20");                // 不知道为什么。会把 ' ' 替换成 '+'，故必须替换成 %20
            base.Response.AddHeader("Content-Disposition", string.Format("attachment; filename=\"{0}\";", HttpUtility.HtmlEncode(name) ));



            // The header is set from the checked file's size, so the client knows the full length
            // before the body arrives.
            base.Response.AppendHeader("Content-Length", ff.Length.ToString());
            base.Response.WriteFile(updown);
            
            base.Response.End();
            base.Response.Close();
            base.End();
        }

        private void DeleteDirectory(string path)
        {
            File.Delete(path);
        }
        #endregion
    }
}
