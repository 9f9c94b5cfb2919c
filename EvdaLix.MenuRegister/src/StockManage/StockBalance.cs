/*
 * Registers the stock-management report menu entries. Each class implements IMenu, and its
 * LoadMenu opens one report page: a .gaml file under StockManage/Report, resolved against
 * ClientParamComm.startupPath. Entries follow three paths. Most build a ReportQueryCondition from
 * a fresh TBasicParams and pass its condition and the page path to a MenuFunc loader. Others fill
 * a HashObject with the caller's powerDetailStr and fixed defaults and open the page through
 * PageManager.ShowPage. The two distribution reports first show a query form and fill their
 * parameters from its Ok handler. No class keeps fields, and every LoadMenu call builds new
 * parameter objects, so each click starts from the same defaults.
 */
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.StockManage
{
    /// <summary>
    /// Menu entry for the goods stock balance report, loaded through MenuFunc.LoadMenu with a
    /// condition produced by ReportQueryCondition rather than a hand-filled parameter table.
    /// </summary>
    public class GoodsStocksBalanceMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            // The TBasicParams instance is only handed to the ReportQueryCondition constructor; in
            // this method the condition object returned by GoodsStocksBalanceCondition is what
            // reaches MenuFunc.
            TBasicParams  baseParams = new TBasicParams();
            ReportQueryCondition condition = new ReportQueryCondition(baseParams);
            // The page path is startupPath followed by the fixed relative part, so a startup path
            // of D:\Client yields D:\Client/StockManage/Report/GoodsStocksBalance.gaml. The
            // trailing true is passed through as is, while most MenuFunc loader calls in this file
            // pass false.
            MenuFunc.LoadMenu(
       condition.GoodsStocksBalanceCondition(),
          string.Format("{0}/StockManage/Report/GoodsStocksBalance.gaml", ClientParamComm.startupPath),
      parameters.LoadParams, true);
        }
    }


    /// <summary>
    /// 虚仓库存状态表
    /// </summary>
    public class VirtualStoreStateMenu : IMenu
    {
        /// <summary>
        /// Uses LoadMenuMul, which takes a hash of page parameters in addition to the condition and
        /// the load parameters.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams baseParams = new TBasicParams();
            ReportQueryCondition condition = new ReportQueryCondition(baseParams);
            IHashObject parms = new HashObject();
            // powerdetail copies the caller's powerDetailStr so the opened page receives it
            // together with the condition.
            parms["powerdetail"] = parameters.LoadParams.powerDetailStr;
            // IsList 0, PTypeId "00000" and NType 0 are fixed starting values; the table is
            // created on every call, so nothing from an earlier opening carries over.
            parms["IsList"] = 0;
            parms["PTypeId"] = "00000";
            parms["NType"] = 0;       
            MenuFunc.LoadMenuMul(
           condition.VirtualStoreCondition(),
           string.Format("{0}/StockManage/Report/virtualstorestate.gaml", ClientParamComm.startupPath),
          parms, parameters.LoadParams, false);
        }
    }


    public class ProduceModelMenu : IMenu
    {
        /// <summary>
        /// Opens the page directly with only powerdetail set; there is no condition object or query
        /// step for this report.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject baseParams = new HashObject();
            baseParams["powerdetail"] = parameters.LoadParams.powerDetailStr;
            PageManager.ShowPage(
          string.Format("{0}/StockManage/Report/ProduceModel.gaml", ClientParamComm.startupPath),
         baseParams);
        }
    }


    //仓库分布统计表
    public class StockDistributingMenu : IMenu
    {
        /// <summary>
        /// Shows a query form first and opens the distribution report only from that form's Ok
        /// handler.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            // Defaults are stored before the form is shown: Dbname "V_GoodSStocks", PTypeId
            // "00000", cMode "G" and Custom1 0. EndDate is not set here; it is added only when the
            // form raises Ok.
            IHashObject  baseParams=new HashObject();
            baseParams["powerdetail"] = parameters.LoadParams.powerDetailStr;
            baseParams["Dbname"] = "V_GoodSStocks";
            baseParams["PTypeId"] = "00000";
            baseParams["cMode"] = "G";
            baseParams["Custom1"] = 0;
            // ShowModal returns the query Form, and the Ok handler below is attached to that
            // instance.
            Form queryForm = PageManager.ShowModal(
          string.Format("{0}/StockManage/Report/StockDistributingMyQuery.gaml", ClientParamComm.startupPath));
            // The handler closes over baseParams and queryForm. On Ok it copies the form's groupid
            // into Custom1, replacing the 0 default, and copies PTypeId and EndDate under the same
            // key names. Dbname, cMode and powerdetail keep the values set above. If Ok is never
            // raised, the report page is never opened.
            queryForm.Ok += delegate(object senderin, System.ComponentModel.CancelEventArgs ein)
            {
                baseParams["Custom1"] = queryForm.PageParams["groupid"];
                baseParams["PTypeId"] = queryForm.PageParams["PTypeId"];
                baseParams["EndDate"] = queryForm.PageParams["EndDate"];
                // Opens through MenuFunc.ShowPage with true. CurrStockDistributingMenu calls
                // PageManager.ShowPage directly for the same page.
                MenuFunc.ShowPage(
             string.Format("{0}/StockManage/Report/StockDistributing.gaml", ClientParamComm.startupPath),
                baseParams,true);
            };         
        }
    }


    /// <summary>
    /// Variant of the distribution report that opens immediately when the group list is small. It
    /// falls back to the query form when the list is large.
    /// </summary>
    public class CurrStockDistributingMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject baseParams = new HashObject();           
            baseParams["powerdetail"] = parameters.LoadParams.powerDetailStr;
            baseParams["Dbname"] = "V_GoodSStocks";
            baseParams["PTypeId"] = "00000";
            baseParams["cMode"] = "G";
            baseParams["Custom1"] = 0;
            // EndDate is preset to the current log-on date, so the direct path below has a date
            // even though no form is shown.
            baseParams["EndDate"] = GlobalStaticParams.CurrLogOnDate;            
            MenuCheckAction actions = new MenuCheckAction();
            // GetDistributingGroups is called with "N", "G", two empty strings and 0. Only the
            // Count of the returned list is used, to decide which path to take.
            System.Collections.IList grouplist = actions.GetDistributingGroups("N", "G", "", "", 0);
            // More than 80 groups sends the user to the query form. For example, 81 groups shows
            // the form, while 80, or any smaller count including 0, opens the report directly with
            // the defaults.
            if (grouplist.Count > 80)
            {
                Form queryForm = PageManager.ShowModal(string.Format("{0}/StockManage/Report/StockDistributingMyQuery.gaml", ClientParamComm.startupPath));
                // On Ok, the form's EndDate replaces the log-on date set above, so that date
                // survives only on the direct path. groupid goes into Custom1 as in
                // StockDistributingMenu.
                queryForm.Ok += delegate(object senderin, System.ComponentModel.CancelEventArgs ein)
                {
                    baseParams["Custom1"] = queryForm.PageParams["groupid"];
                    baseParams["PTypeId"] = queryForm.PageParams["PTypeId"];
                    baseParams["EndDate"] = queryForm.PageParams["EndDate"];
                    PageManager.ShowPage(
               string.Format("{0}/StockManage/Report/StockDistributing.gaml", ClientParamComm.startupPath),
             baseParams);
                };
            }
            else
                PageManager.ShowPage(
                  string.Format("{0}/StockManage/Report/StockDistributing.gaml", ClientParamComm.startupPath),baseParams);
        }

    }


    //商品售价跟踪表
    public class PriceFollowMenu : IMenu
    {
        /// <summary>
        /// Loads through MenuFunc.LoadReport. That loader takes an extra mode string, here "R",
        /// between the page path and the load parameters, and the string is passed unchanged.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams  baseParams = new TBasicParams();
            ReportQueryCondition condition = new ReportQueryCondition(baseParams);
            MenuFunc.LoadReport(
           condition.PriceFollowCondition(),

          string.Format("{0}/StockManage/Report/PriceFollow.gaml", ClientParamComm.startupPath),
        "R",parameters.LoadParams,false);
        }

    }


    #region 20121022 批次汇总表
    /// <summary>
    /// Same condition and page as StockBatchNumberGatherMenu. The only difference is the final flag
    /// to MenuFunc.LoadMenu: true here, false there.
    /// </summary>
    public class CMStockBatchNumberGatherMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams baseParams = new TBasicParams();
            ReportQueryCondition condition = new ReportQueryCondition(baseParams);
            MenuFunc.LoadMenu(
           condition.StockBatchNumberGatherCondition(),
          string.Format("{0}/StockManage/Report/StockBatchNumberGather.gaml", ClientParamComm.startupPath),
         parameters.LoadParams, true);
        }
    }
    /// <summary>
    /// Counterpart of CMStockBatchNumberGatherMenu that passes false as the final argument.
    /// </summary>
    public class StockBatchNumberGatherMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams baseParams = new TBasicParams();
            ReportQueryCondition condition = new ReportQueryCondition(baseParams);
            MenuFunc.LoadMenu(
           condition.StockBatchNumberGatherCondition(),
          string.Format("{0}/StockManage/Report/StockBatchNumberGather.gaml", ClientParamComm.startupPath),
         parameters.LoadParams,false);
        }
    }
    #endregion
    #region 批次数量汇总表
    /// <summary>
    /// Passes exactly the same arguments as StockBatchNumberQuntityGatherMenu, final false
    /// included, so both entries load the report identically.
    /// </summary>
    public class CMStockBatchNumberQuntityGatherMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams baseParams = new TBasicParams();
            ReportQueryCondition condition = new ReportQueryCondition(baseParams);
            MenuFunc.LoadMenu(
           condition.StockBatchNumberQtyGatherCondition(),
          string.Format("{0}/StockManage/Report/StockBatchNumberQuntityGather.gaml", ClientParamComm.startupPath),
          parameters.LoadParams, false);
        }
    }
    /// <summary>
    /// Batch quantity summary entry, identical in its call to CMStockBatchNumberQuntityGatherMenu.
    /// </summary>
    public class StockBatchNumberQuntityGatherMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams baseParams = new TBasicParams();
            ReportQueryCondition condition = new ReportQueryCondition(baseParams);
            MenuFunc.LoadMenu(
           condition.StockBatchNumberQtyGatherCondition(),
          string.Format("{0}/StockManage/Report/StockBatchNumberQuntityGather.gaml", ClientParamComm.startupPath),
         parameters.LoadParams, false);
        }
    }
    #endregion
    #region 保质期临期选择表
    /// <summary>
    /// Loads the expiry-selection report with the condition built by KeepQualitySelect and false as
    /// the final flag.
    /// </summary>
    public class KeepQualitySelectMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams baseParams = new TBasicParams();
            ReportQueryCondition condition = new ReportQueryCondition(baseParams);
            MenuFunc.LoadMenu(
           condition.KeepQualitySelect(),
          string.Format("{0}/StockManage/Report/KeepQualitySelect.gaml", ClientParamComm.startupPath),
         parameters.LoadParams, false);
        }
    }
    #endregion

    #region 01.01.02.19.02 批次明细表
    /// <summary>
    /// Batch detail list through LoadReport with mode "H". It differs from StockBatchNumberListMenu
    /// only in passing true as the last argument.
    /// </summary>
    public class CMStockBatchNumberListMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams baseParams = new TBasicParams();
            ReportQueryCondition condition = new ReportQueryCondition(baseParams);
            MenuFunc.LoadReport(
           condition.StockBatchNumberListCondition(),
          string.Format("{0}/StockManage/Report/StockBatchNumberList.gaml", ClientParamComm.startupPath),
            "H",parameters.LoadParams, true);
        }
    }
    /// <summary>
    /// Same LoadReport call as CMStockBatchNumberListMenu, with mode "H" and false as the final
    /// flag.
    /// </summary>
    public class StockBatchNumberListMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams baseParams = new TBasicParams();
            ReportQueryCondition condition = new ReportQueryCondition(baseParams);
            MenuFunc.LoadReport(
           condition.StockBatchNumberListCondition(),
          string.Format("{0}/StockManage/Report/StockBatchNumberList.gaml", ClientParamComm.startupPath),
            "H",parameters.LoadParams , false);
        }
    }
    /// <summary>
    /// Batch quantity list through LoadReport with mode "Q". Its arguments match
    /// StockBatchNumberQuantityListMenu exactly.
    /// </summary>
    public class CMStockBatchNumberQuantityListMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams baseParams = new TBasicParams();
            ReportQueryCondition condition = new ReportQueryCondition(baseParams);
            MenuFunc.LoadReport(
           condition.StockBatchNumberQtyListCondition(),
          string.Format("{0}/StockManage/Report/StockBatchNumberQuantityList.gaml", ClientParamComm.startupPath),
            "Q", parameters.LoadParams, false);
        }
    }
    /// <summary>
    /// Batch quantity list entry with the same condition, page, mode "Q" and flag as
    /// CMStockBatchNumberQuantityListMenu.
    /// </summary>
    public class StockBatchNumberQuantityListMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams baseParams = new TBasicParams();
            ReportQueryCondition condition = new ReportQueryCondition(baseParams);
            MenuFunc.LoadReport(
           condition.StockBatchNumberQtyListCondition(),
          string.Format("{0}/StockManage/Report/StockBatchNumberQuantityList.gaml", ClientParamComm.startupPath),
            "Q", parameters.LoadParams, false);

        }
    }
    #endregion

    #region 畅销表
    /// <summary>
    /// Best-seller report through LoadMenuMul, so the extra parameter table is passed alongside the
    /// condition.
    /// </summary>
    public class WellSaleStockMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams baseParams = new TBasicParams();
            IHashObject condParams = new HashObject();
            // Qty is stored as the double 0d, so the page receives a floating-point zero rather
            // than an integer.
            condParams["Qty"] = 0d;
            ReportQueryCondition condition = new ReportQueryCondition(baseParams);
            MenuFunc.LoadMenuMul(
            condition.WellSaleCondition(),
           string.Format("{0}/StockManage/Report/WellSaleStock.gaml", ClientParamComm.startupPath),
           condParams, parameters.LoadParams, false);
        }
    }
    #endregion
    #region 滞销表
    /// <summary>
    /// Slow-seller report. It reuses WellSaleCondition, the same condition builder as
    /// WellSaleStockMenu, but opens BadSaleStock.gaml.
    /// </summary>
    public class BadSaleStockMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams baseParams = new TBasicParams();
            IHashObject condParams = new HashObject();
            condParams["Qty"] = 0d;
            // Besides Qty 0d, this entry adds IsCheck set to false, which the best-seller entry
            // does not send.
            condParams["IsCheck"] = false;
            ReportQueryCondition condition = new ReportQueryCondition(baseParams);
            MenuFunc.LoadMenuMul(
            condition.WellSaleCondition(),
           string.Format("{0}/StockManage/Report/BadSaleStock.gaml", ClientParamComm.startupPath),
           condParams, parameters.LoadParams, false);
        }
    }
    #endregion
    #region 库存警示表
    /// <summary>
    /// Opens the stock warning page directly, with lMode 1 and KTypeId "00000" as starting values
    /// next to powerdetail.
    /// </summary>
    public class QryStocksWarnMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject parms = new HashObject();
            parms["powerdetail"] = parameters.LoadParams.powerDetailStr;
            parms["lMode"] = 1;
            parms["KTypeId"] = "00000";
            PageManager.ShowPage(
          string.Format("{0}/StockManage/Report/QryStocksWarn.gaml", ClientParamComm.startupPath), parms);
        }
    }
    /// <summary>
    /// Partial stock warning page, opened with only powerdetail and no preset mode or id.
    /// </summary>
    public class QryPartStocksWarnMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject parms = new HashObject();
            parms["powerdetail"] = parameters.LoadParams.powerDetailStr;
            PageManager.ShowPage(
          string.Format("{0}/StockManage/Report/QryPartStocksWarn.gaml", ClientParamComm.startupPath), parms);
        }
    }
    #endregion

    #region 汇总表
    /// <summary>
    /// Stock summary through LoadMenuMul, using the CondStocksFact condition plus a table holding
    /// powerdetail and cMode "N".
    /// </summary>
    public class GoodsStocksFactMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams baseParams = new TBasicParams();
            ReportQueryCondition condition = new ReportQueryCondition(baseParams);
            IHashObject parms = new HashObject();
            parms["powerdetail"] = parameters.LoadParams.powerDetailStr;
            parms["cMode"] = "N";    
            MenuFunc.LoadMenuMul(
          condition.CondStocksFact(),
         string.Format("{0}/StockManage/Report/GoodsStocksFact.gaml", ClientParamComm.startupPath),
          parms,parameters.LoadParams, false);
            
        }
    }

    /// <summary>
    /// Stock detail report, loaded with GoodsStocksDetailCondition and false as the final flag.
    /// </summary>
    public class GoodsStocksDetailMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams baseParams = new TBasicParams();
            ReportQueryCondition condition = new ReportQueryCondition(baseParams);
            MenuFunc.LoadMenu(
          condition.GoodsStocksDetailCondition(),
         string.Format("{0}/StockManage/Report/GoodsStocksDetail.gaml", ClientParamComm.startupPath),
          parameters.LoadParams, false);
        }
    }

    /// <summary>
    /// Stock difference report, loaded the same way with GoodsStocksDiffCondition.
    /// </summary>
    public class GoodsStocksDiffMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams baseParams = new TBasicParams();
            ReportQueryCondition condition = new ReportQueryCondition(baseParams);
            MenuFunc.LoadMenu(
          condition.GoodsStocksDiffCondition(),
         string.Format("{0}/StockManage/Report/GoodsStocksDiff.gaml", ClientParamComm.startupPath),
          parameters.LoadParams, false);
        }
    }

    #endregion

    #region 库存现有量汇总表
    /// <summary>
    /// On-hand summary report, using the CondGoodsStocksFactStateKtype condition builder.
    /// </summary>
    public class GoodsStocksFactStateMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams baseParams = new TBasicParams();
            ReportQueryCondition condition = new ReportQueryCondition(baseParams);
            MenuFunc.LoadMenu(
          condition.CondGoodsStocksFactStateKtype(),
         string.Format("{0}/StockManage/Report/GoodsStocksFactState.gaml", ClientParamComm.startupPath),
          parameters.LoadParams, false);
        }
    }
    #endregion

    #region 货位总账
    /// <summary>
    /// Position ledger entry. It uses MenuFunc.LoadDynamicCondReport, which takes a title string
    /// first and a flag, then the page path, this table, the load parameters and two more flags.
    /// </summary>
    public class PositionGeneralLedgerMenu : IMenu 
    {
        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject condParams = new HashObject();
            condParams["powerdetail"] = parameters.LoadParams.powerDetailStr;
            // The key is written CMode, and its value is the string "1" rather than a number.
            condParams["CMode"] = "1";
            MenuFunc.LoadDynamicCondReport("货位总账", true,
                string.Format("{0}/StockManage/Report/ReportPositionGeneralLedger.gaml", 
                         ClientParamComm.startupPath), condParams, parameters.LoadParams, false, false);
                        
        }
    }
    #endregion


    #region 在库货位统计表
    /// <summary>
    /// Opens the in-stock position statistics page with a table holding only powerdetail.
    /// </summary>
    public class GoodsStocksFactPositionFreeMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject IndexPage = new HashObject();
            IndexPage["powerdetail"] = parameters.LoadParams.powerDetailStr;
            PageManager.ShowPage(string.Format("{0}/StockManage/Report/GoodsStocksFactPositionFree.gaml", 
                   ClientParamComm.startupPath), IndexPage);
        }
    }
    #endregion

    #region 期初明细账表
    /// <summary>
    /// Opens IniGoodsStocksFactDetail.gaml with only powerdetail, the same page and parameters as
    /// IniGoodsStocksFactMenu.
    /// </summary>
    public class IniOverGoodsStocksFactMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject baseParams = new HashObject();
            baseParams["powerdetail"] = parameters.LoadParams.powerDetailStr;
            PageManager.ShowPage(
          string.Format("{0}/StockManage/Report/IniGoodsStocksFactDetail.gaml", ClientParamComm.startupPath),
         baseParams);
        }
    }
    /// <summary>
    /// Same page and parameters as IniOverGoodsStocksFactMenu. IniGoodsStocksFactDetailMenu opens
    /// this page too, but also presets PTypeId and KTypeId.
    /// </summary>
    public class IniGoodsStocksFactMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject baseParams = new HashObject();
            baseParams["powerdetail"] = parameters.LoadParams.powerDetailStr;
            PageManager.ShowPage(
          string.Format("{0}/StockManage/Report/IniGoodsStocksFactDetail.gaml", ClientParamComm.startupPath),
         baseParams);
        }
    }
    #endregion

    #region 期初汇总表
    /// <summary>
    /// Opening-balance summary page, opened with only powerdetail.
    /// </summary>
    public class IniGoodsStockGroupMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject baseParams = new HashObject();
            baseParams["powerdetail"] = parameters.LoadParams.powerDetailStr;
            PageManager.ShowPage(
          string.Format("{0}/StockManage/Report/IniGoodsStockGroup.gaml", ClientParamComm.startupPath),
         baseParams);
        }
    }
    /// <summary>
    /// Opening-balance summary page for IniGoodsStocksFactGroup.gaml, with only powerdetail.
    /// </summary>
    public class IniGoodsStocksFactGroupMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject baseParams = new HashObject();
            baseParams["powerdetail"] = parameters.LoadParams.powerDetailStr;
            PageManager.ShowPage(
          string.Format("{0}/StockManage/Report/IniGoodsStocksFactGroup.gaml", ClientParamComm.startupPath),
         baseParams);
        }
    }
    /// <summary>
    /// Opening-balance summary page for IniGoodsStocksComGroup.gaml, with only powerdetail.
    /// </summary>
    public class IniGoodsStocksComGroupMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject baseParams = new HashObject();
            baseParams["powerdetail"] = parameters.LoadParams.powerDetailStr;
            PageManager.ShowPage(
          string.Format("{0}/StockManage/Report/IniGoodsStocksComGroup.gaml", ClientParamComm.startupPath),
         baseParams);
        }
    }
    #endregion

    #region 期初明细表
    /// <summary>
    /// Opening-balance detail page. PTypeId and KTypeId both start at "00000" and are stored before
    /// powerdetail.
    /// </summary>
    public class IniGoodsStocksDetailMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject baseParams = new HashObject();
            baseParams["PTypeId"] = "00000";
            baseParams["KTypeId"] = "00000";
            baseParams["powerdetail"] = parameters.LoadParams.powerDetailStr;
            PageManager.ShowPage(
          string.Format("{0}/StockManage/Report/IniGoodsStocksDetail.gaml", ClientParamComm.startupPath),
         baseParams);
        }
    }
    /// <summary>
    /// Same preset ids as IniGoodsStocksDetailMenu, opening IniGoodsStocksFactDetail.gaml, the page
    /// the two entries above open without ids.
    /// </summary>
    public class IniGoodsStocksFactDetailMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject baseParams = new HashObject();
            baseParams["PTypeId"] = "00000";
            baseParams["KTypeId"] = "00000";
            baseParams["powerdetail"] = parameters.LoadParams.powerDetailStr;
            PageManager.ShowPage(
          string.Format("{0}/StockManage/Report/IniGoodsStocksFactDetail.gaml", ClientParamComm.startupPath),
         baseParams);
        }
    }
    /// <summary>
    /// Opening-balance detail page for IniGoodsStocksComDetail.gaml, with the same "00000" presets
    /// for PTypeId and KTypeId.
    /// </summary>
    public class IniGoodsStocksComDetailMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject baseParams = new HashObject();
            baseParams["PTypeId"] = "00000";
            baseParams["KTypeId"] = "00000";
            baseParams["powerdetail"] = parameters.LoadParams.powerDetailStr;
            PageManager.ShowPage(
          string.Format("{0}/StockManage/Report/IniGoodsStocksComDetail.gaml", ClientParamComm.startupPath),
         baseParams);
        }
    }
    #endregion

    #region 期初在制品物资余额表
    /// <summary>
    /// Opening work-in-process material balance page, opened with only powerdetail.
    /// </summary>
    public class IniWorkShopMaterialBalanceMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject baseParams = new HashObject();
            baseParams["powerdetail"] = parameters.LoadParams.powerDetailStr;
            PageManager.ShowPage(
              string.Format("{0}/StockManage/Report/IniWorkShopMaterialBalance.gaml", ClientParamComm.startupPath),
                 baseParams);
        }
    }
    #endregion

    #region 期初在制品物资明细表
    /// <summary>
    /// Opening work-in-process material detail page. Its preset ids are PTypeId and WTypeId, both
    /// "00000", in place of KTypeId.
    /// </summary>
    public class IniWorkShopMaterialDetailMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject baseParams = new HashObject();
            baseParams["PTypeId"] = "00000";
            baseParams["WTypeId"] = "00000";
            baseParams["powerdetail"] = parameters.LoadParams.powerDetailStr;
            PageManager.ShowPage(
          string.Format("{0}/StockManage/Report/IniWorkShopMaterialDetail.gaml", ClientParamComm.startupPath),
         baseParams);
        }
    }
    #endregion

    #region 2013-05-05  委外组件物资余额表
    /// <summary>
    /// Opening subcontract material balance page, opened with only powerdetail, like the other
    /// opening-balance summary entries.
    /// </summary>
    public class IniSubcontractMaterialBalanceMenu : IMenu 
    {
        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject baseParams = new HashObject();
            baseParams["powerdetail"] = parameters.LoadParams.powerDetailStr;
            PageManager.ShowPage(
              string.Format("{0}/StockManage/Report/IniSubcontractMaterialBalance.gaml", ClientParamComm.startupPath),
                 baseParams);
        }
    }
    #endregion
}
