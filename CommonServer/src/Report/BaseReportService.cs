/*
 * Base for report page services. Initialize builds queryParams from the page parameters plus two
 * permission flags and picks a grid data source from the double-page setting and a system option.
 * It then publishes the parameters, the data source and several permission flags into the page
 * context. The order matters because GetDataSource reads the queryParams that SetQueryParams has
 * just filled. The remaining web methods are mostly thin permission, system-setting and name
 * lookups over CommonFunc or a single query, and two helpers copy bill-type column captions into
 * the context under numbered keys.
 */
using System.Web;
using System.Data;
using System.Linq;
using Galbenia.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;

namespace CommonServer.Report
{
	public abstract class BaseReportService : PageService
	{
		/// <summary>
		/// SetQueryParams replaces this whole hash during Initialize, so the initial empty hash
		/// only lasts until then.
		/// </summary>
		protected IHashObject queryParams = new HashObject();
		/// <summary>
		/// Function number used for permission checks. While it is 0, BeforeSetQuery treats cost as
		/// visible and Initialize leaves CheckViewCost and CheckModifyTotal out of the context.
		/// </summary>
		protected int functionno = 0;
        /// 使用双页
        protected bool UseDoublePage = true;
		public override void Initialize()
		{
			base.Initialize();
			SetQueryParams();
			GetDataSource();
			Context["queryParams"] = queryParams;
			Context["IsGM"] = ServerCommonLibrary.Common.CommonFunc.IsGM();
			Context["IsCMSQ"] = ServerCommonLibrary.Common.CommonFunc.IsCMSQ();
			if (functionno != 0)
			{
				Context["CheckViewCost"] = CheckViewCost(functionno);	//是否可见成本
				Context["CheckModifyTotal"] = CheckModifyTotal(functionno);
			}
		}
		/// <summary>
		/// 根据单据类别,加载单据的固定栏位
		/// </summary>
		/// <param name="vchtype"></param>
		/// <param name="minIndex"> 自由项的标题,最小index数</param>
		/// <param name="maxIndex"> 自由项的标题,最大index数	</param>
		public void AddUserDefineColumnByVchtype(int vchtype, int minIndex, int maxIndex)
		{
			using (DbHelper db = AppUtils.CreateDBHelper())
			{
                db.AddParameter("@Vchtype", vchtype);
                db.AddParameter("@MinIndex", minIndex);
                db.AddParameter("@MaxIndex", maxIndex);

                // The caption falls back to titlename when FieldNameo is empty, and the index is
                // TitleNumber minus 20, filtered to the requested range. For example, TitleNumber
                // 23 with a range of 1 to 10 yields the Context key UserDefined3.
                string strSql = @"SELECT t.Caption, t.UseDefinedIndex FROM 
                                                            ( SELECT CASE FieldNameo WHEN '' THEN titlename ELSE FieldNameo END AS Caption, 
                                                            (TitleNumber - 20) AS UseDefinedIndex 
                                                            FROM dbo.t_jxc_vchtitle 
                                                            WHERE vchtype = @Vchtype
                                                            AND ( datatype BETWEEN 62 AND 70 
                                                            OR datatype BETWEEN 111 AND 117 ) ) t 
                                                            WHERE t.UseDefinedIndex BETWEEN @MinIndex AND @MaxIndex 
                                                            ORDER BY t.UseDefinedIndex";

                foreach (DataRow row in db.ExecuteSQL(strSql).Select())
				{
					if (row == null) continue;
					Context[string.Format("UserDefined{0}", row["usedefinedindex"].ToString())] = row["caption"].ToString();
				}
			}
		}
		/// <summary>
		/// 根据单据类别,加载单据的自由项
		/// </summary>
		/// <param name="vchtype"></param>
		public void AddFreedomColumnByVchtype(int vchtype, int dataArea)
		{
			using (DbHelper db = AppUtils.CreateDBHelper())
			{
                db.AddParameter("@Vchtype", vchtype);
                db.AddParameter("@DataArea", dataArea);

                // Only FreeDomIndex 1 to 16 of the given data area are read, so at most FreeDom1
                // to FreeDom16 are set. Each key holds fieldnameo, or fieldname when fieldnameo is
                // empty.
                string strSql = @"SELECT FreeDomIndex, 
                                                    CASE fieldnameo WHEN '' THEN fieldname ELSE fieldnameo END AS Caption 
                                                    FROM dbo.t_jxc_vchcolumn 
                                                    WHERE vchtype = @Vchtype AND dataarea = @DataArea AND FreeDomIndex BETWEEN 1 AND 16 
                                                    ORDER BY FreeDomIndex";

                foreach (DataRow row in db.ExecuteSQL(strSql).Select())
				{
					if (row == null) continue;
					Context[string.Format("FreeDom{0}", row["freedomindex"].ToString())] = row["caption"].ToString();
				}
			}

		}
		/// <summary>
		/// 获取报表的数据来源, 示例:
		/// Context["dataSource"] = GetGridData(queryParams);
		/// </summary>
		public virtual void GetDataSource()
		{
			// With double paging on, IsDBToPager chooses the source: true gives GetGridData and
			// false gives the server-pager source. With double paging off, GetGridData is always
			// used. The casts need queryParams to be a HashObject at runtime, or an
			// InvalidCastException is thrown.
			if (this.UseDoublePage)//使用双页
			{
				if (IsDBToPager())
					Context["dataSource"] = GetGridData((HashObject)queryParams);
				else
					Context["dataSource"] = GetGridDataByServerPager((HashObject)queryParams);
			}
			else
				Context["dataSource"] = GetGridData((HashObject)queryParams);
		}
		[WebMethod]
		public IHashObject GetDetailRight(int function)
		{
			// Limit comes from the overridable GetLimit, while LimitDetail nests HasLimit's hash.
			// The client therefore gets both the overall right and the detail-right string in one
			// call.
			IHashObject record = new HashObject();
			record["Limit"] = GetLimit(function);
			record["LimitDetail"] = HasLimit(function);
			return record;
		}
		/// <summary>
		/// 客户端调用： 本地用户是否拥有该功能下的该细功能的权限
		/// </summary>
		[WebMethod]
		public bool GetDetailLimit(int functionNo, int detailNo)
		{
			return CommonFunc.GetDetailLimit(functionNo, detailNo);
		}
		[WebMethod, NeedSyncProxy]
		public bool IsDBToPager()
		{
			// Returns the inverse of system setting 159, so turning that setting on sends
			// GetDataSource to the server-pager source.
			return !CommonFunc.GetSysCon(159);
		}
		[WebMethod]
		public IHashObject HasLimit(int functionNo)
		{
			IHashObject record = new HashObject();
			record["hasLimit"] = CommonFunc.GetLimit(functionNo);
			record["detailLimit"] = CommonFunc.GetDetailLimitString(functionNo);
			return record;
		}
		[WebMethod]
		public bool CheckViewCost(int functiono)
		{
			return CommonFunc.CheckViewCost(functiono);
		}
		[WebMethod, NeedSyncProxy]
		public bool GetCostCaculateRight()
		{
			return CommonFunc.GetLimit(2110);	//成本核算权限
		}
		[WebMethod, NeedSyncProxy]
		public bool CheckIniOver()
		{
			return CommonFunc.CheckIniOver();	//期初是否结束
		}

