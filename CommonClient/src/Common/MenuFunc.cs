/*
 * Routes menu commands to the pages or menu objects that serve them, and for many report entries
 * puts a query dialog in front of the page. Menu classes are registered by name in a static type
 * table. LoadModule then either opens a plug-in page directly, or resolves an IMenu and calls its
 * LoadMenu; the IMenu is a cached instance, an object supplied by a hook, or a new instance of the
 * registered type. The static helpers show a query form or choice box, copy the caller's power
 * string into the page parameters, and open the page from an Ok or settle callback. When cost
 * calculation is requested, ShowCalculateModal first runs a cost-calculation form behind a power
 * flag and system checks.
 */
using System;
using System.Collections.Generic;
using Galbenia.Windows.Common;
using ClientCommonLibrary.Common;
using System.Reflection;
using CommonClient.CommonBox;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using CommonClient.CostCalculate;
namespace CommonClient.Common
{
	/// <summary>
	/// Inherits the permission, log and initialisation checks of MenuCheckAction. All menu state
	/// lives in the two static dictionaries at the end, so every instance shares the same
	/// registrations and cached menus.
	/// </summary>
	public class MenuFunc : MenuCheckAction
	{
        /// <summary>
        /// IndustryTradeClient 页面路径的前缀（同 AppUtils.ImportsPrefix，App 以它登记该程序集）
        /// </summary>
        public const string VersionFolder = AppUtils.ImportsPrefix;

		/// <summary>
		/// Drops only the cached IMenu instances. Registrations in menuTypes stay, so the next load
		/// of a name builds a fresh instance from its registered type.
		/// </summary>
		public static void ClearMenu()
		{
		    menus.Clear();
		}

		/// <summary>
		/// Registers a menu type under a name. The duplicate check runs before the interface check,
		/// so a taken name is reported even when the type is also invalid.
		/// </summary>
		public static void RegistorMenu(string str, Type menu)
		{
		    // Dictionary.Add below would also throw on a duplicate key, so a second registration
		    // of the same name never replaces the first.
		    if (menuTypes.ContainsKey(str))
		        CommonFunc.ThrowErrorMsg(string.Format("{0}已被注册", str));
            // The interface is matched by its simple name with case ignored, so any interface
            // named IMenu in any namespace passes this check.
            if (menu.GetInterface("IMenu", true) == null)
				throw new InvalidOperationException(string.Format("{0}未继承IMenu接口", menu.FullName));
		    menuTypes.Add(str, menu);
		}

        #region 加载菜单接口,传入功能类型
        /// <summary>加载菜单
		/// </summary>
		/// <param name="loadType">菜单类型</param>
		/// <param name="loadParams">菜单参数</param>
		/// <param name="menuName">菜单名称</param>
		public void LoadModule(FunType loadType, FunParams loadParams, string menuName)
		{
			//菜单主窗口数量,计算该窗口已打开窗口数
			int openWinCount = 1;
			// The OA guider form counts as one more open window. The value is 1 without it and 2
			// with it, and it is handed on to the menu through MenuParameters.OpenWinCount.
			if (CommonFunc.HasOAGuiderFormOpen())
			{
				openWinCount++;
			}
			switch (loadType)
			{
				// The query-account check runs first, before logging and loading. A blocked
				// function is then neither logged as entered nor loaded.
				case FunType.All:
					//基础资料查询时判断是否查询账套
                    Galbenia.Windows.Common.UIUtils.CheckError(!VersionSystem.AccountFormally && GlobalStaticParams.CheckQueryForm(menuName), "当前账套为查询账套，不能使用此功能。");
					GetSysEvent(menuName);
					LoadAllMenu(menuName, openWinCount, loadParams);
					break;
				// The plug-in path skips the event log and the query-account check. It calls the
				// instance overload with cost calculation left at its default of false.
				case FunType.PlugIn:
					LoadPlugInMenu(menuName, loadParams);
				    break;
				// Any other FunType value is ignored, and nothing opens.
				default:
			        break;
			}
		}

