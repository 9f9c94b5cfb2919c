/*
 * Bundles a BillData with voucher fields and XML strings; it is not a HashStructure, and BillType
 * defaults to TBillType.Standard.
 */
namespace ServerCommonLibrary.Bills
{
/// <summary> 总体UI提交的参数信息</summary>
public class TBillParams
{
  public BillData BillData;
  public int VchCode = 0;
  public int VchType = 0;
  public string Date = "";
  public string BakDlyName = "";
  public string NdxXml = "";
  public string DetailXml = "";
  public string JsXml = "";
  public bool IsAudit = false;
  public TBillType BillType = TBillType.Standard;
}
}
