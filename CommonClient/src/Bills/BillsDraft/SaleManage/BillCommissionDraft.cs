/*
 * Prepares the parameters for saving a consignment bill as a draft. The constructor creates the
 * bill's XML builder for the given type. FormatXml runs the base class's formatting, has the
 * builder format every section, and then copies each section and the key header values into
 * FBillProcessParam.
 */
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;
using Grasp.IndustryTrade.Controls.CMControls;

namespace CommonClient.Bills.BillsDraft.SaleManage
{
    /// <summary>
    /// 委托代销 保存草稿 
    /// </summary>
    public class BillCommissionDraft:BillBaseDraft
    {
        public BillCommissionDraft(int AVchType, BillData ABillData):base(AVchType, ABillData) {
            //创建XML对象实例
            FBillXml = new CommonClient.Bills.BillsXml.SaleManage.BillCommissionXml(AVchType);
		}

        protected override void FormatXml()
        {
            // The base formatting runs before the timestamp is reset and the XML is built.
            base.FormatXml();
            //生成XML
            FBillXml.TimeStamp = 0;
            // The builder's TimeStamp is set to 0 first, and the value it holds afterwards is what
            // gets copied to the parameters below.
            FBillXml.FormatAllXml(FBillProcessType, FBillData, LoadBillSerialInfo(ClientCommonLibrary.Bills.Common.BillFunction.GetVchtypeSerialNoInBound(FVchType), -1));
            //参数使用
            FBillProcessParam.VchCode = FVchCode;
            FBillProcessParam.VchType = FVchType;
            FBillProcessParam.Draft = 1;//保存草稿
            FBillProcessParam.CancelType = FBillData.canceltype;
            // The bill date is sent as text, a four-digit year followed by a zero-padded month and
            // day.
            FBillProcessParam.Date = FBillData.billdate.ToString("yyyy-MM-dd");
            FBillProcessParam.RefreshBillNumber = false; //由于不用生成单据号，所以需要调用这个属性
            FBillProcessParam.TimeStamp = FBillXml.TimeStamp;
            // Every XML value from here on is read after FormatAllXml, so it reflects the bill
            // data just formatted.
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