		/// <summary>加载所有菜单,含自定义的菜单
		/// </summary>
		/// <param name="menuName">菜单名称</param>
		/// <param name="openWinCount">主窗口前打开窗口数</param>
		/// <param name="loadParams">操作参数</param>
		private void LoadAllMenu(string menuName, int openWinCount, FunParams loadParams)
		{
			// Resolution order is: cached instance, then an object from a menu hook, then the
			// registered type. A name resolved once is always served from the cache until
			// ClearMenu runs.
			if (menus.ContainsKey(menuName))
				DoLoadMenu(menus[menuName], menuName, openWinCount, loadParams);
			else
			{
				IMenuHook menuHook = HookObject.GetMenuHookObject(menuName);
			    if (menuHook == null)
			    {
			        // No hook exists for this name, so the registered type is used.
			        LoadDefaultMenu(menuName, openWinCount, loadParams);
			    }
			    else
			    {
			        IMenu menu = menuHook.GetMenu(menuName);
			        if (menu == null)
			        {
			            // A hook that returns null for this name also falls back to the registered
			            // type.
			            LoadDefaultMenu(menuName, openWinCount, loadParams);
			        }
			        else
			        {
			            // A menu supplied by a hook is cached like a registered one. Later loads
			            // of this name skip the hook entirely.
			            menus.Add(menuName, menu);
			            DoLoadMenu(menu, menuName, openWinCount, loadParams);
			        }
			    }
			}
		}

        /// <summary>加载所有菜单,普通模块
        /// </summary>
        /// <param name="menuName">菜单名称</param>
        /// <param name="openWinCount">主窗口前打开窗口数</param>
        /// <param name="loadParams">操作参数</param>
        private void LoadDefaultMenu(string menuName, int openWinCount, FunParams loadParams)
        {
            // An unregistered name has no fallback. It is reported as "not registered" through
            // CommonFunc.ThrowErrorMsg.
            if (menuTypes.ContainsKey(menuName))
            {
                IMenu menu;
                var type = menuTypes[menuName];
                Assembly ass = type.Assembly;
                // Assembly.CreateInstance with only a type name uses the type's public
                // parameterless constructor, so registered menu types need one.
                menu = (IMenu)ass.CreateInstance(type.FullName);
                // The new instance is cached before it is loaded. If LoadMenu then fails, the same
                // instance is still reused on the next attempt.
                menus.Add(menuName, menu);
                DoLoadMenu(menu, menuName, openWinCount, loadParams);
            }
            else
                CommonFunc.ThrowErrorMsg(string.Format("\"{0}\"未被注册", menuName));
        }

		/// <summary>执行加载菜单
		/// </summary>
		/// <param name="menu">菜单对象</param>
		/// <param name="menuName">菜单名称</param>
		/// <param name="openWinCount">主窗口前打开窗口数</param>
		/// <param name="loadParams">回调参数</param>
		private void DoLoadMenu(IMenu menu, string menuName, int openWinCount, FunParams loadParams)
		{
			MenuParameters menuParams = new MenuParameters();

			menuParams.LoadParams = loadParams;
			menuParams.OpenWinCount = openWinCount;
            // The current function is recorded before the menu loads, so code run inside LoadMenu
            // already sees this function number and name.
            SetCurrentFunc(loadParams.functionNo, menuName);
			menu.LoadMenu(menuParams);
		}

		/// <summary>加载普通插件菜单
		/// </summary>
		/// <param name="menuName">菜单名称</param>
		/// <param name="loadParams">菜单传参</param>
        /// <param name="isCalPtype">是否计算成本</param>
		private void LoadPlugInMenu(string menuName, FunParams loadParams, bool isCalPtype = false)
        {
            HashObject param = new HashObject();
            // These four keys are the whole parameter set for a directly opened plug-in page. No
            // query dialog is shown on this path.
            param["FunctionNo"] = loadParams.functionNo;
            param["powerdetail"] = loadParams.powerDetailStr;
            // The same power string is stored under both keys. Pages may read either of them.
            param["detailLimit"] = loadParams.powerDetailStr;
            param["Caption"] = loadParams.Caption;
            // With cost calculation requested, the page opens only through ShowCalculateModal's
            // onFinish callback. That happens after the cost form closes, or at once if cost
            // calculation is skipped.
            if (isCalPtype)
                ShowCalculateModal(param, () => AppUtils.ShowPage(menuName, param));
            else
                AppUtils.ShowPage(menuName, param);
        }
        #endregion

