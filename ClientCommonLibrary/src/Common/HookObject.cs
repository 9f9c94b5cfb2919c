using System;
using System.Collections.Generic;
using System.Reflection;
using System.Collections;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls;
using ClientCommonLibrary.Bills.Common;
using Grasp.IndustryTrade.Controls.CMControls;

namespace ClientCommonLibrary.Common
{
	/// <summary>
	/// 插件单据挂接: the bill hooks that plug-ins register per vchtype (GlobalStaticParams.IniAllBillHook,
	/// rows vchtype/typename). A hook is an object of the named type, made once and kept until
	/// ClearBillHook; each HookBill* call runs the method of that name on every hook of the bill's
	/// vchtype that has one.
	/// </summary>
	public static class HookObject
	{
		private static Dictionary<string, object> billHooks = new Dictionary<string, object>();

		public static void ClearBillHook()
		{
			billHooks.Clear();
		}

		/// <summary>
		/// 单据窗体的表格失去焦点 (the bill's data-changed prompt was cancelled): runs
		/// HookGridsLostFocus on every hook made so far, whatever its vchtype.
		/// </summary>
		public static void HookGridsLostFocus()
		{
			foreach (object hook in new List<object>(billHooks.Values))
			{
				MethodInfo method = hook == null ? null : hook.GetType().GetMethod("HookGridsLostFocus", Type.EmptyTypes);
				if (method != null)
					method.Invoke(hook, null);
			}
		}

		private static List<object> GetBillHooks(int vchtype)
		{
			List<object> hooks = new List<object>();
			foreach (string typeName in GlobalStaticParams.GetBillHookTypeName(vchtype))
			{
				object hook;
				if (!billHooks.TryGetValue(typeName, out hook))
				{
					Type type = Type.GetType(typeName);
					hook = type == null ? null : Activator.CreateInstance(type);
					billHooks[typeName] = hook;
				}
				if (hook != null)
					hooks.Add(hook);
			}
			return hooks;
		}

		/// <summary>
		/// Runs the method of that name on every hook of the vchtype that has one, with args (out
		/// and ref values come back in args). ran tells whether any hook had it; the result is the
		/// last hook's answer.
		/// </summary>
		private static object RunBillHooks(int vchtype, string name, object[] args, out bool ran)
		{
			ran = false;
			object result = null;
			foreach (object hook in GetBillHooks(vchtype))
			{
				MethodInfo method = hook.GetType().GetMethod(name);
				if (method == null)
					continue;
				ran = true;
				result = method.Invoke(hook, args);
			}
			return result;
		}

		private static void RunBillHooks(int vchtype, string name, params object[] args)
		{
			bool ran;
			RunBillHooks(vchtype, name, args, out ran);
		}

		/// <summary>
		/// True when a hook of the vchtype had the method and it did not answer false.
		/// </summary>
		private static bool RunBillHooksTaken(int vchtype, string name, object[] args)
		{
			bool ran;
			object result = RunBillHooks(vchtype, name, args, out ran);
			return ran && !(result is bool && !(bool)result);
		}

		/// <summary>
		/// 生成单据: the hooks of the bill may change the rows taken over from the source bill.
		/// </summary>
		public static void HookBillBuildBillDataTable(int vchtype, int dvchtype, int billType, IHashObject master, IList details)
		{
			RunBillHooks(vchtype, "HookBillBuildBillDataTable", dvchtype, billType, master, details);
		}

		/// <summary>
		/// 生成单据: the hooks of the bill may change the packaged bill data (master and details).
		/// </summary>
		public static void HookBillBuildBillPackagedData(int vchtype, int dvchtype, int billType, IHashObject master, IList details)
		{
			RunBillHooks(vchtype, "HookBillBuildBillPackagedData", dvchtype, billType, master, details);
		}

		/// <summary>
		/// 生成单据取数: true when a hook gave the data (buildData); else the bill reads it itself.
		/// </summary>
		public static bool HookBillBuildBillGetData(int vchtype, int vchcode, int dvchtype, int billType, out IHashObject buildData)
		{
			object[] args = new object[] { vchcode, dvchtype, billType, null };
			bool taken = RunBillHooksTaken(vchtype, "HookBillBuildBillGetData", args);
			buildData = args[3] as IHashObject;
			return taken;
		}

