/*
 * Holds process-wide lookup tables for a bill-based business server, plus per-session display
 * switches. IniStaticParams fills every table from literals in this class; the lookups then read
 * those tables and return an empty string or 0 when a key is absent. Bill information is the one
 * table that grows at run time: on a miss, SetPluginBillInfo reads a row from T_Inf_PlugIn_Vchtype
 * and caches it, and the table-name and procedure-name lookups can then retry with a large plug-in
 * type divided by 10000. The ShowTip properties store nothing here; each get and set goes straight
 * to the current session.
 */
using Galbenia.Web.Script;
using System;
using System.Collections.Generic;

namespace ServerCommonLibrary.Common {
  /// <summary>
  /// 全局静态参数类 
  /// </summary>
  public static class GlobalStaticParams {
    /// <summary>
    /// 软件全名字典
    /// </summary>
    private static Dictionary<string, string> dicBaseName=new Dictionary<string,string>();
    /// <summary>
    /// 档案树显示模式
    /// </summary>
    private static Dictionary<string, int> dicBtypeTreeMode = new Dictionary<string, int>();
    /// <summary>
    /// 档案列表显示模式
    /// </summary>
    private static Dictionary<string, int> dicBtypeListMode = new Dictionary<string, int>();
    /// <summary>
    /// 单据基本信息 (a plug-in bill type is added on first use while other requests read it, so
    /// the table is a concurrent one)
    /// </summary>
    private static IDictionary<int, TBillBasicInfo> billInfo = new System.Collections.Concurrent.ConcurrentDictionary<int, TBillBasicInfo>();
    /// <summary>
    /// 单据复制生成草稿调用存储过程
    /// </summary>
    private static Dictionary<int, string> billCopyToDraftProcName = new Dictionary<int, string>();
    /// <summary>
    /// 草稿复制生成草稿调用存储过程
    /// </summary>
    private static Dictionary<int, string> billCopyDraftToDraftProcName = new Dictionary<int, string>();
    /// <summary>
    /// 测试IP列表
    /// </summary>
    private static Dictionary<string, string> allTestIp = new Dictionary<string, string>();

    /// <summary>
    /// 全局静态参数初始化方法
    /// </summary>
    public static void IniStaticParams() {
      // Each initializer clears its table before adding, so calling this method again rebuilds the
      // tables instead of failing on duplicate keys. Until it has run, the literal lookups find
      // nothing and return their defaults, and the bill lookups that load plug-ins would query the
      // database even for built-in types.
      IniBaseName();
      IniBtypeTreeMode();
      IniBtypeListMode();
      // Rebuilding bill info also drops every plug-in entry cached since the last run, so those
      // types are read from the database again on their next lookup.
      IniBillInfo();
      InitBillCopyToDraftProcName();
      InitBillCopyDraftToDraftProcName();
      InitAllTestIp();
    }

    #region 属性方法


    /// <summary>
    /// 是否显示数量提示
    /// 会话级变量
    /// </summary>
    public static bool ShowTipQty {
      // The value lives in the current session under the key ShowTipQty, so each session keeps its
      // own setting. Every read converts the stored object with AppUtils.ToBoolean; nothing is
      // cached in this class.
      get {
        return AppUtils.ToBoolean(AppUtils.CurrentSession["ShowTipQty"]);
      }

      set {
        // The setter and the getter share nothing but this key string, so both must spell it the
        // same way for a stored value to be read back.
        AppUtils.CurrentSession["ShowTipQty"] = value;
      }
    }

    /// <summary>
    /// 是否显示金额提示
    /// 会话级变量
    /// </summary>
    public static bool ShowTipPrice {
      get {
        return AppUtils.ToBoolean(AppUtils.CurrentSession["ShowTipPrice"]);
      }

      set {
        AppUtils.CurrentSession["ShowTipPrice"] = value;
      }
    }

    /// <summary>
    /// 是否显示可用订单量提示
    /// 会话级变量
    /// </summary>
    public static bool ShowTipInOrderQty {
      // Shares its summary text with ShowTipOutOrderQty, but the two read different session keys,
      // so each switch is set and read independently.
      get {
        return AppUtils.ToBoolean(AppUtils.CurrentSession["ShowTipInOrderQty"]);
      }

      set {
        AppUtils.CurrentSession["ShowTipInOrderQty"] = value;
      }
    }

    /// <summary>
    /// 是否显示可用订单量提示
    /// 会话级变量
    /// </summary>
    public static bool ShowTipOutOrderQty {
      // Reads its own key, ShowTipOutOrderQty, not the key of the property above it, despite the
      // identical summary.
      get {
        return AppUtils.ToBoolean(AppUtils.CurrentSession["ShowTipOutOrderQty"]);
      }

      set {
        AppUtils.CurrentSession["ShowTipOutOrderQty"] = value;
      }
    }

    /// <summary>
    /// 是否显示可用数量提示
    /// 会话级变量
    /// </summary>
    public static bool ShowTipVirtualQty {
      get {
        return AppUtils.ToBoolean(AppUtils.CurrentSession["ShowTipVirtualQty"]);
      }

      set {
        AppUtils.CurrentSession["ShowTipVirtualQty"] = value;
      }
    }

    /// <summary>
    /// 是否显示可调(借)拨数量提示
    /// 会话级变量
    /// </summary>
    public static bool ShowTipOtherQty {
      get {
        return AppUtils.ToBoolean(AppUtils.CurrentSession["ShowTipOtherQty"]);
      }

      set {
        AppUtils.CurrentSession["ShowTipOtherQty"] = value;
      }
    }

    /// <summary>
    /// 是否显示可用待审量提示
    /// 会话级变量
    /// </summary>
    public static bool ShowTipInAuditQty {
      // Paired with ShowTipOutAuditQty under the same summary; the two keys differ only in In and
      // Out, and each keeps a separate value.
      get {
        return AppUtils.ToBoolean(AppUtils.CurrentSession["ShowTipInAuditQty"]);
      }

      set {
        AppUtils.CurrentSession["ShowTipInAuditQty"] = value;
      }
    }

    /// <summary>
    /// 是否显示可用待审量提示
    /// 会话级变量
    /// </summary>
    public static bool ShowTipOutAuditQty {
      get {
        return AppUtils.ToBoolean(AppUtils.CurrentSession["ShowTipOutAuditQty"]);
      }

      set {
        AppUtils.CurrentSession["ShowTipOutAuditQty"] = value;
      }
    }

    /// <summary>
    /// 是否显示可用待审订单量提示
    /// 会话级变量
    /// </summary>
    public static bool ShowTipInAuditOrderQty {
      // Paired with ShowTipOutAuditOrderQty under the same summary; the keys differ, so changing
      // one switch leaves the other as it was.
      get {
        return AppUtils.ToBoolean(AppUtils.CurrentSession["ShowTipInAuditOrderQty"]);
      }

      set {
        AppUtils.CurrentSession["ShowTipInAuditOrderQty"] = value;
      }
    }

    /// <summary>
    /// 是否显示可用待审订单量提示
    /// 会话级变量
    /// </summary>
    public static bool ShowTipOutAuditOrderQty {
      get {
        return AppUtils.ToBoolean(AppUtils.CurrentSession["ShowTipOutAuditOrderQty"]);
      }

      set {
        AppUtils.CurrentSession["ShowTipOutAuditOrderQty"] = value;
      }
    }

    /// <summary>
    /// 是否已初始化
    /// </summary>
    public static bool IniOver {
      get {
        // Not stored here: every read asks CommonFunc.CheckIniOver again, so two reads can give
        // different answers if initialization completes between them.
        return CommonFunc.CheckIniOver();
      }
    }

    /// <summary>
    /// 计算机名称
    /// </summary>
    private static string hostName = null;

    public static string HostName {
      get {
        // An explicit value is used only when it is non-empty; null or "" falls back to the DNS
        // host name, upper-cased. That lookup runs again on every read instead of being cached,
        // and setting HostName to null or "" restores the machine name.
        return string.IsNullOrEmpty(hostName) ? System.Net.Dns.GetHostName().ToUpper() : hostName;
      }

      set {
        hostName = value;
      }
    }

   
    /// <summary>
    /// 当前年份
    /// </summary>
    public static int CurrentYear {
      get { 
        // Delegates on every read, so the year is whatever CommonFunc reports at that moment, not
        // a value captured at start-up.
        return CommonFunc.GetCurrentYear(); 
      }
    }
    #endregion

    #region 方法

    /// <summary>
    /// 根据单据类型获取单据名称
    /// </summary>
    /// <param name="vchtype">单据类型</param>
    /// <returns>单据名称</returns>
    public static string GetBillName(int vchtype) {
      // The caption comes from CommonFunc, not from the Name held in billInfo; GetBillInfoName
      // reads the latter.
      return CommonFunc.GetBillCaption(vchtype);
    }