        #region 加载菜单接口,传入主界面
		/// <summary>加载菜单
		/// </summary>
		public static void LoadPlugInMenu(Condition pageParam, string pageName, FunParams loadParams,bool isCalPtype = false)
		{
            // Shows the query form built from the condition, then opens the page from its Ok event
            // through AppUtils.ShowPage.
            BaseQueryFormAction queryForm = new BaseQueryFormAction(pageParam);
            queryForm.Form.ShowModal();
            // The handler below uses the parameter object read here, right after ShowModal, with
            // the two power keys already written into it.
            IHashObject param = queryForm.Form.PageParams;
            param["powerdetail"] = loadParams.powerDetailStr;
            param["detailLimit"] = loadParams.powerDetailStr;
            queryForm.Form.Ok += (sender, e) =>
            {
                if (isCalPtype)
                    ShowCalculateModal(param, () => AppUtils.ShowPage(pageName, param));
                else
                    AppUtils.ShowPage(pageName, param);
            };
		}

        /// <summary>加载菜单1,带有查询界面的模块,传入参数
        /// </summary>
        private void LoadPlugInMenu(string menuName, IHashObject param, bool isCalPtype = false)
        {
            // Same branch as the other plug-in loaders. It takes a ready parameter object and
            // shows no query form.
            if (isCalPtype)
                ShowCalculateModal(param, () => AppUtils.ShowPage(menuName, param));
            else
                AppUtils.ShowPage(menuName, param);
        }

        /// <summary>加载菜单2,带有查询界面的模块,传入参数
        /// </summary>
        public static void LoadPlugInMenu(Condition pageParam, string pageName, IHashObject param, bool isCalPtype = false)
        {
            BaseQueryFormAction queryForm = new BaseQueryFormAction(pageParam);
            // The caller's parameters are set on the form before it is shown, so the form starts
            // from them. The variable is then re-pointed at whatever the form holds after
            // ShowModal.
            queryForm.Form.PageParams = param;
            queryForm.Form.ShowModal();
            param = queryForm.Form.PageParams;
            queryForm.Form.Ok += (sender, e) =>
            {
                if (isCalPtype)
                    ShowCalculateModal(param, () => AppUtils.ShowPage(pageName, param));
                else
                    AppUtils.ShowPage(pageName, param);
            };
        }

		/// <summary>加载带查询界面的菜单
		/// </summary>
		public static void LoadMenu(Condition pageParam, string pageName, FunParams loadParams, bool isCalPtype = false)
		{
		    // Same shape as the plug-in loader above, but the page opens through ShowPage and so
		    // through PageManager, not AppUtils.
		    BaseQueryFormAction queryForm = new BaseQueryFormAction(pageParam);
            queryForm.Form.ShowModal();
		    IHashObject param = queryForm.Form.PageParams;
		    param["powerdetail"] = loadParams.powerDetailStr;
		    param["detailLimit"] = loadParams.powerDetailStr;
		    queryForm.Form.Ok += (sender, e) =>
		        ShowPage(pageName, param, isCalPtype);
            
		}    
        #endregion

        #region 加载成本核算
    	/// <summary>
    	/// Runs cost calculation before a page opens, and then always calls onFinish exactly once
    	/// on one of the two branches.
    	/// </summary>
    	public static void ShowCalculateModal(IHashObject param, Action onFinish)
    	{
            //判断有没有查看成本的权限
    	    bool iIsSaleCost = true;
    	    // Without a powerdetail key, the cost power counts as granted.
    	    if (param.ContainsKey("powerdetail"))
    	    {
    	        string powerdetail = param["powerdetail"].ToString();
    	        // Reads the character at zero-based index 125, which is the 126th flag of the
    	        // power string. A '0' there means the user may not see costs, so the calculation
    	        // is skipped and the page opens directly.
    	        if (powerdetail[125] == '0')
    	            iIsSaleCost = false;
    	    }
    	    var menuCheck = new MenuCheckAction();
            //销售成本到结转成本初始化完成后重新计算
            if (iIsSaleCost && GlobalStaticParams.CheckSysCon(140) && menuCheck.CheckIniOver())
            {
                //成本核算
                ReportCostCalculateAction costCalculate =
                    new ReportCostCalculateAction();
                // The cost form gets param.Clone() rather than param itself. onFinish still
                // receives the caller's original object.
                costCalculate.PageParams = param.Clone();

                costCalculate.ExecuteModal();
                // The page opens only when the cost form closes. Nothing in this method opens it
                // while the form is still open.
                costCalculate.Form.Closed += (se1, e1) => onFinish();
            }
            else
                onFinish();
    	}

