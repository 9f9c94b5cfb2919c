/*
 * Serves the attachment page for a basic type. It lists attachments through a stored procedure and
 * deletes one by id. It delivers an attachment's bytes in one of two ways: by writing them to a
 * timestamped folder under the system directory, or in chunks. For chunked download the client
 * first calls GetAttchDataLength, which puts the blob into the static FileData table under a new
 * Cuid key. The client then calls GetAttchData repeatedly with that key, and the entry is dropped
 * once a chunk reaches the end. FileData is shared by every request in the process, and each
 * access to it here takes a lock on it.
 */
using System;
using System.Data;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using ICSharpCode.SharpZipLib.Zip;
using ServerCommonLibrary.Common;
using System.IO;

namespace CommonServer.BillAttach
{
    public partial class BasicTypeAttachService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            // The title is TypeName followed by the attachment word. When fullname is present, it
            // is appended after a dash, passed through CommonFunc.GetMaxString with a limit of 20.
            if (string.IsNullOrEmpty(PageParams.GetValue<String>("fullname")))
                Context["Title"] = PageParams.GetValue<string>("TypeName") + "附件";
            else
                Context["Title"] = PageParams.GetValue<string>("TypeName") + "附件－" +
                    CommonFunc.GetMaxString(PageParams.GetValue<string>("fullname"), 20);

            // The first list is loaded straight from the page parameters, so TypeId and BasicType
            // must be among them.
            Context["NdxData"] = GetAttachs(PageParams);
        }

        [WebMethod]
        public DataTable GetAttachs(IHashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // TypeId and BasicType from param select the rows, and the table from
                // P_XIWA_LoadBasicTypeAttach is returned without further filtering.
                dbHelper.AddParameter("@TypeId", param.GetValue<string>("TypeId"));
                dbHelper.AddParameter("@BasicType", param.GetValue<string>("BasicType"));
                return dbHelper.ExecuteProcedure("P_XIWA_LoadBasicTypeAttach");
            }
        }
        /// <summary>
        /// 删除单条附件记录
        /// </summary>
        /// <param name="id">附件记录ID</param>
        [WebMethod]
        public void DeleteAttach(int id)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@ID", id);
                dbHelper.ExecuteNonQueryProcedure("P_XIWA_DelOneBasicTypeAttach");
            }
        }

        /// <summary>
        /// Holds attachment blobs between GetAttchDataLength and the GetAttchData calls that drain
        /// them, keyed by SaveFileName. An entry stays until a chunk that reaches the end of its
        /// blob is read.
        /// </summary>
        static IHashObject FileData = new HashObject(); //static 就是为了保存附件二进制buff
        /// <summary>
        /// 读取附件二进制数据并缓存到内存，返回长度、附件名和缓存键
        /// </summary>
        [WebMethod]
        public IHashObject GetAttchDataLength(int id)
        {
            IHashObject result = new HashObject();
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql =
                    @"Select f.Accessory, d.name, d.suffix 
                                From T_BasicTypeAttachment_List d 
                                    Inner Join T_Jxc_AccessoryFile f On d.AccessoryFileId = f.Id 
                                Where d.Id = @Id";
                dbHelper.AddParameter("@Id", id);
                DataTable oldsheet = dbHelper.ExecuteSQL(sql);
                long asd = oldsheet.Rows.Count;
                // Only the first matching row is used. With no row, Length is -1 and no key is
                // stored, so the client must check Length before asking for chunks.
                if (asd > 0)
                {
                    #region
                    byte[] blob = (byte[])oldsheet.Rows[0][0];

                    string xlPath = CommonFunc.GetSystemDirectory() + "附件\\";

                    string SaveFileName = Cuid.NewCuid().ToString();
                    // A fresh Cuid per call means two downloads of the same attachment hold
                    // separate entries.
                    lock (FileData) FileData[SaveFileName] = blob;
                    result["Length"] = blob.Length;
                    // The download name is built as name + "." + suffix from the list row.
                    result["AttchName"] = oldsheet.Rows[0]["name"].ToString() + "." + oldsheet.Rows[0]["suffix"].ToString();
                    result["SaveFileName"] = SaveFileName;
                    #endregion
                }
                else
                    result["Length"] = -1;
                return result;
            }
        }
        [NeedSyncProxy, WebMethod]
        public Byte[] GetAttchData(string name, long index, int length)
        {
            // The lock covers the whole if statement, so the lookup, copy and removal happen as
            // one step with respect to other callers.
            lock (FileData)
            if (FileData.ContainsKey(name))
            {
                long i = 0;
                byte[] temp = FileData.GetValue<Byte[]>(name);
                if (temp == null) return null;
                // The chunk size is clipped at the blob's end. Example: for a 10-byte blob with
                // index 8 and length 4, 8 + 4 = 12 ≥ 10, so i = 2 and bytes 8 and 9 are returned.
                // With index 0 and length 4, i = 4.
                if (index + length >= temp.LongLength)
                    i = temp.LongLength - index;
                else
                    i = length;
                Byte[] load = new byte[i];
                Array.Copy(temp, index, load, 0, i);
                // Reaching or passing the end removes the entry, so asking again for the last
                // chunk with the same name returns null.
                if (index + length >= temp.Length)
                    FileData.Remove(name);
                return load;
            }
            // Unknown or already-removed names return null.
            return null;
        }
        /// <summary>
        /// 取选中的附件二进制数据，并保存到本地，返回临时路径
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [WebMethod]
        public string GetBinaryData(int id)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql =
                                   @"Select f.Accessory, d.name, d.suffix 
                                From T_BasicTypeAttachment_List d 
                                    Inner Join T_Jxc_AccessoryFile f On d.AccessoryFileId = f.Id 
                                Where d.Id = @Id";
                dbHelper.AddParameter("@Id", id);
                DataTable oldsheet = dbHelper.ExecuteSQL(sql);
                if (oldsheet.Rows.Count > 0)
                {
                    byte[] blob = (byte[])oldsheet.Rows[0][0];

                    string xlPath = CommonFunc.GetSystemDirectory() + "附件\\";
                    DateTime time = DateTime.Now;
                    // Each call writes into its own subfolder under 附件, named by the current
                    // time's file-time value.
                    string tempPath = xlPath + time.ToFileTime();
                    // Path.GetFileName keeps only the last segment of name.suffix, so any
                    // directory part in the stored name is dropped.
                    string attachName = Path.GetFileName(oldsheet.Rows[0]["name"].ToString() + "." + oldsheet.Rows[0]["suffix"].ToString());
                    string fileName = tempPath + "\\" + attachName;
                    string fullTempPath = Path.GetFullPath(tempPath).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                    // If the name is empty, or the combined path resolves outside the timestamp
                    // folder, nothing is written and null is returned.
                    if (string.IsNullOrEmpty(attachName) ||
                        !Path.GetFullPath(fileName).StartsWith(fullTempPath, StringComparison.OrdinalIgnoreCase))
                        return null;
                    if (!Directory.Exists(CommonFunc.GetSystemDirectory() + "附件" + @"\"))
                        Directory.CreateDirectory(CommonFunc.GetSystemDirectory() + "附件" + @"\");
                    // The returned value is the full path of the written file, and null means no
                    // row or a rejected name.
                    Directory.CreateDirectory(tempPath);
                    File.WriteAllBytes(fileName, blob);

                    return fileName;
                }
                return null;
            }
        }
    }
}
