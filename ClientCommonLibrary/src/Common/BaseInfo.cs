/*
 * Holds one base info record of a given kind: BaseInfo carries the fields every kind shares, and
 * each subclass adds its own fields and overrides GetTableName with the table that kind lives in.
 * Every subclass except Otype also overrides ToString with its Chinese caption. The record's
 * fields are plain public fields that start as empty strings, zeros or false. Separately, Data
 * holds the whole row that SetInitialValue was given, so fields with no member here can still be
 * read from it.
 */
using Carpa.Collections;

namespace ClientCommonLibrary.Common
{
	/// <summary>
	/// 基本资料记录: one row that a base info selector hands back (ServerCommonLibrary.Common.BaseInfo names
	/// the same kinds on the server). SetInitialValue keeps the selector's row, so a caller can read
	/// any other field of it through Data.
	/// </summary>
	public class BaseInfo
	{
		/// <summary>
		/// Starts at zero and, like every field below, is public, so callers assign it directly.
		/// Nothing in these classes fills it from Data.
		/// </summary>
		public int Rec = 0;
		public string Name = "";
		public string ParId = "";
		public string TypeId = "";
		public string UserCode = "";
		public string FullName = "";
		public string NamePy = "";
		public string Comment = "";
		public int SonNum = 0;

		/// <summary>
		/// Starts as an empty HashObject, so Data returns a usable object even on a record that
		/// SetInitialValue has never touched.
		/// </summary>
		private IHashObject data = new HashObject();

		/// <summary>
		/// The selector's row this record was made from (empty until SetInitialValue).
		/// </summary>
		public IHashObject Data
		{
			get { return data; }
		}

		public void SetInitialValue(IHashObject row)
		{
			// A null row is swapped for a new empty HashObject, keeping Data non-null. Otherwise
			// the record holds the row it was given, and no field above is set from it.
			data = row ?? new HashObject();
		}

		/// <summary>
		/// 获取当前资料的表格名称; a plain base info names no table.
		/// </summary>
		public virtual string GetTableName()
		{
			// The empty name marks a record of no specific kind. Each subclass in this file
			// overrides it with a fixed name, so a caller holding a BaseInfo reference gets the
			// subclass's table.
			return string.Empty;
		}
	}

	/// <summary>
	/// 存货
	/// </summary>
	public class Ptype : BaseInfo
	{
		/// <summary>
		/// These defaults stay until a caller assigns them. A Ptype built without setting them has
		/// empty strings, zeros and false throughout.
		/// </summary>
		public bool isScan = false;
		public bool IsFitlerSN = false;
		public int DefaultUnitId = 0;
		public string Area = "";
		public string FitlerSN = "";
		public int CostMode = 0;
		public int ManageCustom1 = 0;
		public int ManageCustom2 = 0;
		public int ManageCustom3 = 0;
		public int ManageCustom4 = 0;
		public double Qty = 0;
		public int ManageBlockNo = 0;
		public string Barcode = "";
		public string KtypeId = "";
		public string FitlerSNComment = "";
		public double UnitRate1 = 0;
		public double UnitRate2 = 0;
		public string DefaultUnit = "";
		public string Comment1 = "";
		public string Comment2 = "";
		public string Comment3 = "";
		public string Comment4 = "";
		public string Comment5 = "";
		public string Comment6 = "";
		public string Comment7 = "";
		public string Comment8 = "";
		public string Standard = "";
		public string Type = "";
		public string UnitFz = "";
		public int Safedaycount = 0;
		public string pCostModeName = "";
		public string UnitOther = "";
		public string CustomName1 = "";
		public string CustomName2 = "";
		public string CustomName3 = "";
		public string CustomName4 = "";
		public double InputQty = 0;
		public string ProDate = "";
		public string BlockNo = "";
		public double PrePrice4 = 0;
		public int ManageSerialNo = 0;
		public double TaxRate = 0;
		public string BtypeOtherCode = "";
		public int DefInUnit = 0;
		public int DefOutUnit = 0;
		public string Barcode1 = "";
		public string Barcode2 = "";
		public string c3typeid = "";
		public string c4typeid = "";
		public string PSTypeID = "";
		public string KFullName = "";
		public string PSFullName = "";
		public string PSUserCode = "";
		public double RetailPriceUnit1 = 0;
		public int ManagePosition = 0;
		public double RetailPriceUnit2 = 0;
		public double RetailPriceUnit3 = 0;
		public string Btypeid = "";
		public string KUserCode = "";
		public double OtherQty = 0;
		public string Position = "";
		public string Unit = "";
		public string Unit2 = "";
		public string Unit3 = "";
		public string BrandName = "";
		public string ftypeid = "";
		public string stypeid = "";

