/*
 * Sets the date range to the current accounting period and hooks the change handlers, and blocks
 * the next step once the account set has been year-closed.
 */
using Galbenia.Windows.Common;

namespace IndustryTradeClient.FAManage.BusinessManage
{
	public abstract partial class RecordationParentAction<TForm, TService>
	{
		/// <summary>
		/// 日期范围取当前会计期间的起止日期；清空时恢复为它们
		/// </summary>
		private void InitDateControls()
		{
			currDateRange = Service.CurrPeriodToDate();
			edtBeginDate.Value = currDateRange.GetValue<object>("StartDate");
			edtEndDate.Value = currDateRange.GetValue<object>("EndDate");
			edtBeginDate.Change += edtBeginDate_Change;
			edtEndDate.Change += edtEndDate_Change;
		}

		/// <summary>
		/// 下一步之前：账套已年结存时不能继续
		/// </summary>
		private void CheckYearSettledBeforeNext()
		{
			// CheckError stops with the message, which names titleName, when IsYearClose returns
			// true.
			UIUtils.CheckError(Service.IsYearClose(), string.Format("当前账套已做年结存，不能{0}。", titleName));
		}
	}
}
