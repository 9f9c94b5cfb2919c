/*
 * Carries one bill's header values as public fields with defaults, plus an optional list of
 * BillDetail lines. SetDetailData lets the HashStructure base fill the object from an IHashObject.
 * Then, only when the source has a "details" key, SetDetailList turns each entry of that list into
 * a BillDetail filled the same way. Callers read the lines through Details, which stays null when
 * no non-empty list was supplied.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Galbenia.Web.Script;

namespace ServerCommonLibrary.Bills
{
public class BillData : HashStructure
{
  public DateTime billdate = DateTime.Now;
  public string billnumber = "";
  public string btypeid = "";
  public string btypeid2 = "";
  public string etypeid = "";
  public string ktypeid = "";
  public string ktypeid2 = "";
  public string atypeid = "";
  public string wtypeid = "";
  public string compact = "";
  public string settlebtypeid = "";
  public int period = 0;
  /// <summary>
  /// redword and redold both start as the string "F", not as a bool.
  /// </summary>
  public string redword = "F";
  public string redold = "F";
  public int vchcode = 0;
  public int vchtype = 0;
  public string ndxsummary = "";
  public string inputno = "";
  /// <summary>
  /// draft starts at 1, while the draft field of BillDetail starts at 0.
  /// </summary>
  public int draft = 1;
  public double total = 0;

  public string gatheringdate = "";
  public int sourcevchcode = 0;
  public int sourcevchtype = 0;
  public int sourcedlyorder = 0;
  public string audit = "";
  public string ndxcomment = "";
  public string mode = "I";
  public string accounttypeid = "";
  public double accounttotal = 0;
  public double oddmenttotal = 0;

  public string projectid = "";
  public string projectid2 = "";

  //acs委托加工
  public string etypeid2 = "";

  public int auditleveal = 0;

  //附件数
  public int attach = 0;

  // 单据类型
  public int billtype = 0;

  //是否超额收款
  public int cashover = 0;

  //UserDefined 支持2.0
  public string userdefined01 = "";
  public string userdefined02 = "";
  public string userdefined03 = "";
  public string userdefined04 = "";
  public string userdefined05 = "";
  public string userdefined06 = "";
  public string userdefined07 = "";
  public string userdefined08 = "";
  public string userdefined09 = "";
  public string userdefined10 = "";
  public string userdefined11 = "";
  public string userdefined12 = "";
  public string userdefined13 = "";
  public double userdefined14 = 0;
  public double userdefined15 = 0;
  public double userdefined16 = 0;

  public double matchqty = 0;
  public int groupover = 0;
  public int leveal = 0;

  public int newnumber = 0;
  public int oldvchcode = 0;

  //单据核查
  public int checkvchcode = 0;

  //强制重排单号
  public bool alwaysrefreshnumber = false;

  private IList<BillDetail> _details;

  public IList<BillDetail> Details
  {
    get { return _details; }

    set { _details = value; }
  }


  /// <summary>
  /// Base fields are filled before the details, so the header values are already set even if
  /// building the line list throws.
  /// </summary>
  public override void SetDetailData(IHashObject obj)
  {
    base.SetDetailData(obj);

    BillData data = this;
    if (obj.ContainsKey("details"))
    {
      SetDetailList(obj, data);
    }
  }

  /// <summary>
  /// obj["details"] must be an IList whose elements are IHashObject; otherwise the cast or the
  /// foreach throws InvalidCastException, and a null value fails on Count.
  /// </summary>
  private static void SetDetailList(IHashObject obj, BillData data)
  {
    IList arr = ((IList) obj["details"]);
    if (arr.Count > 0)
    {
      // A new list replaces any earlier Details only when the array has items; an empty array
      // leaves Details as it was.
      data.Details = new List<BillDetail>();
      BillDetail detail;
      foreach (IHashObject item in arr)
      {
        detail = new BillDetail();
        detail.SetDetailData(item);
        data.Details.Add(detail);
      }
    }
  }
}
}