		[WebMethod]
		public bool CheckModifyTotal(int functiono)
		{
			return CommonFunc.CheckModifyTotal(functiono);
		}

		protected bool CheckIsCMSQ()
		{
			return CommonFunc.IsCMSQ();
		}

		protected bool CheckNotCmsqHand() //非三全码商家不能手输报表的直接权限
		{
			return true;
		}

		[WebMethod]
		public virtual bool GetLimit(int nFunction)
		{
			return CommonFunc.GetLimit(nFunction);
		}
		/// <summary>
		/// 获取报表查询前的功能所需权限
		/// </summary>
		protected virtual bool BeforeSetQuery(int functionno)
		{
			// A report without a function number is treated as cost-visible; otherwise cost
			// visibility comes from CheckViewCost for that function.
			if (functionno == 0)
				return true;
			else
				return CheckViewCost(functionno);	//是否可见成本
		}
		/// <summary>
		/// 获取报表的查询条件
		/// </summary>
		protected virtual void SetQueryParams()
		{
			bool bViewCost = BeforeSetQuery(functionno);	//是否可见成本

			// Both flags are set after the clone, so these two keys hold the server-computed
			// values whatever the page sent.
			queryParams = PageParams.Clone();
			queryParams["CheckViewCost"] = bViewCost;
            queryParams["CostCaculate"] = CommonFunc.GetLimit(2110);	//成本核算权限
		}

