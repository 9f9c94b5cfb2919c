using Galbenia.Web.Script;

namespace ServerCommonLibrary.Bills.Process.StockManage
{
	/// <summary>
	/// 实物出库单据处理: the same steps as the in-stock bill, on the out-stock bill's check and
	/// procedures.
	/// </summary>
	public class BillFactStockOutLibProcess : BillFactStockInLibProcess
	{
		public BillFactStockOutLibProcess(DbHelper dbHelper, TBillProcessParam ABillProcessParams) :
			base(dbHelper, ABillProcessParams)
		{
		}

		protected override string ProcName(string AOperation)
		{
			return "P_Bill_" + AOperation + "_FactStockOutLib";
		}

		protected override IHashObject CheckBillData(DbHelper dbHelper)
		{
			return BillCheckFunc.CheckBillFactStockOutLib(dbHelper, FBillProcessParams);
		}
	}
}
