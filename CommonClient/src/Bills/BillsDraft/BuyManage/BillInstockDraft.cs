/*
 * Prepares a stock-in bill to be saved as a draft. The constructor installs a BillInstockXml
 * formatter for the given voucher type. FormatXml runs the base formatting and has the formatter
 * build every XML section from the bill data and serial-number info. It then copies the header
 * values and those sections into FBillProcessParam. The copying must come after FormatAllXml,
 * because the XML properties are read from the formatter only once that call has filled them.
 */
using CommonClient.Bills.BillsXml.BuyManage;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;

namespace CommonClient.Bills.BillsDraft.BuyManage
{
        /// <summary>
        /// 入库单据草稿
        /// </summary>
        public class BillInstockDraft : BillBaseDraft
        {
            public BillInstockDraft(int AVchType, BillData ABillData)
                : base(AVchType, ABillData)
            {
                FBillXml = new BillInstockXml(AVchType);
            }

            protected override void FormatXml()
            {
                base.FormatXml();
                // The timestamp is zeroed before formatting. The value copied into the parameters
                // further down is whatever FormatAllXml leaves, which is zero unless that call
                // changes it.
                FBillXml.TimeStamp = 0;
                FBillXml.FormatAllXml(FBillProcessType, FBillData, LoadBillSerialInfo(BillFunction.GetVchtypeSerialNoInBound(FVchType), -1));

                FBillProcessParam.VchCode = FVchCode;
                FBillProcessParam.VchType = FVchType;
                FBillProcessParam.Draft = 1;
                FBillProcessParam.CancelType = FBillData.canceltype;
                // The date is sent as text: four-digit year, two-digit month and two-digit day,
                // joined by hyphens.
                FBillProcessParam.Date = FBillData.billdate.ToString("yyyy-MM-dd");
                FBillProcessParam.RefreshBillNumber = false;

                FBillProcessParam.TimeStamp = FBillXml.TimeStamp;
                FBillProcessParam.TotalZero = FBillXml.TotalZero;
                FBillProcessParam.TitleXml = FBillXml.TitleXml;
                FBillProcessParam.DetailXml = FBillXml.DetailXml;
                FBillProcessParam.SerialNoDetailXml = FBillXml.SerialNoXml;
                FBillProcessParam.JsXml = FBillXml.JsXml;
                FBillProcessParam.ArCancelXml = FBillXml.ArCancelXml;
                FBillProcessParam.ApCancelXml = FBillXml.ApCancelXml;
                FBillProcessParam.FeeAllotXml = FBillXml.FeeAllotXml;
                FBillProcessParam.ExpenseAllotXml = FBillXml.ExpenseAllotXml;
                FBillProcessParam.ToQtyXml = FBillXml.ToQtyXml;
                FBillProcessParam.OutQtyXml = FBillXml.OutQtyXml;
                FBillProcessParam.StocksXml = FBillXml.StockXml;
                FBillProcessParam.CommissionXml = FBillXml.CommissionXml;
            }
        }     
}
