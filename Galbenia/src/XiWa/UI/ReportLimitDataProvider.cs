/*
 * Supplies client cache data by loading the Data entry of the ReportLimit JSON store on each call.
 */
using Galbenia.Web.Script;
using Galbenia.Web.Script.UI;

namespace Galbenia.XiWa.UI
{
	public class ReportLimitDataProvider : IClientCacheProvider
	{
		#region IClientCacheProvider Members

		public object GetData()
		{
			UIConfigStoreBase store = new UIConfigJsonFileStore("ReportLimit", false);
			return store.LoadData("Data");
		}

		#endregion
	}
}
