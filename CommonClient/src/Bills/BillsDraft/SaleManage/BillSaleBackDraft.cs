/*
 * Prepares a draft bill for posting by filling FBillProcessParam. The constructor supplies a
 * BillSaleBackXml builder for the voucher type. FormatXml runs the base formatting and resets the
 * builder's timestamp to zero. The builder then renders every XML section from the bill data and
 * the loaded serial info, and the method copies the bill code, type, cancel type, date and all
 * rendered sections into the process parameters.
 */
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using CommonClient.Bills.BillsManage.SaleManage;
using CommonClient.Bills.BillsXml.SaleManage;
using CommonServer.Bills.BillsManage.SaleManage;
using CommonServer.Bills.BillsManage.SaleManage.Proxy;
using ClientCommonLibrary;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;

namespace CommonClient.Bills.BillsDraft.SaleManage
{
    public class BillSaleBackDraft : BillBaseDraft
    {
        public BillSaleBackDraft(int AVchType, BillData ABillData)
            : base(AVchType, ABillData)
        {
            // FBillXml is set once the base constructor has finished, so FormatXml works through
            // this bill type's builder.
            FBillXml = new BillSaleBackXml(AVchType);
        }

        protected override void FormatXml()
        {
            base.FormatXml();

            FBillXml.TimeStamp = 0; //修改草稿没有时间戳

            // Placed ahead of the copies because TotalZero and each XML property below are read
            // from FBillXml only after this call has filled them.
            FBillXml.FormatAllXml(FBillProcessType, FBillData, LoadBillSerialInfo(BillFunction.GetVchtypeSerialNoInBound(FVchType), -1));

            FBillProcessParam.VchCode = FVchCode;
            FBillProcessParam.VchType = FVchType;
            FBillProcessParam.Draft = 1; //草稿过账
            FBillProcessParam.CancelType = FBillData.canceltype;
            FBillProcessParam.Date = FBillData.billdate.ToString("yyyy-MM-dd");
            FBillProcessParam.RefreshBillNumber = false;
            // This copies the builder's timestamp as it stands after FormatAllXml, starting from
            // the zero assigned above.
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