    /// <summary>
    /// 根据档案模式Mode获取其名称
    /// </summary>
    /// <param name="mode">档案Mode</param>
    /// <returns>其全名（例如：职员）</returns>
    public static string GetBaseName(string mode) {
      // Keys are case-sensitive mode codes such as "BC" or "E2"; an unknown code gives "". A null
      // mode makes Dictionary.ContainsKey throw ArgumentNullException.
      if (dicBaseName.ContainsKey(mode))
        return dicBaseName[mode];
      else
        return "";
    }

    /// <summary>
    /// 获取单据的功能编号
    /// </summary>
    /// <param name="vchtype">单据类型</param>
    /// <returns>成功返回单据的功能编号，失败返回 0</returns>
    public static int GetBillFunctionNo(int vchtype) {
      // Built-in types are answered from the cache. On a miss, SetPluginBillInfo may add a plug-in
      // definition, so the key is tested again; when no plug-in row exists nothing is added and 0
      // is returned.
      if (billInfo.ContainsKey(vchtype))
        return billInfo[vchtype].FunctionNo;
      else {
        //插件加载
        SetPluginBillInfo(vchtype);
        if (billInfo.ContainsKey(vchtype))
          return billInfo[vchtype].FunctionNo;
        else
          return 0;
      }
    }
    /// <summary>
    /// 获取单据的功能编号
    /// </summary>
    /// <param name="vchtype">单据类型</param>
    /// <param name="AManageName">返回-管理单位</param>
    /// <param name="AIsPlugIn">返回-是否插件单</param>
    /// <returns>单据的功能编号</returns>
    public static int GetBillFunctionNo(int vchtype, ref string AManageName, ref bool AIsPlugIn) {
      // Outputs are reset first, so a caller sees "" and false for an unknown type even if it
      // passed other values in.
      AManageName = "";
      AIsPlugIn = false;
      if (billInfo.ContainsKey(vchtype)) {
        // ManageName and IsPlugin are assigned only by SetPluginBillInfo in this class, so for
        // built-in types these return whatever a new TBillBasicInfo holds.
        AManageName = billInfo[vchtype].ManageName;
        AIsPlugIn = billInfo[vchtype].IsPlugin;
        return billInfo[vchtype].FunctionNo;
      } else {
        //插件加载
        SetPluginBillInfo(vchtype);
        // Same retry after the plug-in load as in the overload without outputs; the outputs stay
        // at "" and false when it fails.
        if (billInfo.ContainsKey(vchtype)) {
          AManageName = billInfo[vchtype].ManageName;
          AIsPlugIn = billInfo[vchtype].IsPlugin;
          return billInfo[vchtype].FunctionNo;
        } else
          return 0;
      }
    }

    /// <summary>
    /// 获取单据的索引表名
    /// </summary>
    /// <param name="vchtype">单据类型</param>
    /// <returns>成功返回单据的索引表名，失败返回空字符串</returns>
    public static string GetBillNdxName(int vchtype) {
      // Lookup runs in two stages: the exact type, loading a plug-in if needed, and then, when the
      // name is still empty, a parent type derived from it.
      string vTableName = "";
      if (billInfo.ContainsKey(vchtype))
        vTableName = billInfo[vchtype].NdxTableName;
      else {
        //插件加载
        SetPluginBillInfo(vchtype);
        if (billInfo.ContainsKey(vchtype))
          vTableName = billInfo[vchtype].NdxTableName;
      }

      // An empty name also comes from a plug-in row whose column is NULL. Types above 10000 are
      // mapped by integer division: 110005 / 10000 = 11, so type 11's DlyNdx is returned. Types of
      // 10000 or less re-read the same key, so an empty name stays empty. The parent is read from
      // the cache only, with no plug-in load.
      if (string.IsNullOrEmpty(vTableName)) {  //处理插件单
        vchtype = vchtype > 10000 ? vchtype / 10000 : vchtype;
        if (billInfo.ContainsKey(vchtype))
          vTableName = billInfo[vchtype].NdxTableName;
      }
      // "" when neither the exact type nor the parent supplied a name.
      return vTableName;
    }

    /// <summary>
    /// 获取单据的明细表名
    /// </summary>
    /// <param name="vchtype">单据类型</param>
    /// <returns>成功返回单据的明细表名，失败返回空字符串</returns>
    public static string GetBillDlyName(int vchtype) {
      // Same two-stage lookup as GetBillNdxName, reading DlyTableName.
      string vTableName = "";
      if (billInfo.ContainsKey(vchtype))
        vTableName = billInfo[vchtype].DlyTableName;
      else {
        //插件加载
        SetPluginBillInfo(vchtype);
        if (billInfo.ContainsKey(vchtype))
          vTableName = billInfo[vchtype].DlyTableName;
      }

      // Example: a plug-in type 340002 with an empty detail table falls back to type 34 and
      // returns DlyBuy. Built-in type 501 stores "" and keeps it, because 501 is not above 10000.
      if (string.IsNullOrEmpty(vTableName)) {  //处理插件单
        vchtype = vchtype > 10000 ? vchtype / 10000 : vchtype;
        if (billInfo.ContainsKey(vchtype))
          vTableName = billInfo[vchtype].DlyTableName;
      }
      return vTableName;
    }

    /// <summary>
    /// 获取单据的加载单据索引表的存储过程名
    /// </summary>
    /// <param name="vchtype">单据类型</param>
    /// <returns>成功返回单据的加载单据索引表的存储过程名，失败返回空字符串</returns>
    public static string GetBillNdxProcName(int vchtype) {
      // Most built-in types share P_Bill_LoadDlyNdx here; the order, invoice, inspection, quote
      // and opening-balance types have their own loaders.
      string vBillNdxProcName = "";
      if (billInfo.ContainsKey(vchtype))
        vBillNdxProcName = billInfo[vchtype].BillNdxProcName;
      else {
        //插件加载
        SetPluginBillInfo(vchtype);
        if (billInfo.ContainsKey(vchtype))
          vBillNdxProcName = billInfo[vchtype].BillNdxProcName;
      }
      // Example: plug-in type 1500001 divides to 150 and, if its own procedure is empty, gets
      // P_Bill_LoadDlyNdxOrder from the purchase order entry.
      if (string.IsNullOrEmpty(vBillNdxProcName)) {  //处理插件单
        vchtype = vchtype > 10000 ? vchtype / 10000 : vchtype;
        if (billInfo.ContainsKey(vchtype))
          vBillNdxProcName = billInfo[vchtype].BillNdxProcName;
      }
      return vBillNdxProcName;
    }

    /// <summary>
    /// 获取单据的加载单据明细表的存储过程名
    /// </summary>
    /// <param name="vchtype">单据类型</param>
    /// <returns>成功返回单据的加载单据明细表的存储过程名，失败返回空字符串</returns>
    public static string GetBillDlyProcName(int vchtype) {
      // Type 83 stores an empty detail procedure; it is not above 10000, so the fallback re-reads
      // key 83 and the result is "".
      string vBillDlyProcName = "";
      if (billInfo.ContainsKey(vchtype))
        vBillDlyProcName = billInfo[vchtype].BillDlyProcName;
      else {
        //插件加载
        SetPluginBillInfo(vchtype);
        if (billInfo.ContainsKey(vchtype))
          vBillDlyProcName = billInfo[vchtype].BillDlyProcName;
      }
      if(string.IsNullOrEmpty(vBillDlyProcName)){  //处理插件单
        vchtype = vchtype > 10000 ? vchtype / 10000 : vchtype;
        if (billInfo.ContainsKey(vchtype))
          vBillDlyProcName = billInfo[vchtype].BillDlyProcName;
      }
      return vBillDlyProcName;
    }

    /// <summary>
    /// 获取单据的加载单据表基础权限校验的存储过程名
    /// </summary>
    /// <param name="vchtype">单据类型</param>
    /// <returns>成功返回单据的加载单据表基础权限校验的存储过程名，失败返回空字符串</returns>
    public static string GetBillBasicRightCheckProcName(int vchtype) {
      // IniBillInfo never assigns BasicRightCheckProcName, so only plug-ins loaded from the
      // database carry a value; for built-in types, and for a built-in parent reached by the
      // fallback, the result is whatever TBillBasicInfo holds by default.
      string vBasicRightCheckProcName = "";
      if (billInfo.ContainsKey(vchtype))
        vBasicRightCheckProcName = billInfo[vchtype].BasicRightCheckProcName;
      else {
        //插件加载
        SetPluginBillInfo(vchtype);
        if (billInfo.ContainsKey(vchtype))
          vBasicRightCheckProcName = billInfo[vchtype].BasicRightCheckProcName;
      }
      if (string.IsNullOrEmpty(vBasicRightCheckProcName)) {  //处理插件单
        vchtype = vchtype > 10000 ? vchtype / 10000 : vchtype;
        if (billInfo.ContainsKey(vchtype))
          vBasicRightCheckProcName = billInfo[vchtype].BasicRightCheckProcName;
      }
      return vBasicRightCheckProcName;
    }

