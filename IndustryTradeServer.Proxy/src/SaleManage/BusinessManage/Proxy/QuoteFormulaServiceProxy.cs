/*
 * Client-side wrapper for a remote quote formula service. Each method packs its arguments into a
 * HashObject keyed by parameter name and passes it to the inherited Invoke with the remote method
 * name and a success handler, so results arrive through the handler rather than as return values.
 * The constructor fixes the service path that every call uses, and the class itself holds no
 * fields.
 */
using Carpa.Net;
using Carpa.Collections;
using System.Collections;

namespace IndustryTradeServer.SaleManage.BusinessManage.Proxy
{
    public class QuoteFormulaServiceProxy : PageServiceProxy
    {
        public QuoteFormulaServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.SaleManage.BusinessManage.QuoteFormulaService.ajax")
        {
        }
        public void GetFormulaData(string ptypeid, int unit, double taxrate, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // Names in the first array pair by position with values in the second, so a parameter
            // added to one array must go in the same place in the other.
            Invoke<IList>("GetFormulaData", new HashObject(new string[] { "ptypeid", "unit", "taxrate" }, new object[] { ptypeid, unit, taxrate }), onSuccess, null);
        }

        public void GetPtypePriceColumn(WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // The remote method takes no arguments, so an empty HashObject is sent.
            Invoke<IList>("GetPtypePriceColumn", new HashObject(), onSuccess, null);
        }

        public void SaveFormula(string ptypeid, string formula, IList priceColumn, WebServiceSucceedEventHandler onSuccess)
        {
            Invoke("SaveFormula", new HashObject(new string[] { "ptypeid", "formula", "priceColumn" }, new object[] { ptypeid, formula, priceColumn }), onSuccess, null);
        }

        public void DelFormula(IHashObject selectData, WebServiceSucceedEventHandler onSuccess)
        {
            Invoke("DelFormula", new HashObject(new string[] { "selectData" }, new object[] { selectData }), onSuccess, null);
        }

        /// <summary>
        /// priceColumn is sent as the same IList type that SaveFormula takes, and the reply comes
        /// back as an IHashObject in onSuccess.
        /// </summary>
        public void VerifyFormula(string formulaText, bool showError, IList priceColumn, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            Invoke<IHashObject>("VerifyFormula", new HashObject(new string[] { "formulaText", "showError", "priceColumn" }, new object[] { formulaText, showError, priceColumn }), onSuccess, null);
        }

    }
}
