/*
 * Configures the whole client before it starts. The static constructor runs once, before App is
 * first used. It maps top-level page path prefixes to assemblies, sets framework-wide client
 * settings and binds selector keys to selector types. It then registers tag libraries, a skin
 * theme, report interceptors and a waiting control, and finally initialises static parameters, the
 * voucher type list and the menus. DoStartup may copy login fields from the server context into
 * SysDef.TempParams, then runs the base startup and initialises plug-ins. DoExit disconnects the
 * push service before the base exit. Because all of this setup sits in the static constructor, it
 * is complete before any instance method, DoStartup included, can run.
 */
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Framework;
using Carpa.Collections;
using CommonClient.Common;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;
using Grasp.IndustryTrade.Controls.MultiFileUploadBox;
using Grasp.IndustryTrade.Controls.RichEditor;
using Grasp.IndustryTrade.Controls.BBS;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Grasp.IndustryTrade.Controls.CMControls;
using Grasp.IndustryTrade.Controls.WaitingBox;

namespace EvdaLix
{
    /// <summary>
    /// Application entry type; it only adds startup configuration, login-parameter capture and a
    /// push-service disconnect to the base boot loader.
    /// </summary>
    public class App : BootLoaderApplication
    {
        /// <summary>
        /// Registration order matters here: the static parameters, voucher type list and menu
        /// registration come last, so every setting, selector, tag library and theme above already
        /// exists when they run.
        /// </summary>
        static App()
        {
            //注册顶级菜单路径MAP，目前目录位置设计，在ClientSolution跟该工程设置平台与单据的物理关系
            Galbenia.Windows.Controls.PageManager.RegisterPathMap("Common", typeof(CommonClient.Common.MenuFunc).Assembly);
            // Page paths beginning with "IndustryTrade" resolve against the assembly that holds
            // PlugInRegisterAction, and paths beginning with "Common" resolve against the assembly
            // of MenuFunc. Every WorkTable menu builds its path as "IndustryTrade/..." through
            // string.Format, except SendMessageMenu, which uses a literal "Common/..." path.
            Galbenia.Windows.Controls.PageManager.RegisterPathMap("IndustryTrade", typeof(IndustryTradeClient.PlugIn.PlugInRegisterAction).Assembly);
            //xiwa标记，查询处理内部使用，不能依赖于编译时项宏定义
            Galbenia.Windows.Common.XWClientSettings.UserXiWa4 = false;
            // These two strings are the captions for moving up one layer and down one layer in
            // layered views.
            Galbenia.Windows.Common.XWClientSettings.XWPrevLayerButtonText = "上一级";
            Galbenia.Windows.Common.XWClientSettings.XWNextLayerButtonText = "下一级";
            Galbenia.Windows.Common.XWClientSettings.IsReportExpressionErrorMessage = false;
            Galbenia.Windows.Common.XWClientSettings.UseDefaultFilterPanel = false;
            Galbenia.Windows.Common.XWClientSettings.AllowCustomization = false;
            Galbenia.Windows.Common.XWClientSettings.IsSetReplaceTextForXWExpressionTextColumn = true;
            // The filter pager size of 50 matches GridDefaultPagerPageSize set further down, so
            // base-info filters and ordinary grids page the same number of rows.
            Galbenia.Windows.Common.XWClientSettings.BaseInfoFilterDefaultPagerPageSize = 50;
            Galbenia.Windows.Common.XWClientSettings.UseDefaultStrongExpression = true;
            Galbenia.Windows.Common.XWClientSettings.SaveDynamicExpressionColumnValue = true;
            Galbenia.Windows.Common.XWClientSettings.DisplayFieldWithoutAuthority = false;
            Galbenia.Windows.Common.XWClientSettings.LocationSysPrompt = false;
            Galbenia.Windows.Common.XWClientSettings.LayerFlag = "*";
            Galbenia.Windows.Common.XWClientSettings.XWGridAddColumnClassify = true;
            //注册平台使用的特殊Selector
            //基础信息Selector
            XWSelectorManager.RegisterSelector("atype", typeof(CommonClient.Selector.ATypeSelector));
            XWSelectorManager.RegisterSelector("btype", typeof(CommonClient.Selector.BTypeSelector));
            XWSelectorManager.RegisterSelector("bctype", typeof(CommonClient.Selector.BCTypeSelector));
            XWSelectorManager.RegisterSelector("bstype", typeof(CommonClient.Selector.BSTypeSelector));
            XWSelectorManager.RegisterSelector("bwtype", typeof(CommonClient.Selector.BWTypeSelector));
            XWSelectorManager.RegisterSelector("ptype", typeof(CommonClient.Selector.PTypeSelector));
            XWSelectorManager.RegisterSelector("dtype", typeof(CommonClient.Selector.DTypeSelector));
            XWSelectorManager.RegisterSelector("etype", typeof(CommonClient.Selector.ETypeSelector));
            XWSelectorManager.RegisterSelector("ktype", typeof(CommonClient.Selector.KTypeSelector));
            XWSelectorManager.RegisterSelector("wtype", typeof(CommonClient.Selector.WTypeSelector));
            XWSelectorManager.RegisterSelector("vchtype", typeof(CommonClient.Selector.VchTypeSelector));
            XWSelectorManager.RegisterSelector("vchname", typeof(CommonClient.Selector.VchNameSelector));
            XWSelectorManager.RegisterSelector("mtype", typeof(CommonClient.Selector.MTypeSelector)); 
            XWSelectorManager.RegisterSelector("brandtype", typeof(CommonClient.Selector.QTypeSelector));
            XWSelectorManager.RegisterSelector("gptype", typeof(CommonClient.Selector.GPTypeSelector));
            XWSelectorManager.RegisterSelector("jtype", typeof(CommonClient.Selector.JTypeSelector));
            XWSelectorManager.RegisterSelector("ct1type", typeof(CommonClient.Selector.Custom1TypeSelector));
            XWSelectorManager.RegisterSelector("ct2type", typeof(CommonClient.Selector.Custom2TypeSelector));
            XWSelectorManager.RegisterSelector("ct3type", typeof(CommonClient.Selector.Custom3TypeSelector));
            XWSelectorManager.RegisterSelector("ct4type", typeof(CommonClient.Selector.Custom4TypeSelector));            
            XWSelectorManager.RegisterSelector("summary", typeof(CommonClient.Selector.SummarySelector));
            XWSelectorManager.RegisterSelector("WaiBi", typeof(CommonClient.Selector.ForeignCurrencySelector));
            XWSelectorManager.RegisterSelector("rtype", typeof(CommonClient.Selector.RTypeSelector));
            XWSelectorManager.RegisterSelector("ud1type", typeof(CommonClient.Selector.UserDefinedSelector));
            XWSelectorManager.RegisterSelector("otype", typeof(CommonClient.Selector.OTypeSelector));
            XWSelectorManager.RegisterSelector("optype", typeof(CommonClient.Selector.OPTypeSelector));
            XWSelectorManager.RegisterSelector("gztype", typeof(CommonClient.Selector.WGTypeSelector));
            XWSelectorManager.RegisterSelector("ftype", typeof(CommonClient.Selector.FTypeSelector));
            XWSelectorManager.RegisterSelector("gxtype", typeof(CommonClient.Selector.WPTypeSelector));
            // The four keys "BillNumber" through "BillNumber3" all register the same
            // BillNumber1Selector type, so each of them gives the same selector behaviour.
            XWSelectorManager.RegisterSelector("BillNumber", typeof(CommonClient.Selector.BillNumber1Selector));
            XWSelectorManager.RegisterSelector("BillNumber1", typeof(CommonClient.Selector.BillNumber1Selector));
            XWSelectorManager.RegisterSelector("BillNumber2", typeof(CommonClient.Selector.BillNumber1Selector));
            XWSelectorManager.RegisterSelector("BillNumber3", typeof(CommonClient.Selector.BillNumber1Selector));
            XWSelectorManager.RegisterSelector("Position", typeof(CommonClient.Selector.PositionSelector));
            XWSelectorManager.RegisterSelector("titype", typeof(CommonClient.Selector.TestItemSelector));

            // Column keys register a different type from the plain key of the same family. For
            // example, "ptype" gets PTypeSelector while "ptypecolumn" gets PTypeColumnSelector, so
            // editing one does not change the other.
            XWSelectorManager.RegisterSelector("ptypecolumn", typeof(CommonClient.Selector.PTypeColumnSelector));
            XWSelectorManager.RegisterSelector("btypecolumn", typeof(CommonClient.Selector.BTypeColumnSelector));
            XWSelectorManager.RegisterSelector("bctypecolumn", typeof(CommonClient.Selector.BCTypeColumnSelector));
            XWSelectorManager.RegisterSelector("bstypecolumn", typeof(CommonClient.Selector.BSTypeColumnSelector));
            XWSelectorManager.RegisterSelector("bwtypecolumn", typeof(CommonClient.Selector.BWTypeColumnSelector));
            XWSelectorManager.RegisterSelector("ktypecolumn", typeof(CommonClient.Selector.KTypeColumnSelector));
            XWSelectorManager.RegisterSelector("atypecolumn", typeof(CommonClient.Selector.ATypeColumnSelector));
            XWSelectorManager.RegisterSelector("ct1typecolumn", typeof(CommonClient.Selector.Custom1TypeColumnSelector));
            XWSelectorManager.RegisterSelector("ct2typecolumn", typeof(CommonClient.Selector.Custom2TypeColumnSelector));
            XWSelectorManager.RegisterSelector("ct3typecolumn", typeof(CommonClient.Selector.Custom3TypeColumnSelector));
            XWSelectorManager.RegisterSelector("ct4typecolumn", typeof(CommonClient.Selector.Custom4TypeColumnSelector));
            XWSelectorManager.RegisterSelector("summarycolumn", typeof(CommonClient.Selector.SummaryColumnSelector));
            XWSelectorManager.RegisterSelector("wtypecolumn", typeof(CommonClient.Selector.WTypeColumnSelector));
            XWSelectorManager.RegisterSelector("dtypecolumn", typeof(CommonClient.Selector.DTypeColumnSelector));
            XWSelectorManager.RegisterSelector("etypecolumn", typeof(CommonClient.Selector.ETypeColumnSelector));
            // "etypecolumn", "etypecolumn2" and "zd_etypecolumn" are three separate keys with
            // three distinct selector types.
            XWSelectorManager.RegisterSelector("etypecolumn2", typeof(CommonClient.Selector.EType2ColumnSelector));
            XWSelectorManager.RegisterSelector("zd_etypecolumn", typeof(CommonClient.Selector.ZDETypeColumnSelector));

            XWSelectorManager.RegisterSelector("bvbtypecolumn", typeof(CommonClient.Selector.BVBTypeColumnSelector));
            XWSelectorManager.RegisterSelector("bcbtypecolumn", typeof(CommonClient.Selector.BCBTypeColumnSelector));
            XWSelectorManager.RegisterSelector("mtypecolumn", typeof(CommonClient.Selector.MTypeColumnSelector));

            XWSelectorManager.RegisterSelector("jtypecolumn", typeof(CommonClient.Selector.JTypeColumnSelector));
            XWSelectorManager.RegisterSelector("opcolumn", typeof(CommonClient.Selector.OPTypeColumnSelector));
            XWSelectorManager.RegisterSelector("wgcolumn", typeof(CommonClient.Selector.WGTypeColumnSelector));
            XWSelectorManager.RegisterSelector("gxcolumn", typeof(CommonClient.Selector.WPTypeColumnSelector));
            // "gxcolumn2" maps to WPTypeColumnSelector2, which is a separate type from the
            // WPTypeColumnSelector used by "gxcolumn".
            XWSelectorManager.RegisterSelector("gxcolumn2", typeof(CommonClient.Selector.WPTypeColumnSelector2));
            XWSelectorManager.RegisterSelector("ftypecolumn", typeof(CommonClient.Selector.FTypeColumnSelector));
            XWSelectorManager.RegisterSelector("titypecolumn", typeof(CommonClient.Selector.TITypeColumnSelector));

            // This skin name must be the same string as the theme name registered with
            // ThemeManager below; if the two differ, the default skin will not match the
            // registered theme.
            ClientSettings.DefaultSkinName = "CMSQFace";

            // CPrint印章数据使用路径，默认为data，在IHR中为data_hr
            ClientSettings.CPrintDataDirName = "data_cmsq";

            // The button captions are plain strings with a space between the two characters.
            ClientSettings.OkButtonText = "确 定";
            ClientSettings.CloseButtonText = "关 闭";
            ClientSettings.CancelButtonText = "取 消";
            // Grid defaults: the height here, plus the column width of 80.0, the pager size and
            // the null-replacement setting that follow.
            ClientSettings.GridDefaultHeight = 500;
            ClientSettings.GridColumnDefaultHeaderAlign = HorizontalAlignment.Center;  //列头表头 默认为居中
            ClientSettings.DefaultSelectorValue = string.Empty;  //选择器值 默认为空 
            ClientSettings.IsNoSortIfColumnEqual = true;  //排序 不提示 不显示小三角图
            ClientSettings.GridNumberColumnSortEmptyToLast = true;  //列排序时空值数字列查询结果排在最后
            ClientSettings.GridExportXlsUseCPrint = true;  //移除查询按钮右接的导出箭头
            ClientSettings.GridPagerDefaultShowRefreshButton = true; 
            ClientSettings.GridColumnDefaultWidth = 80.0;  //列默认宽度
            ClientSettings.MaxMDIPageCount = 20; //最大窗口数目
            ClientSettings.GridColumnUseReplaceTextForNull = true; //列Null值默认替换为横线

            //CPrint最低要求版本号
            ClientSettings.RequiredCPrintVersion = "10.2.0.553";
            //基础表是否可编辑
            ClientSettings.ReportBaseStyleVisible = false;

            //是否显示关联动作设置界面
            ClientSettings.CorrelativeActionConfigVisible = false;
            //下载Cprint是否弹出对话框
            ClientSettings.NoTipsForDownload = true;

            // Default page size for ordinary grid pagers; it equals
            // BaseInfoFilterDefaultPagerPageSize set above.
            ClientSettings.GridDefaultPagerPageSize = 50; 
            ClientSettings.SaveStaticBandColumnConfig = true;//是否开启保存列顺序功能
            //注册多栏编辑器
            TagLibrary.Register(new RichEditorControlTagLibrary());
            //注册文件上传
            TagLibrary.Register(new MultiFileControlTagLibrary());
            //注册论坛控件
            TagLibrary.Register(new BBSControlTagLibrary());
            // This tag library has no comment of its own; it registers the CM control tags
            // alongside the rich editor, file upload and forum libraries.
            TagLibrary.Register(new CMControlTagLibrary());
            // Registers "CMSQFace" from the "Skins/CMSQFace.xaml" resource in this same assembly,
            // which is the name DefaultSkinName points to.
            ThemeManager.RegisterTheme("CMSQFace", typeof(App).Assembly, "Skins/CMSQFace.xaml");
            //重新替换系统默认报表处理方式
            ReportAction.BusinessReportInterceptor = new PrintReportHandler();
            // Three separate hooks are replaced: business reports, drop-down panel reports and the
            // step before a report executes. Each hook gets its own new handler instance.
            ReportAction.DropDownPanelReportInterceptor = new PrintDropDownHandler();
            ReportAction.BeforeExecuteReportInterceptor = new PrintBeforeExecuteHandler();
            // One CMWaitingBox instance is created here and assigned as the shared custom waiting
            // control.
            ClientSettings.CustomWaitingControl = new CMWaitingBox();
            SysDef.SoftWareHasLock = false;
            //初始化静态变量
            GlobalStaticParams.IniStaticParams();
            // The voucher type list is initialised after the static parameters and before menu
            // registration.
            BillBasicConfig.IniVchTypeList();
            // Menu registration runs last, after every registration and initialisation above.
            EvdaLix.MenuRegister.RegisterMenu.Register();
        }

