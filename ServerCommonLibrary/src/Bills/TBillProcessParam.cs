/*
 * Carries the values submitted with a bill as public fields on a HashStructure. These include
 * voucher code and type, flags held as ints or bools, dates and numbers held as strings, and
 * several XML payload strings for details, settlement, cancel lists and stock data. It has no
 * methods of its own.
 */
using Galbenia.Web.Script;

namespace ServerCommonLibrary.Bills
{
  /// <summary>  单据提交的参数信息</summary>
    public class TBillProcessParam : HashStructure
    {
      public int VchCode = 0;
      public int VchType = 0;
      /// <summary>
      /// Draft is an int here, while TBillLoadParams.Draft is a bool.
      /// </summary>
      public int Draft = 0;
      public int Appoint = 0;
      public int CancelType = 0;
      public int ArSettleType = 0;
      public int ApSettleType = 0;
      /// <summary>
      /// IsClient and Appoint are int flags defaulting to 0, while CheckBill and ReSettle are
      /// bools.
      /// </summary>
      public int IsClient = 0;
      // 时间戳
      public int TimeStamp = 0;
      //允许零成本的误差范围
      public double TotalZero = 0;
      public int Period = 0;
      // 重新生成单据号码
      public bool RefreshBillNumber = false;
      // 重新生成核销关系
      public bool ReSettle = false;
      public string OperateMode = "";
      public string Date = "";
      //订单号
      public string Number = "";
      public string AuditOpinion = "";
      public string TitleXml = "";
      public string DetailXml = "";
      public string JsXml = "";
      public string ArCancelXml = "";
      public string ApCancelXml = "";
      public string FeeAllotXml = "";
      public string ExpenseAllotXml = "";
      public string ToQtyXml = "";
      public string ToQtyXml2 = "";
      public string OutQtyXml = "";
      public string CorrespondXml = "";
      public string StocksXml = "";
      public string CommissionXml = "";

      // for 生产
      public string ProduceStockXml = "";
      public string ConsignStockXml = "";
      //序列号细单
      public string SerialNoDetailXml = "";

      public bool CheckBill = false;
      public bool retDataTable = false;

      //确认调用者身份
      public string OperatorId = "";

      public string LogonDate = "";
    }
}