        /// <summary>
        /// 成本核算
        /// </summary>
        /// <param name="param"></param>
        /// <param name="url"></param>
        /// <param name="isCalPtype"></param>
        public static void ShowPage(string url, IHashObject param, bool isCalPtype = false)
        {
            // Opens the page through PageManager, after the optional cost calculation. Most
            // loaders in this class finish here.
            if (isCalPtype)
                ShowCalculateModal(param, () => PageManager.ShowPage(url, param));
            else
                PageManager.ShowPage(url, param);
        }
        /// <summary>
        /// 成本核算
        /// </summary>
        /// <param name="param"></param>
        /// <param name="url"></param>
        /// <param name="isCalPtype"></param>
        public static void ShowModal(string url, IHashObject param, bool isCalPtype)
        {
            // Same as ShowPage but opens the page modally through PageManager.ShowModal.
            if (isCalPtype)
                ShowCalculateModal(param, () => PageManager.ShowModal(url, param));
            else
                PageManager.ShowModal(url, param);
        }
        /// <summary>加载菜单
		/// </summary>
        public static void LoadMainMenu(Condition pageParam, string url, FunParams loadParams, bool isCalPtype = false)
		{
            // Same sequence as LoadMenu, with the cost branch written out inline instead of
            // calling ShowPage.
            BaseQueryFormAction queryForm = new BaseQueryFormAction(pageParam);
            queryForm.Form.ShowModal();
            IHashObject param = queryForm.Form.PageParams;
            param["powerdetail"] = loadParams.powerDetailStr;
            param["detailLimit"] = loadParams.powerDetailStr;
            queryForm.Form.Ok += (sender, e) =>
            {
                if (isCalPtype)
                    ShowCalculateModal(param, () => PageManager.ShowPage(url, param));
                else
                    PageManager.ShowPage(url, param);
            };
		}

        #endregion
        #region 综合查询
        /// <summary>加载自定义明细表查询，抛出查询框
        /// </summary>
        /// <param name="reportName">自定义报表名称</param>
        /// <param name="pageName">模块url</param>
        /// <param name="loadParams">菜单传参</param>
        /// <param name="isCalPtype">是否计算成本</param>
        /// <param name="autoSearch">为 false 时查询框总要显示（MustShowCondition），方案设了立即查询也不直接查</param>
        public static void LoadDynamicCondReport(string reportName, bool firstQuery, string pageName, IHashObject hs, FunParams loadParams,
            bool isCalPtype = false, bool isPluginLoad = false, bool autoSearch = true)
        {
            QueryConditionBoxAction queryForm = new QueryConditionBoxAction();
            // A null hs is allowed; a new object is created. When hs is passed in, the caller's
            // own object receives the keys below.
            if (hs == null)
                hs = new HashObject();
            hs["ModuleName"] = reportName;
            hs["FirstQuery"] = firstQuery;
            // MustShowCondition is the inverse of autoSearch. With autoSearch false, it is true
            // and the query box is always shown.
            hs["MustShowCondition"] = !autoSearch;
            //转单查询，参数“PlugInLoad”为true
            hs["PlugInLoad"] = isPluginLoad;
            queryForm.Form.PageParams = hs;
            // The query dialog stays open until OnSettled; only the draft branch closes it before
            // opening the page. OnSettled is hooked before ShowModal: an instant query settles in Loaded.
            queryForm.OnSettled += () =>
                {
                    IHashObject param = queryForm.Form.PageParams;

                    //草稿查询 打开功能前判断草稿是否过期 到期弹出提示框并转单编辑草稿查询功能
                    if (reportName == "草稿查询")
                    {
                        queryForm.Form.Close();
                        // An empty or missing VchType becomes 0; otherwise the stored value is
                        // read as an int. For example, a VchType of "" is stored as 0.
                        param["VchType"] = String.IsNullOrEmpty(param.GetValue<String>("VchType"))? 0: param.GetValue<int>("VchType");
                        try
                        {                            
                            bool hasdraft = OperationFunc.BillHasDraft(param);
                            // When no draft is found, nothing opens. The query dialog has already
                            // been closed above, so the flow simply ends.
                            if (hasdraft)
                            {
                                param["powerdetail"] = loadParams.powerDetailStr;
                                param["detailLimit"] = loadParams.powerDetailStr;
                                ShowPage(pageName, param, isCalPtype);
                            }      
                        }
                        catch (Exception ex)
                        {
                            string msg = ex.Message;
                            // The exception text is shown first. The page opens only from the
                            // message box callback, with VchType forced to "00000".
                            Galbenia.Windows.Common.MessageBox.Show(msg, () =>
                            {
                                param["VchType"] = "00000";
                                param["powerdetail"] = loadParams.powerDetailStr;
                                param["detailLimit"] = loadParams.powerDetailStr;
                                // Plug-in loads open through AppUtils.ShowPage and never run cost
                                // calculation, whatever isCalPtype says.
                                if (isPluginLoad)
                                    AppUtils.ShowPage(pageName, param);
                                else
                                    ShowPage(pageName, param, isCalPtype);
                            });
                        }                       
                    }
                    else                    
                    {
                        // The query dialog is not closed by this branch. The page is opened while
                        // the dialog is still up.
                        param["powerdetail"] = loadParams.powerDetailStr;
                        param["detailLimit"] = loadParams.powerDetailStr;
                        if (!isPluginLoad)
                            ShowPage(pageName, param, isCalPtype);
                        else
                            AppUtils.ShowPage(pageName, param);
                        
                    }
                };
            queryForm.Form.ShowModal();
        }

