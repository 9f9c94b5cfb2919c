/*
 * Prepares a money-change bill to be saved as a draft. The constructor installs a
 * BillMoneyChangeXml builder for the voucher type. FormatXml runs the base formatting first and
 * then builds every XML section from the bill data. Only after that does it fill the process
 * parameters, because they copy the builder's results along with header values from the bill.
 */
using System.Windows;
using ClientCommonLibrary.Bills.Common;
using CommonClient.Bills.BillsXml.CAManage;

namespace CommonClient.Bills.BillsDraft.CAManage
{
    public class BillMoneyChangeDraft : BillBaseDraft
    {
        public BillMoneyChangeDraft(int AVchType, BillData ABillData)
            : base(AVchType, ABillData)
        {
            FBillXml = new BillMoneyChangeXml(AVchType);
        }

        protected override void FormatXml()
        {
            base.FormatXml();
            // The timestamp is zeroed before building, so the value copied into the parameters
            // below is whatever remains after FormatAllXml.
            FBillXml.TimeStamp = 0;
            // Builds all sections from the process type, the bill data and serial-number info
            // loaded for this voucher type.
            FBillXml.FormatAllXml(FBillProcessType, FBillData,
                                  LoadBillSerialInfo(BillFunction.GetVchtypeSerialNoInBound(FVchType), -1));

            FBillProcessParam.VchCode = FVchCode;
            FBillProcessParam.VchType = FVchType;
            // Flags this save as a draft, not a posted bill.
            FBillProcessParam.Draft = 1;
            FBillProcessParam.CancelType = FBillData.canceltype;
            // Sent as text: a four-digit year, two-digit month and two-digit day joined by
            // hyphens.
            FBillProcessParam.Date = FBillData.billdate.ToString("yyyy-MM-dd");
            FBillProcessParam.RefreshBillNumber = false;
            // These assignments must follow FormatAllXml, since each one reads a property that
            // call produced.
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
