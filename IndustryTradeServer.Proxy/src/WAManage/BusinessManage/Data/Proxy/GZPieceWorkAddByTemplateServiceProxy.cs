/*
 * Proxy for adding piece-work salary records from a template. GetCWPeriod, GetTemplateList and
 * GetTemplateDetailByID read data, and AddSalaryPiece submits an IList. Every operation has a
 * callback overload and a returning overload that send the same method name and the same arguments
 * to the inherited Invoke.
 */
using System.Collections;
using Carpa.Net;
using Carpa.Collections;
namespace IndustryTradeServer.WAManage.BusinessManage.Data.Proxy
{
    public class GZPieceWorkAddByTemplateServiceProxy : PageServiceProxy
    {
        public GZPieceWorkAddByTemplateServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.WAManage.BusinessManage.Data.GZPieceWorkAddByTemplateService.ajax")
        {

		}

		public void GetCWPeriod(WebServiceSucceedEventHandler<int> onSuccess)
		{
			this.Invoke<int>("GetCWPeriod", new HashObject() { }, onSuccess,null );
		}

		public int GetCWPeriod()
		{
			return this.Invoke<int>("GetCWPeriod", new HashObject() { });
		}

		public void GetTemplateList(WebServiceSucceedEventHandler<IList> onSuccess)
		{
			this.Invoke<IList>("GetTemplateList", new HashObject() { }, onSuccess,null );
		}

		public IList GetTemplateList()
		{
			return this.Invoke<IList>("GetTemplateList", new HashObject() { });
		}

		/// <summary>
		/// The int id is boxed into the object array under the key "id".
		/// </summary>
		public void GetTemplateDetailByID(int id, WebServiceSucceedEventHandler<IList> onSuccess)
		{
			this.Invoke<IList>("GetTemplateDetailByID", new HashObject(new string[]{"id"},new object[]{id}), onSuccess,null );
		}

		public IList GetTemplateDetailByID(int id)
		{
			return this.Invoke<IList>("GetTemplateDetailByID", new HashObject(new string[]{"id"},new object[]{id}));
		}

		/// <summary>
		/// The whole list goes as one value under the key "param". The int result arrives through
		/// onSuccess here, or as the return value of the overload below.
		/// </summary>
		public void AddSalaryPiece(IList param, WebServiceSucceedEventHandler<int> onSuccess)
		{
			this.Invoke<int>("AddSalaryPiece", new HashObject(new string[]{"param"},new object[]{param}), onSuccess,null );
		}

		public int AddSalaryPiece(IList param)
		{
			return this.Invoke<int>("AddSalaryPiece", new HashObject(new string[]{"param"},new object[]{param}));
		}

    }
}