        /// <summary>
        /// 采购,销售订单
        /// </summary>
        /// <param name="pageParam"></param>
        /// <param name="pageName"></param>
        /// <param name="loadParams"></param>
        /// <param name="isCalPtype"></param>
        public static void LoadMenuMul(Condition pageParam, string pageName, IHashObject hs, FunParams loadParams, bool isCalPtype = false)
        {
            // The caller's hs replaces the form's parameters only after ShowModal is called. The
            // Ok handler reads PageParams again when Ok fires.
            BaseQueryFormAction queryform = new BaseQueryFormAction(pageParam);
            queryform.Form.ShowModal();
            queryform.Form.PageParams = hs;
            queryform.Form.Ok += (sender, e) =>
            {
                IHashObject param = queryform.Form.PageParams;                
                param["powerdetail"] = loadParams.powerDetailStr;
                param["detailLimit"] = loadParams.powerDetailStr;
                ShowPage(pageName, param, isCalPtype);
            };
        }

        /// <summary>
        /// 采购,销售订单
        /// </summary>
        /// <param name="mode"></param>
        /// <param name="pageName"></param>
        /// <param name="type"></param>
        /// <param name="loadParams"></param>
        /// <param name="isCalPtype"></param>
        public static void LoadOrderMul(string mode, string pageName, bool type, FunParams loadParams, bool isCalPtype = false, int buyorsale = 0)
        {
            HashObject baseParams = new HashObject();
            // Trace with mode "I", type true and choice 1: cName becomes the supplier
            // purchase-order detail report, and STypeId is set to "00000". Any other mode gives
            // the customer sales report and sets CTypeId instead.
            baseParams["cMode"] = mode;
            baseParams["ExcludeUserOver"] = 0;
            string cName = "";
            // The three options map to result indexes 0, 1 and 2, which the switch below uses.
            MultiRadioBoxAction queryForm = new MultiRadioBoxAction(new[] { "(1)存货", "(2)往来单位", "(3)职员" });
            queryForm.PageParams["title"] = "请选择查询方式";
            queryForm.ExecuteModal();
            int select = 0;
            queryForm.Form.Ok += (senderOk, eOk) =>
            {
                select = queryForm.Form.PageParams.GetValue<int>("result");
                baseParams["ChoiceType"] = select;
                // With type false, cName stays empty, and only baseParams["ChoiceType"] records
                // the choice.
                if (type)
                {
                    switch (select)
                    {
                        case 0:
                            cName = mode == "I" ? "存货采购订单明细表" : "存货销售订单明细表";
                            baseParams["PTypeId"] = "00000";
                            break;
                        case 1:
                            cName = mode == "I" ? "供应商采购订单明细表" : "客户销售订单明细表";
                            baseParams[mode == "I" ? "STypeId" : "CTypeId"] = "00000";
                            break;
                        case 2:
                            cName = mode == "I" ? "职员采购订单明细表" : "职员销售订单明细表";
                            baseParams["ETypeId"] = "00000";
                            break;
                        default:
                            break;
                    }
                }
                // buyorsale 1 and 2 open fixed purchase or sales detail pages through the
                // dynamic-condition query. These branches ignore pageName and isCalPtype, so no
                // cost calculation runs.
                if (buyorsale == 1)
                {
                    LoadDynamicCondReport(cName, true, string.Format("{0}/BuyManage/Report/BuyVchOrderStatBillDetail.gaml", "IndustryTrade"), baseParams, loadParams);
                }
                else if (buyorsale == 2)
                {
                    LoadDynamicCondReport(cName, true, string.Format("{0}/SaleManage/Report/VchOrderStatBillDetail.gaml", "IndustryTrade"), baseParams, loadParams);
                }
                else
                {
                    // Any other buyorsale value shows a condition form. type picks the total
                    // condition, which depends on the choice, or the detail condition, which
                    // depends only on mode.
                    var basicParams = new TBasicParams();
                    var queryCondition = new ReportQueryCondition(basicParams);
                    LoadMenuMul(type ? queryCondition.OrderTotalCondition(mode, select) : queryCondition.OrderDetailCondition(mode), pageName, baseParams, loadParams, isCalPtype);
                }
            };
        }

