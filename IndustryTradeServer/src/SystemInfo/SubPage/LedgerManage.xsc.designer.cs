using Galbenia.XiWa.Script;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using ServerCommonLibrary;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.SystemInfo.SubPage
{
	public class LedgerManageService : PageService
	{
		public override void Initialize()
		{
			base.Initialize();
			
		}
	}
}
