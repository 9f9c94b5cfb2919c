/*
 * Draft handler for a sales invoice. It builds the invoice XML sections with its own XML helper
 * and copies them into the process parameters, with Draft set to 1 and the bill date sent as text.
 * The base class supplies the bill data, the type, the code and the parameter object, and runs its
 * formatting first.
 */
using System.Windows;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;
using CommonClient.Bills.BillsXml.SaleManage;
using CommonClient.Bills.BillsXml.CAManage;
using CommonClient.Bills.BillsXml.StockManage;


namespace CommonClient.Bills.BillsDraft.SaleManage
{/// <summary>
  /// 销售发票
  /// </summary>
    
  
 public class BillSaleInvoiceDraft : BillBaseDraft 
 {
        public BillSaleInvoiceDraft(int AVchType, BillData ABillData)
            : base(AVchType, ABillData)
        {
            // The invoice XML builder is made once here, and FormatXml uses it on every call.
            FBillXml = new BillSaleInvoiceXml(AVchType);
        }

        protected override void FormatXml()
        {
            // The base formatting must run before the invoice XML is built.
            base.FormatXml();

            // The timestamp starts at 0 for formatting, and the value FormatAllXml leaves is
            // passed on. Serial info is loaded from the inbound serial setting of this vchtype.
            FBillXml.TimeStamp = 0;
            FBillXml.FormatAllXml(FBillProcessType, FBillData, LoadBillSerialInfo(BillFunction.GetVchtypeSerialNoInBound(FVchType), -1));

            FBillProcessParam.VchCode = FVchCode;
            FBillProcessParam.VchType = FVchType;
            // Draft is 1 and the bill number is not refreshed. The date is formatted as
            // yyyy-MM-dd, so 3 March 2024 becomes "2024-03-03".
            FBillProcessParam.Draft = 1;
            FBillProcessParam.CancelType = FBillData.canceltype;
            FBillProcessParam.Date = FBillData.billdate.ToString("yyyy-MM-dd");
            FBillProcessParam.RefreshBillNumber = false;
            FBillProcessParam.TimeStamp = FBillXml.TimeStamp;

            // Each XML section is read after FormatAllXml, so the copies reflect this formatting
            // pass.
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
