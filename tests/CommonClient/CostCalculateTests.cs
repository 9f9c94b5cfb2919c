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
			string update = null;

			Func<string, string, byte[]> answer = delegate(string path, string body)
			{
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
				HashObject ptype = new HashObject(new[] { "ptypeid", "costmode", "refprice", "price" }, new object[] { "P1", 0, null, 0d });
				bool? succeeded = null;
				int lines;
				calc.CalculateCost(ptype, 0, out lines, result => succeeded = result);
				Deployment.Current.Dispatcher.Run(TimeSpan.FromSeconds(1));

				Assert.Equal(1, lines);
				Assert.True(succeeded);
			}

			Assert.NotNull(update);
			Carpa.Collections.IHashObject sent = (Carpa.Collections.IHashObject)Carpa.Common.JsonUtils.Deserialize(update);
			Assert.Equal("<Root><Record Total='-40' Price='10' Dlyorder='7' Flag='0'/></Root>", sent.GetValue<string>("SaleXml"));
			Carpa.Collections.IHashObject balance = (Carpa.Collections.IHashObject)sent.GetValue<System.Collections.IList>("GoodsStocks")[0];
			Assert.Equal(6d, balance.GetValue<double>("qty"));
			Assert.Equal(60d, balance.GetValue<double>("total"));
			Assert.Equal(3, balance.GetValue<int>("period"));
		}
	}
}
