/*
 * Draft handler for a sales bill. It builds every XML section through its bill XML helper and
 * copies them into the process parameters with Draft set to 1. The base class runs its own
 * formatting first and supplies the bill data, the type, the code and the parameter object used
 * here.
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
  /// 发货单
  /// </summary>
    
  public class BillSaleDraft : BillBaseDraft
  {
       public BillSaleDraft(int AVchType, BillData ABillData)
            : base(AVchType, ABillData)
        {
            // The XML builder is fixed at construction, so FormatXml always formats through this
            // instance.
            FBillXml = new BillSaleBackXml(AVchType);
        }

        protected override void FormatXml()
        {
            // The base formatting runs first, before the XML is built.
            base.FormatXml();

            // TimeStamp is reset to 0 before formatting, and the value left after FormatAllXml is
            // copied below. The serial info comes from the inbound serial setting of this vchtype.
            FBillXml.TimeStamp = 0;
            FBillXml.FormatAllXml(FBillProcessType, FBillData, LoadBillSerialInfo(BillFunction.GetVchtypeSerialNoInBound(FVchType), -1));

            FBillProcessParam.VchCode = FVchCode;
            FBillProcessParam.VchType = FVchType;
            // Marks the call as a draft save. The date is sent as text, so 3 March 2024 becomes
            // "2024-03-03".
            FBillProcessParam.Draft = 1;
            FBillProcessParam.CancelType = FBillData.canceltype;
            FBillProcessParam.Date = FBillData.billdate.ToString("yyyy-MM-dd");
            FBillProcessParam.RefreshBillNumber = false;
            FBillProcessParam.TimeStamp = FBillXml.TimeStamp;

            // The remaining fields copy each section that FormatAllXml produced, so they must come
            // after that call.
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
