/*
 * Lists plug-in server DLLs in the bin directory that are not yet registered. Each *.plugin file
 * name is mapped to a DLL name, then MainFaceServer.dll and every name stored in T_PlugIn_RegDll
 * for version "BS" are removed. The remaining names are returned as objects with a managename key.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Collections;
using System.IO;

using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using Carpa;
using Galbenia.Web;

using System.Data;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.PlugIn;

namespace IndustryTradeServer.PlugIn
{
    /// <summary>
    /// 未注册应用文件服务
    /// </summary>
    public class PlugInUnRegFileService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>未注册的应用文件列表</summary>
        /// <returns>下载文件列表</returns>
        [WebMethod, NeedSyncProxy]
        public System.Collections.IList GetAllPlugInFileName()
        {
            //读取应用目录下所有应用文件
            IList<string> flist = new List<string>();

            string dictPath = CommonFunc.GetSystemDirectory() + @"bin\";
            DirectoryInfo d = new DirectoryInfo(dictPath);
            foreach (FileInfo fl in d.GetFiles("*.plugin"))
            {
                // Every occurrence of ".plugin" in the name is replaced, so "Foo.plugin" becomes
                // "FooServer.dll", the form of name stored as ManageName at registration.
                flist.Add(fl.Name.Replace(".plugin", "Server.dll"));
            }

            //不注册销售接口应用文件
            flist.Remove("MainFaceServer.dll");

            //去掉已经注册的应用文件
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string SQL = "SELECT ManageName FROM T_PlugIn_RegDll Where Version = @Version ORDER BY Id";
                dbHelper.AddParameter("@Version", "BS");
                DataTable dt = dbHelper.ExecuteSQL(SQL);
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // List.Remove drops only the first exact, case-sensitive match, so a stored
                    // name that differs in case stays in the list.
                    flist.Remove(dt.Rows[i]["managename"].ToString());
                }
            }

            System.Collections.IList data = new List<IHashObject>();
            for (int i = 0; i < flist.Count; i++)
            {
                IHashObject hs = new HashObject();
                hs["managename"] = flist[i];
                data.Add(hs);
            }

            return data;
        }

    }
}
