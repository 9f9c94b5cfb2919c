using Carpa.Collections;
using Galbenia.Windows.Controls;
using IndustryTradeClient.SaleManage.Bills;
using Xunit;

namespace Tests.IndustryTradeClient
{
	/// <summary>
	/// The sale order's own column rule (BillSaleOrderAction.ColumnCanModify).
	/// </summary>
	[Collection("Client UI thread")]
	public class SaleManageTests
	{
		// Until a line has its goods, only the goods and warehouse columns can be edited.
		[Fact]
		public void SaleOrderLineWithoutGoodsEditsOnlyGoodsAndWarehouse()
		{
			BillSaleOrderAction order = new BillSaleOrderAction(new BillSaleOrderForm());
			IHashObject empty = new HashObject(new[] { "ptypeid" }, new object[] { "" });
			IHashObject withGoods = new HashObject(new[] { "ptypeid" }, new object[] { "00001" });

			Assert.True(order.ColumnCanModify(new SelectorColumn { DataField = "pfullname" }, 1, empty));
			Assert.True(order.ColumnCanModify(new SelectorColumn { DataField = "kusercode" }, 1, empty));
			Assert.False(order.ColumnCanModify(new NumberColumn { DataField = "qty" }, 1, empty));
			Assert.False(order.ColumnCanModify(new NumberColumn { DataField = "price" }, 1, null));
			Assert.True(order.ColumnCanModify(new NumberColumn { DataField = "qty" }, 1, withGoods));
		}
	}
}