		/// <summary>
		/// 从其它单据调入取数: true when a hook gave the data (loadData).
		/// </summary>
		public static bool HookBillLoadFromOtherGetData(int vchtype, int sourceVchtype, int billType, string vchcodes, string selectList, TBills bills, out IHashObject loadData)
		{
			object[] args = new object[] { sourceVchtype, billType, vchcodes, selectList, bills, null };
			bool taken = RunBillHooksTaken(vchtype, "HookBillLoadFromOtherGetData", args);
			loadData = args[5] as IHashObject;
			return taken;
		}

		/// <summary>
		/// 单据加载或生成之后
		/// </summary>
		public static void HookBillAfterLoadOrBuildBill(TBills bills)
		{
			RunBillHooks(bills.vchtype, "HookBillAfterLoadOrBuildBill", bills);
		}

		/// <summary>
		/// 选单之后清表格: the hooks may clear more of the grid for the chosen rows.
		/// </summary>
		public static void HookBillClearGridAfterSelectBill(TBills bills, CMXWGrid grid, IList details)
		{
			RunBillHooks(bills.vchtype, "HookBillClearGridAfterSelectBill", bills, grid, details);
		}

		/// <summary>
		/// 往来单位当前应收应付的 SQL a hook gives, or empty (the server's own).
		/// </summary>
		public static string HookBillGetBtypeCurrentArapSQL(TBills bills)
		{
			bool ran;
			object result = RunBillHooks(bills.vchtype, "HookBillGetBtypeCurrentArapSQL", new object[] { bills }, out ran);
			return result as string ?? string.Empty;
		}

		/// <summary>
		/// 选择价格: the price a hook gives for the chosen one, or the chosen price itself.
		/// </summary>
		public static double HookBillSelectPrice(TBills bills, double price)
		{
			bool ran;
			object result = RunBillHooks(bills.vchtype, "HookBillSelectPrice", new object[] { bills, price }, out ran);
			return result is double ? (double)result : price;
		}

		/// <summary>
		/// 单据价格: the price a hook gives for the grid's row, or the price itself.
		/// </summary>
		public static double HookBillPrice(TBills bills, CMXWGrid grid, double price)
		{
			bool ran;
			object result = RunBillHooks(bills.vchtype, "HookBillPrice", new object[] { bills, grid, price }, out ran);
			return result is double ? (double)result : price;
		}

		/// <summary>
		/// 多账户结算数据: the settle list a hook gives, or the list itself.
		/// </summary>
		public static IList HookBillSettleData(TBills bills, IList settledData, int draft)
		{
			bool ran;
			object result = RunBillHooks(bills.vchtype, "HookBillSettleData", new object[] { bills, settledData, draft }, out ran);
			return result as IList ?? settledData;
		}

		/// <summary>
		/// 收付款单据查询条件: the hooks may add to the query parameters.
		/// </summary>
		public static void HookBillRPProcessQueryParams(int vchtype, IHashObject queryParams)
		{
			RunBillHooks(vchtype, "HookBillRPProcessQueryParams", queryParams);
		}

		/// <summary>
		/// 选单主表格取数: true when a hook names the procedure (queryProc).
		/// </summary>
		public static bool HookSelectBillGetMainGridData(int sourceVchtype, int vchtype, IHashObject pageParams, TBills bills, ref string queryProc)
		{
			object[] args = new object[] { vchtype, pageParams, bills, queryProc };
			bool taken = RunBillHooksTaken(sourceVchtype, "HookSelectBillGetMainGridData", args);
			queryProc = args[3] as string;
			return taken;
		}

		/// <summary>
		/// 选单明细表格取数: true when a hook names the procedure (queryProc).
		/// </summary>
		public static bool HookSelectBillGetOtherGridData(int sourceVchtype, int vchtype, IHashObject pageParams, TBills bills, out string queryProc)
		{
			object[] args = new object[] { vchtype, pageParams, bills, null };
			bool taken = RunBillHooksTaken(sourceVchtype, "HookSelectBillGetOtherGridData", args);
			queryProc = args[3] as string;
			return taken;
		}

