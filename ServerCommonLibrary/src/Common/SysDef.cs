/*
 * Shared constants and static values for the server. It holds caption text for base-data editors,
 * a zero tolerance and cell bounds for doubles, and fixed integer account IDs. Product identity is
 * read through to VersionSystem constants. GetDogProductType always returns the same enum member.
 * IsTrial and AtypeClass are mutable static state that every caller in the process shares.
 * AtypeClass starts empty and is a plain Dictionary, which does not support a writer running
 * alongside readers.
 */
using System.Collections.Generic;
using Galbenia.Web.Script;
using ServerCommonLibrary;
using ServerCommonLibrary.Common;

namespace ServerCommonLibrary.Common
{
    /// <summary>
    /// 系统定义
    /// </summary>
    public static class SysDef
    {
        /// <summary>
        /// 最大行数
        /// </summary>
        public const int MaxDlyCount = 513;  //修改单据行数上限513

        /// <summary>
        /// 与基础资料相关的编辑控件的配置的标题
        /// </summary>
        public const string OtypeCaption = "业务类型";
        public const string BtypeCaption = "往来单位";
        public const string BCtypeCaption = "客    户";
        public const string BStypeCaption = "供 应 商";
        public const string BWtypeCaption = "加工单位";
        public const string PtypeCaption = "存    货";
        public const string EtypeCaption = "经 办 人";
        public const string DtypeCaption = "部    门";
        public const string KtypeCaption = "仓    库";
        public const string BrandCaption = "品    牌";
        public const string WtypeCaption = "车    间";

        public const string AbstractCaption = "摘    要";
        public const string MemoCaption = "行 摘 要";

        public const string False = "false";
        public const string True = "true";

        /// <summary>
        /// Tolerance of 1e-7 for zero tests on doubles: 0.00000005 falls below it, 0.000001 does
        /// not.
        /// </summary>
        public const double DoubleZero = 0.0000001;
        /// <summary>
        /// Bounds of plus and minus 100,000,000, symmetric around zero.
        /// </summary>
        public const double CellMaxValue = 100000000;
        public const double CellMinValue = -100000000;

        public const string Root = "00000";

        public const string PublicVersion = "e";

        public const string ReplactText = "***";

        /// <summary>
        /// 引挤的值
        /// </summary>
        public const int AID_FIXINITIALVALUE = 1;
        public const int AID_FIXDEP = 2;
        public const int AID_FIXPREDEVALUE = 3;
        public const int AID_FIXDEVALUE = 4;
        public const int AID_FIXCLEANUP = 5;
        public const int AID_CASH_ID = 6;
        public const int AID_CASH_BANK_ID = 7;
        public const int AID_GOODS_ID = 8;

        public const int AID_AR_ID = 9;
        public const int AID_AP_ID = 10;
        public const int AID_OTHERAR_ID = 11;
        public const int AID_OTHERAP_ID = 12;

        /// <summary>
        /// The IDs jump from 12 to 40 and skip 42 to 44, so the AID_ values are not one contiguous
        /// range and cannot be looped over as one.
        /// </summary>
        public const int AID_AR_BEHOOVE = 40;
        public const int AID_AP_BEHOOVE = 41;
        public const int AID_CONSIGN_AP = 45;
        public const int AID_CONSIGN_PRE_AP = 46;

        /// <summary>
        /// 获取产品类型名称
        /// </summary>
        /// <returns></returns>
        public static ServerCommonLibrary.Dog.TDogProductType GetDogProductType()
        {
            // Always returns HaspCMNet; nothing is detected at run time here.
            return ServerCommonLibrary.Dog.TDogProductType.HaspCMNet;
        }

        /// <summary>
        /// Public mutable static, initialized to true; any code in the process can change it, and
        /// every reader sees the change.
        /// </summary>
        public static bool IsTrial = true;

        /// <summary>
        /// 产品信息 as VersionSystem names it (sent with feedback).
        /// </summary>
        public static string Product { get { return VersionSystem.PubMainVersion; } }
        /// <summary>
        /// Like Product, these are read-only pass-throughs to VersionSystem constants, so changing
        /// a constant there changes what these return.
        /// </summary>
        public static string SubProduct { get { return VersionSystem.PubSystemVersion; } }
        public static string Version { get { return VersionSystem.PubVersionNo; } }
        public static string AppName { get { return VersionSystem.AppName; } }

        /// <summary>
        /// Keyed by string, with a list of class records per key; it starts empty and nothing in
        /// this class fills it.
        /// </summary>
        public static Dictionary<string, List<TAtypeClass>> AtypeClass = new Dictionary<string, List<TAtypeClass>>();

    }
}
