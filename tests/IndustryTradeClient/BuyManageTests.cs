using Carpa.Collections;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using IndustryTradeClient.BuyManage.Bills;
using Xunit;

namespace Tests.IndustryTradeClient
{
	/// <summary>
	/// A purchase bill that has just been opened: it has no source bill yet.
	/// </summary>
	public class NewPurchaseBillAction : BillBuyAction
	{
		public NewPurchaseBillAction()
		{
			BillSourceInfo = new TBillSourceInfo();
		}
	}

	/// <summary>
	/// Which cells of a purchase bill's row may be edited (BillBuyAction.ColumnCanModify).
	/// </summary>
	[Collection("Client UI thread")]
	public class BuyManageTests
	{
		// With quick entry scheme two (system setting 146) on, a row takes its quantity and its
		// warehouse only once it has a product.
		[Fact]
		public void ARowTakesItsQuantityAndWarehouseOnlyOnceItHasAProduct()
		{
			GlobalStaticParams.SetOneSysCon(146, 1);
			NewPurchaseBillAction bill = new NewPurchaseBillAction();
			IHashObject empty = new HashObject();
			IHashObject withProduct = new HashObject(new[] { "ptypeid" }, new object[] { "00001" });
			Column qty = new Column { DataField = "qty" };
			Column warehouse = new Column { DataField = "kusercode" };

			Assert.False(bill.ColumnCanModify(qty, 1, empty));
			Assert.False(bill.ColumnCanModify(warehouse, 1, empty));
			Assert.True(bill.ColumnCanModify(qty, 1, withProduct));
			Assert.True(bill.ColumnCanModify(warehouse, 1, withProduct));
		}
	}
}