		/// <summary>
		/// Lower-case table name, while Atype's is given through a constant. Callers that match
		/// names should not assume one casing.
		/// </summary>
		public override string GetTableName() { return "ptype"; }
		public override string ToString() { return "存货"; }
	}

	/// <summary>
	/// 会计科目
	/// </summary>
	public class Atype : BaseInfo
	{
		public string PathName = "";
		public string CheckMtypeID = "";
		public bool UseForeign = false;
		public bool CheckMType = false;
		public bool CheckCash = false;
		public bool CheckClient = false;
		public bool CheckDep = false;
		public bool CheckEtype = false;
		public bool CheckJType = false;
		public bool CheckQty = false;
		public string CheckWaiBiID = "";
		public string QtyUnit = "";
		/// <summary>
		/// 科目方向
		/// </summary>
		public string Direction = "";
		/// <summary>
		/// 往来对象
		/// </summary>
		public bool CheckBtype = false;

		/// <summary>
		/// 会计科目的表名 (the server's Atype.GetTableName)
		/// </summary>
		public const string TableName = "atypecw";

		/// <summary>
		/// Returns the public constant, so code without an Atype instance can use Atype.TableName
		/// and get the same value.
		/// </summary>
		public override string GetTableName() { return TableName; }
		public override string ToString() { return "会计科目"; }
	}

	/// <summary>
	/// 往来单位
	/// </summary>
	public class Btype : BaseInfo
	{
		/// <summary>
		/// An int rather than a bool, so it can hold values other than 0 and 1.
		/// </summary>
		public int IsClient = 0;
		public string SettleBTypeId = "";
		public bool UseQuality = false;
		public override string GetTableName() { return "btype"; }
		public override string ToString() { return "往来单位"; }
	}

	/// <summary>
	/// 仓库
	/// </summary>
	public class Ktype : BaseInfo
	{
		public int ManagePosition = 0;
		/// <summary>
		/// The table name differs from the class name: Ktype records live in "stock".
		/// </summary>
		public override string GetTableName() { return "stock"; }
		public override string ToString() { return "仓库"; }
	}

	/// <summary>
	/// 职员
	/// </summary>
	public class Employee : BaseInfo
	{
		public string Dfullname = "";
		public string Tel = "";
		public override string GetTableName() { return "employee"; }
		public override string ToString() { return "职员"; }
	}

	/// <summary>
	/// 工序
	/// </summary>
	public class GXtype : BaseInfo
	{
		public string FFullName = "";
		public string FTypeID = "";
		public string FUserCode = "";
		public string GZFullName = "";
		public string GZTypeID = "";
		public string GZUserCode = "";
		public string WFullName = "";
		public string WTypeID = "";
		public string WUserCode = "";
		/// <summary>
		/// GXtype carries three id, full-name and user-code triples (F, GZ and W), which share this
		/// one record and table.
		/// </summary>
		public override string GetTableName() { return "workprocess"; }
		public override string ToString() { return "工序"; }
	}

	/// <summary>
	/// 检验项目
	/// </summary>
	public class TestItem : BaseInfo
	{
		public string TestStandard = "";
		public string ETypeID = "";
		public string EFullName = "";
		public override string GetTableName() { return "testitem"; }
		public override string ToString() { return "检验项目"; }
	}

	/// <summary>
	/// 业务类型 (difatype)
	/// </summary>
	public class Otype : BaseInfo
	{
		public string ATypeId = "";
		public string GTypeId = "";
		public string AFullName = "";
		public bool CheckMtype = false;
		/// <summary>
		/// Only GetTableName is overridden here, so ToString falls back to object's default, the
		/// full type name, rather than a caption like the other kinds.
		/// </summary>
		public override string GetTableName() { return "difatype"; }
	}
}
