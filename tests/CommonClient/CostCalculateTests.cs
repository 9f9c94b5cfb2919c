/*
 * Runs CommonCostCalcAction.CalculateCost for one or two products against a LocalServer that
 * answers each cost-service call by path suffix. The answers cover the period, the system values,
 * the cost order, the opening balances and the bill lists. The server also captures the body of
 * the update call, and paths with no answer get a null response. Each test pumps the dispatcher
 * for a second after every CalculateCost so the asynchronous calls finish before the server is
 * disposed. The captured JSON is then deserialized to check the sale XML, the returned balance or
 * the transfer out-list.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Browser;
using Carpa.Collections;
using CommonClient.CostCalculate;
using Galbenia.Windows.Framework;
using Tests.Client;
using Xunit;

namespace Tests.CommonClient
{
	/// <summary>
	/// Cost calculation of one product by moving average, as the cost-calculation page runs it
	/// product by product through CommonCostCalcService.
	/// </summary>
	[Collection("Client UI thread")]
	public class CostCalculateTests
	{
		// A sale takes the average cost of the balance before it (100 over 10 gives 10), and the
		// balance sent back keeps what is left (6 for 60).
		[Fact]
		public void SaleTakesTheMovingAverageCostOfTheBalance()
		{
			// This stays null unless UpdataCostPriceAndBalance is called, and the NotNull assert
			// fails in that case.
			string update = null;

			Func<string, string, byte[]> answer = delegate(string path, string body)
			{
				// The opening balance is 10 for 100 in period 2, and there is one bill of vchtype
				// 11 for -4 at dlyorder 7. GetJXCPeriod gives 3, the period the returned balance
				// must carry.
				string text = path.EndsWith("/GetJXCPeriod") ? "{\"result\":3}"
					: path.EndsWith("/GetSysValue") ? "{\"result\":\"0\"}"
					: path.EndsWith("/GetCostOrder") || path.EndsWith("/GetAfterCalcProc") ? "{\"result\":[]}"
					: path.EndsWith("/FIFO_GetAllIniPrice") ? "{\"result\":[{\"stock\":\"Stock\",\"ktypeid\":\"\",\"blockno\":\"\",\"qty\":10,\"total\":100,\"period\":2}]}"
					: path.EndsWith("/GetBillsByPtype") ? "{\"result\":[{\"vchtype\":11,\"usedtype\":0,\"appoint\":0,\"ktypeid\":\"K1\",\"blockno\":\"\",\"qty\":-4,\"dlyorder\":7}]}"
					: path.EndsWith("/UpdataCostPriceAndBalance") ? "{\"result\":true}"
					: null;
				if (path.EndsWith("/UpdataCostPriceAndBalance")) update = body;
				return text == null ? null : Encoding.UTF8.GetBytes(text);
			};

			using (LocalServer server = new LocalServer(answer))
			{
				new BootLoaderApplication();
				HtmlPage.Document.DocumentUri = new Uri(server.Url + "Default.gspx");

				CommonCostCalcAction calc = new CommonCostCalcAction(false, null);
				// costmode 0 with no refprice. The circular-transfer test uses costmode 1 with
				// refprice 8.
				HashObject ptype = new HashObject(new[] { "ptypeid", "costmode", "refprice", "price" }, new object[] { "P1", 0, null, 0d });
				bool? succeeded = null;
				int lines;
				// lines is assigned by the time CalculateCost returns. succeeded stays null until
				// the callback runs during the dispatcher pump.
				calc.CalculateCost(ptype, 0, out lines, result => succeeded = result);
				Deployment.Current.Dispatcher.Run(TimeSpan.FromSeconds(1));

				Assert.Equal(1, lines);
				Assert.True(succeeded);
			}

			Assert.NotNull(update);
			Carpa.Collections.IHashObject sent = (Carpa.Collections.IHashObject)Carpa.Common.JsonUtils.Deserialize(update);
			// Worked numbers: 100/10 gives an average of 10, so the sale of -4 gets Price 10 and
			// Total -40, tagged with the bill's dlyorder 7.
			Assert.Equal("<Root><Record Total='-40' Price='10' Dlyorder='7' Flag='0'/></Root>", sent.GetValue<string>("SaleXml"));
			Carpa.Collections.IHashObject balance = (Carpa.Collections.IHashObject)sent.GetValue<System.Collections.IList>("GoodsStocks")[0];
			// The balance left is 10-4 = 6 for 100-40 = 60, and it is stamped with the current
			// period 3, not the opening period 2.
			Assert.Equal(6d, balance.GetValue<double>("qty"));
			Assert.Equal(60d, balance.GetValue<double>("total"));
			Assert.Equal(3, balance.GetValue<int>("period"));
		}

		// A second product whose average cost is above the maximum takes its own last outbound
		// price (7), not the one the first product left (10).
		[Fact]
		public void SecondProductTakesItsOwnLastOutPrice()
		{
			System.Collections.Generic.List<string> updates = new System.Collections.Generic.List<string>();

			Func<string, string, byte[]> answer = delegate(string path, string body)
			{
				// A body naming P2 gets P2's own opening balance of 1 for 50, so its average is
				// 50.
				bool p2 = body != null && body.Contains("P2");
				// Only a GetSysValue body containing MaxPrice gets 20, while every other system
				// value is 0. The cost order has a single entry, and GetLastOutPrice always
				// answers 7.
				string text = path.EndsWith("/GetJXCPeriod") ? "{\"result\":3}"
					: path.EndsWith("/GetSysValue") ? ((body ?? "").Contains("MaxPrice") ? "{\"result\":\"20\"}" : "{\"result\":\"0\"}")
					: path.EndsWith("/GetCostOrder") ? "{\"result\":[{\"costname\":\"上次出库成本\"}]}"
					: path.EndsWith("/GetAfterCalcProc") ? "{\"result\":[]}"
					: path.EndsWith("/GetLastOutPrice") ? "{\"result\":7}"
					: path.EndsWith("/FIFO_GetAllIniPrice") ? (p2 ? "{\"result\":[{\"stock\":\"Stock\",\"ktypeid\":\"\",\"blockno\":\"\",\"qty\":1,\"total\":50,\"period\":2}]}"
						: "{\"result\":[{\"stock\":\"Stock\",\"ktypeid\":\"\",\"blockno\":\"\",\"qty\":10,\"total\":100,\"period\":2}]}")
					: path.EndsWith("/GetBillsByPtype") ? "{\"result\":[{\"vchtype\":11,\"usedtype\":0,\"appoint\":0,\"ktypeid\":\"K1\",\"blockno\":\"\",\"qty\":-1,\"dlyorder\":7}]}"
					: path.EndsWith("/UpdataCostPriceAndBalance") ? "{\"result\":true}"
					: null;
				if (path.EndsWith("/UpdataCostPriceAndBalance")) lock (updates) updates.Add(body);
				return text == null ? null : Encoding.UTF8.GetBytes(text);
			};

			using (LocalServer server = new LocalServer(answer))
			{
				new BootLoaderApplication();
				HtmlPage.Document.DocumentUri = new Uri(server.Url + "Default.gspx");

				CommonCostCalcAction calc = new CommonCostCalcAction(false, null);
				int lines;
				// Both products share one calc instance and run in order, each pumped to
				// completion before the next starts.
				foreach (string ptypeid in new[] { "P1", "P2" })
				{
					HashObject ptype = new HashObject(new[] { "ptypeid", "costmode", "refprice", "price" }, new object[] { ptypeid, 0, null, 0d });
					calc.CalculateCost(ptype, 0, out lines, result => { });
					Deployment.Current.Dispatcher.Run(TimeSpan.FromSeconds(1));
				}
			}

			// One update per product; updates[1] is P2's.
			Assert.Equal(2, updates.Count);
			Carpa.Collections.IHashObject sent = (Carpa.Collections.IHashObject)Carpa.Common.JsonUtils.Deserialize(updates[1]);
			// For P2, the average 50 is above the 20 from MaxPrice, so the sale of -1 is costed at
			// 7 and gives Total -7. P1's average of 10 is below 20, and its 10 must not carry over
			// to P2.
			Assert.Equal("<Root><Record Total='-7' Price='7' Dlyorder='7' Flag='0'/></Root>", sent.GetValue<string>("SaleXml"));
		}

		// Two warehouses that transfer the same goods to each other leave a system with no single
		// answer; the first transfer is then pinned to the fallback cost (reference cost 8), and
		// the other follows it.
		[Fact]
		public void CircularTransferTakesTheFallbackCost()
		{
			string update = null;

			Func<string, string, byte[]> answer = delegate(string path, string body)
			{
				string text = path.EndsWith("/GetJXCPeriod") ? "{\"result\":3}"
					: path.EndsWith("/GetSysValue") ? "{\"result\":\"0\"}"
					: path.EndsWith("/GetCostOrder") ? "{\"result\":[{\"costname\":\"参考成本\"}]}"
					: path.EndsWith("/GetAfterCalcProc") || path.EndsWith("/FIFO_GetAllIniPrice") ? "{\"result\":[]}"
					: path.EndsWith("/FIFO_GetAllList") ? "{\"result\":[{\"key\":\"Stock\",\"inlist\":[{\"id\":1,\"ktypeid\":\"A\",\"vchsource\":\"dly\",\"vchtype\":57,\"vchcode\":1,\"dlyorder\":11,\"appoint\":0,\"qty\":5,\"costprice\":0,\"costtotal\":0,\"feetotal\":0,\"getvchsource\":\"dly\",\"getcostdlyorder\":22},{\"id\":3,\"ktypeid\":\"B\",\"vchsource\":\"dly\",\"vchtype\":57,\"vchcode\":1,\"dlyorder\":21,\"appoint\":0,\"qty\":5,\"costprice\":0,\"costtotal\":0,\"feetotal\":0,\"getvchsource\":\"dly\",\"getcostdlyorder\":12}],\"outlist\":[{\"id\":2,\"ktypeid\":\"A\",\"vchsource\":\"dly\",\"vchtype\":57,\"vchcode\":1,\"dlyorder\":12,\"appoint\":0,\"qty\":5,\"costprice\":0,\"costtotal\":0,\"feetotal\":0},{\"id\":4,\"ktypeid\":\"B\",\"vchsource\":\"dly\",\"vchtype\":57,\"vchcode\":1,\"dlyorder\":22,\"appoint\":0,\"qty\":5,\"costprice\":0,\"costtotal\":0,\"feetotal\":0}]}]}"
					: path.EndsWith("/FIFO_UpdateCost") ? "{\"result\":true}"
					: null;
				if (path.EndsWith("/FIFO_UpdateCost")) update = body;
				return text == null ? null : Encoding.UTF8.GetBytes(text);
			};

			using (LocalServer server = new LocalServer(answer))
			{
				new BootLoaderApplication();
				HtmlPage.Document.DocumentUri = new Uri(server.Url + "Default.gspx");

				CommonCostCalcAction calc = new CommonCostCalcAction(false, null);
				// refprice 8 is the price both out-lines are expected to carry.
				HashObject ptype = new HashObject(new[] { "ptypeid", "costmode", "refprice", "price" }, new object[] { "P1", 1, 8d, 0d });
				int lines;
				calc.CalculateCost(ptype, 0, out lines, result => { });
				Deployment.Current.Dispatcher.Run(TimeSpan.FromSeconds(1));
			}

			Assert.NotNull(update);
			Carpa.Collections.IHashObject sent = (Carpa.Collections.IHashObject)Carpa.Common.JsonUtils.Deserialize(update);
			// Each out-line of 5 at 8 gives Total 40, and both go to Dest Stock, the key from
			// FIFO_GetAllList.
			Assert.Contains("<OutList><Record ID=\"2\" Price=\"8\" Total=\"40\" Dest=\"Stock\"/><Record ID=\"4\" Price=\"8\" Total=\"40\" Dest=\"Stock\"/></OutList>", sent.GetValue<string>("xml"));
		}
	}
}
