/*
 * Fetches bill prices, free-field data and store details through one service proxy that every
 * method shares. Parameter objects are converted to hash objects for the call, and the hash that
 * comes back is loaded into a new result object.
 */
namespace CommonClient.Bills.BillSelector
{
    using Carpa.Collections;
    using ClientCommonLibrary.Bills.Common;
    using ClientCommonLibrary.Common;
    using CommonServer.Bills.BillSelector.Proxy;

    public class DataBaseSelector
    {
        private DataBaseSelectorServiceProxy Service = new DataBaseSelectorServiceProxy();

        public double GetCostPtypePrice(string Ptypeid, string ktypeid, string blockno)
        {
            return this.Service.GetCostPtypePrice(Ptypeid, ktypeid, blockno);
        }

        public TBillFreeDomInfo GetBillFreeDom(TBillFreeDomParam FBillFreeDomParam)
        {
            TBillFreeDomInfo info = new TBillFreeDomInfo();
            IHashObject data = this.Service.GetBillFreeDom(FBillFreeDomParam.ToHash());
            info.FromHash(data);
            return info;
        }

        public TBillPtypePriceInfo GetBillPtypePrice(TBills bills, TBillPtypePriceParam FBillPtypePriceParam)
        {
            TBillPtypePriceInfo destinationObject;
            // The hook is asked first. When it returns true, its out value is returned as is and
            // the service is never called.
            if (HookObject.HookBillGetPriceTrack(bills, FBillPtypePriceParam, out destinationObject))
            {
                return destinationObject;
            }
            // Only when the hook declines does a fresh result get built from the service's hash
            // reply.
            destinationObject = new TBillPtypePriceInfo();
            IHashObject data = this.Service.GetBillPtypePrice(FBillPtypePriceParam.ToHash());
            destinationObject.FromHash(data);
            return destinationObject;
        }

        public IHashObject GetKtypeInfo(string ktypeId)
        {
            // A null or empty store id returns null without calling the service, so callers must
            // check for null.
            if (!string.IsNullOrEmpty(ktypeId))
            {
                return this.Service.GetKtypeInfo(ktypeId);
            }
            return null;
        }

        public ProductPrice GetProductPriceTrack(string ptypeId, string btypeId, string ktypeId)
        {
            IHashObject data = this.Service.GetProductPriceTrack(ptypeId, btypeId, ktypeId);
            ProductPrice price = new ProductPrice();
            price.FromHash(data);
            return price;
        }
    }
}