        /// <summary>
        /// Runs at each startup, after the static constructor has finished.
        /// </summary>
        protected override void DoStartup()
        {
            // ServerContext must hold a boolean under "hasLogin", because unboxing a missing or
            // null value with a bool cast throws. The string casts below let null through, but
            // "IsClientRun" needs a boolean too.
            if (!(bool)Galbenia.Windows.Application.ServerContext["hasLogin"])
            {
                // When the context does not report a login, five values are copied under the same
                // keys into a new hash object. That object is stored in SysDef.TempParams.
                IHashObject temp = new HashObject();
                temp["IsClientRun"] = (bool)Galbenia.Windows.Application.ServerContext["IsClientRun"];
                temp["InitialCatalog"] = (string)Galbenia.Windows.Application.ServerContext["InitialCatalog"];
                temp["UserName"] = (string)Galbenia.Windows.Application.ServerContext["UserName"];
                temp["UserPass"] = (string)Galbenia.Windows.Application.ServerContext["UserPass"];
                temp["LogonDate"] = (string)Galbenia.Windows.Application.ServerContext["LogonDate"];
                SysDef.TempParams = temp;
            }
            // TempParams is filled before the base startup runs. Plug-ins are initialised only
            // after the base startup returns.
            base.DoStartup();
            //初始化插件，只在登录后调用
            InitPlugin(true);
        }

        /// <summary>
        /// Disconnects the push service first, then hands over to the base exit.
        /// </summary>
        protected override void DoExit()
        {
            //通消服务Disconnect
            PushServiceClientDelegate.Disconnect();
            base.DoExit();
        }

    }
}
