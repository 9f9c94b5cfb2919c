using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Bills.Common;

namespace ClientCommonLibrary.Common
{
	/// <summary>
	/// 单据处理完成 (保存、审核、删除...): gets the bill process result.
	/// </summary>
	public delegate void BillProcessHanlder(TBillProcessRet ret);

	/// <summary>
	/// 单据保存或审核完成: gets the state the save or audit ended in.
	/// </summary>
	public delegate void BillSaveAuditingHanlder(TBillSaveAuditState saveAuditState);

	/// <summary>
	/// A bill page that decides itself whether a grid cell may be edited.
	/// </summary>
	public interface IBillCheckColumnCanModify
	{
		bool CheckColumnCanModify(Column column, int rowIndex, IHashObject rowData);
	}

	/// <summary>
	/// 单据功能参数: the bill a function opens and the detail powers it runs with.
	/// </summary>
	public class FunParams : HashStructure
	{
		public int vchtype = 0; //单据类型
		public int vchcode = 0; //单据ID
		public int billTypeMode = 0; //单据类别
		public int functionNo = 0; //功能号
		public string Caption = ""; //功能名称
		public bool lbDraft = false; //草稿
		public string powerDetailStr = ""; //明细权限串
		public TBillBatch batchType = TBillBatch.Standard; //单据批次控制
	}

	/// <summary>
	/// 菜单: one menu function; MenuFunc creates it by its registered type and loads it.
	/// </summary>
	public interface IMenu
	{
		void LoadMenu(MenuParameters parameters);
	}

	/// <summary>
	/// 菜单参数
	/// </summary>
	public class MenuParameters
	{
		public FunParams LoadParams; //操作参数
		public int OpenWinCount = 0; //主窗口前打开窗口数
	}

	/// <summary>
	/// 插件菜单挂接: gives the menu that replaces a registered one (null keeps the registered one).
	/// </summary>
	public interface IMenuHook
	{
		IMenu GetMenu(string menuName);
	}

	/// <summary>
	/// 列表新增后刷新: the entry added (as a child or not) and its new id.
	/// </summary>
	public delegate void UpdateListAfterAddEventHandler(bool isAddChild, string newTypeId);

	/// <summary>
	/// 简单列表新增后刷新: the entry added (as a child or not) and its new id.
	/// </summary>
	public delegate void UpdateSimpleListAfterAddEventHandler(bool isAddChild, string newTypeId);

	/// <summary>
	/// 列表修改后刷新
	/// </summary>
	public delegate void UpdateListAfterModifyEventHandler();

	/// <summary>
	/// 简单列表修改后刷新
	/// </summary>
	public delegate void UpdateSimpleListAfterModifyEventHandler();

	/// <summary>
	/// 表格数据刷新完成
	/// </summary>
	public delegate void GridRefreshAction();

	/// <summary>
	/// A page whose grid selector columns take their selector's page parameters from the page.
	/// </summary>
	public interface ColumnSelectorPageParams
	{
		IHashObject SelectorPageParams(XWSelectorColumn column, XWSelectorEdit edit);
	}

	/// <summary>
	/// 批量消息处理完成: the button the user answered with.
	/// </summary>
	public delegate void BatchMessageHandler(TMessageResult result);

	/// <summary>
	/// 新增完成
	/// </summary>
	public delegate void AfterAddEventHandler();

	/// <summary>
	/// 单据管理: saves, audits or deletes a bill without opening it (BillManage picks one per vchtype,
	/// or a plug-in's for its own vchtypes).
	/// </summary>
	public interface IBillManage
	{
		TBillProcessType BillProcessType { get; set; }
		void Process(BillProcessHanlder OnProcess);
	}

	/// <summary>
	/// 单据选择完成: the chosen bills (VchCode, SelectList ...).
	/// </summary>
	public delegate void BillSelectedEventHandler(HashObject result);

	/// <summary>
	/// 单据加载完成: the state the load ended in.
	/// </summary>
	public delegate void BillLoadHanlder(TBillLoadState loadState);

	/// <summary>
	/// 单据后续处理完成 (单据编号检查...): the state the step ended in.
	/// </summary>
	public delegate void SuccessorFailedHandler(TBillSuccFailState state);

	/// <summary>
	/// 单据结算完成: the settle page's OnSettled field; gets the state the settlement ended in.
	/// </summary>
	public delegate void BillSettledHandler(TBillSettleState state);

	/// <summary>
	/// 单据检查完成: the state BillBaseChecker.Check ended in.
	/// </summary>
	public delegate void BillCheckerHanlder(TBillCheckerState state);

	/// <summary>
	/// 单据数据已修改时的处理完成 (保存/存为草稿/否/取消): the state the user's choice led to.
	/// </summary>
	public delegate void ProcessStateHandler(TBillProcessState state);

	/// <summary>
	/// 多账户结算完成: the page's parameters (BillModifyState, MulSettledRecord).
	/// </summary>
	public delegate void MultiSelectedEventHandler(HashObject result);

	/// <summary>
	/// 基本信息新增或修改保存后刷新列表: the new (or saved) type id.
	/// </summary>
	public delegate void RefreshGridAfterAddORUpdateEventHandler(string newTypeID);
}
