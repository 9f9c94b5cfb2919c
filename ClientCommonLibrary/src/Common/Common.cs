/*
 * Holds shared client configuration as static members: release identifiers and flags in
 * VersionSystem, a named PubVersion2 value, a system parameter number, and SysDef, which carries
 * numeric entry limits, window-series codes, mutable license, date and print state, and a table of
 * BaseType descriptors keyed by BasicType. GetSMode, GetSModeCaption (for types other than
 * Custom1-4) and GetSModeByBasicType all read that table, which IniSMode fills the first time a
 * lookup finds it empty. PowerDetailRelations builds a map from FuncDetailPowers to a granted
 * flag, with every entry starting as true. All public static fields can be reassigned from
 * anywhere, and every caller sees the change.
 */
using System.Windows;
using System.Windows.Controls;
using Carpa.Common;
using Galbenia.Windows.Common;
using System.Windows.Controls.Primitives;
using System.Collections.Generic;
using System.Collections;
using System;
using Grasp.IndustryTrade.Controls;
using System.Windows.Browser;
using System.Windows.Threading;
using Carpa.Collections;

namespace ClientCommonLibrary.Common
{
    /// <summary>
    /// 升级参数参考类

    /// </summary>
    public static class VersionSystem
    {
        /// <summary>
        /// 公共版主版本名称
        /// </summary>
        public static string PubMainVersion = "CMSQ";

        /// <summary>
        /// 打印文件前缀，标识系统
        /// </summary>
        public static string PubPrintPreName = "财贸双全-";

        /// <summary>
        /// 发布在线服务器版本
        /// </summary>
        public const string PubOnlineHelpVersion = "18.5";

        /// <summary>
        /// 发布在线服务器版主版本命名
        /// </summary>
        public static string PubOnLineHelpMainVersion = "CMNET";

        /// <summary>
        /// 发布数据库版本
        /// </summary>
        public const string PubVersionDB = "GJPCW50";

        /// <summary>
        /// 发布升级文件命名
        /// </summary>
        public const string PubUpgradeFileName = "Graspb50";

        /// <summary>
        /// 发布升级数据库文件命名
        /// </summary>
        public const string PubUpgradeDBFileName = "GJPDB50";

        /// <summary>
        /// 发布版号文本格式；

        /// </summary>
        public static string PubVersionNo = " V18.5";

        /// <summary>
        /// 发布版号详细格式;

        /// </summary>
        public static string PubVersionDetail = "20181115";

        /// <summary>
        /// 发布版本号
        /// </summary>
        public static int PubVersion2 = 3680;

        /// <summary>
        /// 软件说明中的标题
        /// </summary>
        public static string AppName = "《管家婆》财贸双全.Net";

        /// <summary>
        /// 公共其他版本%
        /// </summary>
        public static string PubOtherVersion = "";

        /// <summary>
        /// 发布软件更新URL版本号
        /// </summary>
        public static string PubVersion = "GJPCW1851001";

        /// <summary>
        /// BuildString
        /// </summary>
        public static string BuildString = "Build 18.5.0.1001";

        /// <summary>
        /// 公共演示版本
        /// </summary>
        public static string DemoVersion = "";


        /// <summary>
        /// 应用公共版本系统参数
        /// </summary>
        public static string PubSystemVersion = "BS";


        /// <summary>
        /// 是否启用应用中心获取系统关键参数
        /// </summary>
        public static bool OnlineVerify = false;

        /// <summary>
        /// True 表示为转正版本
        /// </summary>
        public static bool AccountFormally = true;


    }

    /// <summary>
    /// 发布版本号（VersionSystem.PubVersion2）中有名字的版本
    /// </summary>
    public enum EnumVersion2
    {
        /// <summary>青海版：系统重建不显示 GmManager 和草稿选项（CMSystemRebuildAction；同一页的 SystemRebuild 以 880 作同样的判断）</summary>
        QINHAI = 880
    }

    /// <summary>
    /// 系统参数号（GlobalStaticParams.CheckSysCon 的参数）
    /// </summary>
    public static class SysConsID
    {
        /// <summary>
        /// 草稿过账后询问是否删除已过账的草稿（DraftQueryAction）；没有文件给出这个号，取未用的 313（301-312 已用）
        /// </summary>
        public const int DraftSettleofConfirmDelete = 313;
    }

