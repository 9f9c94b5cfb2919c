/*
 * Holds the voucher code, type, draft flag, settle types and bill type passed when a bill is
 * loaded.
 */
using Galbenia.Web.Script;

namespace ServerCommonLibrary.Bills {
    /// <summary>  单据加载的参数信息</summary>
    public class TBillLoadParams : HashStructure
    {
        public int VchCode = 0;
        public int VchType = 0;
        public bool Draft = false;
        public int ArSettleType = 0;
        public int ApSettleType = 0;
        public int BillType = 0;
    }
}
