/*
 * Each class implements IMenu with one LoadMenu that builds a fresh HashObject of parameters and
 * hands it, with a page URI, to PageManager. Every entry copies
 * parameters.LoadParams.powerDetailStr into "powerdetail". The list menus also add BaseMode,
 * IsGroup, ParTypeId, BasicTable and BasicName, while the other entries add their own keys or
 * nothing more. The URI is a module folder and a relative .gaml path joined by a slash. The three
 * Common/Selector pages and PtypePriceSetting open through ShowModal and the rest through
 * ShowPage; no state is kept between calls.
 */
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using ClientCommonLibrary.Common;
using CommonClient.Common;



namespace EvdaLix.MenuRegister.BasicInfo
{
    /// <summary>
    /// 供应商列表
    /// </summary>
    public class StypeListMenu : IMenu
    {
        /// <summary>
        /// If parameters or its LoadParams is a null reference, this member access throws before
        /// any page opens. The powerDetailStr value itself is passed on unchanged.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            // A new map on every call, so keys set for one page never carry over into another
            // menu's page.
            Carpa.Collections.IHashObject qparam = new Carpa.Collections.HashObject();
            qparam["powerdetail"] = parameters.LoadParams.powerDetailStr;
            qparam["BaseMode"] = "B";
            qparam["IsGroup"] = true;
            // The same "00000" literal goes into ParTypeId in StypeListMenu, KtypeListMenu,
            // EmployeeListMenu, PositionListMenu and TItypeListMenu.
            qparam["ParTypeId"] = "00000";
            qparam["BasicTable"] = "btype";
            qparam["BasicName"] = "供应商";
            // Formats to "IndustryTrade/BasicInfo/Report/BtypeList.gaml", so this menu opens the
            // btype list page with BasicTable "btype".
            string pageUri = string.Format("{0}/{1}","IndustryTrade", "BasicInfo/Report/BtypeList.gaml");
            PageManager.ShowPage(pageUri, qparam);
        }
    }

    /// <summary>
    /// 仓库列表
    /// </summary>
    public class KtypeListMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            Carpa.Collections.IHashObject qparam = new Carpa.Collections.HashObject();
            qparam["powerdetail"] = parameters.LoadParams.powerDetailStr;
            // BaseMode is "K" while BasicTable is "stock", so the table name is not built from the
            // mode letter and both must be kept in step with KtypeList.gaml by hand.
            qparam["BaseMode"] = "K";
            qparam["IsGroup"] = true;
            qparam["ParTypeId"] = "00000";
            qparam["BasicTable"] = "stock";
            qparam["BasicName"] = "仓库";
            string pageUri = string.Format("{0}/{1}","IndustryTrade", "BasicInfo/Report/KtypeList.gaml");
            PageManager.ShowPage(pageUri, qparam);
        }
    }

    /// <summary>
    /// 职员列表
    /// </summary>
    public class EmployeeListMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            Carpa.Collections.IHashObject qparam = new Carpa.Collections.HashObject();
            qparam["powerdetail"] = parameters.LoadParams.powerDetailStr;
            qparam["BaseMode"] = "E";
            qparam["IsGroup"] = true;
            qparam["ParTypeId"] = "00000";
            // Lower-case "employee" table with BaseMode "E"; the URI gets a space after the comma,
            // which changes nothing in the formatted result.
            qparam["BasicTable"] = "employee";
            qparam["BasicName"] = "职员";
            string pageUri = string.Format("{0}/{1}", "IndustryTrade", "BasicInfo/Report/EmployeeList.gaml");
            PageManager.ShowPage(pageUri, qparam);
        }
    }
    /// <summary>
    /// 汇总方式
    /// </summary>
    public class SummaryListMenu : IMenu
    {
        /// <summary>
        /// Unlike the list menus, this sends only BaseMode "SU" and cMode "B", with no group or
        /// table keys, and opens the Common module's selector page through ShowModal.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            Carpa.Collections.IHashObject qparam = new Carpa.Collections.HashObject();
            qparam["powerdetail"] = parameters.LoadParams.powerDetailStr;
            qparam["BaseMode"] = "SU";
            qparam["cMode"] = "B";
            string pageUri = string.Format("{0}/{1}", "Common", "Selector/SummaryList.gaml");
            PageManager.ShowModal(pageUri, qparam);
        }
    }
    /// <summary>
    /// 表格设置
    ///默认的自定义模块设置
    /// </summary>
    public class UserDefinedSetMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            Carpa.Collections.IHashObject qparam = new Carpa.Collections.HashObject();
            qparam["powerdetail"] = parameters.LoadParams.powerDetailStr;
            // FilterStr starts as an empty string and IsSelect as false.
            qparam["FilterStr"] = "";
            qparam["IsSelect"] = false;
            string pageUri = string.Format("{0}/{1}", "Common", "Selector/UserDefinedSet.gaml");
            PageManager.ShowModal(pageUri, qparam);
        }

    }
    /// <summary>
    /// 使用外币菜单
    /// </summary>
    public class UseForeignCurrencyMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            // Uses the short IHashObject and HashObject names through the Carpa.Collections using
            // directive; these are the same types the other menus spell out in full.
            IHashObject qparam = new HashObject();

            qparam["powerdetail"] = parameters.LoadParams.powerDetailStr;
            // The only extra key here is NotTc, set to true.
            qparam["NotTc"] = true;
            string pageUri = string.Format("{0}/{1}", "Common", "Selector/UseForeignCurrency.gaml");
            PageManager.ShowModal(pageUri, qparam);
        }
    }
    /// <summary>
    /// 货位列表
    /// </summary>
    public class PositionListMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            Carpa.Collections.IHashObject qparam = new Carpa.Collections.HashObject();
            qparam["powerdetail"] = parameters.LoadParams.powerDetailStr;
            qparam["BaseMode"] = "PS";
            qparam["IsGroup"] = true;
            qparam["ParTypeId"] = "00000";
            // BaseMode "PS" pairs with the "position" table and PositionList.gaml.
            qparam["BasicTable"] = "position";
            qparam["BasicName"] = "货位";
            string pageUri = string.Format("{0}/{1}","IndustryTrade", "BasicInfo/Report/PositionList.gaml");
            PageManager.ShowPage(pageUri, qparam);
        }
    }
    /// <summary>
    /// 供应商其他代码
    /// </summary>
    public class BtypeOtherCodeMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            // Only powerdetail is sent, with no mode or table keys, to
            // "IndustryTrade/BasicInfo/Report/BtypeOtherCodeList.gaml".
            IHashObject qparam = new HashObject();
            qparam["powerdetail"] = parameters.LoadParams.powerDetailStr;
            string pageUri = string.Format("{0}/{1}", "IndustryTrade", "BasicInfo/Report/BtypeOtherCodeList.gaml");
            PageManager.ShowPage(pageUri, qparam);
        }
    }
    /// <summary>
    /// 设置供应商存货价格
    /// </summary>
    public class PtypePriceSettingMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject qparam = new HashObject();
            qparam["powerdetail"] = parameters.LoadParams.powerDetailStr;
            string pageUri = string.Format("{0}/{1}", "IndustryTrade", "BasicInfo/BusinessManage/PtypePriceSetting.gaml");
            // The only IndustryTrade page here opened through ShowModal rather than ShowPage.
            PageManager.ShowModal(pageUri, qparam);
        }
    }
    /// <summary>
    /// 检验项目列表
    /// </summary>
    public class TItypeListMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            Carpa.Collections.IHashObject qparam = new Carpa.Collections.HashObject();
            qparam["powerdetail"] = parameters.LoadParams.powerDetailStr;
            qparam["BaseMode"] = "TI";
            qparam["IsGroup"] = true;
            qparam["ParTypeId"] = "00000";
            // The table name "TestItem" is mixed case, unlike the other BasicTable values.
            qparam["BasicTable"] = "TestItem";
            qparam["BasicName"] = "检验项目";
            string pageUri = string.Format("{0}/{1}", "IndustryTrade", "BasicInfo/Report/TItypeList.gaml");
            PageManager.ShowPage(pageUri, qparam);
        }
    }

    /// <summary>
    /// 客户协议价格
    /// </summary>
    public class CustomerAgreeMentPriceMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            // This menu and the two after it send only powerdetail and open BusinessManage pages
            // through ShowPage.
            IHashObject qparam = new HashObject();
            qparam["powerdetail"] = parameters.LoadParams.powerDetailStr;
            string pageUri = string.Format("{0}/{1}", "IndustryTrade", "BasicInfo/BusinessManage/CustomerAgreeMentPrice.gaml");
            PageManager.ShowPage(pageUri, qparam);
        }
    }

    /// <summary>
    /// 促销价格
    /// </summary>
    public class PtypePromotionPriceMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject qparam = new HashObject();
            qparam["powerdetail"] = parameters.LoadParams.powerDetailStr;
            string pageUri = string.Format("{0}/{1}", "IndustryTrade", "BasicInfo/BusinessManage/PtypePromotionPrice.gaml");
            PageManager.ShowPage(pageUri, qparam);
        }
    }

    /// <summary>
    /// 最小起批量
    /// </summary>
    public class MinPurchaseQuantityMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject qparam = new HashObject();
            qparam["powerdetail"] = parameters.LoadParams.powerDetailStr;
            string pageUri = string.Format("{0}/{1}", "IndustryTrade", "BasicInfo/BusinessManage/MinPurchaseQuantity.gaml");
            PageManager.ShowPage(pageUri, qparam);
        }
    }
}