		/// <summary>
		/// 换单位之后
		/// </summary>
		public static void HookBillAfterChangeUnit(int vchtype, CMXWGrid grid, IHashObject oldData, int newUnit, int oldUnit)
		{
			RunBillHooks(vchtype, "HookBillAfterChangeUnit", grid, oldData, newUnit, oldUnit);
		}

		/// <summary>
		/// 自动按钮: true when a hook did the work.
		/// </summary>
		public static bool HookBillAutoButtonClick(TBills bills)
		{
			object[] args = new object[] { bills };
			bool taken = RunBillHooksTaken(bills.vchtype, "HookBillAutoButtonClick", args);
			return taken;
		}

		/// <summary>
		/// 退货明细数据
		/// </summary>
		public static void HookBillBackDetailData(int vchtype, BillData backBillData)
		{
			RunBillHooks(vchtype, "HookBillBackDetailData", backBillData);
		}

		/// <summary>
		/// 单据公式计算之后
		/// </summary>
		public static void HookBillCalcFormula(TBills bills, CMXWGrid grid, int row)
		{
			RunBillHooks(bills.vchtype, "HookBillCalcFormula", bills, grid, row);
		}

		/// <summary>
		/// 不能查看成本时改行数据
		/// </summary>
		public static void HookBillChangeNoViewCostData(int vchtype, int billTypeMode, IHashObject row)
		{
			RunBillHooks(vchtype, "HookBillChangeNoViewCostData", billTypeMode, row);
		}

		/// <summary>
		/// 单据校验: true when a hook found the bill wrong (errorMsg).
		/// </summary>
		public static bool HookBillCheck(TBills bills, TBillProcessType processType, BillData billData, out List<string> errorMsg)
		{
			object[] args = new object[] { bills, processType, billData, null };
			bool taken = RunBillHooksTaken(bills.vchtype, "HookBillCheck", args);
			errorMsg = args[3] as List<string>;
			return taken;
		}

		/// <summary>
		/// 是否有数量价格: true when a hook answered (hasQtyPrice).
		/// </summary>
		public static bool HookBillCheckHasQtyPrice(TBills bills, TBillPtypePriceParam param, ref bool hasQtyPrice)
		{
			object[] args = new object[] { bills, param, hasQtyPrice };
			bool taken = RunBillHooksTaken(bills.vchtype, "HookBillCheckHasQtyPrice", args);
			if (args[2] is bool) hasQtyPrice = (bool)args[2];
			return taken;
		}

		/// <summary>
		/// 清空单据
		/// </summary>
		public static void HookBillClearData(TBills bills)
		{
			RunBillHooks(bills.vchtype, "HookBillClearData", bills);
		}

		/// <summary>
		/// 复制为草稿的存储过程 a hook names, or empty (the server's own).
		/// </summary>
		public static string HookBillCopyToDraftProc(int vchtype)
		{
			bool ran;
			object result = RunBillHooks(vchtype, "HookBillCopyToDraftProc", new object[] { vchtype }, out ran);
			return result as string ?? string.Empty;
		}

		/// <summary>
		/// 单据日期改变
		/// </summary>
		public static void HookBillDateChange(TBills bills)
		{
			RunBillHooks(bills.vchtype, "HookBillDateChange", bills);
		}

		/// <summary>
		/// 单据金额: true when a hook gave it (realTotal).
		/// </summary>
		public static bool HookBillGetBillTotal(TBills bills, double rasureTotal, ref double realTotal)
		{
			object[] args = new object[] { bills, rasureTotal, realTotal };
			bool taken = RunBillHooksTaken(bills.vchtype, "HookBillGetBillTotal", args);
			if (args[2] is double) realTotal = (double)args[2];
			return taken;
		}