        /// <summary>报表查询单据类型，抛出查询选择框
        /// </summary>
        /// <param name="pageName">模块Url</param>
        /// <param name="loadParams">菜单传参</param>
        /// <param name="isCalPtype">是否计算成本</param>
        public static void LoadBillType(string pageName, FunParams loadParams, bool isCalPtype = false)
        {
            // The first MultiRadioBoxAction is replaced at once by one with the eleven bill-type
            // options. Their result indexes run from 0 to 10.
            MultiRadioBoxAction queryForm = new MultiRadioBoxAction();
            queryForm = new MultiRadioBoxAction(new[] { "(1)采购单", "(2)采购退货单",
                                                        "(3)销售单", "(4)销售退货单",
                                                        "(5)报损单", "(6)报溢单",
                                                        "(7)调拨单","(8)组装与拆分单",
                                                        "(9)其他入库单","(10)其他出库单",
                                                        "(11)调价单"});
            queryForm.PageParams["title"] = "请选择单据类型";
            queryForm.ExecuteModal();

            HashObject obj = new HashObject();
            int select = 0;
            queryForm.Form.Ok += (sender, e) =>
                {
                    select = queryForm.Form.PageParams.GetValue<int>("result");
                    obj["ChoiceType"] = select;

                    var basicParams = new TBasicParams();
                    var queryCondition = new ReportQueryCondition(basicParams);
                    Condition conditionParam = null;
                    // The options come in pairs that share a condition: indexes 0 and 1 use the
                    // first condition, 2 and 3 the second, and so on up to 8 and 9. Index 10, the
                    // price-adjustment bill, has its own condition.
                    if (select == 0 || select == 1)
                    {
                        conditionParam = queryCondition.GatherBillTypeCondition();
                    }
                    if (select == 2 || select == 3)
                    {
                        conditionParam = queryCondition.GatherBillTypeCondition1();
                    }
                    if (select == 4 || select == 5)
                    {
                        conditionParam = queryCondition.GatherBillTypeCondition2();
                    }
                    if (select == 6 || select == 7)
                    {
                        conditionParam = queryCondition.GatherBillTypeCondition3();
                    }
                    if (select == 8 || select == 9)
                    {
                        conditionParam = queryCondition.GatherBillTypeCondition4();
                    }
                    if (select == 10)
                    {
                        var menuCheck = new MenuCheckAction();
                        // The last option also needs a separate detail permission. Without it, a
                        // message is shown and the handler returns before any query form opens.
                        if (!menuCheck.CheckDetail(1624, 145))
                        {
                            Galbenia.Windows.Common.MessageBox.Show("你没有查看金额的权限，不能打开该模块。");
                            return;
                        }
                        conditionParam = queryCondition.GatherBillTypeCondition5();
                    }
                    BaseQueryFormAction queryForm1 = new BaseQueryFormAction(conditionParam);                   
                    queryForm1.Form.ShowModal();
                    IHashObject param = queryForm1.Form.PageParams;
                    // These keys are added after the second form has been shown, along with the
                    // choice index saved in obj.
                    param.Add("IsGroup", false);
                    param.Add("ShowAll", false);
                    param.Add("ChoiceType", obj.GetValue<int>("ChoiceType"));
                    param["powerdetail"] = loadParams.powerDetailStr;
                    param["detailLimit"] = loadParams.powerDetailStr;
                    queryForm1.Form.Ok += (sender1, e1) =>
                    {
                        //计算成本
                        ShowPage(pageName, param, isCalPtype);
                    };
                };
        }
        #endregion
        #region 模块动态加载

