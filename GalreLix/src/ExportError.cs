/*
 * Sends a stocktake error log from the data folder as a text attachment. The name query value is
 * appended to the log's file name; it is rejected with status 400 when it contains a character
 * invalid in file names or a backslash. The file query value, or a default, forms the download
 * name. The log is read in blocks of at most 1024 bytes into a list and written to the response in
 * one call.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Web;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary;

namespace GalreLix
{

    ///////////////////////////////////////////////////////////////////////////////
    // 文 件 名：ExportError.cs
    // 功 能:导出盘点错误记录
    // 创建时间:2011-09-19
    /////////////////////////////////////////////////////////////////////////////////

    /// <summary>
    /// 类名：ExportError
    /// 功能：导出盘点错误记录
    /// 创建时间：2011-09-19
    /// </summary>
    public class ExportError : FileContent
    {
        #region 重写的方法

        /// <summary>
        /// 函数：Initialize
        /// 功能：下载盘点错误记录文件
        /// 参数：无
        /// 返回：无
        /// 
        /// <created>2011-07-07</created>
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            string sName = base.Request.QueryString["name"];           // name里面包含用户帐套ID，用户登录ID
            // A missing name (null) passes this check and selects the log file with nothing
            // appended to its name.
            if (sName != null && (sName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || sName.Contains("\\")))
            {
                base.Response.StatusCode = 400;
                base.Response.End();
                return;
            }

            // An absent or empty file value ends up null or empty here, so the default name below
            // is used.
            string sFile = HttpUtility.UrlEncode( base.Request.QueryString["file"]);
            if (string.IsNullOrEmpty(sFile))
                sFile = "盘点";
            base.Response.ContentType = "text/html;  charset=gb2312";

            // Example: with the default, the header carries the UTF-8 URL-encoded form of
            // "盘点-错误记录.txt".
            base.Response.AddHeader("Content-Disposition", string.Format("attachment; filename=\"{0}\";", HttpUtility.UrlEncode(sFile + "-错误记录.txt", Encoding.UTF8)));
            // Example: name "3_admin" opens data\盘点-错误记录3_admin.txt under the base directory.
            string sPath = System.AppDomain.CurrentDomain.BaseDirectory + string.Format("\\data\\盘点-错误记录{0}.txt", sName);

            using (FileStream oFileStream = new FileStream(sPath, FileMode.Open, FileAccess.Read))
            {
                int nSize = 1024;
                List<Byte> list = new List<Byte>();
                while (oFileStream.Length != oFileStream.Position)
                {
                    // The last block shrinks to the bytes left. Example: a 2500-byte file is read
                    // as 1024, 1024 and 452.
                    if (oFileStream.Length - oFileStream.Position < nSize)
                    {
                        nSize = (int)(oFileStream.Length - oFileStream.Position);
                    }
                    Byte[] bytes = new Byte[nSize];
                    oFileStream.Read(bytes, 0, nSize);
                    list.AddRange(bytes);
                }

                // The collected bytes are written in one call after the whole file has been read.
                base.Response.OutputStream.Write(list.ToArray(), 0, list.Count);
                base.Response.OutputStream.Flush();
            }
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
