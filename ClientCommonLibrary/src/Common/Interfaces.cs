using Carpa.Collections;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary.Bills.Common;

namespace ClientCommonLibrary.Common
{
	/// <summary>
	/// 单据搜索结果页面的动作（主页面的搜索打开它；已打开时按新的关键字刷新）
	/// </summary>
	public interface ISearchResultForm
	{
		void RefreshSearchResult(IHashObject param);
	}

	/// <summary>
	/// 主页面: what the common library asks of the main page's action (PageManager.MainForm.Action).
	/// </summary>
	public interface IMainForm
	{
		void RefreshPeriod();
		void ReSetSearchButton();
		void ForbSearchButton();
		void RefreshPlugInMenu();
		double LeftBarWidth();
		void CloseAllPage(AfterPageClose afterPageClose);
		void CloseAllBillPage(AfterPageClose afterPageClose);
		void RefreshAllData();
		void SetCurrUserIdChange(bool changed);
		void SetFeedbackCount(int count);
		void ReadMessageCount();
		double MDIWidth();
		double MDIHeight();
		void AddMainTimerCall(MainTimerCall timerCall);
		void DeleteMainTimerCall(MainTimerCall timerCall);
	}

	/// <summary>
	/// 办公向导页面: refits its size when the main page changes size.
	/// </summary>
	public interface IOAGuiderForm
	{
		void RefreshFormSize();
	}

	/// <summary>
	/// An MDI page that refits its size when the main page changes size.
	/// </summary>
	public interface NeedReSizeForm
	{
		void ResetSize();
	}

	/// <summary>
	/// 单据页面: recalculates a grid column's formula for one row.
	/// </summary>
	public interface BillForm
	{
		void CalcGridColumnFormula(CMXWGrid AGrid, string AColumnName, int ARow, bool ACalcAllFreeDom = false);
		bool ColumnCanModify(Column column, int rowIndex, IHashObject data);
	}

	/// <summary>
	/// 单据填写: the bill page's own row rules that the grid calculators call.
	/// </summary>
	public interface BillFillFuncs
	{
		TBills GetBills();
		bool IsRowEmpty(int nRow, CMXWGrid grid, bool checkFocusColumn = true);
		void CalcOneRow(int nRow, Column column, ColumnChangeEventArgs e, IHashObject oldData);
	}

	/// <summary>
	/// A page that supplies the print data of each grid row itself.
	/// </summary>
	public interface IGetRowPrintData
	{
		IHashObject GetRowPrintData(DataGrid printGrid, int nRow);
	}

	/// <summary>
	/// A page that supplies the goods images and QR code of a printed row.
	/// </summary>
	public interface IPrintGetPtypeImage
	{
		IHashObject GetPtypeImage(DataGrid grid, IHashObject rowData);
		string GetPtypeQrCode(DataGrid grid, IHashObject rowData);
	}

	/// <summary>
	/// A page that names its report before printing.
	/// </summary>
	public interface IPrintSetReportName
	{
		void SetReportName(CMReportAction action);
	}

	/// <summary>
	/// A page that fills the report's data before printing and after the report is made.
	/// </summary>
	public interface IPrintReportInterceptor
	{
		void DoBeforePrint(BusinessReportInterceptorCheckReportEventArgs e);
		void DoAfterReport(BusinessReportInterceptorAfterReportEventArgs e);
	}

	/// <summary>
	/// A page that checks the print right itself.
	/// </summary>
	public interface IPrintReportCheckRight
	{
		bool HasPrintRight();
	}

	/// <summary>
	/// A page that acts before the print runs.
	/// </summary>
	public interface IPrintBeforeExecuteInterceptor
	{
		void DoBeforePrintExecute(ReportInterceptorBeforeExecuteEventArgs e);
	}

	/// <summary>
	/// A page listing bills that refreshes after a bill is saved or deleted (CommonFunc.RefreshBillData).
	/// </summary>
	public interface NeedRefreshDataForm
	{
		void RefreshData(BillMode billMode);
	}
}
