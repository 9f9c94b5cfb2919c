/*
 * Holds the context for a bill's pop-up tip and fetches its text. Callers set PosiInfo, PosiType
 * and BillPopInfoParam, assign OnPopInfoLoaded, and then call GetPopTipInfo. That method sends the
 * two enum values as ints and the parameter as a hash to the service, and passes the returned
 * string to the handler. The grid, column and row properties only store values for callers;
 * nothing in the class reads them.
 */
using System.Windows.Controls;
using Carpa.Net;
using Carpa.Collections;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace CommonClient.Bills.BillsPopInfo
{
    public class BillPopInfo
    {
        private TPosiInfo posiInfo;
        private TPosiType posiType;
        private CommonServer.Bills.BillsPopInfo.Proxy.BillPopInfoServiceProxy Service
            = new CommonServer.Bills.BillsPopInfo.Proxy.BillPopInfoServiceProxy();
        private ClientCommonLibrary.Bills.Common.TBillPopInfoParam FBillPopInfoParam = new TBillPopInfoParam();

        public PopInfoLoaded OnPopInfoLoaded;


        public BillPopInfo()
        {
        }

        public TPosiInfo PosiInfo
        {
            get { return posiInfo; }
            set { posiInfo = value; }
        }

        public TPosiType PosiType
        {
            get { return posiType; }
            set { posiType = value; }
        }

        public TBillPopInfoParam BillPopInfoParam
        {
            get { return FBillPopInfoParam; }
            set { FBillPopInfoParam = value; }
        }
        public void GetPopTipInfo()
        {
            // The handler is checked when the result comes back, not when the request is sent; if
            // it is null at that point, the result is dropped.
            Service.GetPopTipInfo( (int)posiInfo, (int)posiType, FBillPopInfoParam.ToHash(),
                delegate(string result)
                {
                    if (OnPopInfoLoaded != null)
                        OnPopInfoLoaded(result);
                }
                );
        }

        private CMXWGrid currentGrid;

        public CMXWGrid CurrentGrid
        {
            get { return currentGrid; }
            set { currentGrid = value; }
        }
        private Column currentColumn;

        public Column CurrentColumn
        {
            get { return currentColumn; }
            set { currentColumn = value; }
        }
        private int currentRowIndex;

        public int CurrentRowIndex
        {
            get { return currentRowIndex; }
            set { currentRowIndex = value; }
        }
    }
}