    /// <summary>
    /// 获取单据的根据单据类型和批次号计算最后vchcode表表的存储过程名
    /// </summary>
    /// <param name="vchtype">单据类型</param>
    /// <returns>成功返回单据的根据单据类型和批次号计算最后vchcode表表的存储过程名，失败返回空字符串</returns>
    public static string GetBillNextLastVchcodeProcName(int vchtype) {
      // Like the rights procedure, NextLastVchcodeProcName is assigned only from plug-in rows, so
      // the divided-type fallback reaches a built-in entry that never had it set in this class.
      string vBillName = "";
      if (billInfo.ContainsKey(vchtype))
        vBillName = billInfo[vchtype].NextLastVchcodeProcName;
      else {
        //插件加载
        SetPluginBillInfo(vchtype);
        if (billInfo.ContainsKey(vchtype))
          vBillName = billInfo[vchtype].NextLastVchcodeProcName;
      }
      if (string.IsNullOrEmpty(vBillName)) {  //处理插件单
        vchtype = vchtype > 10000 ? vchtype / 10000 : vchtype;
        if (billInfo.ContainsKey(vchtype))
          vBillName = billInfo[vchtype].NextLastVchcodeProcName;
      }
      return vBillName;
    }


    /// <summary>
    /// 获取单据的加载单据草稿的存储过程名
    /// </summary>
    /// <param name="vchtype">单据类型</param>
    /// <returns>成功返回单据的加载单据草稿的存储过程名，失败返回空字符串</returns>
    public static string GetBillDraftProcName(int vchtype) {
      // Built-in types 32, 38, 57, 81, 146, 147, 161 and 201 to 204 store "" here, so an empty
      // result means no draft procedure is configured for that type.
      string vBillDraftProcName = "";
      if (billInfo.ContainsKey(vchtype))
        vBillDraftProcName = billInfo[vchtype].BillDraftProcName;
      else {
        //插件加载
        SetPluginBillInfo(vchtype);
        if (billInfo.ContainsKey(vchtype))
          vBillDraftProcName = billInfo[vchtype].BillDraftProcName;
      }
      if (string.IsNullOrEmpty(vBillDraftProcName)) {  //处理插件单
        vchtype = vchtype > 10000 ? vchtype / 10000 : vchtype;
        if (billInfo.ContainsKey(vchtype))
          vBillDraftProcName = billInfo[vchtype].BillDraftProcName;
      }
      return vBillDraftProcName;
    }

    /// <summary>
    /// 检查是否是有效的IP
    /// </summary>
    /// <param name="LocalIp">检查IP</param>
    /// <returns>是否有效的IP</returns>
    public static bool IsValidIp(string LocalIp) {
      // The match is on the exact string, with no trimming, parsing or normalising, so any other
      // spelling of the same address is rejected. A null argument makes ContainsKey throw
      // ArgumentNullException. The stored label is not used.
      if (allTestIp.ContainsKey(LocalIp))
        return true;
      else
        return false;
    }


    /// <summary>
    /// 单据名称 (plug-in bills are loaded on first use); "" for an unknown type.
    /// </summary>
    internal static string GetBillInfoName(int vchtype) {
      // Loads a plug-in on a miss like the other bill lookups, but has no divided-type fallback: a
      // type that is still unknown returns "".
      if (!billInfo.ContainsKey(vchtype))
        SetPluginBillInfo(vchtype);
      return billInfo.ContainsKey(vchtype) ? billInfo[vchtype].Name : "";
    }

    /// <summary>
    /// Every bill type with its name (vchtype, name).
    /// </summary>
    internal static IHashObjectList GetBillInfoNames() {
      IHashObjectList list = new HashObjectList();
      // Holds the lock that SetPluginBillInfo takes, so no plug-in is added by that method while
      // this list is built. Only cached types appear; a plug-in never looked up is absent.
      lock (billInfo) {
        foreach (int vch in billInfo.Keys) {
          IHashObject item = new HashObject();
          // Each row is a new HashObject with the keys vchtype and name; rows follow the
          // dictionary's enumeration order, which is not sorted by type.
          item["vchtype"] = vch;
          item["name"] = billInfo[vch].Name;
          list.Add(item);
        }
      }
      return list;
    }

    /// <summary>
    /// 根据单据名称名称获取单据vchtype
    /// </summary>
    /// <param name="billName">单据名称</param>
    /// <returns>成功返单据的的vchtype，失败返回 0</returns>
    public static int GetBillVchType(string billName) {
      // Linear scan without the lock and without a plug-in load, so only already cached types can
      // match. The first entry whose Name equals billName exactly is returned, and 0 means no
      // match. ConcurrentDictionary allows this enumeration while another thread adds a plug-in.
      foreach (int vch in billInfo.Keys) {
        if (billInfo[vch].Name == billName)
          return vch;
      }
      return 0;
    }

    /// <summary>
    /// 获取业务往来档案树显示模式
    /// </summary>
    /// <param name="mode">往来档案的Mode</param>
    /// <returns></returns>
    public static int GetBtypeTreeMode(string mode) {
      // Unknown codes return 0; none of the listed tree modes is 0, so here 0 always means the
      // code was not found.
      if (dicBtypeTreeMode.ContainsKey(mode))
        return dicBtypeTreeMode[mode];
      else
        return 0;
    }

    /// <summary>
    /// 获取业务往来档案列表显示模式
    /// </summary>
    /// <param name="mode">往来档案的Mode</param>
    /// <returns></returns>
    public static int GetBtypeListMode(string mode) {
      // Unknown codes return 0, which is also the stored value for "BS", so a 0 result cannot tell
      // the two apart.
      if (dicBtypeListMode.ContainsKey(mode))
        return dicBtypeListMode[mode];
      else
        return 0;
    }
    /// <summary>
    /// 判断某系统参数是否启用
    /// </summary>
    /// <param name="conId">系统参数号(对应Syscon文件中ConId字段)</param>
    /// <returns>返回真假，真表示启用</returns>
    public static bool CheckSysCon(int conId) {
      // Each call asks CommonFunc; nothing is cached here.
      return CommonFunc.GetSysCon(conId);
    }

    /// <summary>
    /// 获取单据复制生成草稿调用存储过程
    /// </summary>
    /// <remarks>接口:P_Bus_CopyToDraft(@VchCode Int,@BrowseDate DateTime,@CopyVchtype Int,@InnerVchcode Int OutPut,@OutVchCode Int OutPut,@OutNewVchcode Int OutPut,@ErrNo Int OutPut,@ErrInfo VarChar(255) OutPut) </remarks>
    /// <param name="vchtype">单据类型</param>
    /// <returns>成功返回单据复制生成草稿调用存储过程，失败返回空字符串</returns>
    public static string GetBillCopyToDraftProcName(int vchtype) {
      // Thirty-one bill types have a copy procedure. Any other type, plug-ins included, gets "",
      // because this table is filled only by InitBillCopyToDraftProcName.
      if (billCopyToDraftProcName.ContainsKey(vchtype))
        return billCopyToDraftProcName[vchtype];
      else
        return "";
    }
    /// <summary>
    /// 获取草稿复制生成草稿调用存储过程
    /// </summary>
    /// <remarks>接口:P_Bus_CopyDraftToDraft(@VchCode Int,@BrowseDate DateTime,@CopyVchtype Int,@InnerVchcode Int OutPut,@OutVchCode Int OutPut,@OutNewVchcode Int OutPut,@ErrNo Int OutPut,@ErrInfo VarChar(255) OutPut)</remarks>
    /// <param name="vchtype">单据类型</param>
    /// <returns>成功返回草稿复制生成草稿调用存储过程，失败返回空字符串</returns>
    public static string GetBillCopyDraftToDraftProcName(int vchtype) {
      // Twenty-three types are listed, all of them also in the copy-to-draft table; types such as
      // 4, 66 or 144 have a copy-to-draft procedure but get "" here.
      if (billCopyDraftToDraftProcName.ContainsKey(vchtype))
        return billCopyDraftToDraftProcName[vchtype];
      else
        return "";
    }
    #endregion

    #region 初始化方法
    /// <summary>
    /// 初始化软件全名和基本档案名的对应关系
    /// </summary>
    private static void IniBaseName() {
      // Clearing first lets the method run again, since Dictionary.Add throws ArgumentException on
      // an existing key. "A" and "ACW" map to the same name, so a name does not identify a single
      // code.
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
    }