    /// <summary>
    /// 系统级常量
    /// </summary>
    public static class SysDef
    {
        /// <summary>
        /// IndustryTradeClient 页面路径的前缀（同 AppUtils.ImportsPrefix，App 以它登记该程序集）
        /// </summary>
        public const string appFilePath = AppUtils.ImportsPrefix;

        /// <summary>
        /// Lowercase text forms of the boolean values; bool.ToString() yields "True" and "False",
        /// so comparing its output with these needs a case-insensitive comparison.
        /// </summary>
        public const string False = "false";
        public const string True = "true";

        /// <summary>
        /// Declared static readonly, so unlike the const limits below, these decimals are read at
        /// run time rather than copied into the using code when it is compiled; they keep the same
        /// -100000000 to 100000000 range as the cell limits.
        /// </summary>
        public static readonly decimal DefaultMaxValue = 100000000; //默认允许录入的最大金额值
        public static readonly decimal DefaultMinValue = -100000000; //默认允许录入的最小金额值

        /// <summary>
        /// 数值类型 

        /// </summary>
        public const double DoubleZero = 0.0000001; //数值为零的判断基准
        /// <summary>
        /// EightDoubleZero is 100 times smaller than DoubleZero: a value of 0.00000005 is below
        /// DoubleZero (0.0000001) but above EightDoubleZero (0.000000001), so the two thresholds
        /// give different answers for it.
        /// </summary>
        public const double EightDoubleZero = 0.000000001; //数值为的判断基准.ERP规划--双精度处理.20130802

        /// <summary>
        /// Cell and grid limits share the range -100000000 to 100000000 as doubles.
        /// </summary>
        public const double CellMaxValue = 100000000; //单元格允许录入的最大金额值
        public const double CellMinValue = -100000000; //单元格允许录入的最小金额值
        public const double gridMaxValue = 100000000; //表格允许录入的最大金额值
        /// <summary>
        /// A bill total may reach 1000000000000, ten thousand times the single-cell maximum, so a
        /// total can exceed what any one cell accepts.
        /// </summary>
        public const double saveMaxValue = 1000000000000; //允许录入单据总额的最大值

        //字符串类型 

        public const string RoodId = "00000";
        public const string ReplaceText = "***";

        /// <summary>
        /// 非法字符

        /// </summary>
        public const string CBillSpecial = "',~,`,!,@,#,$,%,^,&,*,\",<";

        public const string PublicVersion = "e"; //基础版

        /// <summary>
        /// Every Mode code in this class is a different string, and codes for related windows share
        /// a leading letter: the trading-unit windows use B, BC, BS, BW, BOR, BOP, BO and BF.
        /// </summary>
        public const string ModeAtype = "A"; //会计科目客户端窗口序列

        public const string ModeACWtype = "ACW"; //平台管理员科目录入窗口序列；会计科目录入窗口序列(工业表格版)
        public const string ModeBtype = "B"; //往来单位客户端窗口序列

        public const string ModeBCtype = "BC"; //客户录入窗口序列

        public const string ModeBStype = "BS"; //供应商录入窗口序列

        public const string ModeBWtype = "BW"; //多类型往来单位录入窗口序列(待)

        public const string ModeBortype = "BOR"; //往来单位录入窗口序列(WEB)

        public const string ModeBoptype = "BOP"; //往来单位录入窗口序列(工业WEB)
        public const string ModeBotype = "BO"; //往来单位录入窗口序列(工业表格版)
        public const string ModeBftype = "BF"; //往来单位录入窗口序列(表格版)

        public const string ModeDtype = "D"; //部门客户端窗口序列

        public const string ModeEtype = "E"; //职员客户端窗口序列

        public const string ModeGPtype = "GP"; //存货核算方法客户端窗口序列

        public const string ModeEtype2 = "E2"; //职员录入客户端窗口序列

        public const string ModeJtype = "J"; //计时班次客户端窗口序列

        public const string ModeKtype = "K"; //仓库客户端窗口序列

        public const string ModeMtype = "M"; //矩阵项目客户端窗口序列

        public const string ModeOtype = "O"; //通用关系树客户端窗口序列

        public const string ModePtype = "P"; //商品客户端窗口序列

        public const string ModeBrand = "Q"; //品牌客户端窗口序列

        public const string ModeWtype = "W"; //车间客户端窗口序列

        public const string ModeArea = "Z"; //地区客户端窗口序列

        public const string ModeVchtype = "VCH"; //单据类型客户端窗口序列

