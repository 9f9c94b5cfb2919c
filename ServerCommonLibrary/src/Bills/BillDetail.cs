/*
 * Holds one line of a bill as public fields with defaults. It is the type BillData.SetDetailList
 * creates for each entry of the "details" array before calling SetDetailData on it. It declares
 * nothing beyond these fields, so filling them is left to its HashStructure base. Most numeric
 * fields start at 0 and most strings start empty; discount and unit start at 1 and mode starts as
 * "I".
 */
using Galbenia.Web.Script;

namespace ServerCommonLibrary.Bills
{
public class BillDetail : HashStructure
{
  public int vchcode = 0;
  public string date = "";
  public string atypeid = "";
  public string btypeid = "";
  public string etypeid = "";
  public string ptypeid = "";
  public string ktypeid = "";
  public string ktypeid2 = "";
  public string wtypeid = "";
  public string projectid = "";
  public string pusercode = "";
  public string pfullname = "";
  public double qty = 0;
  public double price = 0;
  public double total = 0;
  /// <summary>
  /// discount starts at 1, while discountprice and discounttotal start at 0.
  /// </summary>
  public double discount = 1;
  public double discountprice = 0;
  public double discounttotal = 0;
  public double tax = 0;
  public double taxprice = 0;
  public double taxtotal = 0;
  /// <summary>
  /// tax_total and taxtotal are two separate fields, each holding its own value.
  /// </summary>
  public double tax_total = 0;
  public double costprice = 0;
  public double costtotal = 0;
  public double qtyother = 0;

  public double toqty = 0;

  public string comment = "";
  /// <summary>
  /// mode defaults to "I", the same default as BillData.mode.
  /// </summary>
  public string mode = "I";


  public int usedtype = 0;
  public int pdetail = 0;
  public int dlyorder = 0;
  public int compared = 0;
  public int sourcedlyorder = 0;
  public int sourcevchtype = 0;
  public int groupId = 0;

  public string requiredate = "";
  public string ftypeid = "";
  public string stypeid = "";
  public string c3typeid = "";
  public string c4typeid = "";
  public string freedom01 = "";
  public string freedom02 = "";
  public string freedom03 = "";
  public string freedom04 = "";
  public string freedom05 = "";
  public string freedom06 = "";
  public string freedom07 = "";
  public string freedom08 = "";
  public string freedom09 = "";
  public string freedom10 = "";
  public string blockno = "";
  public string prodate = "";
  public int goodsno = 0;
  /// <summary>
  /// unit defaults to 1, matching the BillUnit default of the price and free-item parameter
  /// classes.
  /// </summary>
  public int unit = 1;
  public int svchcode = 0;
  public int svchtype = 0;
  public int jvchcode = 0;
  public int gatheringtype = 0;
  public int draft = 0;
  public string feetypeid = "";
  public double invoicetotal = 0;
  public int costmode = 0;
  public int vchcode2 = 0;
  public int vchtype2 = 0;
  public double qty2 = 0;


  public int ordercode = 0;
  public int jsdetail = 0;
  public double gatheringtotal = 0;
  public double offerqty = 0;

  public string workgroupid = "";
  public string processtypeid = "";
  public string nextprocesstypeid = "";
  public int workplanvchcode = 0;
  public string finishdate = "";
  public double workhour = 0;
  public int leveal = 0;
  public string compact = "";
  public int currentstep = 0;
  public int allsteps = 0;

  public string datebegin = "";

  // 用于对应来源单据
  public int sourcevchcode2 = 0;
  public int sourcevchtype2 = 0;
  public int sourcedlyorder2 = 0;
  // 订单细单时间戳
  public int timestamp = 0;

  // 修配号
  public int fixid = 0;

  //acs委托加工
  public string etypeid2 = "";
  public string bomtype = "";
  public int refill = 0;
  public int detailsign = 0;
  public int pricetracesign = 0;
}
}
