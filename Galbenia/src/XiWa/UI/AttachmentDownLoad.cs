/*
 * Sends a stored attachment to the browser. Initialize reads the guid query value and loads the
 * Content bytes and Filename of that row in xw_Attachment. It then sets the content type from the
 * file extension and a Content-Disposition header with the URL-encoded name, writes the bytes and
 * ends the response. With no matching row it returns before writing anything and before base.End.
 */
using System.Linq;
using System.Text;
using Galbenia.XiWa.Script.Internal;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using System.Collections;
using System.IO;
using System.Web;

namespace Galbenia.XiWa.UI
{
    public class AttachmentDownLoad : FileContent
    {
        private static Hashtable mimeMap;

        public override void Initialize()
        {
            base.Initialize();
            string guid = base.Request.QueryString["guid"];
            using (DbHelper dbHelper = SelfDataAppUtils.CreateDbHelper())
            {
                XWTableManager.CreateAttachment(dbHelper);
                dbHelper.AddParameter("@guid", guid);
                System.Data.DataTable dt= dbHelper.ExecuteSQL("select Content,Filename from xw_Attachment where guid=@guid");
                if (dt.Rows.Count == 0) return;
                string filename = dt.Rows[0]["Filename"].ToString();
                base.Response.ContentType = GetContentType(filename);
                base.Response.AddHeader("Content-Disposition", "attachment; filename=\"" + EncodeFilename(filename) + "\";");
                byte[] bytes = (byte[])dt.Rows[0]["Content"];
                base.Response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            base.End();
            
        }

        /// <summary>
        /// Turns non-ASCII characters into %XX escapes of their UTF-8 bytes; HttpUtility.UrlEncode
        /// also turns spaces into +.
        /// </summary>
        private static string EncodeFilename(string filename)
        {
            return HttpUtility.UrlEncode(filename, System.Text.Encoding.UTF8);
        }

         
        /// <summary>
        /// Maps the extension to a MIME type from a static table built on first use. The Hashtable
        /// lookup is case-sensitive, so .JPG falls back to application/octet-stream, as does any
        /// unlisted or missing extension.
        /// </summary>
        private static string GetContentType(string filename)
        {
            //application/octet-stream
            string key = Path.GetExtension(filename);
            if (mimeMap == null)
            {
                mimeMap = new Hashtable();
                mimeMap[".txt"] = "text/html;  charset=gb2312";
                mimeMap[".htm"] = "text/html;  charset=gb2312";
                mimeMap[".html"] = "text/html;  charset=gb2312";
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
            string contentType = (string)mimeMap[key];
            return contentType ?? "application/octet-stream";

        }
    }
}
