using Galbenia.Web.Script;

namespace ServerCommonLibrary.Common
{
    /// <summary>
    /// Stored-procedure lookups that services make without a helper of their own.
    /// </summary>
    public static class CommonFuncProc
    {
        /// <summary>
        /// 成本单价 of the goods in the stock (and batch), as BillFunc reads it.
        /// </summary>
        public static double GetCostPtypePrice(string ptypeId, string ktypeId, string blockNo)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
                return BillFunc.GetPtypeCostPrice(dbHelper, ptypeId, ktypeId, blockNo);
        }
    }
}