    /// <summary>
    /// 初始化单据基础信息
    /// </summary>
    private static void IniBillInfo() {
      // billInfo is a ConcurrentDictionary used through IDictionary, whose Add throws
      // ArgumentException on a key already present, so every vchtype below must be unique. Clear
      // also removes plug-ins cached so far.
      billInfo.Clear();

      // Each block builds one entry keyed by the vchtype passed to Add; that key is what every
      // bill lookup in this class receives as its argument.
      TBillBasicInfo vWiB = new TBillBasicInfo();
      vWiB.Name = "收款单";
      vWiB.NdxTableName = "DlyNdx";
      vWiB.DlyTableName = "DlyA";
      vWiB.BillNdxProcName = "P_Bill_LoadDlyNdx";     //P_Bill_LoadDlyNdx(@VchCode Int,@BrowseDate DateTime,@InUserCode Int,@ErrNo Int OutPut,@ErrInfo VarChar(255) OutPut,@IsLoadAll SmallInt=0 And @OutCode VarChar(25))
      vWiB.BillDlyProcName = "P_Bill_LoadBillGatheringDly";   //P_Bill_LoadBillGatheringDly(@VchCode Int,@BrowseDate DateTime,@InUserCode Int,@ErrNo Int OutPut,@ErrInfo VarChar(255) OutPut)
      vWiB.BillDraftProcName = "P_Bill_LoadBillGatheringDraft";   //P_Bill_LoadBillGatheringDraft(@InUserCode Int,@ErrNo Int OutPut,@ErrInfo VarChar(255) OutPut,@IsLoadAll SmallInt=0)
      vWiB.FunctionNo = 1157;
      billInfo.Add(4, vWiB);    //收款单

      vWiB = new TBillBasicInfo();
      vWiB.Name = "采购退货单";
      vWiB.NdxTableName = "DlyNdx";
      vWiB.DlyTableName = "DlyBuy";
      vWiB.BillNdxProcName = "P_Bill_LoadDlyNdx";
      vWiB.BillDlyProcName = "P_Bill_LoadBillBuyBackDly";
      vWiB.BillDraftProcName = "P_Bill_LoadBillBuyBackDraft";
      vWiB.FunctionNo = 1092;
      billInfo.Add(6, vWiB);   //采购退货单

      vWiB = new TBillBasicInfo();
      vWiB.Name = "报损单";
      vWiB.NdxTableName = "DlyNdx";
      vWiB.DlyTableName = "DlyOther";
      vWiB.BillNdxProcName = "P_Bill_LoadDlyNdx";
      vWiB.BillDlyProcName = "P_Bill_LoadBillLoseDly";
      vWiB.BillDraftProcName = "P_Bill_LoadBillLoseDraft";
      vWiB.FunctionNo = 1171;
      billInfo.Add(9, vWiB);   //报损单

      vWiB = new TBillBasicInfo();
      vWiB.Name = "销售单";
      vWiB.NdxTableName = "DlyNdx";
      vWiB.DlyTableName = "DlySale";
      vWiB.BillNdxProcName = "P_Bill_LoadDlyNdx";
      vWiB.BillDlyProcName = "P_Bill_LoadBillSaleDly";
      vWiB.BillDraftProcName = "P_Bill_LoadBillSaleDraft";
      vWiB.FunctionNo = 1155;
      billInfo.Add(11, vWiB);  //销售单    

      vWiB = new TBillBasicInfo();
      vWiB.Name = "报溢单";
      vWiB.NdxTableName = "DlyNdx";
      vWiB.DlyTableName = "DlyOther";
      vWiB.BillNdxProcName = "P_Bill_LoadDlyNdx";
      vWiB.BillDlyProcName = "P_Bill_LoadBillGainDly";
      vWiB.BillDraftProcName = "P_Bill_LoadBillGainDraft";
      vWiB.FunctionNo = 1172;
      billInfo.Add(14, vWiB);   //报溢单

      vWiB = new TBillBasicInfo();
      vWiB.Name = "组装与拆分单";
      vWiB.NdxTableName = "DlyNdx";
      vWiB.DlyTableName = "DlyOther";
      vWiB.BillNdxProcName = "P_Bill_LoadDlyNdx";
      vWiB.BillDlyProcName = "P_Bill_LoadBillBuildSplitDly";
      vWiB.BillDraftProcName = "P_Bill_LoadBillBuildSplitDraft";
      vWiB.FunctionNo = 1170;
      billInfo.Add(16, vWiB);   //组装与拆分单

      vWiB = new TBillBasicInfo();
      vWiB.Name = "组装拆分费用分配单";
      vWiB.NdxTableName = "DlyNdx";
      vWiB.DlyTableName = "DlyOther";
      vWiB.BillNdxProcName = "P_Bill_LoadDlyNdx";
      vWiB.BillDlyProcName = "P_Bill_LoadBillSplitExpenseAllotDly";
      vWiB.BillDraftProcName = "P_Bill_LoadBillSplitExpenseAllotDraft";
      vWiB.FunctionNo = 2167;
      billInfo.Add(19, vWiB);  //组装拆分费用分配单

      vWiB = new TBillBasicInfo();
      vWiB.Name = "调拨单";
      vWiB.NdxTableName = "DlyNdx";
      vWiB.DlyTableName = "DlyOther";
      vWiB.BillNdxProcName = "P_Bill_LoadDlyNdx";
      vWiB.BillDlyProcName = "P_Bill_LoadBillAllotDly";
      vWiB.BillDraftProcName = "P_Bill_LoadBillAllotDraft";
      vWiB.FunctionNo = 1168;
      billInfo.Add(21, vWiB);  //调拨单

      vWiB = new TBillBasicInfo();
      vWiB.Name = "委托发货单";
      vWiB.NdxTableName = "DlyNdx";
      vWiB.DlyTableName = "DlyOther";
      vWiB.BillNdxProcName = "P_Bill_LoadDlyNdx";
      vWiB.BillDlyProcName = "P_Bill_LoadBillCommissionDly";
      vWiB.BillDraftProcName = "P_Bill_LoadBillCommissionDraft";
      vWiB.FunctionNo = 1164;
      billInfo.Add(25, vWiB);  //委托发货单

      vWiB = new TBillBasicInfo();
      vWiB.Name = "委托结算单";
      vWiB.NdxTableName = "DlyNdx";
      vWiB.DlyTableName = "DlySale";
      vWiB.BillNdxProcName = "P_Bill_LoadDlyNdx";
      vWiB.BillDlyProcName = "P_Bill_LoadBillCommissionJsDly";
      vWiB.BillDraftProcName = "P_Bill_LoadBillCommissionJsDraft";
      vWiB.FunctionNo = 1165;
      billInfo.Add(26, vWiB);  //委托结算单

      vWiB = new TBillBasicInfo();
      vWiB.Name = "委托退货单";
      vWiB.NdxTableName = "DlyNdx";
      vWiB.DlyTableName = "DlyOther";
      vWiB.BillNdxProcName = "P_Bill_LoadDlyNdx";
      vWiB.BillDlyProcName = "P_Bill_LoadBillCommissionBackDly";
      vWiB.BillDraftProcName = "P_Bill_LoadBillCommissionBackDraft";
      vWiB.FunctionNo = 1166;
      billInfo.Add(30, vWiB);  //委托退货单

      vWiB = new TBillBasicInfo();
      vWiB.Name = "委托成本调价单";
      vWiB.NdxTableName = "DlyNdx";
      vWiB.DlyTableName = "DlyOther";
      vWiB.BillNdxProcName = "P_Bill_LoadDlyNdx";
      vWiB.BillDlyProcName = "P_Bill_LoadBillCommissionChangePriceDly";
      // Type 32 gets an empty draft procedure, so GetBillDraftProcName returns "" for it.
      vWiB.BillDraftProcName = "";
      vWiB.FunctionNo = 2234;
      billInfo.Add(32, vWiB);   //委托成本调价单


      vWiB = new TBillBasicInfo();
      vWiB.Name = "采购单";
      vWiB.NdxTableName = "DlyNdx";
      vWiB.DlyTableName = "DlyBuy";
      vWiB.BillNdxProcName = "P_Bill_LoadDlyNdx";
      vWiB.BillDlyProcName = "P_Bill_LoadBillBuyDly";
      vWiB.BillDraftProcName = "P_Bill_LoadBillBuyDraft";
      vWiB.FunctionNo = 1091;
      billInfo.Add(34, vWiB);   //采购单    

      vWiB = new TBillBasicInfo();
      vWiB.Name = "其他付款业务";
      vWiB.NdxTableName = "DlyNdx";
      vWiB.DlyTableName = "DlyA";
      vWiB.BillNdxProcName = "P_Bill_LoadDlyNdx";
      vWiB.BillDlyProcName = "P_Bill_LoadBillOtherPayMentDly";
      vWiB.BillDraftProcName = "P_Bill_LoadBillOtherPayMentDraft";
      vWiB.FunctionNo = 1620;
      billInfo.Add(36, vWiB);  //其他付款业务    

      vWiB = new TBillBasicInfo();
      vWiB.Name = "应付费用单";
      vWiB.NdxTableName = "DlyNdx";
      vWiB.DlyTableName = "DlyA";
      vWiB.BillNdxProcName = "P_Bill_LoadDlyNdx";
      vWiB.BillDlyProcName = "P_Bill_LoadBillBuyFeeDly";
      vWiB.BillDraftProcName = "P_Bill_LoadBillBuyFeeDraft";
      vWiB.FunctionNo = 1966;
      billInfo.Add(37, vWiB);  //应付费用单    

      vWiB = new TBillBasicInfo();
      vWiB.Name = "应付费用分配单";
      vWiB.NdxTableName = "DlyNdx";
      vWiB.DlyTableName = "DlyBuy";
      vWiB.BillNdxProcName = "P_Bill_LoadDlyNdx";
      vWiB.BillDlyProcName = "P_Bill_LoadBillBuyExpenseAllotDly";
      vWiB.BillDraftProcName = "";
      vWiB.FunctionNo = 1967;
      billInfo.Add(38, vWiB);  //应付费用分配单    

      vWiB = new TBillBasicInfo();
      vWiB.Name = "销售退货单";
      vWiB.NdxTableName = "DlyNdx";
      vWiB.DlyTableName = "DlySale";
      vWiB.BillNdxProcName = "P_Bill_LoadDlyNdx";
      vWiB.BillDlyProcName = "P_Bill_LoadBillSaleBackDly";
      vWiB.BillDraftProcName = "P_Bill_LoadBillSaleBackDraft";
      vWiB.FunctionNo = 1156;
      billInfo.Add(45, vWiB);   //销售退货单

      vWiB = new TBillBasicInfo();
      vWiB.Name = "仓库入库单";
      vWiB.NdxTableName = "DlyNdx";
      vWiB.DlyTableName = "DlyStock";
      vWiB.BillNdxProcName = "P_Bill_LoadDlyNdx";
      vWiB.BillDlyProcName = "P_Bill_LoadBillFactStockInLibDly";
      vWiB.BillDraftProcName = "P_Bill_LoadBillFactStockInLibDraft";
      vWiB.FunctionNo = 1980;
      billInfo.Add(46, vWiB);   //仓库入库单

      vWiB = new TBillBasicInfo();
      vWiB.Name = "仓库出库单";
      vWiB.NdxTableName = "DlyNdx";
      vWiB.DlyTableName = "DlyStock";
      vWiB.BillNdxProcName = "P_Bill_LoadDlyNdx";
      vWiB.BillDlyProcName = "P_Bill_LoadBillFactStockOutLibDly";
      vWiB.BillDraftProcName = "P_Bill_LoadBillFactStockOutLibDraft";
      vWiB.FunctionNo = 1981;
      billInfo.Add(47, vWiB);   //仓库出库单

      vWiB = new TBillBasicInfo();
      vWiB.Name = "仓库调拨单";
      vWiB.NdxTableName = "DlyNdx";
      vWiB.DlyTableName = "DlyStock";
      vWiB.BillNdxProcName = "P_Bill_LoadDlyNdx";
      vWiB.BillDlyProcName = "P_Bill_LoadBillFactStockAllotDly";
      vWiB.BillDraftProcName = "P_Bill_LoadBillFactStockAllotDraft";
      vWiB.FunctionNo = 1982;
      billInfo.Add(48, vWiB);   //仓库调拨单

      vWiB = new TBillBasicInfo();
      vWiB.Name = "委托结算调整单";
      vWiB.NdxTableName = "DlyNdx";
      vWiB.DlyTableName = "DlyOther";
      vWiB.BillNdxProcName = "P_Bill_LoadDlyNdx";
      vWiB.BillDlyProcName = "P_Bill_LoadBillCommissionPriceDly";
      vWiB.BillDraftProcName = "P_Bill_LoadBillCommissionPriceDraft";
      vWiB.FunctionNo = 1453;
      billInfo.Add(50, vWiB);   //委托结算调整单


      vWiB = new TBillBasicInfo();
      vWiB.Name = "调价单";
      vWiB.NdxTableName = "DlyNdx";
      vWiB.DlyTableName = "DlyOther";
      vWiB.BillNdxProcName = "P_Bill_LoadDlyNdx";
      vWiB.BillDlyProcName = "P_Bill_LoadBillChangePriceDly";
      vWiB.BillDraftProcName = "";
      vWiB.FunctionNo = 1169;
      billInfo.Add(57, vWiB);   //调价单    

      vWiB = new TBillBasicInfo();
      vWiB.Name = "付款单";
      vWiB.NdxTableName = "DlyNdx";
      vWiB.DlyTableName = "DlyA";
      vWiB.BillNdxProcName = "P_Bill_LoadDlyNdx";
      vWiB.BillDlyProcName = "P_Bill_LoadBillPayMentDly";
      vWiB.BillDraftProcName = "P_Bill_LoadBillPayMentDraft";
      vWiB.FunctionNo = 1093;
      billInfo.Add(66, vWiB);   //付款单

      vWiB = new TBillBasicInfo();
      vWiB.Name = "银行存取款";
      vWiB.NdxTableName = "DlyNdx";
      vWiB.DlyTableName = "DlyA";
      vWiB.BillNdxProcName = "P_Bill_LoadDlyNdx";
      vWiB.BillDlyProcName = "P_Bill_LoadBillMoneyDly";
      vWiB.BillDraftProcName = "P_Bill_LoadBillMoneyDraft";
      vWiB.FunctionNo = 1622;
      billInfo.Add(77, vWiB);  //银行存取款

      vWiB = new TBillBasicInfo();
      vWiB.Name = "销售开票";
      // The two invoice types use their own header and detail tables and the
      // P_Bill_LoadDlyNdxInvoice loader instead of DlyNdx.
      vWiB.NdxTableName = "T_Jxc_InvoiceDlyNdx";
      vWiB.DlyTableName = "T_Jxc_InvoiceDly";
      vWiB.BillNdxProcName = "P_Bill_LoadDlyNdxInvoice";
      vWiB.BillDlyProcName = "P_Bill_LoadBillSaleInvoiceDly";
      vWiB.BillDraftProcName = "";
      vWiB.FunctionNo = 1862;
      billInfo.Add(81, vWiB);  //销售开票

      vWiB = new TBillBasicInfo();
      vWiB.Name = "采购开票";
      vWiB.NdxTableName = "T_Jxc_InvoiceDlyNdx";
      vWiB.DlyTableName = "T_Jxc_InvoiceDly";
      vWiB.BillNdxProcName = "P_Bill_LoadDlyNdxInvoice";
      vWiB.BillDlyProcName = "P_Bill_LoadBillBuyInvoiceDly";
      vWiB.BillDraftProcName = "P_Bill_LoadBillBuyInvoiceDraft";
      vWiB.FunctionNo = 1861;
      billInfo.Add(82, vWiB);  //采购开票

      vWiB = new TBillBasicInfo();
      vWiB.Name = "往来核销单";
      vWiB.NdxTableName = "DlyNdx";
      vWiB.DlyTableName = "DlyA";
      vWiB.BillNdxProcName = "P_Bill_LoadDlyNdx";
      // Type 83 has no detail or draft procedure; both lookups return "" for it.
      vWiB.BillDlyProcName = "";
      vWiB.BillDraftProcName = "";
      vWiB.FunctionNo = 1999;
      billInfo.Add(83, vWiB);  //往来核销单

      vWiB = new TBillBasicInfo();
      vWiB.Name = "其他收款业务";
      vWiB.NdxTableName = "DlyNdx";
      vWiB.DlyTableName = "DlyA";
      vWiB.BillNdxProcName = "P_Bill_LoadDlyNdx";
      vWiB.BillDlyProcName = "P_Bill_LoadBillOtherGatheringDly";
      vWiB.BillDraftProcName = "P_Bill_LoadBillOtherGatheringDraft";
      vWiB.FunctionNo = 1621;
      billInfo.Add(93, vWiB);  //其他收款业务

      vWiB = new TBillBasicInfo();
      vWiB.Name = "其他入库单";
      vWiB.NdxTableName = "DlyNdx";
      vWiB.DlyTableName = "DlyOther";
      vWiB.BillNdxProcName = "P_Bill_LoadDlyNdx";
      vWiB.BillDlyProcName = "P_Bill_LoadBillInLibDly";
      vWiB.BillDraftProcName = "P_Bill_LoadBillInLibDraft";
      vWiB.FunctionNo = 1618;
      billInfo.Add(140, vWiB);  //其他入库单

      vWiB = new TBillBasicInfo();
      vWiB.Name = "其他出库单";
      vWiB.NdxTableName = "DlyNdx";
      vWiB.DlyTableName = "DlyOther";
      vWiB.BillNdxProcName = "P_Bill_LoadDlyNdx";
      vWiB.BillDlyProcName = "P_Bill_LoadBillOutLibDly";
      vWiB.BillDraftProcName = "P_Bill_LoadBillOutLibDraft";
      vWiB.FunctionNo = 1619;
      billInfo.Add(141, vWiB);  //其他出库单

      vWiB = new TBillBasicInfo();
      vWiB.Name = "请购单";
      // The request and quote types share T_XunJia tables and the P_Bill_LoadDlyNdxXunJia loader.
      vWiB.NdxTableName = "T_XunJia_DlyNdx";
      vWiB.DlyTableName = "T_XunJia_Dly";
      vWiB.BillNdxProcName = "P_Bill_LoadDlyNdxXunJia";
      vWiB.BillDlyProcName = "P_Bill_LoadBillBuyRequisitionDly";
      vWiB.BillDraftProcName = "P_Bill_LoadBillBuyRequisitionDraft";
      vWiB.FunctionNo = 2021;
      billInfo.Add(142, vWiB);  //请购单

      vWiB = new TBillBasicInfo();
      vWiB.Name = "销售报价单";
      vWiB.NdxTableName = "T_XunJia_DlyNdx";
      vWiB.DlyTableName = "T_XunJia_Dly";
      vWiB.BillNdxProcName = "P_Bill_LoadDlyNdxXunJia";
      vWiB.BillDlyProcName = "P_Bill_LoadBillSaleOfferDly";
      vWiB.BillDraftProcName = "P_Bill_LoadBillSaleOfferDraft";
      vWiB.FunctionNo = 2022;
      billInfo.Add(143, vWiB);  //销售报价单

      vWiB = new TBillBasicInfo();
      vWiB.Name = "借款单";
      vWiB.NdxTableName = "DlyNdx";
      vWiB.DlyTableName = "DlyA";
      vWiB.BillNdxProcName = "P_Bill_LoadDlyNdx";
      vWiB.BillDlyProcName = "P_Bill_LoadBillLoanDly";
      vWiB.BillDraftProcName = "P_Bill_LoadBillLoanDraft";
      vWiB.FunctionNo = 2008;
      billInfo.Add(144, vWiB);   //借款单

      vWiB = new TBillBasicInfo();
      vWiB.Name = "费用报销单";
      vWiB.NdxTableName = "DlyNdx";
      vWiB.DlyTableName = "DlyA";
      vWiB.BillNdxProcName = "P_Bill_LoadDlyNdx";
      vWiB.BillDlyProcName = "P_Bill_LoadBillExpenseWipeOutDly";
      vWiB.BillDraftProcName = "P_Bill_LoadBillExpenseWipeOutDraft";
      vWiB.FunctionNo = 2009;
      billInfo.Add(145, vWiB);  //费用报销单

      vWiB = new TBillBasicInfo();
      vWiB.Name = "送检单";
      // The two inspection types share DlyNdxCheck and DlyCheck and have no draft procedure.
      vWiB.NdxTableName = "DlyNdxCheck";
      vWiB.DlyTableName = "DlyCheck";
      vWiB.BillNdxProcName = "P_Bill_LoadDlyNdxCheck";
      vWiB.BillDlyProcName = "P_Bill_LoadBillBuySendCheckDly";
      vWiB.BillDraftProcName = "";
      vWiB.FunctionNo = 2185;
      billInfo.Add(146, vWiB);   //送检单

      vWiB = new TBillBasicInfo();
      vWiB.Name = "采购检验单";
      vWiB.NdxTableName = "DlyNdxCheck";
      vWiB.DlyTableName = "DlyCheck";
      vWiB.BillNdxProcName = "P_Bill_LoadDlyNdxCheck";
      vWiB.BillDlyProcName = "P_Bill_LoadBillBuyQMCheckDly";
      vWiB.BillDraftProcName = "";
      vWiB.FunctionNo = 2186;
      billInfo.Add(147, vWiB);  //采购检验单

      vWiB = new TBillBasicInfo();
      vWiB.Name = "采购订单";
      // The purchase and sales order types share DlyNdxOrder and BakDlyOrder with their own header
      // loader.
      vWiB.NdxTableName = "DlyNdxOrder";
      vWiB.DlyTableName = "BakDlyOrder";
      vWiB.BillNdxProcName = "P_Bill_LoadDlyNdxOrder";
      vWiB.BillDlyProcName = "P_Bill_LoadBillBuyOrderDly";
      vWiB.BillDraftProcName = "P_Bill_LoadBillBuyOrderDraft";
      vWiB.FunctionNo = 1089;
      billInfo.Add(150, vWiB);  //采购订单

      vWiB = new TBillBasicInfo();
      vWiB.Name = "销售订单";
      vWiB.NdxTableName = "DlyNdxOrder";
      vWiB.DlyTableName = "BakDlyOrder";
      vWiB.BillNdxProcName = "P_Bill_LoadDlyNdxOrder";
      vWiB.BillDlyProcName = "P_Bill_LoadBillSaleOrderDly";
      vWiB.BillDraftProcName = "P_Bill_LoadBillSaleOrderDraft";
      vWiB.FunctionNo = 1152;
      billInfo.Add(151, vWiB);   //销售订单


      vWiB = new TBillBasicInfo();
      vWiB.Name = "估价入库单";
      vWiB.NdxTableName = "DlyNdx";
      vWiB.DlyTableName = "DlyBuy";
      // Type 161 keeps DlyNdx as its header table but loads it through P_Bill_LoadDlyNdxInstock
      // rather than the shared loader.
      vWiB.BillNdxProcName = "P_Bill_LoadDlyNdxInstock";
      vWiB.BillDlyProcName = "P_Bill_LoadBillInstockDly";
      vWiB.BillDraftProcName = "";
      vWiB.FunctionNo = 1668;
      billInfo.Add(161, vWiB);  //估价入库单

      vWiB = new TBillBasicInfo();
      vWiB.Name = "库存期初结存单";
      // Each opening-balance type from 201 to 204 has its own header and detail tables and loader,
      // and none has a draft procedure.
      vWiB.NdxTableName = "DlyNdxIni";
      vWiB.DlyTableName = "DlyIni";
      vWiB.BillNdxProcName = "P_Bill_LoadDlyNdxIni";
      vWiB.BillDlyProcName = "P_Bill_LoadBillIniGoodsStockDly";
      vWiB.BillDraftProcName = "";
      vWiB.FunctionNo = 2105;
      billInfo.Add(201, vWiB);  //库存期初结存单

      vWiB = new TBillBasicInfo();
      vWiB.Name = "实物仓库期初结存单";
      vWiB.NdxTableName = "DlyNdxIniFact";
      vWiB.DlyTableName = "DlyIniFact";
      vWiB.BillNdxProcName = "P_Bill_LoadDlyNdxIniFact";
      vWiB.BillDlyProcName = "P_Bill_LoadBillIniFactStockDly";
      vWiB.BillDraftProcName = "";
      vWiB.FunctionNo = 2106;
      billInfo.Add(202, vWiB);  //实物仓库期初结存单

      vWiB = new TBillBasicInfo();
      vWiB.Name = "委托代销期初结存单";
      vWiB.NdxTableName = "DlyNdxIniCom";
      vWiB.DlyTableName = "DlyIniCom";
      vWiB.BillNdxProcName = "P_Bill_LoadDlyNdxIniCom";
      vWiB.BillDlyProcName = "P_Bill_LoadBillIniCommissionDly";
      vWiB.BillDraftProcName = "";
      vWiB.FunctionNo = 2107;
      billInfo.Add(203, vWiB);  //委托代销期初结存单

      vWiB = new TBillBasicInfo();
      vWiB.Name = "期初未结算单";
      vWiB.NdxTableName = "DlyNdxARAPIni";
      vWiB.DlyTableName = "DlyARAPIni";
      vWiB.BillNdxProcName = "P_Bill_LoadDlyNdxIniArAp";
      vWiB.BillDlyProcName = "P_Bill_LoadBillIniSettleDly";
      vWiB.BillDraftProcName = "";
      vWiB.FunctionNo = 2115;
      billInfo.Add(204, vWiB);  //期初未结算单

      vWiB = new TBillBasicInfo();
      vWiB.Name = "任务单";
      // Types 501 and 502 store empty table and loader names, so those lookups return "" for them.
      vWiB.NdxTableName = "";
      vWiB.DlyTableName = "";
      vWiB.BillNdxProcName = "";
      vWiB.BillDlyProcName = "";
      vWiB.FunctionNo = 2030;
      billInfo.Add(501, vWiB); //任务单

      vWiB = new TBillBasicInfo();
      vWiB.Name = "申请单";
      vWiB.NdxTableName = "";
      vWiB.DlyTableName = "";
      vWiB.BillNdxProcName = "";
      vWiB.BillDlyProcName = "";
      vWiB.FunctionNo = 2025;
      billInfo.Add(502, vWiB); //申请单

      vWiB = new TBillBasicInfo();
      vWiB.Name = "在线订单";
      // The online types 901 and 903 read T_Inf_Online tables and procedures rather than the Dly
      // tables.
      vWiB.NdxTableName = "T_Inf_Online_DlyndxOrder";
      vWiB.DlyTableName = "T_Inf_Online_DlyOrder";
      vWiB.BillNdxProcName = "P_Inf_Online_BillLoadDlyNdxOrder";
      vWiB.BillDlyProcName = "P_Inf_Online_BillLoadBillSaleOrderDly";
      billInfo.Add(901, vWiB); //在线订单

      vWiB = new TBillBasicInfo();
      vWiB.Name = "退货申请单";
      vWiB.NdxTableName = "T_Inf_Online_DlyndxReturn";
      vWiB.DlyTableName = "T_Inf_Online_DlyReturn";
      vWiB.BillNdxProcName = "P_Inf_Online_BillLoadDlyNdx";
      vWiB.BillDlyProcName = "P_Inf_Online_BillLoadBillSaleBackDly";
      vWiB.BillDraftProcName = "P_Inf_Online_BillLoadBillSaleBackDly";
      billInfo.Add(903, vWiB); //退货申请单
    }

