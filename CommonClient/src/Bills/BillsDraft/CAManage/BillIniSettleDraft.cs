/*
 * Prepares the draft-save request for the opening settlement bill. The constructor installs a
 * BillIniSettleXml builder. FormatXml runs the base formatting, has that builder produce every XML
 * section from the bill data and serial-number info, then copies the header values and each
 * generated section onto FBillProcessParam.
 */
using System.Windows.Controls;

using Carpa.Collections;
using Carpa.Common;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;

using CommonClient.Common;
using CommonClient.Bills.BillsXml.CAManage;

namespace CommonClient.Bills.BillsDraft.CAManage
{
    /// <summary>
    /// 期初结算单
    /// </summary>
    public class BillIniSettleDraft:BillBaseDraft
    {
        public BillIniSettleDraft(int AVchType, BillData ABillData)
            : base(AVchType, ABillData)
        {
            // FormatXml relies on FBillXml, so it is assigned in the constructor.
            FBillXml = new BillIniSettleXml (AVchType);
        }

        protected override void FormatXml()
        {
            base.FormatXml();

            // The builder's timestamp is reset before formatting. Its value after FormatAllXml is
            // what gets copied to the request.
            FBillXml.TimeStamp = 0;
            FBillXml.FormatAllXml(FBillProcessType, FBillData, LoadBillSerialInfo(BillFunction.GetVchtypeSerialNoInBound(FVchType), -1));

            FBillProcessParam.VchCode = FVchCode;
            FBillProcessParam.VchType = FVchType;

            // Marks the request as a draft and keeps the current bill number.
            FBillProcessParam.Draft = 1;
            FBillProcessParam.CancelType = FBillData.canceltype;
            // The bill date is sent as zero-padded year-month-day text.
            FBillProcessParam.Date = FBillData.billdate.ToString("yyyy-MM-dd");
            FBillProcessParam.RefreshBillNumber = false;

            // These are read only after FormatAllXml, so they carry the builder's freshly
            // generated output.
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
