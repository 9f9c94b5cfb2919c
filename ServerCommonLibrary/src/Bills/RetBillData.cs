/*
 * Collects what a bill load returns: an openBill flag, an error text, several DataRow arrays left
 * null until set, tables that start empty, and a HashObject for extra values.
 */
using System.Data;
using System.Web.Script.Serialization;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary;

namespace ServerCommonLibrary.Bills
{
public class RetBillData
{
  public bool openBill = true;
  public string errorMessage = "";
	/// <summary>
	///  数据
	/// </summary>
  public DataRow[] details = (DataRow[]) null;
  public DataRow[] details2 = (DataRow[]) null;
  public DataRow[] details3 = (DataRow[]) null;
  public DataRow[] detailsfoot = (DataRow[]) null;
  public DataRow[] detailsfoot2 = (DataRow[]) null;
  public DataRow[] serialdata = (DataRow[]) null;
  public DataTable ndxData = new DataTable();
  public DataTable otherData = new DataTable();
  /// <summary>
  /// listData is left out of JavaScriptSerializer output.
  /// </summary>
  [ScriptIgnore]
  public DataTable listData = new DataTable();
  public IHashObject retHash = (IHashObject) new HashObject();
}
}
