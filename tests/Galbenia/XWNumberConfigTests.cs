using Galbenia.Web.Handlers;
using Galbenia.XiWa.Script;
using Newtonsoft.Json.Linq;
using System.Web.SessionState;
using Tests.GalreLix;
using Xunit;

namespace Tests.Galbenia
{
	/// <summary>
	/// The number types' settings as an account's session sees them: the shared types registered
	/// at start, each loaded from the store for the account on first use.
	/// </summary>
	[Collection("GalreLix site")]
	public class XWNumberConfigTests
	{
		private class Store : IXWNumberTypeConfigStoreProvider
		{
			public XWNumberTypeStoreInfo LoadInfo(string typeName)
			{
				XWNumberTypeStoreInfo info = new XWNumberTypeStoreInfo();
				info.Digits = 3;
				return info;
			}

			public void SaveInfo(string typeName, XWNumberTypeInfo info) { }
		}

		[Fact]
		public void EveryRegisteredTypeIsListedForAnAccountWhoseSettingsLoadOneByOne()
		{
			XWNumberConfig.RegisterNumberType("xwnc_qty", "数量", 4, XWNumberFormat.StandardFormat, false);
			XWNumberConfig.RegisterNumberType("xwnc_total", "金额", 2, XWNumberFormat.StandardFormat, true);
			string profileKey = XWSettings.ProfileKeySessionVarName;
			XWSettings.ProfileKeySessionVarName = "connectionString";
			XWNumberConfig.RegisterStoreProvider(new Store());
			try
			{
				SessionStateItemCollection session = new SessionStateItemCollection();
				session["connectionString"] = "Data Source=.;Initial Catalog=xwnc";

				// The first type loads the account's settings; the second is then looked up for the same account.
				WebRequest call = WebRequest.Run(new AjaxHandlerFactory(), "/Galbenia/Galbenia.XiWa.UI.UserColumnEditService.ajax", "/GetNumberConfig",
					body: "{}", session: session);

				JObject result = (JObject)JObject.Parse(call.Text)["result"];
				Assert.Equal("数量", (string)result["xwnc_qty"]);
				Assert.Equal("金额", (string)result["xwnc_total"]);
			}
			finally
			{
				XWNumberConfig.RegisterStoreProvider(null);
				XWSettings.ProfileKeySessionVarName = profileKey;
			}
		}
	}
}
