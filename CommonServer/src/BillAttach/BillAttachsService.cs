/*
 * Serves the attachment page for bills and vouchers and the web methods that list, delete and
 * download attachment bytes. Downloads take two steps. GetAttchDataLength reads the stored blob,
 * parks it in the static FileData under a fresh key, and returns that key with the total length.
 * The client then calls GetAttchData with that key to pull slices until the last slice removes the
 * entry. GetBinaryData instead writes the blob into a new timestamped folder on disk and returns
 * the file path.
 */
using System;
using System.Data;
using ServerCommonLibrary.Common;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using System.IO;
using ServerCommonLibrary.Bills;

namespace CommonServer.BillAttach
{
    public class BillAttachsService : PageService
    {

        public override void Initialize()
        {
            base.Initialize();

            // vchtype defaults to 11 when the page parameter is missing. 125 gets the voucher
            // title, and any other value gets the bill caption for that type appended.
            int vchtype = PageParams.GetValue<int>("vchtype", 11);
            if (vchtype == 125)
                Context["Title"] = "凭证附件";
            else
                Context["Title"] = "单据附件－" + CommonFunc.GetBillCaption(vchtype);

            // Preloads the list with the same loader the GetBillAttachs web method uses, passing
            // all page parameters through.
            Context["NdxData"] = GetBillAttachs(PageParams);
        }

        [WebMethod]
        public DataTable GetBillAttachs(IHashObject param)
        {
            return BillProcFactory.P_XIWA_LoadBillAttach(param);
        }

        [WebMethod]
        public void DeleteBillAttach(int id)
        {
            BillProcFactory.P_XIWA_DelOneAttach(id);
        }

        /// <summary>
        /// 客户端用来取附件数据的下载
        /// </summary>
        static IHashObject FileData = new HashObject();
        [WebMethod]
        public IHashObject GetAttchDataLength(int id)
        {
            IHashObject retData = new HashObject();
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Joins the detail row to its stored file through AccessoryFileId. Only the first
                // returned row is used.
                string strSql = @"Select f.Accessory, d.name, d.suffix 
                                From T_Bill_Accessory_Detail d 
                                    Inner Join T_Jxc_AccessoryFile f On d.AccessoryFileId = f.Id 
                                Where d.Id = @Id";
                dbHelper.AddParameter("@Id", id);
                DataTable dtt = dbHelper.ExecuteSQL(strSql);
                if (dtt.Rows.Count > 0)
                {
                    byte[] retByte = (byte[])dtt.Rows[0][0];

                    string savepath = CommonFunc.GetSystemDirectory() + "附件\\";

                    // The new key is handed back as SaveFileName, and the client must pass it as
                    // the name argument of GetAttchData.
                    string filekey = Cuid.NewCuid().ToString();

                    lock (FileData)
                        FileData[filekey] = retByte;
                    // Length -1 tells the client there is no attachment row for this id. The
                    // display name is built as name + "." + suffix.
                    retData["Length"] = retByte.Length;
                    retData["AttchName"] = dtt.Rows[0]["name"].ToString() + "." + dtt.Rows[0]["suffix"].ToString();
                    retData["SaveFileName"] = filekey;
                }
                else
                    retData["Length"] = -1;
            }

            return retData;

        }

        [WebMethod, NeedSyncProxy]
        public byte[] GetAttchData(string name, long index, int length)
        {
            // The lock spans lookup, slicing and removal, so two callers cannot interleave a read
            // with the final removal.
            lock (FileData)
            if (FileData.ContainsKey(name))
            {
                long retNum = 0;
                byte[] retByte = FileData.GetValue<byte[]>(name);
                if (retByte == null)
                    return null;
                // index may equal the array length, which yields an empty slice. A negative index,
                // a negative length, or an index past the end returns null.
                if (index < 0 || length < 0 || index > retByte.LongLength)
                    return null;
                // Example with 10 bytes: index 0, length 4 copies 4 bytes and keeps the entry.
                // Index 8, length 5 gives 8+5 >= 10, so only 2 bytes are copied.
                if (index + length >= retByte.LongLength)
                    retNum = retByte.LongLength - index;
                else
                    retNum = length;
                byte[] tempbyte = new byte[retNum];
                Array.Copy(retByte, index, tempbyte, 0, retNum);

                // The same end test as above, so the slice that reaches or passes the end also
                // drops the cached bytes. Later calls with that key return null.
                if (index + length >= retByte.Length)
                    FileData.Remove(name);

                return tempbyte;
            }
            else
                return null;

        }

        /// <summary>
        /// 获取文件内容，返回文件保存路径
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [WebMethod]
        public string GetBinaryData(int id)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string strSql = @"Select f.Accessory, d.name, d.suffix 
                                From T_Bill_Accessory_Detail d 
                                    Inner Join T_Jxc_AccessoryFile f On d.AccessoryFileId = f.Id 
                                Where d.Id = @Id";
                dbHelper.AddParameter("@Id", id);
                DataTable dtt = dbHelper.ExecuteSQL(strSql);
                if (dtt.Rows.Count > 0)
                {
                    byte[] retByte = (byte[])dtt.Rows[0][0];

                    // The ToFileTime value names a new subfolder under 附件 for each call, so
                    // repeated downloads of one attachment do not overwrite each other.
                    string savepath = CommonFunc.GetSystemDirectory() + "附件\\" + System.DateTime.Now.ToFileTime().ToString();
                    string filepath = savepath + "\\" + dtt.Rows[0]["name"].ToString() + "." + dtt.Rows[0]["suffix"].ToString();

                    if (!Directory.Exists(CommonFunc.GetSystemDirectory() + "附件"))
                        Directory.CreateDirectory(CommonFunc.GetSystemDirectory() + "附件");

                    Directory.CreateDirectory(savepath);
                    File.WriteAllBytes(filepath, retByte);

                    // Returns the server-side path of the written file, or null when no attachment
                    // row matches the id.
                    return filepath;
                }
                else
                    return null;
            }
        }

    }
}
