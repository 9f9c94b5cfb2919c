/*
 * Page service that puts MqttManage.UniqueCode into the page context under "key" at
 * initialization, looks up the current user's Employee Tel, and stores uploaded QR images by file
 * name.
 */
using System;
using System.IO;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;

namespace IndustryTradeServer.SystemInfo
{
    /// <summary>
    ///   二维码服务
    /// </summary>
    public class MyQRCodeService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            Context["key"] = CommonServer.Common.MqttManage.UniqueCode;

        }
        /// <summary>
        /// 获取手机号
        /// </summary>
        public string GetTelephone()
        {
            using (var dbHelper = ServerCommonLibrary.Common.AppUtils.CreateDBHelper())
            {
                string sql =@"Select Tel From Employee Where TypeId = @TypeId";
                dbHelper.AddParameter("@TypeId", ServerCommonLibrary.Common.CurrentUser.GetCurrentUserId());
                object obj = dbHelper.ExecuteScalerSQL(sql);
                // Null and DBNull results both come back as an empty string.
                return (obj==null)?"":obj.ToString();
            }
        }

        [WebMethod]
        [NeedSyncProxy]
        public void UploadQRCode(byte[] buffer, string filename)
        {
            // Path.GetFileName drops any directory part, so names like "a/b.png" or "..\b.png"
            // differ from their own file name and are refused, along with empty, "." and ".."
            // names.
            if (string.IsNullOrEmpty(filename) || filename == "." || filename == ".."
                || Path.GetFileName(filename) != filename)
            {
                throw new ArgumentException("Invalid file name.", "filename");
            }
            ServerCommonLibrary.Common.ImageOperate.AddUploadGoodsImage(filename, buffer);
        }
    }
}
