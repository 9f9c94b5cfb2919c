/*
 * Proxy for the tax setting on salary items. CheckHasSalaryData asks about an id, and
 * UpdateSalaryItemTax sends an id together with an int tax value. Both come in a callback form and
 * a returning form.
 */
using Carpa.Net;
using Carpa.Collections;
namespace IndustryTradeServer.WAManage.BusinessManage.Setting.Proxy
{
    public class GZTaxSetServiceProxy : PageServiceProxy
    {
        public GZTaxSetServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.WAManage.BusinessManage.Setting.GZTaxSetService.ajax")
        {

		}

		public void CheckHasSalaryData(int id, WebServiceSucceedEventHandler<bool> onSuccess)
		{
			this.Invoke<bool>("CheckHasSalaryData", new HashObject(new string[]{"id"},new object[]{id}), onSuccess,null );
		}

		public bool CheckHasSalaryData(int id)
		{
			return this.Invoke<bool>("CheckHasSalaryData", new HashObject(new string[]{"id"},new object[]{id}));
		}

		public void UpdateSalaryItemTax(int id, int tax, WebServiceSucceedEventHandler onSuccess)
		{
			this.Invoke("UpdateSalaryItemTax", new HashObject(new string[]{"id","tax"},new object[]{id,tax}), onSuccess,null );
		}

		/// <summary>
		/// This overload returns nothing, so the caller gets no result from the update through it.
		/// </summary>
		public void UpdateSalaryItemTax(int id, int tax)
		{
			this.Invoke("UpdateSalaryItemTax", new HashObject(new string[]{"id","tax"},new object[]{id,tax}));
		}

    }
}
