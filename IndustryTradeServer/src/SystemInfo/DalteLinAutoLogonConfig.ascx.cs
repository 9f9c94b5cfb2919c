/*
 * Loads and saves the automatic logon settings stored under the EtypeId DalteLin through
 * P_Gbl_AutoLogonConfig, which is called in mode R to read and mode W to write, with the same
 * seven parameters both times. Initialize puts the loaded values into Context["DataSource"] for
 * the page. Save writes back what the page sends, passing the password through
 * CommonFunc.MD5Encrypt on the way in and CommonFunc.MD5Decrypt on the way out.
 */
using System;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using System.Data;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.SystemInfo
{
    /// <summary>
    /// 专家报表数据连接设置页面服务
    /// </summary>
    public class DalteLinAutoLogonConfigService : PageService
    {
        /// <summary>
        /// 初始化页面
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            
            //数据库连接字符串
            Context["DataSource"] = GetData();
        }

        /// <summary>
        /// 获取需要显示的数据
        /// </summary>
        private IHashObject GetData()
        {
            DataTable dt = new DataTable();
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // In read mode only @cMode and @EtypeId carry data; the other parameters are sent
                // empty or false.
                dbHelper.AddParameter("@cMode", "R");
                dbHelper.AddParameter("@EtypeId", "DalteLin");
                dbHelper.AddParameter("@ServerName", "");
                dbHelper.AddParameter("@RemoteHost", "");
                dbHelper.AddParameter("@RemotePass", "");
                dbHelper.AddParameter("@FilePath", "");
                dbHelper.AddParameter("@bRemote", false);
                dt = dbHelper.ExecuteProcedure("P_Gbl_AutoLogonConfig");
                if (dt.Rows.Count > 0)
                {
                    IHashObject hs = DbHelper.DataTableFirstRowToObject(dt);

                    hs["remotepass"] = CommonFunc.MD5Decrypt(hs.GetValue<String>("remotepass"));
                    return hs;
                }
                else
                {
                    // With no stored row the page starts from a hash that holds only servername
                    // 127.0.0.1.
                    IHashObject hs = new HashObject();
                    hs["servername"] = "127.0.0.1";
                    return hs;
                }
            }
        }

        /// <summary>
        /// 保存设置
        /// </summary>
        /// <param name="hash"></param>
        [WebMethod]
        public int Save(IHashObject hash)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@cMode", "W");
                dbHelper.AddParameter("@EtypeId", "DalteLin");
                // The keys are the lower-case column names that the read path returns; a missing
                // key falls back to an empty string, and bremote falls back to false.
                dbHelper.AddParameter("@ServerName", hash.GetValue<String>("servername", ""));
                dbHelper.AddParameter("@RemoteHost", hash.GetValue<String>("remotehost", ""));
                dbHelper.AddParameter("@RemotePass",EncryptPassWord(hash.GetValue<String>("remotepass", "")));
                dbHelper.AddParameter("@FilePath", "");
                dbHelper.AddParameter("@bRemote", hash.GetValue<Boolean>("bremote",false));

                return dbHelper.ExecuteReturnValueProcedure("P_Gbl_AutoLogonConfig");
            }
        }
        /// <summary>
        /// 加密密码
        /// </summary>
        private String EncryptPassWord(string pwd)
        {
            return CommonFunc.MD5Encrypt(pwd);
        }
    }
}