        public const string ModeCustomer1 = "CT1"; //自定义项1客户端窗口序列

        public const string ModeCustomer2 = "CT2"; //自定义项2客户端窗口序列

        public const string ModeCustomer3 = "CT3"; //自定义项3客户端窗口序列

        public const string ModeCustomer4 = "CT4"; //自定义项4客户端窗口序列

        public const string ModeUserDefined01 = "UD1"; //自定义01客户端窗口序列

        public const string ModeMrp = "MRP"; //MRP序列

        public const string ModeBill = "BILL"; //物料清单序列

        public const string ModeSummary = "JTC"; //工序零件单体汇总表序列
        public const string ModeOPtype = "OP";
        public const string ModeGZtype = "GZ";
        public const string ModeGXtype = "GX";

        /// <summary>
        /// Process-wide state with starting values only: PassLevel -1, trial mode on, empty date
        /// strings, and the lock and download flags off until other code assigns them.
        /// </summary>
        public static int PassLevel = -1;
        public static bool IsTrial = true;
        public static string BeginDate = "";
        public static string EndDate = "";
        public static string ProDate = "";
        public static string OtherDate = "";
        public static bool SoftWareHasLock = false;
        public static bool HasDownLoadAppCenter = false;
        public static bool HasDownLoadUpdateFile = false;
        /// <summary>
        /// Default print image size is 20 by 20.
        /// </summary>
        public static int PrintImageWidth = 20;
        public static int PrintImageHeight = 20;
        /// <summary>
        /// A single HashObject created once per process; whatever is stored in it is shared by
        /// every caller and stays until it is removed or the field is replaced.
        /// </summary>
        public static Carpa.Collections.IHashObject TempParams = new Carpa.Collections.HashObject();

