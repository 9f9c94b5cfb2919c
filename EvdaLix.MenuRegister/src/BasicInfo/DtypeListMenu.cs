/*
 * Menu handlers for the basic-information lists. Each one implements IMenu, and its LoadMenu
 * builds a fresh HashObject of page arguments and opens one .gaml page through
 * PageManager.ShowPage. Every handler copies the caller's permission string from
 * parameters.LoadParams.powerDetailStr into the "powerdetail" key. The tree-list handlers also set
 * a BaseMode code, IsGroup true, the parent id "00000", a table name and, in most cases, a display
 * name. These are the only values that differ between otherwise identical handlers. No state is
 * kept between calls, so each LoadMenu stands alone.
 */
using ClientCommonLibrary.Common;
using CommonClient.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Carpa.Collections;

namespace EvdaLix.MenuRegister.BasicInfo
{
    /// <summary>
    /// 部门资料
    /// </summary>
    public class DtypeListMenu : IMenu
    {
        /// <summary>
        /// Builds the arguments for the department tree list: BaseMode "D", table "department" and
        /// display name 部门. The IsGroup and ParTypeId values are the same as in every other tree
        /// handler here.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            //部门资料
            IHashObject hashObj = new HashObject();
            // parameters.LoadParams must be non-null here, because its powerDetailStr is read
            // before any page opens. The string is passed on unchanged.
            hashObj["powerdetail"] = parameters.LoadParams.powerDetailStr;
            hashObj["BaseMode"] = "D";
            hashObj["IsGroup"] = true;
            hashObj["ParTypeId"] = "00000";
            hashObj["BasicTable"] = "department";
            hashObj["BasicName"] = "部门";
            // string.Format fills {0} with the constant "IndustryTrade", which gives
            // IndustryTrade/BasicInfo/Report/DtypeList.gaml. The hash object goes along as the
            // page's arguments.
            PageManager.ShowPage(string.Format("{0}/BasicInfo/Report/DtypeList.gaml", "IndustryTrade"), hashObj);
        }
    }
    /// <summary>
    /// 工作组信息资料
    /// </summary>
    public class WGtypeListMenu : IMenu
    {
        /// <summary>
        /// Work-group list: the same key set as the department handler, with BaseMode "GZ", table
        /// "workgroup" and page WGtypeList.gaml.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            //工作组资料
            IHashObject hashObj = new HashObject();
            hashObj["powerdetail"] = parameters.LoadParams.powerDetailStr;
            hashObj["BaseMode"] = "GZ";
            hashObj["IsGroup"] = true;
            hashObj["ParTypeId"] = "00000";
            hashObj["BasicTable"] = "workgroup";
            hashObj["BasicName"] = "工作组";
            PageManager.ShowPage(string.Format("{0}/BasicInfo/Report/WGtypeList.gaml", "IndustryTrade"), hashObj);
        }
    }

    /// <summary>
    /// 工序资料
    /// </summary>
    public class WPtypeListMenu : IMenu
    {
        /// <summary>
        /// Work-process list: BaseMode "GX", table "workprocess", page WPtypeList.gaml. The other
        /// keys are as in the department handler.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            //工序资料
            IHashObject hashObj = new HashObject();
            hashObj["powerdetail"] = parameters.LoadParams.powerDetailStr;
            hashObj["BaseMode"] = "GX";
            hashObj["IsGroup"] = true;
            hashObj["ParTypeId"] = "00000";
            hashObj["BasicTable"] = "workprocess";
            hashObj["BasicName"] = "工序";
            PageManager.ShowPage(string.Format("{0}/BasicInfo/Report/WPtypeList.gaml", "IndustryTrade"), hashObj);
        }
    }




    /// <summary>
    /// 工序计划资料
    /// </summary>
    public class WorkPlanListMenu : IMenu
    {
        /// <summary>
        /// Work-plan list: BaseMode "GJ", table "workplan", page WorkPlanList.gaml.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            //工序计划资料
            IHashObject hashObj = new HashObject();
            hashObj["powerdetail"] = parameters.LoadParams.powerDetailStr;
            hashObj["BaseMode"] = "GJ";
            hashObj["IsGroup"] = true;
            hashObj["ParTypeId"] = "00000";
            hashObj["BasicTable"] = "workplan";
            hashObj["BasicName"] = "工序计划";
            PageManager.ShowPage(string.Format("{0}/BasicInfo/Report/WorkPlanList.gaml", "IndustryTrade"), hashObj);
        }
    }
    /// <summary>
    /// 车间资料
    /// </summary>
    public class WTypeListMenu : IMenu
    {
        /// <summary>
        /// Workshop list: BaseMode "W", table "workshop", page WTypeList.gaml.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            //车间资料
            IHashObject hashObj = new HashObject();
            hashObj["powerdetail"] = parameters.LoadParams.powerDetailStr;
            hashObj["BaseMode"] = "W";
            hashObj["IsGroup"] = true;
            hashObj["ParTypeId"] = "00000";
            hashObj["BasicTable"] = "workshop";
            hashObj["BasicName"] = "车间";
            PageManager.ShowPage(string.Format("{0}/BasicInfo/Report/WTypeList.gaml", "IndustryTrade"), hashObj);
        }
    }

    /// <summary>
    /// 品牌目录
    /// </summary>
    public class BrandListMenu : IMenu
    {
        /// <summary>
        /// Brand list: BaseMode "Q" with table "BrandType". The page file is QtypeList.gaml, named
        /// after the mode code rather than after the class.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            //品牌目录
            IHashObject hashObj = new HashObject();
            hashObj["powerdetail"] = parameters.LoadParams.powerDetailStr;
            hashObj["BaseMode"] = "Q";
            hashObj["IsGroup"] = true;
            hashObj["ParTypeId"] = "00000";
            hashObj["BasicTable"] = "BrandType";
            hashObj["BasicName"] = "品牌";
            PageManager.ShowPage(string.Format("{0}/BasicInfo/Report/QtypeList.gaml", "IndustryTrade"), hashObj);
        }
    }

    /// <summary>
    /// 地区目录
    /// </summary>
    public class AreaListMenu : IMenu
    {
        /// <summary>
        /// Area list: BaseMode "R", table "areatype", page RtypeList.gaml, which is again named
        /// after the mode code.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            //地区目录
            IHashObject hashObj = new HashObject();
            hashObj["powerdetail"] = parameters.LoadParams.powerDetailStr;
            hashObj["BaseMode"] = "R";
            hashObj["IsGroup"] = true;
            hashObj["ParTypeId"] = "00000";
            hashObj["BasicTable"] = "areatype";
            hashObj["BasicName"] = "地区";
            PageManager.ShowPage(string.Format("{0}/BasicInfo/Report/RtypeList.gaml", "IndustryTrade"), hashObj);
        }
    }

    /// <summary>
    /// 存货自定义项
    /// </summary>
    public class CustomListMenu : IMenu
    {
        /// <summary>
        /// Inventory custom-item list: BaseMode "CT1" and table "custom1". The display name is the
        /// full caption 存货自定义项.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            //存货自定义项
            IHashObject hashObj = new HashObject();
            hashObj["powerdetail"] = parameters.LoadParams.powerDetailStr;
            hashObj["BaseMode"] = "CT1";
            hashObj["IsGroup"] = true;
            hashObj["ParTypeId"] = "00000";
            hashObj["BasicTable"] = "custom1";
            hashObj["BasicName"] = "存货自定义项";
            PageManager.ShowPage(string.Format("{0}/BasicInfo/Report/CustomList.gaml", "IndustryTrade"), hashObj);
        }
    }
    /// <summary>
    /// 产品特性资料
    /// </summary>
    public class GPTypeListMenu : IMenu
    {
        /// <summary>
        /// Product-property list: BaseMode "GP", table "t_goodsprop", page GPTypeList.gaml. It
        /// passes five keys, with no "BasicName" among them.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            //产品特性资料
            IHashObject hashObj = new HashObject();
            hashObj["powerdetail"] = parameters.LoadParams.powerDetailStr;
            hashObj["BaseMode"] = "GP";
            hashObj["IsGroup"] = true;
            hashObj["ParTypeId"] = "00000";
            hashObj["BasicTable"] = "t_goodsprop";
            PageManager.ShowPage(string.Format("{0}/BasicInfo/Report/GPTypeList.gaml", "IndustryTrade"), hashObj);
        }
    }

    /// <summary>
    /// 账户信息资料
    /// </summary>
    public class AtypeListMenu : IMenu
    {
        /// <summary>
        /// Account list: only the permission string is passed. No BaseMode, table or parent id keys
        /// are set, unlike the tree-list handlers above.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            //账户信息资料
            IHashObject hashObj = new HashObject();
            hashObj["powerdetail"] = parameters.LoadParams.powerDetailStr;
            PageManager.ShowPage(string.Format("{0}/BasicInfo/Report/AtypeList.gaml", "IndustryTrade"), hashObj);
        }
    }

    /// <summary>
    /// 存货调价单--存货价格管理
    /// </summary>
    public class SetSalePriceMenu : IMenu
    {
        /// <summary>
        /// Price-adjustment page, which lives under BusinessManage rather than Report. Like the
        /// account list, it receives only "powerdetail".
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            //存货价格管理
            IHashObject hashObj = new HashObject();
            hashObj["powerdetail"] = parameters.LoadParams.powerDetailStr;
            PageManager.ShowPage(string.Format("{0}/BasicInfo/BusinessManage/SetSalePrice.gaml", "IndustryTrade"), hashObj);
        }
    }

    /// <summary>
    /// 项目资料
    /// </summary>
    public class MtypeListMenu : IMenu
    {
        /// <summary>
        /// Project list: BaseMode "M", table "mtype", page MtypeList.gaml.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            //项目资料
            IHashObject hashObj = new HashObject();
            hashObj["powerdetail"] = parameters.LoadParams.powerDetailStr;
            hashObj["BaseMode"] = "M";
            hashObj["IsGroup"] = true;
            hashObj["ParTypeId"] = "00000";
            hashObj["BasicTable"] = "mtype";
            hashObj["BasicName"] = "项目";
            PageManager.ShowPage(string.Format("{0}/BasicInfo/Report/MtypeList.gaml", "IndustryTrade"), hashObj);
        }
    }

    /// <summary>
    /// 结算方式资料
    /// </summary>
    public class JtypeListMenu : IMenu
    {
        /// <summary>
        /// Settlement-method list: BaseMode "J", table "jtype", page JtypeList.gaml.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            //结算方式资料
            IHashObject hashObj = new HashObject();
            hashObj["powerdetail"] = parameters.LoadParams.powerDetailStr;
            hashObj["BaseMode"] = "J";
            hashObj["IsGroup"] = true;
            hashObj["ParTypeId"] = "00000";
            hashObj["BasicTable"] = "jtype";
            hashObj["BasicName"] = "结算方式";
            PageManager.ShowPage(string.Format("{0}/BasicInfo/Report/JtypeList.gaml", "IndustryTrade"), hashObj);
        }
    }

    /// <summary>
    /// 货物档案资料
    /// </summary>
    public class PtypeListMenu : IMenu
    {
        /// <summary>
        /// Inventory archive list: BaseMode "P", table "ptype", display name 存货档案, page
        /// PtypeList.gaml.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            //货物档案资料
            IHashObject hashObj = new HashObject();
            hashObj["powerdetail"] = parameters.LoadParams.powerDetailStr;
            hashObj["BaseMode"] = "P";
            hashObj["IsGroup"] = true;
            hashObj["ParTypeId"] = "00000";
            hashObj["BasicTable"] = "ptype";
            hashObj["BasicName"] = "存货档案";
            PageManager.ShowPage(string.Format("{0}/BasicInfo/Report/PtypeList.gaml", "IndustryTrade"), hashObj);
        }
    }

    /// <summary>
    /// 条码打印
    /// </summary>
    public class BarcodePrintMenu : IMenu
    {
        /// <summary>
        /// Barcode printing page, which receives only "powerdetail".
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            //条码打印
            IHashObject hashObj = new HashObject();
            hashObj["powerdetail"] = parameters.LoadParams.powerDetailStr;
            PageManager.ShowPage(string.Format("{0}/BasicInfo/BusinessManage/BarcodePrint.gaml", "IndustryTrade"), hashObj);
        }
    }

    /// <summary>
    /// 客户档案资料
    /// </summary>
    public class CtypeListMenu : IMenu
    {
        #region IMenu 成员

        /// <summary>
        /// Customer list: BaseMode "C", table "btype", display name 客户, page CtypeList.gaml.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject hashObj = new HashObject();
            hashObj["powerdetail"] = parameters.LoadParams.powerDetailStr;
            hashObj["BaseMode"] = "C";
            hashObj["IsGroup"] = true;
            hashObj["ParTypeId"] = "00000";
            hashObj["BasicTable"] = "btype";
            hashObj["BasicName"] = "客户";
            PageManager.ShowPage(string.Format("{0}/BasicInfo/Report/CtypeList.gaml", "IndustryTrade"), hashObj);
        }

        #endregion
    }

}
