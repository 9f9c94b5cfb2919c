/*
 * Forwards bill selector lookups to a server page service: each public method packs its arguments
 * into a HashObject keyed by parameter name and passes it, with an operation name string, to the
 * inherited Invoke. Every operation has two overloads. One returns Invoke's result. The other
 * passes an onSuccess handler to Invoke and returns nothing. The class keeps no fields, only the
 * service path given to the base constructor.
 */
using Carpa.Net;
using Carpa.Collections;

namespace CommonServer.Bills.BillSelector.Proxy
{
    public class DataBaseSelectorServiceProxy : PageServiceProxy
    {
       /// <summary>
       /// 创建一个本类的对象
       /// </summary>
        public DataBaseSelectorServiceProxy()
            : base("CommonServer/CommonServer.Bills.BillSelector.DataBaseSelectorService.ajax")
        {}


        public void GetKtypeInfo(string ktypeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            this.Invoke<IHashObject>("GetKtypeInfo",new HashObject(new string[]{"ktypeId" },new object[]{ktypeId} ),onSuccess);
        }

        public IHashObject GetKtypeInfo(string ktypeId)
        {
            return this.Invoke<IHashObject>("GetKtypeInfo",new HashObject(new string[]{"ktypeId" },new object[]{ktypeId} ));
        }

        /// <summary>
        /// The three ids appear in the same order in the key array and the value array, so keep the
        /// two arrays in step when adding or reordering arguments.
        /// </summary>
        public void GetProductPriceTrack(string ptypeId, string btypeId, string ktypeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            this.Invoke<IHashObject>("GetProductPriceTrack",new HashObject(new string[]{"ptypeId","btypeId","ktypeId" },new object[]{ptypeId,btypeId,ktypeId} ),onSuccess);
        }

        public IHashObject GetProductPriceTrack(string ptypeId, string btypeId, string ktypeId)
        {
            return this.Invoke<IHashObject>("GetProductPriceTrack",new HashObject(new string[]{"ptypeId","btypeId","ktypeId" },new object[]{ptypeId,btypeId,ktypeId} ));
        }

        /// <summary>
        /// The keys here are lowercase "ptypeid" and "ktypeid", unlike the "ptypeId" and "ktypeId"
        /// used by the other lookups, so keep each key spelled exactly as written. The string is
        /// what Invoke receives, not the C# parameter name.
        /// </summary>
        public void GetCostPtypePrice(string ptypeid, string ktypeid, string blockNo, WebServiceSucceedEventHandler<double> onSuccess)
        {
            this.Invoke<double>("GetCostPtypePrice",new HashObject(new string[]{"ptypeid","ktypeid","blockNo" },new object[]{ptypeid,ktypeid,blockNo} ),onSuccess);
        }

        public double GetCostPtypePrice(string ptypeid, string ktypeid, string blockNo)
        {
            return this.Invoke<double>("GetCostPtypePrice",new HashObject(new string[]{"ptypeid","ktypeid","blockNo" },new object[]{ptypeid,ktypeid,blockNo} ));
        }

        /// <summary>
        /// The caller's IHashObject is not unpacked: it travels whole as one nested value under the
        /// key "ptypePriceParam".
        /// </summary>
        public void GetBillPtypePrice(IHashObject ptypePriceParam, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            this.Invoke<IHashObject>("GetBillPtypePrice",new HashObject(new string[]{"ptypePriceParam" },new object[]{ptypePriceParam} ),onSuccess);
        }

        public IHashObject GetBillPtypePrice(IHashObject ptypePriceParam)
        {
            return this.Invoke<IHashObject>("GetBillPtypePrice",new HashObject(new string[]{"ptypePriceParam" },new object[]{ptypePriceParam} ));
        }

        /// <summary>
        /// As with GetBillPtypePrice, the caller's object is sent whole under a single key,
        /// "billFormulaParam".
        /// </summary>
        public void GetBillFreeDom(IHashObject billFormulaParam, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            this.Invoke<IHashObject>("GetBillFreeDom",new HashObject(new string[]{"billFormulaParam" },new object[]{billFormulaParam} ),onSuccess);
        }

        public IHashObject GetBillFreeDom(IHashObject billFormulaParam)
        {
            return this.Invoke<IHashObject>("GetBillFreeDom",new HashObject(new string[]{"billFormulaParam" },new object[]{billFormulaParam} ));
        }

    }
    
}