		/// <summary>
		/// 表格间差额: true when a hook gave it.
		/// </summary>
		public static bool HookBillGetDiffTotalBetweenGrids(TBills bills, ref double diffTotal)
		{
			object[] args = new object[] { bills, diffTotal };
			bool taken = RunBillHooksTaken(bills.vchtype, "HookBillGetDiffTotalBetweenGrids", args);
			if (args[1] is double) diffTotal = (double)args[1];
			return taken;
		}

		/// <summary>
		/// 一行的金额: true when a hook gave it.
		/// </summary>
		public static bool HookBillGetOneRowTotal(int vchtype, CMXWGrid grid, IHashObject rowData, ref double rowTotal)
		{
			object[] args = new object[] { grid, rowData, rowTotal };
			bool taken = RunBillHooksTaken(vchtype, "HookBillGetOneRowTotal", args);
			if (args[2] is double) rowTotal = (double)args[2];
			return taken;
		}

		/// <summary>
		/// 价格跟踪: true when a hook gave the price (priceInfo).
		/// </summary>
		public static bool HookBillGetPriceTrack(TBills bills, TBillPtypePriceParam param, out TBillPtypePriceInfo priceInfo)
		{
			object[] args = new object[] { bills, param, null };
			bool taken = RunBillHooksTaken(bills.vchtype, "HookBillGetPriceTrack", args);
			priceInfo = args[2] as TBillPtypePriceInfo;
			return taken;
		}

		/// <summary>
		/// 结算记录的金额 a hook adds, or 0.
		/// </summary>
		public static double HookBillGetSettleRecordTotal(int vchtype, TSettledRecord record, IHashObject foot)
		{
			bool ran;
			object result = RunBillHooks(vchtype, "HookBillGetSettleRecordTotal", new object[] { record, foot }, out ran);
			return result is double ? (double)result : 0;
		}

		/// <summary>
		/// 单据列: the column a hook makes for the bill column, or null.
		/// </summary>
		public static Column HookBillGridColumn(int vchtype, int billTypeMode, BillColumn billColumn, bool needSetFieldLimit)
		{
			bool ran;
			object result = RunBillHooks(vchtype, "HookBillGridColumn", new object[] { billTypeMode, billColumn, needSetFieldLimit }, out ran);
			return result as Column ?? null;
		}

		/// <summary>
		/// 历史价格查询条件
		/// </summary>
		public static void HookBillHistoryPriceQueryParams(TBills bills, IHashObject queryParams)
		{
			RunBillHooks(bills.vchtype, "HookBillHistoryPriceQueryParams", bills, queryParams);
		}

		/// <summary>
		/// 历史报价查询: true when a hook showed it.
		/// </summary>
		public static bool HookBillHistoryQuoteQuery(int vchtype, IHashObject pageParams)
		{
			object[] args = new object[] { pageParams };
			bool taken = RunBillHooksTaken(vchtype, "HookBillHistoryQuoteQuery", args);
			return taken;
		}

		/// <summary>
		/// 历史价格表格初始化
		/// </summary>
		public static void HookBillHistroyPriceInitGrid(int vchtype, DataGrid grid)
		{
			RunBillHooks(vchtype, "HookBillHistroyPriceInitGrid", grid);
		}

		/// <summary>
		/// 导入参考价格取数: true when a hook gave the rows.
		/// </summary>
		public static bool HookBillImportRecPriceGetData(TBills bills, CMXWGrid grid, string ptypeIds, ref IList dataList)
		{
			object[] args = new object[] { bills, grid, ptypeIds, dataList };
			bool taken = RunBillHooksTaken(bills.vchtype, "HookBillImportRecPriceGetData", args);
			dataList = args[3] as IList ?? dataList;
			return taken;
		}

		/// <summary>
		/// 单据表格数据加载
		/// </summary>
		public static void HookBillLoadGridData(int vchtype, int billTypeMode, IList details, int billType)
		{
			RunBillHooks(vchtype, "HookBillLoadGridData", billTypeMode, details, billType);
		}

		/// <summary>
		/// 单据其它数据加载
		/// </summary>
		public static void HookBillLoadOtherData(int vchtype, IList detailsFoot, int billType)
		{
			RunBillHooks(vchtype, "HookBillLoadOtherData", detailsFoot, billType);
		}

