/*
 * Exposes a web method that turns a hash of bill parameters into a TBillProcessParam and passes
 * it, with a new database helper, to BillProcessFunc.SaveDraft, returning its result.
 */
using CommonServer;
using Galbenia.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary ;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Bills;

namespace CommonServer.Bills.BillsDraft
{
	public class BillBaseDraftService : PageService
	{
		public override void Initialize()
		{
			base.Initialize();
		}
		
		#region 保存单据草稿
		[WebMethod]
		[NeedSyncProxy]        
		public DefaultRetData SaveDraft(IHashObject ABillParams)
		{
		  // The using block disposes the helper once SaveDraft returns or throws.
		  using(DbHelper LDBHelper=AppUtils.CreateDBHelper())
		  {
		      TBillProcessParam LParam=new TBillProcessParam() ;
		      LParam.FromHash(ABillParams) ;
		        return BillProcessFunc.SaveDraft(LDBHelper,LParam) ;
		  }
		}
		#endregion
		
	}
}
