/*
 * Web methods that save and load the Data entry of the ReportLimit JSON store, the same entry
 * ReportLimitDataProvider reads. Saving also invalidates the __ReportLimitData client cache entry.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.Web.Script.UI;

namespace Galbenia.XiWa.UI
{
	public class ReportLimitService : PageService
	{
		public override void Initialize()
		{
			base.Initialize();
		}

		[WebMethod]
		public void SaveData(IHashObject data)
		{
			UIConfigStoreBase store = new UIConfigJsonFileStore("ReportLimit", false);
			// 保存提示信息 到一个文件
            store.SaveData("Data", data);
			
            Settings.InvalidateClientCache("__ReportLimitData");
		}
		
		[WebMethod]
		public IHashObject GetData()
		{
			UIConfigStoreBase store = new UIConfigJsonFileStore("ReportLimit", false);
			IHashObject data = (IHashObject)store.LoadData("Data");
			return data;
		}
	}
}