    /// <summary>
    /// 初始化往来档案树的显示模式
    /// </summary>
    private static void IniBtypeTreeMode() {
      // Cleared before adding, like every table here; keys are case-sensitive mode codes.
      dicBtypeTreeMode.Clear();
      dicBtypeTreeMode.Add("B", 3);
      dicBtypeTreeMode.Add("BC", 2);
      dicBtypeTreeMode.Add("BS", 1);
      dicBtypeTreeMode.Add("BW", 16);
      dicBtypeTreeMode.Add("BOR", 12);  //客户债权人
      dicBtypeTreeMode.Add("BOP", 4);   //客户债务人
      dicBtypeTreeMode.Add("BO", 8);    //其他往来单位
      dicBtypeTreeMode.Add("BF", 15);
    }

    /// <summary>
    /// 初始化往来档案列表的显示模式
    /// </summary>
    private static void IniBtypeListMode() {
      // Only four codes have a list mode.
      dicBtypeListMode.Clear();
      dicBtypeListMode.Add("B", 5);
      dicBtypeListMode.Add("BC", 1);
      dicBtypeListMode.Add("BS", 0);
      dicBtypeListMode.Add("BW", 2);
    }

    /// <summary>
    /// 初始化单据复制生成草稿调用存储过程
    /// </summary>
    /// <remarks>接口:P_Bus_CopyToDraft(@VchCode Int,@BrowseDate DateTime,@CopyVchtype Int,@InnerVchcode Int OutPut,@OutVchCode Int OutPut,@OutNewVchcode Int OutPut,@ErrNo Int OutPut,@ErrInfo VarChar(255) OutPut) </remarks>
    private static void InitBillCopyToDraftProcName() {
      // Keys are vchtypes from IniBillInfo and values are the procedure names returned by
      // GetBillCopyToDraftProcName; clearing first keeps a second run from throwing on duplicate
      // keys.
      billCopyToDraftProcName.Clear();
      billCopyToDraftProcName.Add(150, "P_Bill_CopyToDraft_BuyOrder");         //采购订单
      billCopyToDraftProcName.Add(34, "P_Bill_CopyToDraft_Buy");         //采购
      billCopyToDraftProcName.Add(6, "P_Bill_CopyToDraft_BuyBack");         //采购退货
      billCopyToDraftProcName.Add(161, "P_Bill_CopyToDraft_InStock");     //估价入库
      billCopyToDraftProcName.Add(37, "P_Bill_CopyToDraft_BuyFeeList");         //应付费用
      billCopyToDraftProcName.Add(142, "P_Bill_CopyToDraft_BuyRequisition");       //采购请购
      billCopyToDraftProcName.Add(25, "P_Bill_CopyToDraft_Commission");       //委托发货
      billCopyToDraftProcName.Add(26, "P_Bill_CopyToDraft_CommissionSettle");       //委托结算
      billCopyToDraftProcName.Add(30, "P_Bill_CopyToDraft_CommissionBack");       //委托退货
      billCopyToDraftProcName.Add(50, "P_Bill_CopyToDraft_CommissionPrice");     //委托价格调整（结算调整单）
      billCopyToDraftProcName.Add(151, "P_Bill_CopyToDraft_SaleOrder");       //销售订单
      billCopyToDraftProcName.Add(11, "P_Bill_CopyToDraft_Sale");       //销售
      billCopyToDraftProcName.Add(45, "P_Bill_CopyToDraft_SaleBack");       //销售退货
      billCopyToDraftProcName.Add(143, "P_Bill_CopyToDraft_SaleOffer");       //销售报价
      billCopyToDraftProcName.Add(9, "P_Bill_CopyToDraft_Lose");       //报损
      billCopyToDraftProcName.Add(14, "P_Bill_CopyToDraft_Gain");       //报溢
      billCopyToDraftProcName.Add(140, "P_Bill_CopyToDraft_Inlib");       //其他入库
      billCopyToDraftProcName.Add(141, "P_Bill_CopyToDraft_Outlib");       //其他出库

      billCopyToDraftProcName.Add(21, "P_Bill_CopyToDraft_Price_Allot");       //调拔
      billCopyToDraftProcName.Add(16, "P_Bill_CopyToDraft_Produce");       //生产加工
      billCopyToDraftProcName.Add(46, "P_Bill_CopyToDraft_FactStock_Inlib");       //仓库-入库
      billCopyToDraftProcName.Add(47, "P_Bill_CopyToDraft_FactStock_Outlib");       //仓库-出库
      billCopyToDraftProcName.Add(48, "P_Bill_CopyToDraft_FactStock_Allot");       //仓库-调拔

      billCopyToDraftProcName.Add(19, "P_Bill_CopyToDraft_SplitExpenseAllot");       //组拆分费用分配
      billCopyToDraftProcName.Add(36, "P_Bill_CopyToDraft_Expense");       //其他费用

      billCopyToDraftProcName.Add(93, "P_Bill_CopyToDraft_Other_Income");       //其他收入 
      billCopyToDraftProcName.Add(4, "P_Bill_CopyToDraft_Gathering");       //收款单
      billCopyToDraftProcName.Add(66, "P_Bill_CopyToDraft_Payment");       //付款单
      billCopyToDraftProcName.Add(77, "P_Bill_CopyToDraft_Money_Change");       //存取单

      billCopyToDraftProcName.Add(144, "P_Bill_CopyToDraft_Loan");       //借款
      billCopyToDraftProcName.Add(145, "P_Bill_CopyToDraft_ExpenseWipeout");       //费用报销
    }

