/*
 * Reads and writes six contact fields kept in the REGEDAGENT section of
 * Server\Data\ServiceInfo.Ini under the system directory, exposed as two web methods for the page.
 * GetInfoList returns them in a hash keyed Name, Address, Phone, Email, Contact and Remark, and
 * WriteData takes a hash with the same keys, so one saves what the other shows.
 */
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;

namespace IndustryTradeServer.SystemInfo
{
    /// <summary>
    /// 客户对象的服务器端处理类
    /// </summary>
    public class RegServerInfoService : PageService
    {
        #region 服务器端代码
        #region 菜单相关
        public override void Initialize()
        {
            base.Initialize();
        }
        [WebMethod]
        public IHashObject GetInfoList()
        {
            // Each key is read with an empty-string default, so the returned hash always holds all
            // six keys.
            string sPath = CommonFunc.GetSystemDirectory() + "Server\\Data\\ServiceInfo.Ini";
            IniHelper ini = new IniHelper(sPath);
            IHashObject obj = new HashObject();
            obj["Name"] = ini.ReadString("REGEDAGENT", "NAME", "");
            obj["Address"] = ini.ReadString("REGEDAGENT", "ADDRESS", "");
            obj["Phone"] = ini.ReadString("REGEDAGENT", "PHONE", "");
            obj["Email"] = ini.ReadString("REGEDAGENT", "EMAIL", "");
            obj["Contact"] = ini.ReadString("REGEDAGENT", "CONTACT", "");
            obj["Remark"] = ini.ReadString("REGEDAGENT", "REMARK", "");
            return obj;
        }

        [WebMethod]
        public void WriteData(IHashObject param)
        {
            string path = CommonFunc.GetSystemDirectory() + "Server\\Data\\";
            // The Data folder is created first so the INI write below has a folder to target.
            if (!System.IO.Directory.Exists(path))
                System.IO.Directory.CreateDirectory(path);

            string sPath = path + "ServiceInfo.Ini";
            IniHelper ini = new IniHelper(sPath);
            // A key absent from param is written as an empty string, so every save overwrites all
            // six values.
            ini.WriteString("REGEDAGENT", "NAME", param.GetValue<string>("Name", ""));
            ini.WriteString("REGEDAGENT", "ADDRESS", param.GetValue<string>("Address", ""));
            ini.WriteString("REGEDAGENT", "PHONE", param.GetValue<string>("Phone", ""));
            ini.WriteString("REGEDAGENT", "EMAIL", param.GetValue<string>("Email", ""));
            ini.WriteString("REGEDAGENT", "CONTACT", param.GetValue<string>("Contact", ""));
            ini.WriteString("REGEDAGENT", "REMARK", param.GetValue<string>("Remark", ""));
        }
        #endregion


		#endregion
    }
}
