/*
 * Proxy for a task-bill postil service. DoJudge sends a vchcode and yields a bool, and DoUpEState
 * sends a hash and returns no value. Each comes in a callback form and a returning form.
 */
using Carpa.Net;
using Carpa.Collections;
namespace IndustryTradeServer.WorkTable.BusinessManage.TaskBill.Proxy
{
    public class PostilServiceProxy : PageServiceProxy
    {
        public PostilServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.WorkTable.BusinessManage.TaskBill.PostilService.ajax")
        {

		}

		public void DoJudge(int vchcode, WebServiceSucceedEventHandler<bool> onSuccess)
		{
			this.Invoke<bool>("DoJudge", new HashObject(new string[]{"vchcode"},new object[]{vchcode}), onSuccess,null );
		}

		public bool DoJudge(int vchcode)
		{
			return this.Invoke<bool>("DoJudge", new HashObject(new string[]{"vchcode"},new object[]{vchcode}));
		}

		/// <summary>
		/// The non-generic handler signals only completion, and no result value is passed back.
		/// </summary>
		public void DoUpEState(IHashObject hs, WebServiceSucceedEventHandler onSuccess)
		{
			this.Invoke("DoUpEState", new HashObject(new string[]{"hs"},new object[]{hs}), onSuccess,null );
		}

		public void DoUpEState(IHashObject hs)
		{
			this.Invoke("DoUpEState", new HashObject(new string[]{"hs"},new object[]{hs}));
		}

    }
}