    /// <summary>
    /// 初始化草稿复制生成草稿调用存储过程
    /// </summary>
    /// <remarks>接口:P_Bus_CopyDraftToDraft(@VchCode Int,@BrowseDate DateTime,@CopyVchtype Int,@InnerVchcode Int OutPut,@OutVchCode Int OutPut,@OutNewVchcode Int OutPut,@ErrNo Int OutPut,@ErrInfo VarChar(255) OutPut)</remarks>
    private static void InitBillCopyDraftToDraftProcName() {
      // Covers the first 23 types of the copy-to-draft table; the last eight there (19, 36, 93, 4,
      // 66, 77, 144, 145) have no entry, so they return "".
      billCopyDraftToDraftProcName.Clear();
      billCopyDraftToDraftProcName.Add(150, "P_Bill_CopyDraftToDraft_BuyOrder");         //采购订单草稿
      billCopyDraftToDraftProcName.Add(34, "P_Bill_CopyDraftToDraft_Buy");         //采购草稿
      billCopyDraftToDraftProcName.Add(6, "P_Bill_CopyDraftToDraft_BuyBack");         //采购退货
      billCopyDraftToDraftProcName.Add(161, "P_Bill_CopyToDraft_InStock");     //估价入库
      billCopyDraftToDraftProcName.Add(37, "P_Bill_CopyToDraft_BuyFeeList");         //应付费用草稿
      billCopyDraftToDraftProcName.Add(142, "P_Bill_CopyDraftToDraft_BuyRequisition");       //采购请购草稿
      billCopyDraftToDraftProcName.Add(25, "P_Bill_CopyDraftToDraft_Commission");       //委托发货草稿
      billCopyDraftToDraftProcName.Add(26, "P_Bill_CopyDraftToDraft_CommissionJS");       //委托结算草稿
      billCopyDraftToDraftProcName.Add(30, "P_Bill_CopyDraftToDraft_CommissionBack");       //委托退货草稿
      billCopyDraftToDraftProcName.Add(50, "P_Bill_CopyDraftToDraft_CommissionPrice");     //委托价格调整（结算调整单）
      billCopyDraftToDraftProcName.Add(151, "P_Bill_CopyDraftToDraft_SaleOrder");       //销售订单草稿
      billCopyDraftToDraftProcName.Add(11, "P_Bill_CopyDraftToDraft_Sale");       //销售草稿
      billCopyDraftToDraftProcName.Add(45, "P_Bill_CopyDraftToDraft_SaleBack");       //销售退货草稿
      billCopyDraftToDraftProcName.Add(143, "P_Bill_CopyDraftToDraft_SaleOffer");       //销售报价草稿
      billCopyDraftToDraftProcName.Add(9, "P_Bill_CopyDraftToDraft_Lose");       //报损草稿
      billCopyDraftToDraftProcName.Add(14, "P_Bill_CopyDraftToDraft_Gain");       //报溢草稿
      billCopyDraftToDraftProcName.Add(140, "P_Bill_CopyDraftToDraft_Inlib");       //其他入库
      billCopyDraftToDraftProcName.Add(141, "P_Bill_CopyDraftToDraft_Outlib");       //其他出库
      billCopyDraftToDraftProcName.Add(21, "P_Bill_CopyDraftToDraft_PriceAllot");       //调拔草稿
      billCopyDraftToDraftProcName.Add(16, "P_Bill_CopyDraftToDraft_Produce");       //生产加工草稿
      billCopyDraftToDraftProcName.Add(46, "P_Bill_CopyDraftToDraft_FactStockInlib");       //仓库-入库
      billCopyDraftToDraftProcName.Add(47, "P_Bill_CopyDraftToDraft_FactStockOutlib");       //仓库-出库
      billCopyDraftToDraftProcName.Add(48, "P_Bill_CopyDraftToDraft_FactStockAllot");       //仓库-调拔
    }

