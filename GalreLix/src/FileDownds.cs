/*
 * Downloads one document attachment stored as bytes in the database. Initialize calls
 * LoadAccessoryFile. That method takes the first query-string value as the detail id and runs the
 * query returned by the overridable GetAccessoryFileSQL. It then writes the Accessory bytes with a
 * Content-Type from GetContentType and a file name built from the name and suffix columns.
 * BasicTypeFileDownds reuses the same flow with a query over another attachment table, which must
 * return the same three columns in the same order.
 */
using System;
using System.Web;
using Galbenia.Web.Script;
using System.Collections;
using System.Data;
using ServerCommonLibrary.Common;
using ServerCommonLibrary;

namespace GalreLix
{
    ///////////////////////////////////////////////////////////////////////////////
    // 文 件 名：FileDownds.cs
    // 功 能:下载单个单据附件
    /////////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// 类名：FileDownds
    /// 功能：下载单个单据附件
    /// 创建时间：2009年6月5日 
    /// </summary>
    public class FileDownds : FileContent
    {
        #region 成员变量

        #region 文件类型

        /// <summary>
        /// Per-instance table. GetContentType fills it on its first call for this object.
        /// </summary>
        private Hashtable mimeMap;

        #endregion

        #endregion

        #region 重写的方法


        /// <summary>
        /// 函数：Initialize
        /// 功能：下载附件
        /// 参数：无
        /// 返回：无
        /// 
        /// <created>2009年6月5日</created>
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            this.LoadAccessoryFile();
        }
        #endregion

        #region 辅助方法
        /// <summary>
        /// 函数：GetAccessoryFileSQL
        /// 功能：获取下载附件的SQL
        /// 参数：无
        /// 返回：无
        /// 
        /// <created>2010年10月15日</created>
        /// </summary>
        protected virtual string GetAccessoryFileSQL()
        {
            // Column order matters: LoadAccessoryFile reads the bytes at index 0 and passes index
            // 1 to GetContentType, and it reads name and suffix by column name.
            return @"Select f.Accessory, d.name, d.suffix 
                                    From T_Bill_Accessory_Detail d 
                                        Inner Join T_Jxc_AccessoryFile f On d.AccessoryFileId = f.Id 
                                    Where d.Id = @Id";
        }


        /// <summary>
        /// 函数：LoadAccessoryFile
        /// 功能：读取单据附件
        /// 参数：无
        /// 返回：无
        /// 
        /// <created>2009年6月5日</created>
        /// </summary>
        protected virtual void LoadAccessoryFile()
        {
            using (DbHelper oHelper = AppUtils.CreateDBHelper())
            {
                // The first query-string value is taken as the id whatever its key. An empty id
                // skips the query and writes nothing.
                string id = base.Request.QueryString.Get(0);

                if (!String.IsNullOrEmpty(id))
                {
                    string sSQL = GetAccessoryFileSQL();


                    oHelper.AddParameter("@Id", id);
                    DataTable table = oHelper.ExecuteSQL(sSQL);

                    // The second query-string value is placed in front of the message text.
                    CommonFunc.CheckError(table.Rows.Count == 0, string.Format("{0}附件被其它用户删除，无法下载！", base.Request.QueryString.Get(1)));


                    if (table.Rows.Count > 0)
                    {
                        // The first column must hold binary data for this cast.
                        byte[] buffer = (byte[])table.Rows[0][0];

                        // 读取数据库中的附件（对于0长度的，不能传空。）
                        if (buffer.Length == 0)
                            buffer = new byte[1];

                        base.Response.ContentType = GetContentType(table.Rows[0][1].ToString());

                        // Example: name "合同" and suffix "pdf" give "合同.pdf", which is then
                        // URL-encoded with spaces as %20.
                        string sName = table.Rows[0]["name"] + "." + table.Rows[0]["suffix"];
                        sName = HttpUtility.UrlEncode(sName).Replace("+", "%20");                // 不知道为什么。会把 ' ' 替换成 '+'，故必须替换成 %20
                        base.Response.AddHeader("Content-Disposition", string.Format("attachment; filename=\"{0}\";", sName ));

                        // The buffer goes out in one write, followed by Flush and End.
                        base.Response.OutputStream.Write(buffer, 0, buffer.Length);
                        base.Response.Flush();
                        base.End();
                    }
                }
            }
        }

        #endregion


        #region 获取下载类型

        /// <summary>
        /// Expects an extension without the dot, because one is prepended. Example: "PDF" gives
        /// ".pdf" and "application/pdf". Anything without an entry gives
        /// "application/octet-stream".
        /// </summary>
        protected string GetContentType(string filename)
        {
            string ext = ("." + filename.ToLower());
            if ((this.mimeMap == null))
            {
                this.mimeMap = new Hashtable();
                this.mimeMap[".txt"] = "text/html;  charset=gb2312";
                this.mimeMap[".htm"] = "text/html;  charset=gb2312";
                this.mimeMap[".html"] = "text/html  charset=gb2312;";
                this.mimeMap[".xml"] = "text/xml";
                this.mimeMap[".gif"] = "image/gif";
                this.mimeMap[".jpg"] = "image/jpeg";
                this.mimeMap[".jpeg"] = "image/jpeg";
                this.mimeMap[".png"] = "image/x-png";
                this.mimeMap[".bmp"] = "image/bmp";
                this.mimeMap[".js"] = "x-javascript";
                this.mimeMap[".css"] = "text/css";
                this.mimeMap[".zip"] = "application/x-zip-compressed";
                this.mimeMap[".gz"] = "application/x-gzip";
                this.mimeMap[".pdf"] = "application/pdf";
                this.mimeMap[".xls"] = "application/x-msexcel";
                this.mimeMap[".swf"] = "application/x-shockwave-flash";
                this.mimeMap[".mid"] = "audio/mid";
            }
            string result = ((string)(this.mimeMap[ext]));
            return (((string.IsNullOrEmpty(result)
                         || (result.Length == 0))
                        ? "application/octet-stream"
                        : result));
        }
        #endregion

    }
    public class BasicTypeFileDownds : FileDownds
    {
       
        protected override string GetAccessoryFileSQL()
        {
            // Must keep the base query's column order, since LoadAccessoryFile reads columns 0 and
            // 1 by index.
            return @"Select f.Accessory, d.name, d.suffix 
                                    From T_BasicTypeAttachment_List d 
                                        Inner Join T_Jxc_AccessoryFile f On d.AccessoryFileId = f.Id 
                                    Where d.Id = @Id";
        }

    }
}
