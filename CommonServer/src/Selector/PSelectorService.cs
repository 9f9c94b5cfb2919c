/*
 * Runs a goods selector page. Initialize turns the select options and voucher type into column
 * flags, which are written both to Context and to ShowItems. GetGridData hands ShowItems to a
 * PSelectorPagerSource, so the footer totals follow the same flags. The pager source chooses
 * between a tree query and a flat list query, and each of these picks one of several BaseInfoProc
 * procedures from the select options; a second returned table, when present, is kept for the
 * summary. Web methods serve child classes filtered by a per-session deleted flag, a plug-in
 * barcode-unit lookup, serial-number details, and permission checks.
 */
using System;
using System.Data;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using System.Collections.Generic;
using ServerCommonLibrary;
using Newtonsoft.Json;

namespace CommonServer.Selector
{
    /// <summary>
    /// 商品选择器
    /// </summary>
    public class PSelectorService : BaseSelectorService
    {
        #region 注解

        /// <summary>
        /// 显示列
        /// ShowAssQty 辅助数量
        /// ShowPrice 进销价
        /// ShowTotal 金额
        /// ShowQty 数量、其他数量
        /// </summary>
        public HashObject ShowItems = new HashObject();

        /// <summary>
        /// Static, so it is shared by every selector instance and request in the process; each
        /// Initialize overwrites it. SetGridColumnVisible reads the voucher type from PageParams
        /// instead to decide whether price and total columns may show.
        /// </summary>
        public static int vchtype = 0;

        /// <summary>
        /// 是否显示已删除的分类（GetSonData 的调用不经过 Initialize，所以按当前用户的会话保存）
        /// </summary>
        public static bool displayDeleted
        {
            get { return AppUtils.ToBoolean(AppUtils.CurrentSession["PSelectorService.displayDeleted"]); }
            set { AppUtils.CurrentSession["PSelectorService.displayDeleted"] = value; }
        }

        #endregion

        #region 数据初始化

        /// <summary>
        /// basicinfo and the FilterByQty default are set before base.Initialize runs, so the base
        /// setup already sees them. SetGridColumnVisible reads the voucher type from PageParams
        /// itself.
        /// </summary>
        public override void Initialize()
        {
            basicinfo = new Ptype();
            PageParams["FilterByQty"] = 0;
            base.Initialize();
            vchtype = PageParams.GetValue<int>("vchtype");
            SetGridColumnVisible(PageParams.GetValue<object[]>("SelectOption"));
            // Reads the lower-case ktypeid key and falls back to "00000"; GetKtypeFullName returns
            // an empty name for that value without querying.
            Context["kfullname"] = GetKtypeFullName(PageParams.GetValue<string>("ktypeid", "00000"));
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = "Select ProcName From T_Inf_PlugIn_PtypeSelectBarCodeProc Where IsLoadBarCodeUnit = 1";
                object obj = dbHelper.ExecuteScalerSQL(sql);
                // A null scalar becomes an empty string, so the client receives a string in either
                // case.
                Context["PlugInLoadBarCodeUnitProcName"] = (obj == null ? "" : obj.ToString());
            }
        }

        protected override void InitContext()
        {
            base.InitContext();

            //如果显示数量则显示合计行
            Context["showFooter"] = queryParams.GetValue<bool>("showQty");

        }