    /// <summary>
    /// 插件单
    /// </summary>
    /// <param name="vchtype">单据号</param>
    private static void SetPluginBillInfo(int vchtype) {
      // One lock covers every plug-in load, so concurrent misses for different types wait for each
      // other, database round trip included.
      lock (billInfo) {
        // Callers test ContainsKey outside the lock, so the test is repeated here: when two
        // requests miss the same type at once, the second finds the first one's entry and returns
        // without a second query or a duplicate Add.
        if (billInfo.ContainsKey(vchtype)) return;
        // A new helper is made for each load and disposed by using, also when the query or a
        // conversion below throws; the lock is released as the exception leaves.
        using (DbHelper vDbHelper = AppUtils.CreateDBHelper()) {
          // vchtype is an int, so the formatted text holds only its digits. Only rows whose
          // MainVersion is 'BS' are read, and the column positions used below follow this select
          // list.
          System.Data.DataRow vDataRow = vDbHelper.ExecuteSingleRowSQL(string.Format("Select FullName,FunctionNo,NdxTableName,DlyTableName,DlyProc,DraftProc,NdxProc,DllName,BasicRightCheckProc,NextLastVchcodeProc From T_Inf_PlugIn_Vchtype Where Vchtype = {0} And MainVersion = 'BS'", vchtype));
          // No row means nothing is cached, so every later lookup of this type queries the
          // database again.
          if (vDataRow != null) {
            TBillBasicInfo vInfo = new TBillBasicInfo();
            // ToString turns a NULL column (DBNull) into "", which is what lets the name lookups
            // fall back to a divided type.
            vInfo.Name = vDataRow[0].ToString();
            vInfo.NdxTableName = vDataRow[2].ToString();
            vInfo.DlyTableName = vDataRow[3].ToString();
            // Positions follow the select list, not the assignment order: 6 is NdxProc, 4 is
            // DlyProc and 5 is DraftProc.
            vInfo.BillNdxProcName = vDataRow[6].ToString();     
            vInfo.BillDlyProcName = vDataRow[4].ToString();  
            vInfo.BillDraftProcName = vDataRow[5].ToString();
            // Convert.ToInt16 throws InvalidCastException on a NULL FunctionNo and
            // OverflowException outside -32768 to 32767; the exception leaves this method and the
            // type is not cached.
            vInfo.FunctionNo = Convert.ToInt16(vDataRow[1]);
            // The DllName column is stored as ManageName, which the three-argument
            // GetBillFunctionNo hands back to callers.
            vInfo.ManageName = vDataRow[7].ToString();
            vInfo.BasicRightCheckProcName = vDataRow[8].ToString();
            vInfo.NextLastVchcodeProcName = vDataRow[9].ToString();   
            // IsPlugin is set to true only here, so the three-argument GetBillFunctionNo reports
            // true only for types loaded from the plug-in table.
            vInfo.IsPlugin = true;
            billInfo.Add(vchtype, vInfo);
          }
        }
      }
    }