        /// <summary>加载代码随机产生的lightswitch的报表类，并在报表界面抛出自定义msg的查询界面
        /// </summary>
        /// <param name="pageParam">抛出的查询界面</param>
        /// <param name="pageName">报表名</param>
        /// <param name="cMode">报表查询类型：采购或销售</param>
        /// <param name="loadParams">外围菜单传参</param>
        /// <param name="isCalPtype">是否进行成本核算</param>
        public static void LoadReport(Condition pageParam, string pageName, string cMode,FunParams loadParams, bool isCalPtype = false)
        {
            // Adds cMode and turns off grouping and show-all before the page opens with the
            // optional cost calculation.
            BaseQueryFormAction queryForm = new BaseQueryFormAction(pageParam);            
            queryForm.Form.ShowModal();
            IHashObject param = queryForm.Form.PageParams;
            param.Add("cMode", cMode);
            param.Add("IsGroup", false);
            param.Add("ShowAll", false);
            param["powerdetail"] = loadParams.powerDetailStr;
            param["detailLimit"] = loadParams.powerDetailStr;
            queryForm.Form.Ok += (sender, e) =>
            {
                ShowPage(pageName, param, isCalPtype);
            };
        }

        /// <summary>加载代码随机产生的lightswitch的报表类，并在报表界面抛出自定义msg的查询界面
        /// </summary>
        /// <param name="pageParam">抛出的查询界面</param>
        /// <param name="pageName">报表名</param>
        /// <param name="cMode">报表查询类型：采购或销售</param>
        /// <param name="paramName">判断查询界面条件是否已全部选择的参数名</param>
        /// <param name="msg">错误提示信息</param>
        /// <param name="loadParams">外围菜单传参</param>
        /// <param name="isCalPtype">是否进行成本核算</param>
        public static void LoadReport(Condition pageParam, string pageName, string cMode, string paramName, string msg,
            FunParams loadParams, bool isCalPtype = false)
        {
            BaseQueryFormAction queryForm = new BaseQueryFormAction(pageParam);
            queryForm.Form.ShowModal();
            IHashObject param = queryForm.Form.PageParams;
            param["powerdetail"] = loadParams.powerDetailStr;
            param["detailLimit"] = loadParams.powerDetailStr;
            param.Add("cMode", cMode);
            queryForm.Form.Ok += (sender, e) =>
            {
                // The check runs when Ok fires. The chosen value under paramName is tested against
                // "00000" and the empty string, with msg passed as the message.
                Galbenia.Windows.Common.UIUtils.CheckError(param.GetValue<String>(paramName) == "00000" || param.GetValue<String>(paramName) == "",msg);
                ShowPage(pageName, param, isCalPtype);
            };
        }

        /// <summary>加载动态应用的方案
        /// </summary>
        /// <param name="conditionParam">抛出的查询界面</param>
        /// <param name="ActionKeyName">模块名</param>
        /// <param name="isCalPtype">是否进行成本核算</param>
        public static void LoadReport(Condition conditionParam, string ActionKeyName, bool isCalPtype = false)
        {
            // Passes the form's parameters through unchanged. No power keys are added here, unlike
            // the other loaders.
            BaseQueryFormAction queryForm = new BaseQueryFormAction(conditionParam);
            queryForm.Form.ShowModal();
            IHashObject param = queryForm.Form.PageParams;
            queryForm.Form.Ok += (sender, e) =>
            {
                ShowPage(ActionKeyName, param, isCalPtype);
            };
        }
        #endregion

        #region 记录功能日志
        /// <summary>
        /// Writes an entry record naming the module. It is called only from the FunType.All branch,
        /// before the menu is resolved.
        /// </summary>
        private void GetSysEvent(string menuName)
        {
            var menuCheck = new MenuCheckAction();
            menuCheck.InsertEventLog(string.Format("进入[{0}]模块！", menuName));
        }
        #endregion
        /// <summary>
        /// Maps a registered menu name to its IMenu type. It is filled by RegistorMenu and is only
        /// read when no cached instance exists.
        /// </summary>
        protected static Dictionary<string, Type> menuTypes = new Dictionary<string, Type>();
        /// <summary>
        /// Caches one IMenu instance per name, so repeated loads reuse the same object until
        /// ClearMenu empties it.
        /// </summary>
        protected static Dictionary<string, IMenu> menus = new Dictionary<string, IMenu>();
	}
}
