/*
 * Declares a bill-selected handler field and a static method that takes basic parameters plus such
 * a handler.
 */
using Galbenia.Windows.Controls;

using Galbenia.Windows.Common;
using ClientCommonLibrary.Common;


namespace IndustryTradeClient.FAManage.BusinessManage
{
    public class GetOftenVoucherIntf 
    {
        public BillSelectedEventHandler AfterSelected;

        public static void GetOftenVoucher(TBasicParams baseParam, BillSelectedEventHandler AfterSelected)
        {
        }

    }
}