    /// <summary>
    /// 初始化所有测试机器的IP和名称列表
    /// </summary>
    private static void InitAllTestIp() {
      // Keys are address strings that IsValidIp compares exactly; values are labels only. Clear
      // before Add lets the list be rebuilt, and each key must be distinct because Add throws on a
      // repeat.
      allTestIp.Clear();
      allTestIp.Add("192.168.8.104", "测试员01");
      allTestIp.Add("192.168.8.205", "测试员02");
      allTestIp.Add("192.168.8.81", "测试员03");
      allTestIp.Add("192.168.8.108", "测试员04");
      allTestIp.Add("192.168.8.239", "测试员05");
      allTestIp.Add("192.168.8.214", "测试员06");
      allTestIp.Add("192.168.8.106", "测试员07");
      allTestIp.Add("192.168.8.169", "测试员08");
      allTestIp.Add("192.168.8.213", "测试员09");
      allTestIp.Add("192.168.8.149", "测试员10");
      allTestIp.Add("192.168.8.116", "测试员11");
      allTestIp.Add("192.168.8.111", "测试机");
      allTestIp.Add("192.168.8.153", "测试机1");
      allTestIp.Add("192.168.8.192", "测试机2");
      allTestIp.Add("192.168.8.222", "测试员12");
      allTestIp.Add("192.168.8.200", "测试员13");
      allTestIp.Add("192.168.8.146", "测试员14");
      allTestIp.Add("192.168.8.103", "测试员15");
      allTestIp.Add("192.168.8.236", "测试员16");
      allTestIp.Add("192.168.8.185", "测试员17");
      allTestIp.Add("192.168.8.202", "测试员18");
      allTestIp.Add("192.168.8.165", "测试员19");
      allTestIp.Add("192.168.8.235", "测试员20");
      allTestIp.Add("192.168.8.207", "测试员21");
      allTestIp.Add("192.168.8.208", "测试员22");
      allTestIp.Add("192.168.8.112", "测试员23");
      allTestIp.Add("192.168.8.109", "测试员24");
      allTestIp.Add("192.168.8.76", "测试员25");
      allTestIp.Add("192.168.8.254", "测试员26");
      allTestIp.Add("192.168.8.114", "测试员27");
      allTestIp.Add("192.168.101.45", "测试员28");
      allTestIp.Add("192.168.8.178", "测试员29");
      allTestIp.Add("192.168.8.210", "测试员30");
      allTestIp.Add("192.168.8.155", "测试员31");
      allTestIp.Add("192.168.8.61", "测试员32");
      allTestIp.Add("192.168.8.179", "测试员33");
      allTestIp.Add("192.168.8.215", "测试员34");
      allTestIp.Add("192.168.8.35", "测试员35");
      allTestIp.Add("192.168.8.31", "测试员35");
      allTestIp.Add("192.168.8.89", "测试员36");
      allTestIp.Add("192.168.8.91", "测试员37");
      allTestIp.Add("192.168.101.30", "测试员38");
      allTestIp.Add("192.168.8.88", "测试员39");
      allTestIp.Add("192.168.8.138", "测试员40");
      allTestIp.Add("192.168.8.241", "测试员41");
      allTestIp.Add("192.168.8.122", "测试员42");
      allTestIp.Add("192.168.8.123", "测试员43");
      allTestIp.Add("192.168.8.79", "需求的T9服务器");
      allTestIp.Add("192.168.8.234", "商友服务器");
      allTestIp.Add("203.0.113.220", "需求的笔记本");
      allTestIp.Add("192.168.9.123", "测试员44");
      allTestIp.Add("192.168.3.188", "测试员45");
    }
    #endregion
  }
}
