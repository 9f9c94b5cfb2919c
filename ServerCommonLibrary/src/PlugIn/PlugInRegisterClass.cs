using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace ServerCommonLibrary.PlugIn
{
    /// <summary>
    /// 插件注册: a plug-in file in the web application's bin folder and the class in it that
    /// implements IPlugInMenuClass (and, when it has one, IPlugInExtra). The file is read as bytes
    /// when it is new, so a plug-in being replaced is not held open.
    /// </summary>
    public class PlugInRegisterClass
    {
        private readonly string FFileName;
        private readonly string FFilePath;
        private readonly bool FNewFile;
        private object FPlugIn;

        public PlugInRegisterClass(string AFileName, bool ANewFile)
        {
            FFileName = AFileName;
            FFilePath = CommonFunc.GetSystemDirectory() + @"bin\" + AFileName;
            FNewFile = ANewFile;
        }

        private object PlugIn
        {
            get
            {
                if (FPlugIn == null)
                {
                    Assembly assembly = FNewFile ? Assembly.Load(File.ReadAllBytes(FFilePath)) : Assembly.LoadFrom(FFilePath);
                    Type type = assembly.GetTypes().FirstOrDefault(t => t.IsClass && !t.IsAbstract && typeof(IPlugInMenuClass).IsAssignableFrom(t));
                    CommonFunc.CheckError(type == null, "应用文件【{0}】中没有应用菜单类，请检查。", FFileName);
                    FPlugIn = Activator.CreateInstance(type);
                }
                return FPlugIn;
            }
        }

        private IPlugInMenuClass MenuClass
        {
            get { return (IPlugInMenuClass)PlugIn; }
        }

        private IPlugInExtra Extra
        {
            get { return PlugIn as IPlugInExtra; }
        }

        /// <summary>
        /// 插件菜单: the plug-in's name, developer, setup script and menus, each menu marked with
        /// the plug-in's file.
        /// </summary>
        public IList<TMenuRegType> LoadAllRegMenu(ref string APlugInCaption, ref string ADeveloper, ref string ASqlFile)
        {
            APlugInCaption = MenuClass.GetPlugInCaption();
            ADeveloper = MenuClass.GetPlugInDeveloper();
            ASqlFile = MenuClass.GetSqlFilePath();
            IList<TMenuRegType> menus = MenuClass.GetAllRegMenus(VersionSystem.PubVersion2) ?? new List<TMenuRegType>();
            foreach (TMenuRegType menu in menus)
                if (string.IsNullOrEmpty(menu.DllName))
                    menu.DllName = FFileName;
            return menus;
        }

        public string GetFileVersion()
        {
            return MenuClass.GetFileVersion();
        }

        /// <summary>
        /// MD5 of the file (32 hex digits, upper case).
        /// </summary>
        public string FileMD5
        {
            get
            {
                using (MD5 md5 = MD5.Create())
                    return BitConverter.ToString(md5.ComputeHash(File.ReadAllBytes(FFilePath))).Replace("-", "");
            }
        }

        public string AfterRegPlugIn()
        {
            return MenuClass.AfterRegisterPlugIn();
        }

        public string AfterDelPlugIn(DbHelper ADbHelper)
        {
            return MenuClass.AfterDeletePlugIn(ADbHelper);
        }

        /// <summary>
        /// 是否检查注册码: the plug-in's name and developer, and what it says of its key and trial.
        /// </summary>
        public bool PlugInNeedCheckKeyNo(ref string APlugInCaption, ref string ADeveloper, ref string APubRegKeyNo,
            ref int ATrailBillCount, ref bool APlugInCheckTrialEnded, ref bool APlugInOnlineReg)
        {
            APlugInCaption = MenuClass.GetPlugInCaption();
            ADeveloper = MenuClass.GetPlugInDeveloper();
            return MenuClass.NeedCheckKeyNo(ref APubRegKeyNo, ref ATrailBillCount, ref APlugInCheckTrialEnded, ref APlugInOnlineReg);
        }

        public string GetInstallPromptString(ref bool ACanInstall)
        {
            return Extra == null ? "" : Extra.GetInstallPromptString(ref ACanInstall);
        }

        public string GetUninstallPromptString()
        {
            return Extra == null ? "" : Extra.GetUninstallPromptString();
        }

        public bool GetNeedRefreshPage()
        {
            return Extra != null && Extra.GetNeedRefreshPage();
        }
    }
}