        /// <summary>
        /// 动态模式类型获取器
        /// </summary>
        private static void IniSMode()
        {
            // Registers one descriptor per listed BasicType with Dictionary.Add, which throws
            // ArgumentException on a repeated key, so this may run only while SMODE is empty; both
            // lookup methods check Count before calling it.
            SMODE.Add(BasicType.Atype, new BaseType("Atype", "会计科目", 0, 1, "atypeid", "afullname", ""));
            // Btype, BStype, BCtype and WBtype all pass "Btype" as the first argument and the same
            // BSelector page, and differ only in caption and the two numbers.
            SMODE.Add(BasicType.Btype, new BaseType("Btype", "往来单位", 3, 3, "btypeid", "bfullname",
                                                    "../Selector/BSelector.gspx"));
            SMODE.Add(BasicType.BStype, new BaseType("Btype", "供 应 商", 1, 4, "btypeid", "bfullname",
                                                    "../Selector/BSelector.gspx"));
            SMODE.Add(BasicType.BCtype, new BaseType("Btype", "客    户", 2, 5, "btypeid", "bfullname",
                                                    "../Selector/BSelector.gspx"));
            SMODE.Add(BasicType.WBtype, new BaseType("Btype", "加工单位", 16, 150, "btypeid", "bfullname",
                                                   "../Selector/BSelector.gspx"));
            SMODE.Add(BasicType.Dtype, new BaseType("Department", "部    门", 0, 9, "dtypeid", "dfullname",
                                                    "../Selector/DSelector.gspx"));
            SMODE.Add(BasicType.Etype, new BaseType("Employee", "职    员", 0, 7, "etypeid", "efullname",
                                                    "../Selector/ESelector.gspx"));
            // GPtype, Brand, Rtype, VchType and Otype pass empty strings in the fifth and sixth
            // positions; GPtype, Brand, VchType, Otype and the Custom and UserDefined entries pass
            // -1 as the fourth argument.
            SMODE.Add(BasicType.GPtype, new BaseType("t_GoodsProp", "存货核算方法", 0, -1, "", "",
                                                    "../Selector/GPSelector.gspx"));
            SMODE.Add(BasicType.Ktype, new BaseType("Stock", "仓    库", 0, 8, "ktypeid", "kfullname", ""));
            SMODE.Add(BasicType.Ptype, new BaseType("Ptype", "存    货", 0, 2, "ptypeid", "pfullname", ""));
            SMODE.Add(BasicType.Brand, new BaseType("BrandType", "品    牌", 0, -1, "", "", ""));
            SMODE.Add(BasicType.Wtype, new BaseType("WorkShop", "车    间", 0, 149, "wtypeid", "wfullname", ""));
            SMODE.Add(BasicType.Rtype, new BaseType("AreaType", "地    区", 0, 19, "", "", ""));
            SMODE.Add(BasicType.VchType, new BaseType("T_Gbl_Vchtype", "单据类型", 0, -1, "", "", ""));
            SMODE.Add(BasicType.Custom1, new BaseType("Custom1", "自定义项1", 0, -1, "ftypeid", "ffullname", ""));
            SMODE.Add(BasicType.Custom2, new BaseType("Custom2", "自定义项2", 0, -1, "stypeid", "sfullname", ""));
            SMODE.Add(BasicType.Custom3, new BaseType("Custom3", "自定义项3", 0, -1, "c3typeid", "c3fullname", ""));
            SMODE.Add(BasicType.Custom4, new BaseType("Custom4", "自定义项4", 0, -1, "c4typeid", "c4fullname", ""));
            // All sixteen UserDefined entries pass the same fifth and sixth strings, "stypeid" and
            // "userdefined", and Custom2 passes the same "stypeid"; only the first two arguments
            // tell the UserDefined entries apart.
            SMODE.Add(BasicType.UserDefined01, new BaseType("UserDefined01", "自定义1", 0, -1, "stypeid", "userdefined", ""));
            SMODE.Add(BasicType.UserDefined02, new BaseType("UserDefined02", "自定义2", 0, -1, "stypeid", "userdefined", ""));
            SMODE.Add(BasicType.UserDefined03, new BaseType("UserDefined03", "自定义3", 0, -1, "stypeid", "userdefined", ""));
            SMODE.Add(BasicType.UserDefined04, new BaseType("UserDefined04", "自定义4", 0, -1, "stypeid", "userdefined", ""));
            SMODE.Add(BasicType.UserDefined05, new BaseType("UserDefined05", "自定义5", 0, -1, "stypeid", "userdefined", ""));
            SMODE.Add(BasicType.UserDefined06, new BaseType("UserDefined06", "自定义6", 0, -1, "stypeid", "userdefined", ""));
            SMODE.Add(BasicType.UserDefined07, new BaseType("UserDefined07", "自定义7", 0, -1, "stypeid", "userdefined", ""));
            SMODE.Add(BasicType.UserDefined08, new BaseType("UserDefined08", "自定义8", 0, -1, "stypeid", "userdefined", ""));
            SMODE.Add(BasicType.UserDefined09, new BaseType("UserDefined09", "自定义9", 0, -1, "stypeid", "userdefined", ""));
            SMODE.Add(BasicType.UserDefined10, new BaseType("UserDefined10", "自定义10", 0, -1, "stypeid", "userdefined", ""));
            SMODE.Add(BasicType.UserDefined11, new BaseType("UserDefined11", "自定义11", 0, -1, "stypeid", "userdefined", ""));
            SMODE.Add(BasicType.UserDefined12, new BaseType("UserDefined12", "自定义12", 0, -1, "stypeid", "userdefined", ""));
            SMODE.Add(BasicType.UserDefined13, new BaseType("UserDefined13", "自定义13", 0, -1, "stypeid", "userdefined", ""));
            SMODE.Add(BasicType.UserDefined14, new BaseType("UserDefined14", "自定义14", 0, -1, "stypeid", "userdefined", ""));
            SMODE.Add(BasicType.UserDefined15, new BaseType("UserDefined15", "自定义15", 0, -1, "stypeid", "userdefined", ""));
            SMODE.Add(BasicType.UserDefined16, new BaseType("UserDefined16", "自定义16", 0, -1, "stypeid", "userdefined", ""));
            SMODE.Add(BasicType.Otype, new BaseType("difatype", "费用项目", 0, -1, "", "", ""));
            // OPtype, GZtype and TItype reuse the numbers 0 and 7 that Etype passes, each with its
            // own selector page.
            SMODE.Add(BasicType.OPtype, new BaseType("optype", "操 作 员", 0, 7, "etypeid", "efullname", "../Selector/OSelector.gspx"));
            SMODE.Add(BasicType.GZtype, new BaseType("WorkGroup", "工 作 组", 0, 7, "gztypeid", "gzfullname", "../Selector/WGSelector.gspx"));
            SMODE.Add(BasicType.TItype, new BaseType("TestItem", "检验项目", 0, 7, "titypeid", "tifullname", "../Selector/TISelector.gspx"));

        }

