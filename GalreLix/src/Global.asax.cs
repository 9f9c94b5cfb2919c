/*
 * Sets up the application once at start and shuts its services down at end. Application_Start
 * first tries to load a plugin and ignores any failure. It then fixes framework, grid, button and
 * decimal settings, and registers number formats and base-info configurations under string keys.
 * Next it loads static parameters and the voucher type list, then decides with a hardware key
 * whether licensing is checked online. Last, it starts background loaders without waiting for
 * them. Application_End clears session caches and stops those loaders, and Application_Error logs
 * only the error message.
 */
using System;
using Galbenia.Web.Script;

namespace GalreLix
{
    public class Global : System.Web.HttpApplication
    {
        /// <summary>
        /// ASP.NET calls this once when the application domain starts, before requests are served.
        /// </summary>
        protected void Application_Start(object sender, EventArgs e)
        {
            // Exceptions from plugin loading are swallowed, so the remaining setup runs even if
            // the plugin cannot load.
            try
            {
                Galbenia.Web.Framework.Plugins.ClientPluginManager.FileDividePluginName = true;
                Galbenia.Web.Framework.ObjectFactory.LoadPlugin<Carpa.Base.IBaseFacade>();
            }
            catch
            {
            }

			Galbenia.XiWa.Script.XWSettings.UseXiWa4 = false;
			Galbenia.XiWa.Script.XWSettings.BaseInfoMaxVersionField = "updatetag";
			// The same "connectionString" name is given to the grid config store below.
			Galbenia.XiWa.Script.XWSettings.ProfileKeySessionVarName = "connectionString";

            Galbenia.Web.Common.WebUtils.StopMonitorDataDirs();

            // Decimal values allow 15 digits in total, with 4 after the point.
            Galbenia.Web.Script.Settings.DecimalPrecision = 15;
            Galbenia.Web.Script.Settings.DecimalScale = 4;
            Galbenia.Web.Script.Settings.DecimalIntDigits = 13;
            Galbenia.Web.Script.Settings.GridColumnDefaultHeaderAlign = Galbenia.Web.Script.HAlign.Center;
            Galbenia.Web.Script.Settings.OkButtonText = "确 定";
            Galbenia.Web.Script.Settings.CloseButtonText = "关 闭";
            Galbenia.Web.Script.Settings.CancelButtonText = "取 消";
            Galbenia.Web.Script.Settings.GotoPageButtonText = "转 到";
            Galbenia.Web.Script.Settings.ButtonAutoWidth = true;
            Galbenia.Web.Script.Settings.EditFilterChars = "";
            Galbenia.Web.Script.Settings.DefaultSelectorValue = "";
            Galbenia.Web.Script.Settings.MaxMDIPageCount = 20;
            Galbenia.Web.Script.Settings.GridPagerDefaultShowRefreshButton = true;
            Galbenia.Web.Script.Settings.GridDefaultAllowResize = true;

            Galbenia.Web.Script.Settings.CPrintDataDirName = "data_cmsq";
            Galbenia.Web.Script.Settings.RequiredCPrintVersion = "10.2.0.553";

			Galbenia.XiWa.Script.XWNumberFormat standard = Galbenia.XiWa.Script.XWNumberFormat.StandardFormat;
			Galbenia.XiWa.Script.XWNumberFormat accounting = Galbenia.XiWa.Script.XWNumberFormat.AccountingFormat;
			// Each number type is registered under a key with a label, a count of decimal places
			// and a format. For example, "qty" gets 4 places, "total" 2 and "int" 0. Some calls
			// add three more arguments and others do not.
			Galbenia.XiWa.Script.XWNumberConfig.RegisterNumberType("qty", "数量", 4, standard, false, true, 0);
			Galbenia.XiWa.Script.XWNumberConfig.RegisterNumberType("price4", "单价", 4, standard, true);
			Galbenia.XiWa.Script.XWNumberConfig.RegisterNumberType("price6", "六位单价", 6, standard, true);
			Galbenia.XiWa.Script.XWNumberConfig.RegisterNumberType("price8", "八位小数", 8, standard, true);
            Galbenia.XiWa.Script.XWNumberConfig.RegisterNumberType("total", "金额", 2, standard, true, true, 0);
            Galbenia.XiWa.Script.XWNumberConfig.RegisterNumberType("dig2", "两位格式", 2, standard, false, true, 0);
			Galbenia.XiWa.Script.XWNumberConfig.RegisterNumberType("int", "整数", 0, standard, false);
            // "accounttotal" and "accounttotalnormal" share 2 places and the same flags; they
            // differ only in accounting versus standard format.
            Galbenia.XiWa.Script.XWNumberConfig.RegisterNumberType("accounttotal", "会计金额", 2, accounting, true, true, 0);
            Galbenia.XiWa.Script.XWNumberConfig.RegisterNumberType("accounttotalnormal", "会计金额1", 2, standard, true, true, 0);
            
			// Each base-info configuration is registered under the key used to look it up, and the
			// key often differs from the class name. For example, the Ktype config goes under
			// "stock", the Etype config under "employee" and the Rtype config under "areatype".
			Galbenia.XiWa.Script.XWBaseInfoConfig ptypeConfig = new ServerCommonLibrary.Common.BaseInfoConfig.PtypeBaseInfoConfig();
			Galbenia.XiWa.Script.XWSettings.RegisterBaseInfo("ptype", ptypeConfig);
			Galbenia.XiWa.Script.XWBaseInfoConfig ktypeConfig = new ServerCommonLibrary.Common.BaseInfoConfig.KtypeBaseInfoConfig();
			Galbenia.XiWa.Script.XWSettings.RegisterBaseInfo("stock", ktypeConfig);
			Galbenia.XiWa.Script.XWBaseInfoConfig btypeConfig = new ServerCommonLibrary.Common.BaseInfoConfig.BtypeBaseInfoConfig();
			Galbenia.XiWa.Script.XWSettings.RegisterBaseInfo("btype", btypeConfig);
			Galbenia.XiWa.Script.XWBaseInfoConfig bvtypeConfig = new ServerCommonLibrary.Common.BaseInfoConfig.BVtypeBaseInfoConfig();
			Galbenia.XiWa.Script.XWSettings.RegisterBaseInfo("bvtype", bvtypeConfig);
			Galbenia.XiWa.Script.XWBaseInfoConfig bctypeConfig = new ServerCommonLibrary.Common.BaseInfoConfig.BCtypeBaseInfoConfig();
			Galbenia.XiWa.Script.XWSettings.RegisterBaseInfo("bctype", bctypeConfig);
			Galbenia.XiWa.Script.XWBaseInfoConfig bwtypeConfig = new ServerCommonLibrary.Common.BaseInfoConfig.BWtypeBaseInfoConfig();
			Galbenia.XiWa.Script.XWSettings.RegisterBaseInfo("bwtype", bwtypeConfig);
			Galbenia.XiWa.Script.XWBaseInfoConfig etypeConfig = new ServerCommonLibrary.Common.BaseInfoConfig.EtypeBaseInfoConfig();
			Galbenia.XiWa.Script.XWSettings.RegisterBaseInfo("employee", etypeConfig);
			Galbenia.XiWa.Script.XWBaseInfoConfig rtypeConfig = new ServerCommonLibrary.Common.BaseInfoConfig.RtypeBaseInfoConfig();
			Galbenia.XiWa.Script.XWSettings.RegisterBaseInfo("areatype", rtypeConfig);
			Galbenia.XiWa.Script.XWBaseInfoConfig dtypeConfig = new ServerCommonLibrary.Common.BaseInfoConfig.DtypeBaseInfoConfig();
			Galbenia.XiWa.Script.XWSettings.RegisterBaseInfo("department", dtypeConfig);
			Galbenia.XiWa.Script.XWBaseInfoConfig ttypeConfig = new ServerCommonLibrary.Common.BaseInfoConfig.TtypeBaseInfoConfig();
			Galbenia.XiWa.Script.XWSettings.RegisterBaseInfo("brandtype", ttypeConfig);
			Galbenia.XiWa.Script.XWBaseInfoConfig itypeConfig = new ServerCommonLibrary.Common.BaseInfoConfig.ItypeBaseInfoConfig();
			Galbenia.XiWa.Script.XWSettings.RegisterBaseInfo("t_goodsprop", itypeConfig);
			Galbenia.XiWa.Script.XWBaseInfoConfig mtypeConfig = new ServerCommonLibrary.Common.BaseInfoConfig.MtypeBaseInfoConfig();
			Galbenia.XiWa.Script.XWSettings.RegisterBaseInfo("mtype", mtypeConfig);
			Galbenia.XiWa.Script.XWBaseInfoConfig zftypeConfig = new ServerCommonLibrary.Common.BaseInfoConfig.ZFtypeBaseInfoConfig();
			Galbenia.XiWa.Script.XWSettings.RegisterBaseInfo("custom1", zftypeConfig);
			Galbenia.XiWa.Script.XWBaseInfoConfig zstypeConfig = new ServerCommonLibrary.Common.BaseInfoConfig.ZStypeBaseInfoConfig();
			Galbenia.XiWa.Script.XWSettings.RegisterBaseInfo("custom2", zstypeConfig);
			Galbenia.XiWa.Script.XWBaseInfoConfig custom3Config = new ServerCommonLibrary.Common.BaseInfoConfig.Custom3BaseInfoConfig();
			Galbenia.XiWa.Script.XWSettings.RegisterBaseInfo("custom3", custom3Config);
			Galbenia.XiWa.Script.XWBaseInfoConfig custom4Config = new ServerCommonLibrary.Common.BaseInfoConfig.Custom4BaseInfoConfig();
			Galbenia.XiWa.Script.XWSettings.RegisterBaseInfo("custom4", custom4Config);
			Galbenia.XiWa.Script.XWBaseInfoConfig jtypeConfig = new ServerCommonLibrary.Common.BaseInfoConfig.JtypeBaseInfoConfig();
			Galbenia.XiWa.Script.XWSettings.RegisterBaseInfo("jtype", jtypeConfig);
			Galbenia.XiWa.Script.XWBaseInfoConfig atypeAllConfig = new ServerCommonLibrary.Common.BaseInfoConfig.AtypeAllBaseInfoConfig();
			Galbenia.XiWa.Script.XWSettings.RegisterBaseInfo("atypecw", atypeAllConfig);
			Galbenia.XiWa.Script.XWBaseInfoConfig wtypeConfig = new ServerCommonLibrary.Common.BaseInfoConfig.WtypeBaseInfoConfig();
			Galbenia.XiWa.Script.XWSettings.RegisterBaseInfo("workshop", wtypeConfig);
			Galbenia.XiWa.Script.XWBaseInfoConfig vchtypeConfig = new ServerCommonLibrary.Common.BaseInfoConfig.VchtypeBaseInfoConfig();
			Galbenia.XiWa.Script.XWSettings.RegisterBaseInfo("vchtype", vchtypeConfig);

			// Grid layouts are kept by a JSON file store that is given the names
			// "connectionString" and "userID".
			Galbenia.Web.Script.UI.GridConfig.RegisterStoreProvider(new Galbenia.XiWa.Script.XWGridConfigJsonFileStore("connectionString", "userID"));
			Galbenia.XiWa.Script.XWSettings.GridDefaultAllowXiWa = true;

			Galbenia.XiWa.Script.XWBaseInfoConfig wgtypeConfig = new ServerCommonLibrary.Common.BaseInfoConfig.WGtypeBaseInfoConfig();
			Galbenia.XiWa.Script.XWSettings.RegisterBaseInfo("gztype", wgtypeConfig);
			Galbenia.XiWa.Script.XWBaseInfoConfig wptypeConfig = new ServerCommonLibrary.Common.BaseInfoConfig.WPtypeBaseInfoConfig();
			Galbenia.XiWa.Script.XWSettings.RegisterBaseInfo("gxtype", wptypeConfig);
			// Two configurations of related classes are registered under the separate keys
			// "gxtype" and "gxtype2".
			Galbenia.XiWa.Script.XWBaseInfoConfig wp2typeConfig = new ServerCommonLibrary.Common.BaseInfoConfig.WPtypeBaseInfoConfig2();
			Galbenia.XiWa.Script.XWSettings.RegisterBaseInfo("gxtype2", wp2typeConfig);
            Galbenia.XiWa.Script.XWBaseInfoConfig positionConfig = new ServerCommonLibrary.Common.BaseInfoConfig.PositionBaseInfoConfig();
            Galbenia.XiWa.Script.XWSettings.RegisterBaseInfo("position", positionConfig);
			Galbenia.XiWa.Script.XWBaseInfoConfig titypeConfig = new ServerCommonLibrary.Common.BaseInfoConfig.TItypeBaseInfoConfig();
			Galbenia.XiWa.Script.XWSettings.RegisterBaseInfo("titype", titypeConfig);

            // Run after all registrations above are in place.
            ServerCommonLibrary.Common.GlobalStaticParams.IniStaticParams();
            ServerCommonLibrary.Common.BillBasicConfig.IniVchTypeList();

            // The hardware key is tried only when online verification is not already on. A
            // successful key login leaves OnlineVerify false, and a failed login turns it on.
            if (!ServerCommonLibrary.Common.VersionSystem.OnlineVerify)
            {
                ServerCommonLibrary.Dog.DogCommon.IniDogProductInfo();
                var hasp = new ServerCommonLibrary.Dog.HaspKey
                {
                    DogProductType = ServerCommonLibrary.Common.SysDef.GetDogProductType()
                };
                if (hasp.Login())
                    ServerCommonLibrary.Common.VersionSystem.OnlineVerify = false;
                else
                    ServerCommonLibrary.Common.VersionSystem.OnlineVerify = true;
            }
            // The loaders run through Action.BeginInvoke on a thread-pool thread, so
            // Application_Start returns without waiting. Online verification starts there only if
            // the step above left OnlineVerify true.
            new System.Action(() =>
            {
                if (ServerCommonLibrary.Common.VersionSystem.OnlineVerify)
                    ServerCommonLibrary.OnlineVerify.OnlineVerifier.BeginVerify();

                ServerCommonLibrary.PlugIn.PlugInOnlineRegManage.BeginLoad();
                new ServerCommonLibrary.Common.AnalysisJson().BeginLoadAppCenter();

                ServerCommonLibrary.Common.UpdateSysConfigManage.BeginLoad();
                CommonServer.Common.MqttManage.BeginLoad();
            }).BeginInvoke(null, null);
        }

        /// <summary>
        /// Stops the services begun at startup. Online verification is ended only when OnlineVerify
        /// is true, the same condition under which it was begun.
        /// </summary>
        protected void Application_End(object sender, EventArgs e)
        {
            SessionCacheManager.ClearAll();

            if (ServerCommonLibrary.Common.VersionSystem.OnlineVerify)
                ServerCommonLibrary.OnlineVerify.OnlineVerifier.EndVerify();

            ServerCommonLibrary.PlugIn.PlugInOnlineRegManage.EndLoad();
            ServerCommonLibrary.Common.UpdateSysConfigManage.EndLoad();
            CommonServer.Common.MqttManage.EndLoad();


            // The end is logged after every service above has been stopped.
            Galbenia.Web.Common.WebUtils.LogApplicationEnd();
        }

        /// <summary>
        /// Only the message is logged, not the stack trace, and nothing is logged when there is no
        /// current context or no error.
        /// </summary>
        private void Application_Error(object sender, EventArgs e)
        {
            if (System.Web.HttpContext.Current != null && System.Web.HttpContext.Current.Error != null)
                Galbenia.Logging.Log.Info("Application Error:" + System.Web.HttpContext.Current.Error.Message);
        }

    }
}