		/// <summary>
		/// 单头数据加载
		/// </summary>
		public static void HookBillLoadTitleData(TBills bills, IHashObject titleData)
		{
			RunBillHooks(bills.vchtype, "HookBillLoadTitleData", bills, titleData);
		}

		/// <summary>
		/// 订金页面打开之后
		/// </summary>
		public static void HookBillOrderSubscription(TBills bills, Galbenia.Windows.Controls.Form form)
		{
			RunBillHooks(bills.vchtype, "HookBillOrderSubscription", bills, form);
		}

		/// <summary>
		/// 单据打包之后
		/// </summary>
		public static void HookBillPackagedData(TBills bills, BillData billData)
		{
			RunBillHooks(bills.vchtype, "HookBillPackagedData", bills, billData);
		}

		/// <summary>
		/// 收付款表格初始化
		/// </summary>
		public static void HookBillRPProcessInitGrid(int vchtype, DataGrid grid, List<string> needRedColumns)
		{
			RunBillHooks(vchtype, "HookBillRPProcessInitGrid", grid, needRedColumns);
		}

		/// <summary>
		/// 按数量取价: true when a hook gave the rows.
		/// </summary>
		public static bool HookBillSetPriceByQtyGetData(TBills bills, string xml, ref IList xmlData)
		{
			object[] args = new object[] { bills, xml, xmlData };
			bool taken = RunBillHooksTaken(bills.vchtype, "HookBillSetPriceByQtyGetData", args);
			xmlData = args[2] as IList ?? xmlData;
			return taken;
		}

		/// <summary>
		/// 单头控件只读
		/// </summary>
		public static void HookBillSetTitleControlReadOnly(TBills bills, bool readOnly)
		{
			RunBillHooks(bills.vchtype, "HookBillSetTitleControlReadOnly", bills, readOnly);
		}

		/// <summary>
		/// 单据标题
		/// </summary>
		public static void HookBillTitle(TBills bills)
		{
			RunBillHooks(bills.vchtype, "HookBillTitle", bills);
		}

		/// <summary>
		/// 导入单据明细的存储过程 a hook names, or empty.
		/// </summary>
		public static string HookGetImportBillDetailProcName(int vchtype)
		{
			bool ran;
			object result = RunBillHooks(vchtype, "HookGetImportBillDetailProcName", new object[] { vchtype }, out ran);
			return result as string ?? string.Empty;
		}

		/// <summary>
		/// 选单主表格字段权限
		/// </summary>
		public static void HookSelectBillAddMainFieldsLimit(int sourceVchtype, int vchtype, DataGrid grid)
		{
			RunBillHooks(sourceVchtype, "HookSelectBillAddMainFieldsLimit", vchtype, grid);
		}

		/// <summary>
		/// 选单明细表格字段权限
		/// </summary>
		public static void HookSelectBillAddOtherFieldsLimit(int sourceVchtype, int vchtype, DataGrid grid)
		{
			RunBillHooks(sourceVchtype, "HookSelectBillAddOtherFieldsLimit", vchtype, grid);
		}

		/// <summary>
		/// 选单返回前检查
		/// </summary>
		public static bool HookSelectBillCheckBeforeReturn(int sourceVchtype, int vchtype, DataGrid grid, IHashObject pageParams)
		{
			object[] args = new object[] { vchtype, grid, pageParams };
			bool taken = RunBillHooksTaken(sourceVchtype, "HookSelectBillCheckBeforeReturn", args);
			return taken;
		}

		/// <summary>
		/// 选单明细检查
		/// </summary>
		public static bool HookSelectBillCheckNdxDly(int sourceVchtype, int vchtype, IList detailList, IList dlyOrderList)
		{
			object[] args = new object[] { vchtype, detailList, dlyOrderList };
			bool taken = RunBillHooksTaken(sourceVchtype, "HookSelectBillCheckNdxDly", args);
			return taken;
		}

		/// <summary>
		/// 选单自由项列: true when a hook added them.
		/// </summary>
		public static bool HookSelectBillFreedomColumn(DataGrid grid, int toVchtype, int fromVchtype, int dataArea)
		{
			object[] args = new object[] { grid, fromVchtype, dataArea };
			bool taken = RunBillHooksTaken(toVchtype, "HookSelectBillFreedomColumn", args);
			return taken;
		}