        /// <summary>
        /// Public and mutable, starting empty. Because the fill is skipped whenever Count is above
        /// zero, an entry added from outside before the first lookup would keep IniSMode from ever
        /// adding the built-in entries.
        /// </summary>
        public static IDictionary<BasicType, BaseType> SMODE = new Dictionary<BasicType, BaseType>();

        /// <summary>
        /// 根据基础资料类型赋值模型获取器
        /// </summary>
        /// <param name="batype"></param>
        /// <returns></returns>
        public static BaseType GetSMode(BasicType batype)
        {
            // The indexer throws KeyNotFoundException for a BasicType that IniSMode does not
            // register, for example an integer cast to BasicType that has no entry.
            if (SMODE.Count <= 0) IniSMode();
            return SMODE[batype];
        }

        /// <summary>
        /// 根据基础资料类型获取基础工资料的名称
        /// </summary>
        /// <param name="batype"></param>
        /// <returns></returns>
        public static string GetSModeCaption(BasicType batype)
        {
            // The four Custom types take their caption from ClientSettings on every call, so a
            // renamed custom item shows its current name; these branches return before SMODE is
            // read or filled, and the captions stored there for these types are not used here.
            if (batype == BasicType.Custom1) return Galbenia.Windows.Common.ClientSettings.Custom1Caption;
            if (batype == BasicType.Custom2) return Galbenia.Windows.Common.ClientSettings.Custom2Caption;
            if (batype == BasicType.Custom3) return Galbenia.Windows.Common.ClientSettings.Custom3Caption;
            if (batype == BasicType.Custom4) return Galbenia.Windows.Common.ClientSettings.Custom4Caption;
            return GetSMode(batype).Caption;
        }

        /// <summary>
        /// 根据BasicType整型值获取基础资料类型
        /// </summary>
        /// <param name="nBasicType"></param>
        /// <returns></returns>
        public static BaseType GetSModeByBasicType(int nBasicType)
        {
            // Scans every entry and returns the first whose BasicType equals the argument, in the
            // dictionary's enumeration order; if none matches it returns null, so callers must
            // check for null instead of relying on an exception as with GetSMode.
            if (SMODE.Count <= 0) IniSMode();
            foreach (var val in SMODE)
            {
                if (val.Value.BasicType == nBasicType)
                {
                    return val.Value;
                }
            }
            return null;
        }

        #region 工业8.0新版本模式处理

        public const string ModeFtype = "F"; //车位管理序列
        public const string ModePosition = "PS"; //车位管理序列
        public const string ModeTestItem = "TI"; //检验项目序列

        #endregion
    }


    /// <summary>
    /// 详细资料权限之间的关联
    /// 
    /// </summary>
    public class PowerDetailRelations
    {
        /// <summary>
        /// 详细资料权限与关系表(true为有权限，false无权限)
        /// </summary>
        public Dictionary<FuncDetailPowers, bool> Detail
        {
            get { return powerDetail; }
            set { powerDetail = value; }
        }

        /// <summary>
        /// Backing map for Detail. The setter replaces it as a whole, so a dictionary assigned
        /// there has none of the constructor's defaults, and reading a key it lacks through the
        /// indexer throws KeyNotFoundException.
        /// </summary>
        private Dictionary<FuncDetailPowers, bool> powerDetail = new Dictionary<FuncDetailPowers, bool>();

        /// <summary>
        /// After both loops, every value from 0 to 150 and every named FuncDetailPowers member has
        /// a key set to true, so lookups of those keys on a newly built object never throw.
        /// </summary>
        public PowerDetailRelations()
        {
            //从0-150默认有权限
            for (int i = 0; i <= 150; i++)
            {
                // Every value from 0 to 150 inclusive (151 entries) starts as granted. The cast
                // does not need a matching named member of FuncDetailPowers.
                this.powerDetail.Add((FuncDetailPowers)i, true);

            }
            // The named powers above 150 have no place in the rights string (GetDetailLimit reads
            // characters 1 to 150), so they keep the same default: granted.
            foreach (FuncDetailPowers power in System.Enum.GetValues(typeof(FuncDetailPowers)))
            {
                // The ContainsKey check is needed because named members in 0-150 were already
                // added by the first loop, and a second Add of the same key would throw.
                if (!this.powerDetail.ContainsKey(power)) this.powerDetail.Add(power, true);
            }
        }
    }
}