        /// <summary>
        /// 选项卡中是否显示金额，数量，辅助数量
        /// 限制： 数量，辅助数量：combo.精简单价
        ///        金额：combo.精简单价 && combo.允许查看价格
        /// </summary>
        private void SetGridColumnVisible(object[] param)
        {
            // Each option is matched by the integer its GetHashCode returns, checked against the
            // codes in selectOption.
            bool showQty = selectOption.Contains(BaseSelectOption.DisplayQty.GetHashCode());
            bool isChamberOrCost = selectOption.Contains(BaseSelectOption.DisplayFactAssistant.GetHashCode());
            bool disChamberSellLog = selectOption.Contains(BaseSelectOption.DisplaySellInfo.GetHashCode());
            bool disBillSellLog = selectOption.Contains(BaseSelectOption.DisplayAvgInfo.GetHashCode());
            // Other-quantity units are allowed only when none of the DisplayArmoprise,
            // DisplayCompareBakProfit or DisplayWeiWaiAssistant options is chosen.
            bool disUnitOtherQty = (!selectOption.Contains(BaseSelectOption.DisplayArmoprise.GetHashCode()))
                && (!selectOption.Contains(BaseSelectOption.DisplayCompareBakProfit.GetHashCode()))
                && (!selectOption.Contains(BaseSelectOption.DisplayWeiWaiAssistant.GetHashCode()));
            // The price and total columns can only appear for these four voucher type codes, read
            // here from PageParams and not from the static vchtype.
            bool docHasPrice = PageParams.GetValue<int>("vchtype").In(26, 30, 50, 203);
            // Kept in the user's session; GetSonData reads it on later calls to choose whether
            // deleted subclasses are returned.
            displayDeleted = selectOption.Contains(BaseSelectOption.DisplayDeleted.GetHashCode());

            // PriceColumnReplaceText is empty when the user holds right 1519 and "***" otherwise.
            bool allowViewSaleMoney = CommonFunc.GetLimit(1519);

            //ShowItems
            Context["ShowQty"] = ShowItems["ShowQty"] = showQty; //控制FooterBar中的数量显示
            // Each flag is written both to Context for the client and to this page's ShowItems,
            // which its PSelectorPagerSource.AddSummaryItems reads to build the footer totals.
            Context["ShowCostAndPrice"] = ShowItems["ShowCostAndPrice"] = selectOption.Contains(BaseSelectOption.DisplayCostAndPrice.GetHashCode());
            Context["ShowAssQty"] = ShowItems["ShowAssQty"] = (showQty && (!isChamberOrCost)); //控制辅助数量显示
            // Example: vchtype 26 with only DisplayQty chosen gives ShowPrice and ShowTotal both
            // true. Adding DisplayAvgInfo clears only ShowPrice, because ShowTotal does not test
            // it. Adding DisplaySellInfo clears both.
            Context["ShowPrice"] = ShowItems["ShowPrice"] = docHasPrice && showQty && (!isChamberOrCost) && (!disChamberSellLog) && (!disBillSellLog); //控制价格列显示
            Context["ShowTotal"] = ShowItems["ShowTotal"] = docHasPrice && showQty && (!isChamberOrCost) && (!disChamberSellLog); //控制金额列显示
            Context["PriceColumnReplaceText"] = ShowItems["PriceColumnReplaceText"] = allowViewSaleMoney ? "" : "***"; //进销价为空或者***
            Context["ShowBRFullName"] = ShowItems["ShowBRFullName"] = !isChamberOrCost; //控制货位控制列显示
            Context["ShowCustom"] = ShowItems["ShowCustom"] = !isChamberOrCost; //控制自定义属性列显示
            Context["ShowCustom3And4"] = ShowItems["ShowCustom3And4"] = !isChamberOrCost && GlobalStaticParams.CheckSysCon(143); //显示自定义属性3和自定义属性4
            Context["ShowBlockNo"] = ShowItems["ShowBlockNo"] = isChamberOrCost;//控制批号显示
            // Written only to Context, so the pager footer never sees it. It needs a voucher type
            // outside the four price types. Example: vchtype 0 with DisplayQty and none of the
            // three custom-goods options gives true.
            Context["ShowUnitOtherQty"] = (!docHasPrice && showQty) && disUnitOtherQty; //控制单位其他数量列 
        }

        #endregion

        protected override void SetQueryParams()
        {
            base.SetQueryParams();
            // KTypeID takes precedence over ktypeid, and "00000" is the default when neither is
            // set. FilterByQty defaults to 0.
            queryParams["ktypeID"] = PageParams.GetValue<string>("KTypeID", PageParams.GetValue<string>("ktypeid", "00000"));
            queryParams["FilterByQty"] = PageParams.GetValue<int>("FilterByQty", 0);
        }