		[WebMethod]
		public virtual BaseReportPagerSource GetGridData(HashObject queryParams)
		{
			return new BaseReportPagerSource(AppUtils.ConnectionString, queryParams);
		}

		[WebMethod]
		public virtual BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
		{
			return new BaseReportPagerSourceOther(AppUtils.ConnectionString, queryParams);
		}

		[WebMethod]
		public virtual string GetLabelCondition(HashObject typeids)
		{
			// Labels are joined in the fixed order product, business unit, employee, warehouse.
			// Each present id adds a caption, its full name and four trailing spaces, and an
			// absent key adds nothing, so an empty hash gives an empty string.
			string strLabelCondition = "";
			strLabelCondition += GetPFullName(typeids);
			strLabelCondition += GetBFullName(typeids);
			strLabelCondition += GetEFullName(typeids);
			strLabelCondition += GetKFullName(typeids);
			return strLabelCondition;
		}

		[WebMethod, NeedSyncProxy]
		public virtual string GetFullName(string typeid, string tableName, string bTypeMode)
		{
			return CommonFunc.GetBasicFullName(typeid, tableName, bTypeMode);
		}
		[WebMethod, NeedSyncProxy]
		public string GetOTypeFullName(string atypeid, int rec)
		{
			using (DbHelper db = AppUtils.CreateDBHelper())
			{
				string strsql = "Select Memo From Difatype Where Atype = @AtypeId and Rec = @Rec";
				db.AddParameter("@AtypeId", atypeid);
				db.AddParameter("@Rec", rec);
				DataRow row = db.ExecuteFirstRowSQL(strsql);
				// When no Difatype row matches the id and record number, a fixed all-types caption
				// is returned instead of null.
				if (row == null) return "所有类型";
				return row["memo"].ToString();
			}
		}

		[WebMethod, NeedSyncProxy]
		public bool GetInventoryAccounting()
		{
			// True only when the stored value is exactly "1".
			return CommonFunc.GetSysValue("InventoryAccounting") == "1";
		}

		/// <summary>
		/// 取商品税率
		/// </summary>
		/// <returns></returns>
		[WebMethod, NeedSyncProxy]
		public double GetPtypeTaxRate(string PtypeId)
		{
			return CommonFunc.GetPtypeTaxRate(PtypeId);
		}

