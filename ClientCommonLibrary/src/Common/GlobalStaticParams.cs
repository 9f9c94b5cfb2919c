/*
 * Holds the client's process-wide state in static fields: the signed-in operator and account set,
 * company details, system parameter switches, and lookup tables keyed by bill type (vchtype) or by
 * a short code. IniStaticParams fills the tables whose contents are written in code.
 * IniGlobalSysCon, IniBillName, IniAllBillHook, IniAllMenuHook and IniAllBillManage fill the
 * others from lists of server rows read through GetValue. An absent key is not an error: the
 * string getters return an empty string, GetBillFunctionNo returns 0 and CheckSysCon returns true.
 * Each Ini method clears or replaces its own table first, so calling it again replaces earlier
 * content instead of adding to it.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using System;
using System.Linq;
using System.Collections;
using System.Windows.Browser;

namespace ClientCommonLibrary.Common
{
    /// <summary>
    /// 全局使用的静态变量取得函数
    /// </summary>
    public static class GlobalStaticParams
    {
        /// <summary>
        /// 系统参数号（CheckSysCon 的参数）；没有文件给出这些号，取未用的 314-318（301-313 已用）
        /// </summary>
        public static class SysParams
        {
            /// <summary>凭证中只读的分录（产成品入库单等生成的）不能修改</summary>
            public const int Invputmodify = 314;
            /// <summary>销售单据生成的凭证，分录不能修改</summary>
            public const int OFvchStuffinvout = 315;
            /// <summary>销售单据生成的凭证，存货科目的分录不能修改</summary>
            public const int OFvchStuffoutfin = 316;
            /// <summary>采购单据生成的凭证，分录不能修改</summary>
            public const int OFvchStuffBuyout = 317;
            /// <summary>ModeNo 为 3 的单据生成的凭证，分录不能修改</summary>
            public const int OFvchStuffinadjust = 318;
        }

        #region 方法定义
        /// <summary>
        /// 全局使用的静态变量初始化
        /// </summary>
        public static void IniStaticParams()
        {
            // Each of these six calls clears and refills one table of its own, so their order does
            // not matter, and calling IniStaticParams again resets those tables to the values
            // written below. The tables built from server rows (bill names, system parameters,
            // bill hooks, menu hooks, plug-in bill managers) are not touched here and keep
            // whatever they last held.
            IniBaseName();
            IniBillFunctionNo();
            IniBillPage();
            IniBillSummary();
            IniBillHelp();
            IniQuyerFormName();
        }


        #endregion


        #region 参数声明
        /// <summary>
        /// 名称字典表
        /// </summary>
        private static Dictionary<string, string> dicBaseName = new Dictionary<string, string>();
        /// <summary>
        /// 单据名称
        /// </summary>
        private static Dictionary<int, string> billName = new Dictionary<int, string>();
        /// <summary>
        /// 单据功能模块ID
        /// </summary>
        private static Dictionary<int, int> billFunctionNo = new Dictionary<int, int>();
        /// <summary>
        /// 单据页面
        /// </summary>
        private static Dictionary<int, string> billPage = new Dictionary<int, string>();
        /// <summary>
        /// 单据摘要
        /// </summary>
        private static Dictionary<int, string> billSummary = new Dictionary<int, string>();
        /// <summary>
        /// 单据帮助
        /// </summary>
        private static Dictionary<int, string> billHelp = new Dictionary<int, string>();
        /// <summary>
        /// 全局系统参数
        /// </summary>
        private static Dictionary<int, bool> globalSysCon = new Dictionary<int, bool>();
        /// <summary>
        /// 查询类窗口名称
        /// </summary>
        private static List<string> queryFormNameList = new List<string>();

        /// <summary>
        /// 终端编号
        /// </summary>
        private static readonly string clientGUID = System.Guid.NewGuid().ToString();
        /// <summary>
        /// 当前操作员id
        /// </summary>
        private static string currOperateId;
        /// <summary>
        /// 当前操作员名称
        /// </summary>
        private static string currOperateName;
        /// <summary>
        /// 当前操作员编码
        /// </summary>
        private static string currOperatorCode;
        /// <summary>
        /// 当前操作员登录时间
        /// </summary>
        private static string currLogonDate;
        /// <summary>
        /// 当前操作账套的名称
        /// </summary>
        private static string currPubDbName;
        /// <summary>
        /// 当前操作账套的账套号
        /// </summary>
        private static string currPubAccountName;
        /// <summary>
        /// 初始化日期
        /// </summary>
        private static string iniDate;
        /// <summary>
        /// 当前操作员是否是账套主管
        /// </summary>
        private static bool currOperatorIsAdmin;
        /// <summary>
        /// 初始化是否结束
        /// </summary>
        private static bool iniOver;
        /// <summary>
        /// 是否生成单据图片
        /// </summary>
        private static bool msgBuildBillJpeg;


        /// <summary>
        /// 全局税率
        /// </summary>
        private static double taxRate;
        /// <summary>
        /// 全局分录行数
        /// </summary>
        private static int billRow;
        /// <summary>
        /// 全局弹出消息框显示时间
        /// </summary>
        private static int tipTime;
        /// <summary>
        /// 公司名称
        /// </summary>
        private static string companyName;
        /// <summary>
        /// 公司地址
        /// </summary>
        private static string address;
        /// <summary>
        /// 公司电话
        /// </summary>
        private static string telphone;
        /// <summary>
        /// 当前年份
        /// </summary>
        private static string currentYear;
        /// <summary>
        /// 服务器日期
        /// </summary>
        private static string serverDate;

        /// <summary>
        /// Holds the list passed to IniAllBillHook by reference; no copy into a table is made. It
        /// stays null until that method runs, and GetBillHookTypeName iterates it directly, so
        /// IniAllBillHook has to run before any hook lookup.
        /// </summary>
        private static IList allBillHook;

        #endregion


        #region 属性定义
        /// <summary>
        /// 现在操作员id
        /// </summary>
        public static string CurrOperatorId
        {
            // These properties are plain static storage with no validation and no change
            // notification; whatever a caller last assigned is what every other part of the client
            // reads.
            get { return currOperateId; }
            set { currOperateId = value; }
        }


        /// <summary>
        /// 当前操作员编码
        /// </summary>
        public static string CurrOperatorCode
        {
            get { return currOperatorCode; }
            set { currOperatorCode = value; }
        }

        /// <summary>
        /// 终端编号
        /// </summary>
        public static string CurrAppClientId
        {
            // clientGUID is created once, when the class is first initialized, and is read-only,
            // so every read during one run of the client returns the same value, while each new
            // run gets a different one.
            get { return clientGUID; }
        }

        /// <summary>
        /// 现在操作员名称
        /// </summary>
        public static string CurrOperatorName
        {
            get { return currOperateName; }
            set { currOperateName = value; }
        }

        /// <summary>
        /// 当前操作员是否是账套主管
        /// </summary>
        public static bool CurrOperatorIsAdmin
        {
            get { return currOperatorIsAdmin; }
            set { currOperatorIsAdmin = value; }
        }

        /// <summary>
        /// 当前操作员登录时间
        /// </summary>
        public static string CurrLogOnDate
        {
            // This date, like IniDate, CurrServerDate and CurrentYear, is held as a plain string;
            // no format is checked or parsed anywhere in this class.
            get { return currLogonDate; }
            set { currLogonDate = value; }
        }


        /// <summary>
        /// 当前操作账套的名称
        /// </summary>
        public static string CurrPubDbName
        {
            get { return currPubDbName; }
            set { currPubDbName = value; }
        }

        /// <summary>
        /// 当前操作账套的账套号
        /// </summary>
        public static string CurrPubAccountName
        {
            get { return currPubAccountName; }
            set { currPubAccountName = value; }
        }


        /// <summary>
        /// 初始化是否结束
        /// </summary>
        public static bool IniOver
        {
            // Nothing in this class sets IniOver, including IniStaticParams; it starts false and
            // changes only when a caller assigns it.
            get { return iniOver; }
            set { iniOver = value; }
        }

        /// <summary>
        /// 初始化日期
        /// </summary>
        public static string IniDate
        {
            get { return iniDate; }
            set { iniDate = value; }
        }

        /// <summary>
        /// 全局税率
        /// </summary>
        public static double TaxRate
        {
            get { return taxRate; }
            set { taxRate = value; }
        }

        /// <summary>
        /// 全局分录行数
        /// </summary>
        public static int BillRow
        {
            get { return billRow; }
            set { billRow = value; }
        }

        /// <summary>
        /// 全局弹出消息框显示时间
        /// </summary>
        public static int TipTime
        {
            get { return tipTime; }
            set { tipTime = value; }
        }

        /// <summary>
        /// 公司名称
        /// </summary>
        public static string CompanyName
        {
            get { return companyName; }
            set { companyName = value; }
        }

        /// <summary>
        /// 公司地址
        /// </summary>
        public static string Address
        {
            get { return address; }
            set { address = value; }
        }

        /// <summary>
        /// 公司电话
        /// </summary>
        public static string Telephone
        {
            get { return telphone; }
            set { telphone = value; }
        }

        /// <summary>
        /// 当前年份
        /// </summary>
        public static string CurrentYear
        {
            get { return currentYear; }
            set { currentYear = value; }
        }

        /// <summary>
        /// 服务器日期
        /// </summary>
        public static string CurrServerDate
        {
            get { return serverDate; }
            set { serverDate = value; }
        }

        /// <summary>
        /// 生成单据图片
        /// </summary>
        public static bool MsgBuildBillJpeg
        {
            get { return msgBuildBillJpeg; }
            set { msgBuildBillJpeg = value; }
        }

        /// <summary>
        /// Starts at 0 and, like the other settings here, changes only through the CompanyFlag
        /// setter.
        /// </summary>
        private static int companyFlag;
        public static int CompanyFlag
        {
            get { return companyFlag; }
            set { companyFlag = value; }
        }
        #endregion


        /// <summary>
        /// 检查系统参数
        /// </summary>
        /// <param name="conId"></param>
        /// <returns></returns>
        public static bool CheckSysCon(int conId)
        {
            // An id with no entry counts as enabled: before IniGlobalSysCon has loaded anything,
            // and for any id the server did not send, the result is true. For example, with the
            // table holding {159: false}, CheckSysCon(159) returns false while CheckSysCon(314)
            // returns true. The SysParams constants are ids of this kind.
            if (globalSysCon.ContainsKey(conId))
                return globalSysCon[conId];
            else
                return true;
        }

        /// <summary>
        /// 返回单据名称
        /// </summary>
        /// <param name="vchtype">单据类型</param>
        /// <returns></returns>
        public static string GetBillName(int vchtype)
        {
            // Filled only by IniBillName, so every call returns an empty string until that has
            // run; a caller cannot tell an unknown vchtype from one whose stored name is blank.
            if (billName.ContainsKey(vchtype))
                return billName[vchtype];
            else
                return "";
        }

        /// <summary>
        /// 单据页面
        /// </summary>
        public static string GetBillPage(int vchtype)
        {
            // Returns the relative .gaml path built in IniBillPage, e.g. 34 gives
            // IndustryTrade/BuyManage/Bills/BillBuy.gaml, while an unlisted vchtype such as 205
            // gives an empty string.
            if (billPage.ContainsKey(vchtype))
                return billPage[vchtype];
            else
                return "";
        }

        /// <summary>
        /// 返回单据说明
        /// </summary>
        public static string GetBillSummaryText(int vchtype)
        {
            // 146, 147, 206, 207, 501 and 502 have no template at all, so they come back empty
            // here even though IniBillPage gives them pages.
            if (billSummary.ContainsKey(vchtype))
                return billSummary[vchtype];
            else
                return "";
        }

        /// <summary>
        /// 单据帮助
        /// </summary>
        public static string GetBillHelp(int vchtype)
        {
            // The production and consign entries from 170 to 192 are stored with empty text, so
            // through this getter they look the same as a vchtype that was never added.
            if (billHelp.ContainsKey(vchtype))
                return billHelp[vchtype];
            else
                return "";
        }

        /// <summary>
        /// 获取名称名称
        /// </summary>
        /// <param name="mode"></param>
        /// <returns></returns>
        public static string GetBaseName(string mode)
        {
            // mode is matched exactly with the dictionary's default, case-sensitive string
            // comparison, so "bc" does not find "BC"; a null mode makes ContainsKey throw
            // ArgumentNullException.
            if (dicBaseName.ContainsKey(mode))
                return dicBaseName[mode];
            else
                return "";
        }

        /// <summary>
        /// 单据功能模块ID 
        /// </summary>
        /// <param name="vchtype"></param>
        /// <returns></returns>
        public static int GetBillFunctionNo(int vchtype)
        {
            // An unknown vchtype returns 0: for example 206 and 207 have pages in IniBillPage but
            // no entry in IniBillFunctionNo, so both give 0.
            if (billFunctionNo.ContainsKey(vchtype))
                return billFunctionNo[vchtype];
            else
                return 0;
        }

        /// <summary>
        /// 是否为查询窗口
        /// </summary>
        /// <param name="formName"></param>
        /// <returns></returns>
        public static bool CheckQueryForm(string formName)
        {
            // A linear, exact, case-sensitive search of the names added in IniQuyerFormName; null
            // simply returns false, and the list stays empty, so every name returns false, until
            // IniStaticParams has run.
            return queryFormNameList.Contains(formName);
        }


        /// <summary>
        /// 初始化全局系统参数表
        /// </summary>
        /// <param name="dt"></param>
        public static void IniGlobalSysCon(IList dt)
        {
            // Clearing first means the table holds only this call's rows: a value set earlier with
            // SetOneSysCon whose id is absent from dt falls back to the default of true in
            // CheckSysCon.
            globalSysCon.Clear();
            foreach (var item in dt)
            {
                // Each row is read as a HashObject carrying an integer conid and an integer stats.
                var temp = item as HashObject;
                // Only a stats of 1 means on; 0, 2 or any other value is stored as false.
                // Dictionary.Add throws ArgumentException if dt holds the same conid twice,
                // leaving the table filled with just the rows read before it. After the loop,
                // QueryAutoUseCache is taken from parameter 159, which reads as true when the
                // server sent no row for it.
                globalSysCon.Add(temp.GetValue<int>("conid"), temp.GetValue<int>("stats") == 1);
            }
            // 系统参数 159：报表查询使用缓存（服务器 BaseReportService.IsDBToPager 为 false）
            Galbenia.Windows.Controls.ApplicationSet.QueryAutoUseCache = CheckSysCon(159);
        }

        /// <summary>
        /// 设置单个系统参数
        /// </summary>
        /// <param name="conId"></param>
        /// <param name="stats"></param>
        public static void SetOneSysCon(int conId, int stats)
        {
            // Remove followed by Add acts as insert-or-replace: Remove does nothing for an absent
            // id, so an id already present does not make Add throw. As in IniGlobalSysCon, stats 1
            // becomes true and every other value false.
            globalSysCon.Remove(conId);
            globalSysCon.Add(conId, stats == 1);
        }


        /// <summary>
        /// 初始化名称字典表
        /// </summary>
        private static void IniBaseName()
        {
            // Fixed code-to-name table, cleared first so a second IniStaticParams call does not
            // make Add throw on existing keys. Several codes share one display name, e.g. both A
            // and ACW give 会计科目.
            dicBaseName.Clear();
            dicBaseName.Add("A", "会计科目");
            dicBaseName.Add("ACW", "会计科目");
            dicBaseName.Add("B", "往来单位");
            dicBaseName.Add("BC", "客户");
            dicBaseName.Add("BS", "供应商");
            dicBaseName.Add("BW", "加工单位");
            dicBaseName.Add("D", "部门");
            dicBaseName.Add("E", "职员");
            dicBaseName.Add("GP", "存货核算方法");
            dicBaseName.Add("E2", "职员2");
            dicBaseName.Add("J", "结算方式");
            dicBaseName.Add("K", "仓库");
            dicBaseName.Add("M", "项目");
            dicBaseName.Add("P", "商品");
            dicBaseName.Add("Q", "品牌");
            dicBaseName.Add("W", "车间");
            dicBaseName.Add("Z", "地区");
            dicBaseName.Add("VCH", "单据类型");
            dicBaseName.Add("CT1", "自定义项1");
            dicBaseName.Add("CT2", "自定义项2");
            dicBaseName.Add("CT3", "自定义项3");
            dicBaseName.Add("CT4", "自定义项4");
        }


        /// <summary>
        /// 初始化单据名称
        /// </summary>
        /// <param name="dt"></param>
        public static void IniBillName(IList dt)
        {
            // Rebuilt from server rows on each call and not filled by IniStaticParams, so
            // GetBillName returns empty strings until this has run.
            billName.Clear();
            HashObject temp;
            int vchType;
            foreach (var item in dt)
            {
                temp = item as HashObject;
                vchType = temp.GetValue<int>("vchtype");
                // Unlike IniGlobalSysCon, IniAllMenuHook and IniAllBillManage, repeated vchtype
                // rows do not throw here: the first name wins and later rows are skipped. E.g.
                // rows (11, X) then (11, Y) leave GetBillName(11) returning X.
                if (!billName.ContainsKey(vchType))
                {
                    billName.Add(vchType, temp.GetValue<string>("name"));
                }
            }
        }

        public static void IniAllBillHook(IList dt)
        {
            // The list itself is kept and scanned again on every GetBillHookTypeName call, so rows
            // are not deduplicated or indexed; HookObject.ClearBillHook is called right after each
            // replacement.
            allBillHook = dt;
            HookObject.ClearBillHook();
        }


        /// <summary>
        /// Maps a menu item's onclick value to a type name; it starts empty, so GetMenuHookTypeName
        /// returns an empty string until IniAllMenuHook has run.
        /// </summary>
        private static Dictionary<string, string> allMenuHook = new Dictionary<string, string>();
        public static void IniAllMenuHook(IList dt)
        {
            allMenuHook.Clear();
            // The typed foreach casts each element to IHashObject, so an element of another type
            // throws InvalidCastException; a repeated onclick value makes Add throw
            // ArgumentException with the rows before it already stored.
            foreach (IHashObject item in dt)
                allMenuHook.Add(item.GetValue<string>("onclick"), item.GetValue<string>("typename"));
        }

        /// <summary>
        /// Maps a vchtype to a single bill manager type name, filled only by IniAllBillManage.
        /// </summary>
        private static Dictionary<int, string> pluginBillManage = new Dictionary<int, string>();
        public static void IniAllBillManage(IList dt)
        {
            pluginBillManage.Clear();
            // A vchtype that appears twice in dt makes Add throw ArgumentException, unlike
            // IniBillName, which keeps the first row and skips the rest.
            foreach (IHashObject item in dt)
                pluginBillManage.Add(item.GetValue<int>("vchtype"), item.GetValue<string>("billmanage"));
        }

        public static string GetMenuHookTypeName(string menuName)
        {
            // Exact match on the onclick text; a menu with no hook row gives an empty string.
            if (allMenuHook.ContainsKey(menuName))
                return allMenuHook[menuName];
            else
                return "";
        }

        public static List<string> GetBillHookTypeName(int vchtype)
        {
            List<string> list = new List<string>();
            // Returns every typename whose row has the requested vchtype, in the order of the
            // stored list, so one bill type can have several hooks; with no match the result is a
            // new empty list rather than null. Each element is cast to HashObject by the typed
            // foreach.
            foreach (HashObject item in allBillHook)
            {
                if (item.GetValue<int>("vchtype") == vchtype)
                    list.Add(item.GetValue<string>("typename"));
            }
            return list;
        }

        public static string GetPluginBillManageTypeName(int vchtype)
        {
            // One type name per vchtype, or an empty string when none was loaded for it.
            if (pluginBillManage.ContainsKey(vchtype))
                return pluginBillManage[vchtype];
            else
                return "";
        }


        /// <summary>
        /// 初始化单据功能模块ID
        /// </summary>
        private static void IniBillFunctionNo()
        {
            // Every vchtype that has a page in IniBillPage has an id here except 206 and 207; the
            // ids are stored as given and looked up through GetBillFunctionNo.
            billFunctionNo.Clear();
            billFunctionNo.Add(4, 1157);
            billFunctionNo.Add(6, 1092);
            billFunctionNo.Add(9, 1171);
            billFunctionNo.Add(11, 1155);
            billFunctionNo.Add(14, 1172);
            billFunctionNo.Add(16, 1170);
            billFunctionNo.Add(19, 2167);
            billFunctionNo.Add(21, 1168);
            billFunctionNo.Add(25, 1164);
            billFunctionNo.Add(26, 1165);
            billFunctionNo.Add(30, 1166);
            billFunctionNo.Add(32, 2234);
            billFunctionNo.Add(34, 1091);
            billFunctionNo.Add(36, 1620);
            billFunctionNo.Add(37, 1966);
            billFunctionNo.Add(38, 1967);
            billFunctionNo.Add(45, 1156);
            billFunctionNo.Add(46, 1980);
            billFunctionNo.Add(47, 1981);
            billFunctionNo.Add(48, 1982);
            billFunctionNo.Add(50, 1453);
            billFunctionNo.Add(57, 1169);
            billFunctionNo.Add(66, 1093);
            billFunctionNo.Add(77, 1622);
            billFunctionNo.Add(81, 1862);
            billFunctionNo.Add(82, 1861);
            billFunctionNo.Add(83, 1999);
            billFunctionNo.Add(93, 1621);
            billFunctionNo.Add(140, 1618);
            billFunctionNo.Add(141, 1619);
            billFunctionNo.Add(142, 2021);
            billFunctionNo.Add(143, 2022);
            billFunctionNo.Add(144, 2008);
            billFunctionNo.Add(145, 2009);
            billFunctionNo.Add(146, 2185);
            billFunctionNo.Add(147, 2186);
            billFunctionNo.Add(150, 1089);
            billFunctionNo.Add(151, 1152);
            billFunctionNo.Add(161, 1668);

            billFunctionNo.Add(170, 1868);
            billFunctionNo.Add(171, 1869);
            billFunctionNo.Add(172, 1870);
            billFunctionNo.Add(173, 1871);
            billFunctionNo.Add(174, 1872);
            billFunctionNo.Add(175, 1873);
            billFunctionNo.Add(176, 1920);
            billFunctionNo.Add(177, 1921);

            billFunctionNo.Add(180, 1912);
            billFunctionNo.Add(181, 1913);
            billFunctionNo.Add(182, 1914);
            billFunctionNo.Add(183, 1915);
            billFunctionNo.Add(184, 1916);
            billFunctionNo.Add(185, 1917);
            billFunctionNo.Add(186, 1918);
            billFunctionNo.Add(187, 1919);

            billFunctionNo.Add(190, 2071);
            billFunctionNo.Add(191, 2073);
            billFunctionNo.Add(192, 2072);

            billFunctionNo.Add(201, 2105);
            billFunctionNo.Add(202, 2106);
            billFunctionNo.Add(203, 2107);
            billFunctionNo.Add(204, 2115);

            billFunctionNo.Add(501, 2030); //审批历史记录
            billFunctionNo.Add(502, 2025);  //单据套打

        }

        /// <summary>
        /// 单据页面
        /// </summary>
        private static void IniBillPage()
        {
            // Each path comes from string.Format with IndustryTrade as the first segment, e.g.
            // vchtype 6 gives IndustryTrade/BuyManage/Bills/BillBuyBack.gaml. Keys are grouped by
            // business area (purchase, sale, stock, cash and bank, production, consign) rather
            // than by number, and Add throws if a vchtype is listed twice across the groups.
            billPage.Clear();
            //采购
            billPage.Add(6, string.Format("{0}/BuyManage/Bills/BillBuyBack.gaml", "IndustryTrade"));
            billPage.Add(34, string.Format("{0}/BuyManage/Bills/BillBuy.gaml", "IndustryTrade"));
            billPage.Add(37, string.Format("{0}/BuyManage/Bills/BillBuyFeeList.gaml", "IndustryTrade"));
            billPage.Add(38, string.Format("{0}/BuyManage/Bills/BillBuyExpenseAllot.gaml", "IndustryTrade"));

            billPage.Add(82, string.Format("{0}/BuyManage/Bills/BillBuyInvoice.gaml", "IndustryTrade"));
            billPage.Add(142, string.Format("{0}/BuyManage/Bills/BillBuyRequisition.gaml", "IndustryTrade"));
            billPage.Add(146, string.Format("{0}/BuyManage/Bills/BillBuySendCheck.gaml", "IndustryTrade"));
            billPage.Add(147, string.Format("{0}/BuyManage/Bills/BillBuyQMCheck.gaml", "IndustryTrade"));

            billPage.Add(150, string.Format("{0}/BuyManage/Bills/BillBuyOrder.gaml", "IndustryTrade"));
            billPage.Add(161, string.Format("{0}/BuyManage/Bills/BillInstock.gaml", "IndustryTrade"));
            //销售
            billPage.Add(11, string.Format("{0}/SaleManage/Bills/BillSale.gaml", "IndustryTrade"));
            billPage.Add(25, string.Format("{0}/SaleManage/Bills/BillCommission.gaml", "IndustryTrade"));
            billPage.Add(26, string.Format("{0}/SaleManage/Bills/BillCommissionSettle.gaml", "IndustryTrade"));
            billPage.Add(30, string.Format("{0}/SaleManage/Bills/BillCommissionBack.gaml", "IndustryTrade"));
            billPage.Add(32, string.Format("{0}/SaleManage/Bills/BillCommissionChangePrice.gaml", "IndustryTrade"));
            billPage.Add(45, string.Format("{0}/SaleManage/Bills/BillSaleBack.gaml", "IndustryTrade"));
            billPage.Add(50, string.Format("{0}/SaleManage/Bills/BillCommissionPrice.gaml", "IndustryTrade"));
            billPage.Add(81, string.Format("{0}/SaleManage/Bills/BillSaleInvoice.gaml", "IndustryTrade"));
            billPage.Add(143, string.Format("{0}/SaleManage/Bills/BillSaleOffer.gaml", "IndustryTrade"));
            billPage.Add(151, string.Format("{0}/SaleManage/Bills/BillSaleOrder.gaml", "IndustryTrade"));
            //库存
            billPage.Add(9, string.Format("{0}/StockManage/Bills/BillLose.gaml", "IndustryTrade"));
            billPage.Add(14, string.Format("{0}/StockManage/Bills/BillGain.gaml", "IndustryTrade"));
            billPage.Add(16, string.Format("{0}/StockManage/Bills/BillBuildSplit.gaml", "IndustryTrade"));
            billPage.Add(19, string.Format("{0}/StockManage/Bills/BillSplitExpenseAllot.gaml", "IndustryTrade"));
            billPage.Add(21, string.Format("{0}/StockManage/Bills/BillAllot.gaml", "IndustryTrade"));
            billPage.Add(46, string.Format("{0}/StockManage/Bills/BillFactStockInLib.gaml", "IndustryTrade"));
            billPage.Add(47, string.Format("{0}/StockManage/Bills/BillFactStockOutLib.gaml", "IndustryTrade"));
            billPage.Add(48, string.Format("{0}/StockManage/Bills/BillFactStockAllot.gaml", "IndustryTrade"));
            billPage.Add(57, string.Format("{0}/StockManage/Bills/BillChangePrice.gaml", "IndustryTrade"));
            billPage.Add(140, string.Format("{0}/StockManage/Bills/BillInLib.gaml", "IndustryTrade"));
            billPage.Add(141, string.Format("{0}/StockManage/Bills/BillOutLib.gaml", "IndustryTrade"));
            billPage.Add(201, string.Format("{0}/StockManage/Bills/BillIniGoodsStock.gaml", "IndustryTrade"));
            billPage.Add(202, string.Format("{0}/StockManage/Bills/BillIniFactStock.gaml", "IndustryTrade"));
            billPage.Add(203, string.Format("{0}/StockManage/Bills/BillIniCommission.gaml", "IndustryTrade"));
            //现金银行
            billPage.Add(4, string.Format("{0}/CAManage/Bills/BillGathering.gaml", "IndustryTrade"));
            billPage.Add(36, string.Format("{0}/CAManage/Bills/BillOtherPayMent.gaml", "IndustryTrade"));
            billPage.Add(66, string.Format("{0}/CAManage/Bills/BillPayMent.gaml", "IndustryTrade"));
            billPage.Add(77, string.Format("{0}/CAManage/Bills/BillMoneyChange.gaml", "IndustryTrade"));
            billPage.Add(83, string.Format("{0}/CAManage/Bills/BillWlhx.gaml", "IndustryTrade"));
            billPage.Add(93, string.Format("{0}/CAManage/Bills/BillOtherGathering.gaml", "IndustryTrade"));
            billPage.Add(144, string.Format("{0}/CAManage/Bills/BillLoan.gaml", "IndustryTrade"));
            billPage.Add(145, string.Format("{0}/CAManage/Bills/BillExpenseWipeOut.gaml", "IndustryTrade"));
            billPage.Add(204, string.Format("{0}/CAManage/Bills/BillIniSettle.gaml", "IndustryTrade"));

            //生产            
            billPage.Add(170, string.Format("{0}/ProduceManage/Bills/BillProducePlan.gaml", "IndustryTrade"));
            billPage.Add(171, string.Format("{0}/ProduceManage/Bills/BillProduceRole.gaml", "IndustryTrade"));
            billPage.Add(172, string.Format("{0}/ProduceManage/Bills/BillProduceDraw.gaml", "IndustryTrade"));
            billPage.Add(173, string.Format("{0}/ProduceManage/Bills/BillProduceDrawBack.gaml", "IndustryTrade"));
            billPage.Add(174, string.Format("{0}/ProduceManage/Bills/BillProduceCheckAccept.gaml", "IndustryTrade"));
            billPage.Add(175, string.Format("{0}/ProduceManage/Bills/BillProduceExpenseAllot.gaml", "IndustryTrade"));
            billPage.Add(176, string.Format("{0}/ProduceManage/Bills/BillProduceLose.gaml", "IndustryTrade"));
            billPage.Add(177, string.Format("{0}/ProduceManage/Bills/BillProduceGain.gaml", "IndustryTrade"));
            billPage.Add(190, string.Format("{0}/ProduceManage/Bills/BillProduceWorkOrder.gaml", "IndustryTrade"));
            billPage.Add(191, string.Format("{0}/ProduceManage/Bills/BillProduceHandOver.gaml", "IndustryTrade"));
            billPage.Add(192, string.Format("{0}/ProduceManage/Bills/BillProduceWorkTicket.gaml", "IndustryTrade"));

            // 206 here and 207 below have a page but no entry in IniBillFunctionNo, IniBillSummary
            // or IniBillHelp, so those getters return 0 or an empty string for them.
            billPage.Add(206, string.Format("{0}/ProduceManage/Bills/BillIniProduceStock.gaml", "IndustryTrade"));

            //代加工
            billPage.Add(180, string.Format("{0}/ConsignManage/Bills/BillConsignPlan.gaml", "IndustryTrade"));
            billPage.Add(181, string.Format("{0}/ConsignManage/Bills/BillConsignTask.gaml", "IndustryTrade"));
            billPage.Add(182, string.Format("{0}/ConsignManage/Bills/BillConsignDraw.gaml", "IndustryTrade"));
            billPage.Add(183, string.Format("{0}/ConsignManage/Bills/BillConsignDrawBack.gaml", "IndustryTrade"));
            billPage.Add(184, string.Format("{0}/ConsignManage/Bills/BillConsignCheckAccept.gaml", "IndustryTrade"));
            billPage.Add(185, string.Format("{0}/ConsignManage/Bills/BillConsignFeeList.gaml", "IndustryTrade"));
            billPage.Add(186, string.Format("{0}/ConsignManage/Bills/BillConsignSettle.gaml", "IndustryTrade"));
            billPage.Add(187, string.Format("{0}/ConsignManage/Bills/BillConsignExpenseAllot.gaml", "IndustryTrade"));

            //代加工期初业务
            billPage.Add(207, string.Format("{0}/ConsignManage/Bills/BillIniConsignStock.gaml", "IndustryTrade"));

            // 501 and 502 point to work-table pages rather than bill pages; IniBillFunctionNo
            // gives them their own ids, 2030 and 2025.
            billPage.Add(501, string.Format("{0}/WorkTable/BusinessManage/TaskBill/QueryGetTask.gaml", "IndustryTrade"));
            billPage.Add(502, string.Format("{0}/WorkTable/BusinessManage/Application/SeeMyBill.gaml", "IndustryTrade"));
        }

        /// <summary>
        /// 单据摘要
        /// </summary>
        private static void IniBillSummary()
        {
            // Templates hold #name# markers such as #ptype#, #btype#, #ktype#, #etype# and
            // #total#, and GetBillSummaryText returns them unreplaced. Many types are stored with
            // an empty string, which through the getter is the same as having no entry.
            billSummary.Clear();
            // 4 and 66 share this exact template, and 32 and 57 share another, so editing one of a
            // pair leaves the other unchanged.
            billSummary.Add(4, "【#atype#】等#counttype#:#total#元【#btype#】:#etype#");
            billSummary.Add(6, "采购退货【#ptype#】等给【#btype#】:#etype#");
            billSummary.Add(9, "报损【#ptype#】等:#etype#");
            billSummary.Add(11, "销售【#ptype#】等给【#btype#】:#etype#");
            billSummary.Add(14, "报溢【#ptype#】等:#etype#");
            billSummary.Add(16, "用原料【#ptype#】等拆卸或组装:#etype#");
            billSummary.Add(19, "");
            billSummary.Add(21, "从【#ktype#】调拨【#ptype#】等货:#etype#");
            billSummary.Add(25, "委托【#ptype#】等给【#btype#】:#etype#");
            billSummary.Add(26, "委托结算【#ptype#】等【#btype#】:#etype#");
            billSummary.Add(30, "委托退货【#ptype#】等【#btype#】:#etype#");
            billSummary.Add(32, "调整【#ptype#】等的成本价:#etype#");
            billSummary.Add(34, "从【#btype#】购进【#ptype#】等:#etype#");
            billSummary.Add(36, "【#atype#】等其它付款共#total#元:#etype#");
            billSummary.Add(37, ""); //预付
            billSummary.Add(38, "");
            billSummary.Add(45, "【#btype#】销售退货【#ptype#】等:#etype#");
            billSummary.Add(46, "");
            billSummary.Add(47, "");
            billSummary.Add(48, "");
            billSummary.Add(50, "委托结算调整【#ptype#】等【#btype#】:#etype#");
            billSummary.Add(57, "调整【#ptype#】等的成本价:#etype#");
            billSummary.Add(66, "【#atype#】等#counttype#:#total#元【#btype#】:#etype#");
            billSummary.Add(77, "从【#atype#】转款共#total#元:#etype#");
            billSummary.Add(81, "");//开票
            billSummary.Add(82, "");//开票
            billSummary.Add(83, "");
            billSummary.Add(93, "【#atype#】等其它收款共#total#元:#etype#");
            billSummary.Add(140, "入库【#ptype#】等到【#ktype#】:#etype#");
            billSummary.Add(141, "从【#ktype#】出库【#ptype#】:#etype#");
            billSummary.Add(142, "");
            billSummary.Add(143, "");
            billSummary.Add(144, "");
            billSummary.Add(145, "");
            billSummary.Add(150, "从【#btype#】订货购进【#ptype#】等:#etype#");
            billSummary.Add(151, "销售订货【#ptype#】等给【#btype#】:#etype#");
            billSummary.Add(161, "从【#btype#】处采购的【#ptype#】等存货进行估价入库:#etype#");

            billSummary.Add(170, ""); //生产计划
            billSummary.Add(171, "【#workshop#】生产任务【#ptype#】:#etype#"); //生产任务
            billSummary.Add(172, "领料【#ptype#】等【#workshop#】:#etype#"); //领料
            billSummary.Add(173, ""); //退料
            billSummary.Add(174, ""); //检验入库
            billSummary.Add(175, ""); //费用分配
            billSummary.Add(176, ""); //材料报损
            billSummary.Add(177, ""); //材料报溢
            billSummary.Add(180, "");  //代加工计划
            billSummary.Add(181, "");  //代加工任务
            billSummary.Add(182, "");  //补料单
            billSummary.Add(183, ""); //退料单
            billSummary.Add(184, ""); //检验入库单
            billSummary.Add(185, ""); //代加工费用单
            billSummary.Add(186, ""); //代加工结算单
            billSummary.Add(187, ""); //代加工费用单
            billSummary.Add(190, ""); //工单
            billSummary.Add(191, ""); //移交单
            billSummary.Add(192, ""); //生产工票
            billSummary.Add(201, "期初结存入库【#ptype#】等到【#ktype#】:#etype#");
            billSummary.Add(202, "期初实物仓库入库【#ptype#】等到【#ktype#】:#etype#");
            billSummary.Add(203, "委托代销期初【#ptype#】等给【#btype#】:#etype#");
            // 204 is the only template using #sourcevchtype#, and it has no 等 after #ptype#.
            billSummary.Add(204, "#sourcevchtype# #ptype# 【#total#元】【#btype#】:#etype#");

        }

        /// <summary>
        /// 单据帮助
        /// </summary>
        private static void IniBillHelp()
        {
            // Entries are topic paths of the form section/topic, and several types share one
            // topic: 9 and 14 both give 单据处理/报损报溢单, and 25, 26, 30, 32 and 50 all give 单据处理/委托代销.
            billHelp.Clear();
            billHelp.Add(4, "单据处理/收款单");
            billHelp.Add(6, "单据处理/采购退货单");
            billHelp.Add(9, "单据处理/报损报溢单");
            billHelp.Add(11, "单据处理/销售单");
            billHelp.Add(14, "单据处理/报损报溢单");
            billHelp.Add(16, "单据处理/生产组装单");
            billHelp.Add(19, "单据处理/组装拆分费用分配单");
            billHelp.Add(21, "单据处理/调拨单");
            billHelp.Add(25, "单据处理/委托代销");
            billHelp.Add(26, "单据处理/委托代销");
            billHelp.Add(30, "单据处理/委托代销");
            billHelp.Add(32, "单据处理/委托代销");
            billHelp.Add(34, "单据处理/采购单");
            billHelp.Add(36, "单据处理/其他付款、收款业务");
            billHelp.Add(37, "单据处理/应付费用单");
            billHelp.Add(38, "单据处理/应付费用分配单");
            billHelp.Add(45, "单据处理/销售退货单");
            billHelp.Add(46, "单据处理/仓库入库单");
            billHelp.Add(47, "单据处理/仓库出库单");
            billHelp.Add(48, "单据处理/仓库调拨单");
            billHelp.Add(50, "单据处理/委托代销");
            billHelp.Add(57, "单据处理/调价单");
            billHelp.Add(66, "单据处理/付款单");
            billHelp.Add(77, "单据处理/银行存取款");
            billHelp.Add(81, "业务查询/销售开票");
            billHelp.Add(82, "业务查询/开票管理");
            billHelp.Add(83, "单据处理/往来核销单");
            billHelp.Add(93, "单据处理/其他付款、收款业务");
            billHelp.Add(140, "单据处理/其他出入库单");
            billHelp.Add(141, "单据处理/其他出入库单");
            billHelp.Add(142, "单据处理/请购单");
            billHelp.Add(143, "单据处理/销售报价单");
            billHelp.Add(144, "单据处理/借款单");
            billHelp.Add(145, "单据处理/费用报销单");
            billHelp.Add(146, "单据处理/送检单");
            billHelp.Add(147, "单据处理/采购检验单");
            billHelp.Add(150, "单据处理/采购订单");
            billHelp.Add(151, "单据处理/销售订单");
            billHelp.Add(161, "单据处理/估价入库单");

            billHelp.Add(170, ""); //生产计划
            billHelp.Add(171, ""); //生产任务
            billHelp.Add(172, ""); //领料
            billHelp.Add(173, ""); //退料
            billHelp.Add(174, ""); //检验入库
            billHelp.Add(175, ""); //费用分配
            billHelp.Add(176, ""); //材料报损
            billHelp.Add(177, ""); //材料报溢

            billHelp.Add(180, ""); //代加工计划
            billHelp.Add(181, ""); //代加工任务
            billHelp.Add(182, ""); //补料单
            billHelp.Add(183, ""); //退料单
            billHelp.Add(184, ""); //检验入库单
            billHelp.Add(185, ""); //代加工费用单
            billHelp.Add(186, ""); //代加工结算单
            billHelp.Add(187, ""); //代加工费用单

            billHelp.Add(190, ""); //工单
            billHelp.Add(191, ""); //移交单
            billHelp.Add(192, ""); //生产工票


            // 201 to 204 sit under the 期初 section instead of 单据处理, and their topic text begins
            // with a number.
            billHelp.Add(201, "期初/201库存期初结存单");
            billHelp.Add(202, "期初/202实物仓库期初结存单");
            billHelp.Add(203, "期初/203委托代销期初结存单");
            billHelp.Add(204, "期初/210期初未结算单");
        }


        /// <summary>
        /// 初始化查询类窗口
        /// </summary>
        private static void IniQuyerFormName()
        {
            // CheckQueryForm compares names exactly, so a window counts as a query window only
            // while its name here matches the caller's text character for character. A repeated
            // name would be harmless, since List.Add accepts it and Contains needs only one match.
            queryFormNameList.Clear();
            queryFormNameList.Add("年结存");
            queryFormNameList.Add("系统重建");
            queryFormNameList.Add("账套修复");
            queryFormNameList.Add("基本信息授权");
            queryFormNameList.Add("升级补丁");
            queryFormNameList.Add("单据审核设置");
            queryFormNameList.Add("单据格式配置");
            queryFormNameList.Add("单据编号格式设置");
            queryFormNameList.Add("序列号自动生成规则");
            queryFormNameList.Add("业务单据导入");
            queryFormNameList.Add("凭证导入");
            queryFormNameList.Add("基本信息导入");
            queryFormNameList.Add("询价表");
            queryFormNameList.Add("比价生单");
            queryFormNameList.Add("物料清单");
            queryFormNameList.Add("个人所得税设置");
            queryFormNameList.Add("计件工资");
            queryFormNameList.Add("工资发放明细表");
            queryFormNameList.Add("分配设置");
            queryFormNameList.Add("工资费用分配");
            queryFormNameList.Add("支付工资");
            queryFormNameList.Add("固定资产增减方式");
            queryFormNameList.Add("固定资产使用状况");
            queryFormNameList.Add("固定资产增加");
            queryFormNameList.Add("固定资产减少");
            queryFormNameList.Add("固定资产变更");
            queryFormNameList.Add("工作量录入");
            queryFormNameList.Add("计提折旧");
            queryFormNameList.Add("反计提折旧");
            queryFormNameList.Add("出纳启用");
            queryFormNameList.Add("出纳反启用");
            queryFormNameList.Add("出纳轧账");
            queryFormNameList.Add("出纳反轧账");
            queryFormNameList.Add("银行对账单");
            queryFormNameList.Add("银行对账");
            queryFormNameList.Add("审核");
            queryFormNameList.Add("记账");
            queryFormNameList.Add("结转损益");
            queryFormNameList.Add("期末结账");
            queryFormNameList.Add("反审核");
            queryFormNameList.Add("反记账");
            queryFormNameList.Add("反结账");
            queryFormNameList.Add("凭证整理");
            queryFormNameList.Add("凭证自动编号");
            queryFormNameList.Add("汇兑损益");
            queryFormNameList.Add("凭证引入");
            queryFormNameList.Add("出纳签字");
            queryFormNameList.Add("账表打印");
            queryFormNameList.Add("进销存期末结账");
            queryFormNameList.Add("进销存期末反结账");
            queryFormNameList.Add("存货售价设置");
            queryFormNameList.Add("会计期间");
            queryFormNameList.Add("启用账套");
            queryFormNameList.Add("标准BOM");
            queryFormNameList.Add("订单BOM");
            queryFormNameList.Add("期初结账");
            queryFormNameList.Add("期初反结账");
        }


    }
}