        public string GetKtypeFullName(string ktypeid)
        {
            // A null, empty or default id returns an empty name without opening a connection.
            if (string.IsNullOrEmpty(ktypeid) || ktypeid == "00000") return "";
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@ktypeid", ktypeid);
                // Parameterized lookup; if several stock rows share the id, only the first row's
                // FullName is used.
                DataTable data = dbHelper.ExecuteSQL("SELECT FullName FROM dbo.Stock where typeid = @ktypeid");
                if (data.Rows.Count > 0)
                    return data.Rows[0][0].ToString();
                else
                    return "";
            }
        }

        /// <summary>
        /// 物资选择器的查询数据集
        /// </summary>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public override BaseSelectorPagerSource GetGridData(HashObject queryParams)
        {
            // The rights flag is written into the caller's queryParams, so the query procedures
            // receive it along with the other parameters.
            queryParams["IsManageRights"] = CheckBaseRights(); //增加管控标识
            // The source's ShowItems is set to this page's ShowItems, which SetGridColumnVisible
            // filled during Initialize.
            return new PSelectorPagerSource(AppUtils.ConnectionString, queryParams) { ShowItems = ShowItems };
        }

        [WebMethod, NeedSyncProxy]
        public DataRow[] GetSonData(HashObject param)
        {
            // The subclass table is filtered in memory. Normally only rows with deleted = 0 are
            // kept. When the session flag set by SetGridColumnVisible is on, every row is kept.
            DataTable sourceTable = BaseInfoProc.P_XIWA_GetGoodsSubClass(param);
            if (!displayDeleted)
                return sourceTable.Select("deleted = 0");
            else
                return sourceTable.Select("1=1");
        }

        public override string GetFullPath(string parid)
        {
            return CommonFunc.GetBaseFullPath("ptype", parid);
        }

        #region 判断用户对物资相关功能的权限

        [WebMethod, NeedSyncProxy]
        public bool GetDetailLimit(int functionno)
        {
            return CommonFunc.GetDetailLimit(functionno, 3);
        }

        #endregion

        /// <summary>
        /// 调用插件装载条形码
        /// </summary>
        /// <param name="plugInProcName">要调用的插件过程名</param>
        /// <param name="ptypeId">物资编号</param>
        /// <param name="searchFilter">条形码</param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public IHashObject PlugInLoadBarCode(string plugInProcName, string ptypeId, string searchFilter)
        {
            // The result stays at DefaultUnitId 0 and HasLoadUnit 0 in four cases: a blank
            // procedure name, no configured procedure, a name mismatch, or the procedure reporting
            // anything but 1. plugInProcName must not be null, because it is trimmed before the
            // check.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                IHashObject result = new HashObject();
                result["DefaultUnitId"] = 0;
                result["HasLoadUnit"] = 0;
                if (string.IsNullOrEmpty(plugInProcName.Trim()))
                    return result;

                // The client-supplied name only selects whether anything runs. It must equal the
                // configured name, ignoring case and surrounding spaces. The configured name is
                // the one executed.
                object configuredProc = dbHelper.ExecuteScalerSQL("Select ProcName From T_Inf_PlugIn_PtypeSelectBarCodeProc Where IsLoadBarCodeUnit = 1");
                string configuredProcName = (configuredProc == null ? "" : configuredProc.ToString().Trim());
                if (string.IsNullOrEmpty(configuredProcName)
                    || !string.Equals(configuredProcName, plugInProcName.Trim(), StringComparison.OrdinalIgnoreCase))
                    return result;

                IHashObject oParams = new HashObject();

                dbHelper.AddParameter("@PtypeId", ptypeId);
                dbHelper.AddParameter("@BarCode", searchFilter);
                // Both outputs start at 0 and are read back by name from oParams after the call.
                dbHelper.AddInputOutputParameter("@OutDefaultUnitId", 0);
                dbHelper.AddInputOutputParameter("@OutHasLoadUnit", 0);

                dbHelper.ExecuteOutputParameterProcedureAndReturnValue(configuredProcName, out oParams);

                // Values are copied into the result only when @OutHasLoadUnit is 1; with any other
                // flag, a returned unit id is dropped.
                if (oParams.GetValue<int>("@OutHasLoadUnit") == 1)
                {
                    result["DefaultUnitId"] = oParams.GetValue<int>("@OutDefaultUnitId");
                    result["HasLoadUnit"] = oParams.GetValue<int>("@OutHasLoadUnit");
                }
                return result;
            }

        }

        /// <summary>
        /// 根据功能开启状态及单据类型判断是否查询权限是否存在
        /// </summary>
        /// <returns></returns>
        protected override bool CheckBaseRights()
        {
            // Rights filtering applies only when the base check passes and
            // CommonFunc.UsePtypeRights is on. A false base result is returned without checking
            // the feature.
            bool result = base.CheckBaseRights();
            if (!result) return result;
            return CommonFunc.UsePtypeRights();
        }

        /// <summary>
        /// 根据是否有T_BasRight_PtyFilter配置读取物资数据
        /// </summary>
        /// <param name="tablename"></param>
        /// <returns></returns>
        public override System.Data.DataTable GetDataFromDB(string tablename)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                //计算sonnum,，如果为0的，那么就査不出来
                string sql;
                // With rights on, categories come from GetUserHasRightsP for the current operator;
                // otherwise all of Ptype is read. Both queries drop the "00000" id and rows whose
                // sonnum is 0, and sort by usercode, then typeid.
                if (CheckBaseRights())
                {
                    sql = @"Select ParId, typeid, FullName, leveal, sonnum from GetUserHasRightsP(@OperatorId) 
                                             where sonnum <> 0 and typeid <> '00000' 
                                             order by usercode, typeid";
                    dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                }
                else
                    sql = @"Select ParId, typeid, FullName, leveal, sonnum from Ptype
                            where sonnum <> 0 and typeid <> '00000' 
                            order by usercode, typeid";
                return dbHelper.ExecuteSQL(sql);
            }
        }

        [WebMethod, NeedSyncProxy]
        public DataRow GetSerialNoInfo(int vchtype, string sn)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql;
                // Voucher types 47 and 48 read FactGoodsStocksSN and also return the position code
                // and name. Other types read GoodsStocksSN with the same columns except position.
                if (vchtype.In(47, 48))
                    sql = @"Select a.Ktypeid,a.Custom1,a.Custom2,a.Custom3,a.Custom4,a.BlockNo,a.ProDate,a.Comment,a.Position,b.usercode as kusercode,b.fullname as kfullname,
                            c.fullname as c1fullname,d.fullname as c2fullname,e.fullname as c3fullname,f.fullname as c4fullname,g.usercode as psusercode,g.fullname as psfullname 
                            From FactGoodsStocksSN a 
                            left join Stock b on b.typeid = a.ktypeid  
                            left join custom1 c on c.typeid = a.Custom1
                            left join custom2 d on d.typeid = a.Custom2  
                            left join custom3 e on e.typeid = a.Custom3  
                            left join custom4 f on f.typeid = a.Custom4  
                            left join position g on g.typeid = a.Position    
                            Where a.SN = @SerialNo";
                else
                    sql = @"Select a.Ktypeid,a.Custom1,a.Custom2,a.Custom3,a.Custom4,a.BlockNo,a.ProDate,a.Comment,b.usercode as kusercode,b.fullname as kfullname,
                            c.fullname as c1fullname,d.fullname as c2fullname,e.fullname as c3fullname,f.fullname as c4fullname
                            From GoodsStocksSN a 
                            left join Stock b on b.typeid = a.ktypeid  
                            left join custom1 c on c.typeid = a.Custom1
                            left join custom2 d on d.typeid = a.Custom2  
                            left join custom3 e on e.typeid = a.Custom3  
                            left join custom4 f on f.typeid = a.Custom4    
                            Where a.SN = @SerialNo";

                dbHelper.AddParameter("@SerialNo", sn);
                DataTable dt = dbHelper.ExecuteSQL(sql);
                // Returns null for an unknown serial number. If several rows match, only the first
                // is returned.
                if (dt.Rows.Count == 0)
                    return null;
                return dt.Rows[0];
            }
        }

        [WebMethod, NeedSyncProxy]
        public bool HasKtypeRight(string ktypeid)
        {
            // A null or empty id counts as allowed, without a database call.
            if (string.IsNullOrEmpty(ktypeid))
                return true;
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@ktypeid", ktypeid);
                string sql = "Select dbo.GetHasOneKright(@OperatorId, @ktypeid)";
                // Access is granted only when the scalar function returns exactly 1.
                return dbHelper.ExecuteIntSQL(sql) == 1;
            }
        }
    }

    [Serializable]
    public class PSelectorPagerSource : BaseSelectorPagerSource
    {
        private bool isShowQtyFooter = false;
        // The page's own column flags, filled by PSelectorService.SetGridColumnVisible.
        public HashObject ShowItems = new HashObject();
        public PSelectorPagerSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            // The global quantity-footer switch is read once, when the source is constructed.
            isShowQtyFooter = CommonFunc.IsShowQtyFooter();
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            string filterStr = queryParams.GetValue<string>("filterStr", "");
            // parID must be present, since it is converted with ToString. The value "99999"
            // returns an empty table without querying. The tree query runs when filtering is off
            // or the filter text is empty, and only if FilterByQty is 0. Example: isFilter true,
            // empty filter text and FilterByQty 1 go to the list query.
            if (queryParams["parID"].ToString() == "99999")
                return new DataTable();
            else if ((!queryParams.GetValue<bool>("isFilter") || string.Empty.Equals(filterStr))
                && queryParams.GetValue<int>("FilterByQty") == 0)
            {
                return QueryTypeTree(dbHelper);
            }
            else
            {
                return QueryTypeList(dbHelper);
            }

        }

        private List<int> GetSelectOption()
        {
            List<int> options = new List<int>();
            // A missing SelectOption yields an empty list, which sends both queries to their
            // general goods procedures.
            object[] selectOptions = queryParams.GetValue<object[]>("SelectOption");
            if (selectOptions != null)
            {
                for (int i = 0; i < selectOptions.Length; i++)
                {
                    // Each element must be a boxed int; the unboxing cast throws for other types,
                    // such as a boxed long.
                    options.Add((int)selectOptions[i]);
                }
            }
            return options;

        }

        public void SetQueryParams(List<int> selectOption)
        {
            queryParams["showQty"] = selectOption.Contains(BaseSelectOption.DisplayQty.GetHashCode());  //显示数量
            // Formatting turns a null filter into an empty string for custom1.
            queryParams["custom1"] = string.Format("{0}", queryParams.GetValue<string>("filterStr"));
            // FAssistant1 comes from the first matching option, checked in this order:
            // DisplayArmoprise gives 1, DisplayForign gives 5, DisplayCompareProd gives 4. If none
            // matches, any value already in queryParams is kept.
            if (selectOption.Contains(BaseSelectOption.DisplayArmoprise.GetHashCode()))
                queryParams["FAssistant1"] = 1;
            else if (selectOption.Contains(BaseSelectOption.DisplayForign.GetHashCode()))
                queryParams["FAssistant1"] = 5;
            else if (selectOption.Contains(BaseSelectOption.DisplayCompareProd.GetHashCode()))
                queryParams["FAssistant1"] = 4;
            // custom2 repeats showQty as the string "1" or "0".
            if (selectOption.Contains(BaseSelectOption.DisplayQty.GetHashCode()))
            {
                queryParams["custom2"] = "1";
            }
            else
                queryParams["custom2"] = "0";
        }

        protected override DataTable QueryTypeTree(DbHelper dbHelper)
        {
            List<int> selectOption = GetSelectOption();
            SetQueryParams(selectOption);   //设置查询参数
            DataTable[] _result;
            // The first matching option decides the procedure, in this order: FactAssistant,
            // CompareBakProfit, WeiWaiAssistant, then any of the three common options, else the
            // general tree. The list query tests CompareBakProfit and WeiWaiAssistant before
            // FactAssistant, so with several options set the two queries can use different
            // procedures.
            if (selectOption.Contains(BaseSelectOption.DisplayFactAssistant.GetHashCode()))
                _result = BaseInfoProc.P_XIWA_GetFactGoodsTree(dbHelper, queryParams);
            else if (selectOption.Contains(BaseSelectOption.DisplayCompareBakProfit.GetHashCode()))
                _result = BaseInfoProc.P_XIWA_GetScGoodsTree(dbHelper, queryParams);
            else if (selectOption.Contains(BaseSelectOption.DisplayWeiWaiAssistant.GetHashCode()))  //如果要查询委外辅助属性物资信息时，调用定制存储过程
                _result = BaseInfoProc.P_XIWA_GetWeiWaiGoodsTree(dbHelper, queryParams);
            else if (selectOption.Contains(BaseSelectOption.DisplayArmoprise.GetHashCode()) ||
                selectOption.Contains(BaseSelectOption.DisplayForign.GetHashCode()) ||
                selectOption.Contains(BaseSelectOption.DisplayCompareProd.GetHashCode()))
                _result = BaseInfoProc.P_XIWA_GetCommGoodsTree(dbHelper, queryParams);

            else
                _result = BaseInfoProc.P_XIWA_GetGoodsTree(dbHelper, queryParams);
            // A second result table is stored in doSumTable, and the first table is returned as
            // the grid rows.
            if (_result.Length > 1)
                doSumTable = _result[1];
            return _result[0];
        }

        protected override DataTable QueryTypeList(DbHelper dbHelper)
        {
            List<int> selectOption = GetSelectOption();
            SetQueryParams(selectOption);
            DataTable[] _result;
            // Same procedure families as the tree query, in the order CompareBakProfit,
            // WeiWaiAssistant, FactAssistant, the common options, then the general list.
            if (selectOption.Contains(BaseSelectOption.DisplayCompareBakProfit.GetHashCode()))
                _result = BaseInfoProc.P_XIWA_GetScGoodsList(dbHelper, queryParams);
            else if (selectOption.Contains(BaseSelectOption.DisplayWeiWaiAssistant.GetHashCode()))  //如果要查询委外辅助属性物资信息时，调用定制存储过程
                _result = BaseInfoProc.P_XIWA_GetWeiWaiGoodsList(dbHelper, queryParams);
            else if (selectOption.Contains(BaseSelectOption.DisplayFactAssistant.GetHashCode()))
                _result = BaseInfoProc.P_XIWA_GetFactGoodsList(dbHelper, queryParams);
            else if (selectOption.Contains(BaseSelectOption.DisplayArmoprise.GetHashCode()) ||
                selectOption.Contains(BaseSelectOption.DisplayForign.GetHashCode()) ||
                selectOption.Contains(BaseSelectOption.DisplayCompareProd.GetHashCode()))
                _result = BaseInfoProc.P_XIWA_GetCommGoodsList(dbHelper, queryParams);
            else
                _result = BaseInfoProc.P_XIWA_GetGoodsList(dbHelper, queryParams);
            if (_result.Length > 1)
                doSumTable = _result[1];
            return _result[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // Without sum data, no footer items are added at all.
            IHashObject result = GetSumData();

            if (result == null || result.Count == 0)
                return;
            // Quantity totals need both the global footer switch and this page's ShowQty flag.
            // otherqty, assqty1 and assqty2 are added only when the sum data contains those keys,
            // and the assistant quantities also need their own footer switch.
            if (isShowQtyFooter)
            {
                // Reads the ShowItems of the page that built this source.
                if (ShowItems.GetValue<bool>("ShowQty", false))
                {
                    items.Add("qty", result["qty"]);
                    if (result.ContainsKey("otherqty"))
                        items.Add("otherqty", result["otherqty"]);
                    if (CommonFunc.IsShowAssistantQtyFooter())
                    {
                        if (result.ContainsKey("assqty1"))
                            items.Add("assqty1", result["assqty1"]);
                        if (result.ContainsKey("assqty2"))
                            items.Add("assqty2", result["assqty2"]);
                    }
                }
            }
            // The total depends only on ShowTotal, regardless of the quantity footer switch.
            if (ShowItems.GetValue<bool>("ShowTotal", false))
                items.Add("total", result["total"]);
        }
    }



}