		/// <summary>
		/// 取进销存期间的开始日期格式：yyyy-MM-dd
		/// </summary>
		[WebMethod, NeedSyncProxy]
		public string CurrJxcPeriodToStartDate()
		{
			return CommonFunc.CurrJxcPeriodToStartDate();
		}
		/// <summary>
		/// 返回往来的信息，如果往来没有找到返回null
		/// </summary>
		[WebMethod, NeedSyncProxy]
		public virtual DataRow GetBtypeInfo(string btypeId)
		{
			using (DbHelper db = AppUtils.CreateDBHelper())
			{
				db.AddParameter("@BtypeId", btypeId);

				// PrePriceName is selected as an empty placeholder column and filled after the
				// query. SettleName falls back to the unit's own FullName when SettleBtypeID is
				// empty, and Mobile and EFullName default to empty strings.
				string strSql = @"select b.UserCode,b.FullName,b.[Name],b.Namepy,b.TelAndAddress,b.Area,b.Fax,b.PostCode,b.Person,b.TaxNumber,b.BankAndAcount,b.BankAcount,b.Email,b.Comment,
                                        Cast('' as nVarchar(50)) as PrePriceName,
		                                b.PrePrice, b.AttnID,b.TaxRegNum,b.RDate, (CASE WHEN b.SettleBtypeID = '' THEN b.FullName ELSE settle.FullName END) as SettleName, 
                                        area.FullName as AreaName, b.ARLimit, b.IsClient, isnull(b.Mobile, '') as Mobile, b.SettleMode, isnull(e.fullName, '') as EFullName,
                                        b.Comment1,b.Comment2,b.Comment3,b.Comment4,b.Comment5,b.Comment6,b.Comment7,b.Comment8
                                from Btype b
	                                LEFT JOIN BType settle on b.SettleBtypeID = settle.Typeid
	                                LEFT JOIN AreaType area on b.AreaTypeID = area.Typeid
                                    LEFT JOIN Employee e on b.EtypeID = e.Typeid
                                Where b.TypeID = @BtypeId";

				DataRow drow = CommonFunc.ExecuteFirstRowSQL(db, strSql);
				// The price-name lookup runs only for a found row; a missing unit returns null to
				// the caller.
				if (drow != null)
					drow["prepricename"] = CommonFunc.GetBtypePrePriceName(AppUtils.ToInt32(drow["preprice"]), AppUtils.ToInt32(drow["isclient"]));
				return drow;
			}
		}

		/// <summary>
		/// 返回商品是否被删除
		/// </summary>
		[WebMethod]
		public bool PtypeIsDeleted(string ptypeid)
		{
			using (DbHelper db = AppUtils.CreateDBHelper())
			{
				string strSql = @"if exists(Select 1 from Ptype where typeid = @TypeId)
                                    Select 1
                                Else
                                    Select 0";

				db.AddParameter("@TypeId", ptypeid);
				
				// True means no Ptype row with that typeid exists at all; the query does not look
				// at any deleted flag.
				return db.ExecuteIntSQL(strSql) == 0;
			}
		}
		
		private static string GetKFullName(HashObject typeids)
		{
			if (typeids.ContainsKey("KTypeId"))
			{
				return string.Format("仓  库 : {0}    ", BaseLocalData.GetKtypeFullName(typeids.GetValue<string>("KTypeId")));
			}
			else
				return "";
		}

		private static string GetEFullName(HashObject typeids)
		{
			if (typeids.ContainsKey("ETypeId"))
			{
				return string.Format("职  员 : {0}    ", BaseLocalData.GetEtypeFullName(typeids.GetValue<string>("ETypeId")));
			}
			else
				return "";
		}

		private string GetBFullName(HashObject typeids)
		{
			// BTypeId takes precedence over STypeId, which takes precedence over CTypeId, so only
			// one business-unit label is produced even when several of these keys are present.
			if (typeids.ContainsKey("BTypeId"))
			{
				return string.Format("往来单位 : {0}    ", BaseLocalData.GetBtypeFullName(typeids.GetValue<string>("BTypeId")));
			}
			else if (typeids.ContainsKey("STypeId"))
			{
				return string.Format("供应商 : {0}    ", BaseLocalData.GetBstypeFullName(typeids.GetValue<string>("STypeId")));
			}
			else if (typeids.ContainsKey("CTypeId"))
			{
				return string.Format("客  户 : {0}    ", BaseLocalData.GetBctypeFullName(typeids.GetValue<string>("CTypeId")));
			}
			else
				return "";
		}

		private string GetPFullName(HashObject typeids)
		{
			if (typeids.ContainsKey("PTypeId"))
			{
				return string.Format("商  品 : {0}    ", BaseLocalData.GetPtypeFullName(typeids.GetValue<string>("PTypeId")));
			}
			else
				return "";
		}
	}
}
