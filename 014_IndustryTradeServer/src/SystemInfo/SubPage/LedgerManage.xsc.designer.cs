using Galbenia.XiWa.Script;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using ServerCommonLibrary;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Proc.BaseInfo;
using ServerCommonLibrary.Proc.Accounting;
using ServerCommonLibrary.Proc.Customer;
using ServerCommonLibrary.Proc.Stock;
using ServerCommonLibrary.DAO.UpdateDate;
using ServerCommonLibrary.Common.Report;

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
