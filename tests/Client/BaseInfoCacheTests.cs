using System;
using System.Text;
using System.Windows.Browser;
using Galbenia.Windows.Common;
using Xunit;

namespace Tests.Client
{
	/// <summary>
	/// The client's base-info cache asks the server once for a record and again only after the
	/// record is invalidated.
	/// </summary>
	[Collection("Client UI thread")]
	public class BaseInfoCacheTests
	{
		[Fact]
		public void RecordsAreFetchedOnceUntilInvalidated()
		{
			int calls = 0;

			string body = null;

			Func<string, string, byte[]> answer = delegate(string path, string request)
			{
				calls++;

				body = path + " " + request;

				return Encoding.UTF8.GetBytes("{\"result\":{\"P1\":{\"pfullname\":\"钢材" + calls + "\"}}}");
			};

			using (LocalServer server = new LocalServer(answer))
			{
				HtmlPage.Document.DocumentUri = new Uri(server.Url + "Default.gspx");

				// The cache is static, so records left by earlier tests would answer without a
				// server call and throw off the count.
				XWClientBaseInfoCache.ClearCache();

				Assert.Equal("钢材1", XWClientBaseInfoCache.GetRecord("ptype", "pfullname", "P1").GetValue<string>("P1"));

				Assert.Equal("/Galbenia/Galbenia.XiWa.Script.XWDataService.ajax/GetCache {\"typeName\":\"ptype\",\"keyValues\":[\"P1\"]}", body);

				Assert.Equal("钢材1", XWClientBaseInfoCache.GetRowData("ptype", "P1").GetValue<string>("pfullname"));

				Assert.Equal(1, calls);

				// After invalidation the next read asks the server again, so the answer counter
				// reaches 2.
				XWClientBaseInfoCache.InvalidateBaseInfoCache("ptype", "P1");

				Assert.Equal("钢材2", XWClientBaseInfoCache.GetRowData("ptype", "P1").GetValue<string>("pfullname"));
			}
		}
	}
}
