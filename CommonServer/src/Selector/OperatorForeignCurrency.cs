/*
 * Web methods for foreign currency records and exchange rates. Each packs its arguments into an
 * object array for a BaseInfoProc procedure wrapper.
 */
using System.Data;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Proc;

namespace CommonServer.Selector
{
    public class OperatorForeignCurrency
    {
        [WebMethod]
        public DataTable GetWaibiData(string cmode, int foreignId, string foreignName, string flate, double maxError, bool showStandard)
        {
            // The array order must match the wrapper's parameter order; a fixed 0 and an empty
            // string follow the caller's six values.
            return BaseInfoProc.P_CW_OperatForeignCurrency(new object[] { cmode, foreignId, foreignName, flate, maxError, showStandard, 0, "" });
        }

        [WebMethod]
        public DataTable GetWaibiRateData(string cmode, int typeid, int foreignId, string year, int period, string rate, string szRate)
        {
            // Rate reads and inserts share one layout: seven caller values, then 0 and an empty
            // string.
            return BaseInfoProc.P_CW_OperatWaiBiRateRead(new object[] { cmode, typeid, foreignId, year, period, rate, szRate, 0, "" });
        }

        [WebMethod]
        public bool InsertWaibiRateData(string cmode, int typeid, int foreignId, string year, int period, string rate, string szRate)
        {
            // Returns the wrapper's bool result as is.
            return BaseInfoProc.P_CW_OperatWaiBiRateInsert(new object[] { cmode, typeid, foreignId, year, period, rate, szRate, 0, "" });
        }
    }
}