		/// <summary>
		/// 选单自定义列: true when a hook added them.
		/// </summary>
		public static bool HookSelectBillUserDefinedColumn(DataGrid grid, int toVchtype, int fromVchtype)
		{
			object[] args = new object[] { grid, fromVchtype };
			bool taken = RunBillHooksTaken(toVchtype, "HookSelectBillUserDefinedColumn", args);
			return taken;
		}

		/// <summary>
		/// 选单主表格数据加载
		/// </summary>
		public static void HookSelectBillLoadMainGridData(int sourceVchtype, int vchtype, IList rows)
		{
			RunBillHooks(sourceVchtype, "HookSelectBillLoadMainGridData", vchtype, rows);
		}

		/// <summary>
		/// 选单明细表格数据加载
		/// </summary>
		public static void HookSelectBillLoadOtherGridData(int sourceVchtype, int vchtype, IList rows)
		{
			RunBillHooks(sourceVchtype, "HookSelectBillLoadOtherGridData", vchtype, rows);
		}

		/// <summary>
		/// 选单明细表格加列
		/// </summary>
		public static void HookSelectBillOtherGridAddColumns(int sourceVchtype, int vchtype, DataGrid grid)
		{
			RunBillHooks(sourceVchtype, "HookSelectBillOtherGridAddColumns", vchtype, grid);
		}

		/// <summary>
		/// 单据取数: true when a hook loads the bill itself and hands it to onGotBill; else the
		/// bill asks its service.
		/// </summary>
		public static bool HookBillGetGridData(TBillLoadParams loadParams, bool checkRight, Carpa.Net.WebServiceSucceedEventHandler<IHashObject> onGotBill)
		{
			return RunBillHooksTaken(loadParams.VchType, "HookBillGetGridData", new object[] { loadParams, checkRight, onGotBill });
		}

		/// <summary>
		/// 单据取数: true when a hook gave the bill's data (result).
		/// </summary>
		public static bool HookBillGetGridData(TBillLoadParams loadParams, bool checkRight, ref IHashObject result)
		{
			object[] args = new object[] { loadParams, checkRight, result };
			bool taken = RunBillHooksTaken(loadParams.VchType, "HookBillGetGridData", args);
			result = args[2] as IHashObject ?? result;
			return taken;
		}

		/// <summary>
		/// 菜单挂接: the hook object registered for the menu (GlobalStaticParams.IniAllMenuHook), or null.
		/// </summary>
		public static IMenuHook GetMenuHookObject(string menuName)
		{
			string typeName = GlobalStaticParams.GetMenuHookTypeName(menuName);
			Type type = string.IsNullOrEmpty(typeName) ? null : Type.GetType(typeName);
			return type == null ? null : Activator.CreateInstance(type) as IMenuHook;
		}

		/// <summary>
		/// 插件单据管理: the bill manager a plug-in registers for its vchtype (GlobalStaticParams.IniAllBillManage),
		/// made for the bill, or null.
		/// </summary>
		public static IBillManage GetPluginBillManage(int vchtype, int vchcode)
		{
			string typeName = GlobalStaticParams.GetPluginBillManageTypeName(vchtype);
			Type type = string.IsNullOrEmpty(typeName) ? null : Type.GetType(typeName);
			return type == null ? null : Activator.CreateInstance(type, vchtype, vchcode) as IBillManage;
		}

		/// <summary>
		/// 公式接管: true when a hook of the bill takes over the formula of the column.
		/// </summary>
		public static bool HookBillFormulaTakeOverControl(int vchtype, int billType, CMXWGrid grid, string columnName)
		{
			foreach (object hook in GetBillHooks(vchtype))
			{
				MethodInfo method = hook.GetType().GetMethod("HookBillFormulaTakeOverControl");
				if (method != null && (bool)method.Invoke(hook, new object[] { billType, grid, columnName }))
					return true;
			}
			return false;
		}
	}
}
