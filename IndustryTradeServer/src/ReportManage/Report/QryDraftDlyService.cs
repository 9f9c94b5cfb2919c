/*
 * Backs the daily-business bill list. Initialize sets the TAKEDLY function number, replaces
 * VchType values 201 to 204 with "00000", and publishes queryParams and the bill-type table in
 * Context; both data sources then query bill headers through OperationReportProc.QueryDlyNdxProc
 * with PageParams. The web methods answer per-bill questions from the list (delete, red-reversal,
 * print and cost-view rights, draft and print-password checks), mostly by handing off to
 * CheckFunction, OperationReportProc or stored procedures. Batch printing loads header, detail and
 * title data through procedure names read per bill type from T_Inf_PlugIn_BatchPrintDataLoad, with
 * P_JXC_LoadAll defaults when none is set. Each method that opens a DbHelper disposes it before
 * returning.
 */
using System;
using System.Linq;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;

using CommonServer.Report;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.ReportManage.Report
{
	/// <summary>
	/// 每日业务
	/// </summary>
	public class QryDraftDlyService : DetailReportParentService
	{
        /// <summary>
        /// 采购订单单据类型
        /// </summary>
        public const string OrderVchTypes = "150,151";
        /// <summary>
        /// 现金单据类型
        /// </summary>
        public const string XjVchTypes = "142,143";

        ///<summary>
        ///活动账的类型
        ///</summary>
        public const string AbsVchTypes = "6,11,14,25,26,30,34,37,45,48,150,151";

        ///<summary>
        ///活动账的类型
        ///</summary>
        public const string AbsTotalVchTypes = "9,16,21,50";

        ///<summary>
        ///不能被红冲的类型
        ///</summary>
        public const string CanNotRedVchType = "150,151,37,38,161,57,83,46,47,48,170,171,172,173,174,175,176,177,180,181,182,183,184,185,186,187,144,145,142,143";

		public override void Initialize()
		{
            // The function number is set on the service and in PageParams before base.Initialize,
            // so both are in place when the base setup runs.
            base.functionno = (int)FunNo.TAKEDLY;
            PageParams["FunNo"] = (int)FunNo.TAKEDLY;

            // When CheckExists finds the page VchType among 201, 202, 203 or 204, it is replaced
            // by "00000".
            if (CommonFunc.CheckExists(PageParams.GetValue<string>("VchType"), "201,202,203,204"))
            {
                PageParams["VchType"] = "00000";
            }
			base.Initialize();
            // queryParams and the bill-type table from GetVchTypes are published only after
            // base.Initialize has run.
            Context["queryParams"] = queryParams;
            Context["ordertype"] = GetVchTypes();
		}

        /// <summary>
        /// 获得可以批打印单据模板的单据类型
        /// </summary>
        /// <returns></returns>
        [NeedSyncProxy, WebMethod]
        public System.Data.DataTable GetCanBatchPrintPlugsVchType()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Returns every vchtype listed in the batch-print plug-in table, unfiltered.
                return dbHelper.ExecuteSQL("SELECT vchtype FROM T_Inf_PlugIn_BatchPrintDataLoad");
            }

        }

        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="queryParams">查询参数</param>
        /// <returns>数据源</returns>
        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            // The source is given PageParams, so values set in Initialize, such as FunNo and the
            // rewritten VchType, reach QueryDlyNdxProc.
            return new DlyDataSource(AppUtils.ConnectionString, PageParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            // The server-paged variant takes the same PageParams as GetGridData.
            return new DlyDataSourceOther(AppUtils.ConnectionString, PageParams);
        }


        /// <summary>
        /// 检验删除权限
        /// </summary>
        /// <param name="vchtype"></param>
        /// <param name="sNumber"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public string CheckVchtypeCanDelete(int vchtype,string sNumber)
        {
            CheckFunction checkFunction = new CheckFunction();
            // Right code 5 is checked for the bill type; without it a message naming sNumber is
            // returned, and an empty string means the bill may be deleted.
            if (!checkFunction.CheckBillRelation(vchtype, 5))
                return string.Format("您没有删除单据【{0}】的权限。", sNumber);
            return "";
        }

        /// <summary>
        /// 获取订货类型
        /// </summary>
        /// <returns></returns>
        [NeedSyncProxy, WebMethod]
        public DataTable GetVchTypes()
        {
            return OperationReportProc.GetVchtypes();
        }

        [WebMethod, NeedSyncProxy]
        public int IsBatchOrder(string iVchCode, string nVchtype)
        {
            return OperationReportProc.IsBatchOrder(iVchCode, nVchtype);
        }

        [NeedSyncProxy, WebMethod]
        public int IsBuySelectedOrder(string iVchCode)
        {
            return OperationReportProc.IsBuySelectedOrder(iVchCode);
        }

        [NeedSyncProxy, WebMethod]
        public int IsSellSelectedOrder(string iVchCode)
        {
            return OperationReportProc.IsSellSelectedOrder(iVchCode);
        }

        [NeedSyncProxy, WebMethod]
        public bool IsBillUpGridNull( string iVchCode, string iVchType)
        {
            return OperationReportProc.IsBillUpGridNull( iVchCode, iVchType);
        }

        /// <summary>
        /// 盘点调整单删除
        /// 由于审核的目前还无法更改权限，故若可以删除该单，此单已经创建不存盘亏损溢出表
        /// 故返回true不能删除
        /// </summary>
        /// <param name="iVchCode"></param>
        /// <param name="iVchType"></param>
        /// <returns></returns>
        [NeedSyncProxy, WebMethod]
        public bool IsBillAllotOutStockRight(string iVchCode, string iVchType)
        {
            return OperationReportProc.IsBillAllotOutStockRight(iVchCode, iVchType);
        }

        /// <summary>
        /// 检查单据是否已存在
        /// </summary>
        /// <param name="vchcode"></param>
        /// <param name="vchtype"></param>
        /// <returns>存在返回true</returns>
        public bool CheckDlyExists(int vchcode, int vchtype)
        {
            return OperationReportProc.CheckDlyExists(vchcode, vchtype);
        }

        /// <summary>
        /// 判断是否可以被删除
        /// </summary>
        /// <param name="vchcode">vchcode</param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public DataTable DeleteOrNot(string vchcode)
        {
            return OperationReportProc.DeleteOrNot(vchcode);
        }

        /// <summary>
        /// 检查单据类型是否可红冲
        /// </summary>
        /// <param name="vchtype"></param>
        /// <param name="vchcode"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public bool CheckVchtypeCanRed(int vchtype, int vchcode, string cdjtype)
        {
            // Three checks run in order, each stopping the call through CheckError: the type is in
            // CanNotRedVchType (e.g. 37), the count from DeleteOrNot is "0", or the user lacks the
            // REDBILL right; passing all three returns true.
            CommonFunc.CheckError(AppUtils.CheckExists(vchtype.ToString(), CanNotRedVchType), string.Format("{0}{1}", cdjtype, "不能被红冲。"));
            DataTable deleteOrNotDt = DeleteOrNot(vchcode.ToString());
            // Only the first row's count column is read; "0" is reported as already reversed or
            // deleted.
            CommonFunc.CheckError(deleteOrNotDt.Rows[0]["count"].ToString() == "0", "该单据已经被红冲或者删除,无法红冲。");
            CheckFunction checkFunction = new CheckFunction();
            CommonFunc.CheckError(!checkFunction.CheckBillRelation(vchtype, (int)VchBillsFunction.REDBILL), "你没有红冲该单据的权限。");
            return true;
        }

        [WebMethod, NeedSyncProxy]
        public DefaultRetData Copytodraft(string vchcode, string vchtype, string szNumber, string procName)
        {
            // Both codes arrive as strings and go through int.Parse, which throws on non-numeric
            // text.
            return BillFunc.BillCopyToDraft(int.Parse(vchtype),
                                     int.Parse(vchcode), szNumber, procName);
        }

        /// <summary>
        /// 获取权限
        /// </summary>
        /// <param name="functionNo">功能号</param>
        /// <returns></returns>       
        [WebMethod, NeedSyncProxy]
        public override bool GetLimit(int functionNo)
        {
            return CommonFunc.GetLimit(functionNo);
        }

        /// <summary>
        /// 检查单据是否存在草稿
        /// </summary>
        /// <param name="VchType">VchType</param>
        /// <param name="VchCodeXML">单据XML</param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public int CheckBatchBillDraft(int VchType, string VchCodeXML)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@VchType", VchType);
                // The header table name is looked up from the bill type and handed to the
                // procedure, whose return value is the result.
                dbHelper.AddParameter("@ANdxTableName", GlobalStaticParams.GetBillNdxName(VchType));
                dbHelper.AddParameter("@VchcodeXml", VchCodeXML);
                return dbHelper.ExecuteReturnValueProcedure("P_JXC_CheckBatchBillDraft");
            }
        }

        /// <summary>
        /// 检查单据打印权限
        /// </summary>
        /// <param name="VchType">VchType</param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public bool CheckBillPrint(int VchType)
        {
            CheckFunction cf = new CheckFunction();

            return cf.CheckBillRelation(VchType, (int)VchBillsFunction.PRINT);
        }

        /// <summary>
        /// 检查单据查看成本价和金额权限
        /// </summary>
        /// <param name="VchType"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public bool CheckBillViewCost(int VchType)
        {
            CheckFunction cf = new CheckFunction();

            return cf.CheckBillRelation(VchType, (int)VchBillsFunction.VIEWCOSTVALUE);
        }

        /// <summary>
        /// 批量加载数据
        /// </summary>
        /// <param name="VchType">VchType</param>
        /// <param name="VchCodeXML">VchCodeXML</param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public DataTable P_JXC_LoadAllndx(int VchType, string VchCodeXML)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@VchType", VchType);
                dbHelper.AddParameter("@ANdxTableName", GlobalStaticParams.GetBillNdxName(VchType));
                dbHelper.AddParameter("@VchcodeXml", VchCodeXML);
                // The procedure name comes from GetVchTypeNdxProcName, which opens a second
                // DbHelper while this one holds the parameters.
                return dbHelper.ExecuteProcedure(GetVchTypeNdxProcName(VchType));
            }
        }

        /// <summary>
        /// 批量加载数据
        /// </summary>
        /// <param name="VchType">VchType</param>
        /// <param name="VchCodeXML">VchCodeXML</param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public DataTable P_JXC_LoadAllDly(int VchType, string VchCodeXML)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@VchType", VchType);
                dbHelper.AddParameter("@VchcodeXml", VchCodeXML);
                // The detail procedure name is resolved per bill type the same way, with
                // P_JXC_LoadAllDly as the default.
                return dbHelper.ExecuteProcedure(GetVchTypeDlyProcName(VchType));
            }
        }

        /// <summary>
        /// 得到此单据类型对应的取主表程序的名称
        /// </summary>
        /// <param name="VchType">单据类型</param>
        /// <returns></returns>
        private string GetVchTypeNdxProcName(int VchType)
        {
            // ProcName stays empty when no row matches, and DBNull converts to an empty string;
            // the Trim test also treats a whitespace-only value, e.g. "  ", as unset and falls
            // back to P_JXC_LoadAllndx.
            string ProcName = string.Empty;
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@VchType", VchType);
                DataTable dt = db.ExecuteSQL("select NdxProcName from T_Inf_PlugIn_BatchPrintDataLoad where vchtype = @VchType");
                if (dt.Rows.Count > 0)
                    ProcName = dt.Rows[0][0].ToString();
                return ProcName.Trim() == string.Empty ? "P_JXC_LoadAllndx" : ProcName;
            }

        }

        /// <summary>
        /// 得到此单据类型对应的取分表程序的名称
        /// </summary>
        /// <param name="VchType">单据类型</param>
        /// <returns></returns>
        private string GetVchTypeDlyProcName(int VchType)
        {
            // Same lookup as the header version, reading DlyProcName with P_JXC_LoadAllDly as the
            // fallback.
            string ProcName = string.Empty;
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@VchType", VchType);
                DataTable dt = db.ExecuteSQL("select  DlyProcName from T_Inf_PlugIn_BatchPrintDataLoad where vchtype = @VchType");
                if (dt.Rows.Count > 0)
                    ProcName = dt.Rows[0][0].ToString();
                return ProcName.Trim() == string.Empty ? "P_JXC_LoadAllDly" : ProcName;
            }

        }

        /// <summary>
        /// 得到此单据类型对应的取头表程序的名称
        /// </summary>
        /// <param name="VchType">单据类型</param>
        /// <returns></returns>
        private string GetVchTypeTitleProcName(int VchType)
        {
            // Same lookup, reading TitleProceName with P_JXC_LoadAllTitle as the fallback.
            string ProcName = string.Empty;
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@VchType", VchType);
                DataTable dt = db.ExecuteSQL("select  TitleProceName from T_Inf_PlugIn_BatchPrintDataLoad where vchtype = @VchType");
                if (dt.Rows.Count > 0)
                    ProcName = dt.Rows[0][0].ToString();
                return ProcName.Trim() == string.Empty ? "P_JXC_LoadAllTitle" : ProcName;
            }

        }

        /// <summary>
        /// 检查单据打印密码
        /// </summary>
        /// <param name="vchtype">vchtype</param>
        /// <param name="VchCodeXML">VchCodeXML</param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public bool CheckBillPrintPass(int vchtype, string VchCodeXML)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                ServerCommonLibrary.Bills.BillProcFactory bfp = new ServerCommonLibrary.Bills.BillProcFactory(dbHelper);
                dbHelper.AddParameter("@cMode", "E");
                dbHelper.AddParameter("@Password", "");
                dbHelper.AddParameter("@NewPassword", "");

                //检查单据打印密码是否为空 
                int tmpCheckPrintPassNull = bfp.CheckPrintPassNull();
                dbHelper.AddParameter("@VchType", vchtype);
                dbHelper.AddParameter("@VchcodeXml", VchCodeXML);
                int tmp = dbHelper.ExecuteReturnValueProcedure("P_JXC_CheckBatchBillPrintCount");
                // True only when both values are above zero: the batch print-count procedure's
                // return value and the password-null result; e.g. 2 and 0 give false.
                return tmp > 0 && tmpCheckPrintPassNull > 0;
            }
        }

        /// <summary>
        /// 批量加载数据
        /// </summary>
        /// <param name="VchType">VchType</param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public DataTable P_JXC_LoadAllTitle(int VchType)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@VchType", VchType);
                // The title procedure gets only @VchType; its name is resolved per bill type.
                return dbHelper.ExecuteProcedure(GetVchTypeTitleProcName(VchType));
            }
        }

        /// <summary>
        /// 批量打印时更新数据
        /// </summary>
        /// <param name="VchType">vchtype</param>
        /// <param name="VchCodeXML">VchCodeXML</param>
        [WebMethod, NeedSyncProxy]
        public void UpdatePrintCount(int VchType, string VchCodeXML)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@VchType", VchType);
                dbHelper.AddParameter("@VchcodeXml", VchCodeXML);
                // The update procedure receives the bill type and the XML list of vchcodes;
                // nothing is returned.
                dbHelper.ExecuteNonQueryProcedure("P_JXC_UpdateBillPrintCount");
            }
        }
        /// <summary>
        /// 获取支付方式名称
        /// </summary>
        /// <param name="rec"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public string GetOTypeName(string rec)
        {
            int iRec;
            // Non-numeric rec returns an empty string before any connection opens; the original
            // string, not iRec, is sent as @rec.
            if (!int.TryParse(rec, out iRec)) return string.Empty;
            DbHelper dbHelper = AppUtils.CreateDBHelper();
            try
            {
                dbHelper.AddParameter("@rec", rec);
                return CommonFunc.GetStrValueFromSQL(dbHelper, "Select [Memo] From DifaType Where Rec = @rec");
            }
            finally
            {
                // The finally block disposes the helper whether the query returns or throws.
                if (dbHelper != null)
                    dbHelper.Dispose();
            }
        }

        /// <summary>
        /// 获取单据名称
        /// </summary>
        /// <param name="vchtype"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public string GetVchTypeName(string vchtype)
        {
            // A blank or "0" vchtype returns an empty string without a query.
            if (vchtype.Trim() == string.Empty || vchtype == "0") return string.Empty;
            DbHelper dbHelper = AppUtils.CreateDBHelper();
            try
            {
                dbHelper.AddParameter("@vchgtype", vchtype);
                // The name is read from the table-valued function dbo.GetVchtype(), filtered by
                // the given type.
                return CommonFunc.GetStrValueFromSQL(dbHelper, "Select [Name] From dbo.GetVchtype() Where VchType = @vchgtype");
            }
            finally
            {
                if (dbHelper != null)
                    dbHelper.Dispose();
            }
        }

        /// <summary>
        /// 获取客户数据
        /// </summary>
        /// <param name="BTypeId"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetBtypeData(string BTypeId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@BTypeId", BTypeId);
                // Only the first row becomes the hash. SettleName falls back to the customer's own
                // FullName when SettleBtypeID is empty, and isnull keeps Mobile and EFullName
                // non-null. The left joins keep the customer when settle, area or employee rows
                // are missing.
                return DbHelper.DataRowToObject(
                        dbHelper.ExecuteFirstRowSQL(
                    @"select b.UserCode,b.FullName,b.[Name],b.Namepy,b.TelAndAddress,b.Area,b.Fax,b.PostCode,
                                                b.Person,b.TaxNumber,b.BankAndAcount,b.BankAcount,b.Email,b.Comment, 
                                                b.PrePrice, b.AttnID,b.TaxRegNum,b.RDate, 
                                                (CASE WHEN b.SettleBtypeID = '' THEN b.FullName ELSE settle.FullName END) as SettleName , 
                                                area.FullName as AreaName, b.ARLimit, b.IsClient,
                                                b.Comment1,b.Comment2,b.Comment3,b.Comment4,b.Comment5,b.Comment6,b.Comment7,b.Comment8,
                                                isnull(b.Mobile, '') as Mobile, b.SettleMode, isnull(e.fullName, '') as EFullName 
                                                from Btype b LEFT JOIN BType settle on b.SettleBtypeID = settle.Typeid
                                                LEFT JOIN AreaType area on b.AreaTypeID = area.Typeid
                                                left join employee e on b.EtypeID = e.typeid
                                                Where b.TypeID =  @BTypeId"));
            }
        }

        /// <summary>
        /// 获取拆分行串
        /// </summary>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetBillDlySN(int VchType)
        {
            // Bill types 46, 47 and 48 read serial numbers from DlyStockSN; every other type uses
            // DlySN. The table name is formatted into the SQL, while VchType stays a parameter.
            string RelationTab = "DlySN";
            if (ExtendFuc.In(VchType, new int[] { 46, 47, 48 }))
                RelationTab = "DlyStockSN";

            IHashObject vchdlysns = new HashObject();
            DbHelper dbHelper = AppUtils.CreateDBHelper();

            try
            {
                dbHelper.AddParameter("@VchType", VchType);
                // The first query yields each distinct DlyOrder; the second fetches all order and
                // SN pairs sorted by DlyOrder, which are grouped in memory below.
                DataTable dlyorder = dbHelper.ExecuteSQL(string.Format("select DISTINCT DlyOrder from {0} where VchType = @VchType ", RelationTab));
                dbHelper.AddParameter("@VchType", VchType);
                DataTable dlysn = dbHelper.ExecuteSQL(string.Format("select DlyOrder, SN from {0} where VchType = @VchType order by DlyOrder", RelationTab));

                // System setting 168 picks the separator: newline when it is set, comma otherwise;
                // e.g. SNs A1 and A2 on order 3 give "A1\nA2" or "A1,A2" under key "3".
                bool chrowmulti = GlobalStaticParams.CheckSysCon(168);
                string dlyOrder;
                DataRow[] lst;
                string SN;
                foreach (DataRow dr in dlyorder.Rows)
                {
                    dlyOrder = dr[0].ToString();
                    // DataTable.Select filters the fetched rows by the quoted DlyOrder text; an
                    // order with no matching rows gets no key.
                    lst = dlysn.Select(string.Format("DlyOrder = '{0}'", dlyOrder));
                    if (lst != null && lst.Length > 0)
                    {
                        SN = "";
                        foreach (DataRow drl in lst)
                        {
                            if (chrowmulti)
                                SN = string.IsNullOrEmpty(SN) ? drl[1].ToString() : SN + "\n" + drl[1].ToString();
                            else
                                SN = string.IsNullOrEmpty(SN) ? drl[1].ToString() : SN + "," + drl[1].ToString();
                        }
                        vchdlysns[dlyOrder] = SN;
                    }
                }
                return vchdlysns;
            }
            finally
            {
                if (dbHelper != null)
                    dbHelper.Dispose();
            }
        }

        /// <summary>
        /// 获取单据明细权限串
        /// </summary>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public string GetVchTypeLimitString(int VchType)
        {
            // The bill type is mapped to its function number, and that function's detail rights
            // string is returned.
            int FunctionNo = GlobalStaticParams.GetBillFunctionNo(VchType);
            return new CheckFunction().GetDetailLimitString(FunctionNo);
        }

        /// <summary>
        /// 返回单据审核人串
        /// </summary>
        /// <param name="vchtype">单据类型</param>
        /// <param name="vchcode">vchcode</param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public string GetAuditor(int vchtype, int vchcode)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // Three gates return an empty string: the bill is absent from its type's header
                // table, auditndx has no row for the type with IsAudit above 0, or no audited
                // BillAuditDetailRecord exists for the bill.
                string sql = string.Format("select 1 as [count] from {0} where vchcode = @vchcode and vchtype = @vchtype",
                    GlobalStaticParams.GetBillNdxName(vchtype));
                db.AddParameter("@vchtype", vchtype);
                db.AddParameter("@vchcode", vchcode);
                DataTable dt = db.ExecuteSQL(sql);
                if (dt.Rows.Count == 0)
                    return "";

                sql = "select 1 as [count] from auditndx where vchtype = @vchtype and IsAudit > 0 ";
                db.AddParameter("@vchtype", vchtype);
                dt = db.ExecuteSQL(sql);
                if (dt.Rows.Count == 0)
                    return "";

                sql = "if exists(Select 1 from BillAuditDetailRecord Where IsAudit = 1 and vchcode = @vchcode and vchtype = @vchtype)  Select 1 else Select 0 ";
                db.AddParameter("@vchtype", vchtype);
                db.AddParameter("@vchcode", vchcode);
                if (db.ExecuteIntSQL(sql) == 1)
                {
                    // Names are grouped by name and level and ordered by Leveal, so one name
                    // repeats only across levels; CROSS APPLY drops records whose Auditor has no
                    // Employee row.
                    sql = @"select isnull(e.FullName,'') as EFullName from 
                            BillAuditDetailRecord r
                            CROSS APPLY(select fullname from dbo.Employee where r.Auditor = typeid) e
                            where r.IsAudit = 1 and vchcode = @vchcode and vchtype = @vchtype
                            group by e.FullName, r.Leveal Order By r.leveal";
                    db.AddParameter("@vchtype", vchtype);
                    db.AddParameter("@vchcode", vchcode);
                    dt = db.ExecuteSQL(sql);
                    if (dt.Rows.Count == 0)
                        return "";
                    string retStr = "";
                    // Names are joined with commas; e.g. two levels audited by A and then B give
                    // "A,B".
                    foreach (DataRow dr in dt.Rows)
                    {
                        if (retStr == "")
                            retStr = dr["EFullName"].ToString();
                        else
                            retStr = retStr + "," + dr["EFullName"].ToString();
                    }
                    return retStr;
                }
                return "";
            }
        }
	}

    /// <summary>
    /// 每日业务日常业务数据源
    /// </summary>
    [Serializable]
    public class DlyDataSource : BaseReportPagerSource
    {
        public DlyDataSource(string value, HashObject queryParams) : base(value, queryParams)
        {
        }
        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            queryParams["OpenOtherBill"] = ServerCommonLibrary.Common.CommonFunc.GetLimit((int)VchBillsFunction.OPENOTHERBILL) ? 0 : 1;//公司账套打开其他公司有功能权限的单据
            // QueryDlyNdxProc receives the updated queryParams, so OpenOtherBill is recomputed
            // from the current user's right on every query.
            DataTable[] tables = OperationReportProc.QueryDlyNdxProc(dbHelper, this.queryParams as HashObject);
            // When a second result set exists it is kept in doSumTable; the first is the returned
            // page.
            if (tables.Length > 1)
                doSumTable = tables[1];
            return tables[0];
        }
    }

    /// <summary>
    /// 每日业务日常业务数据源
    /// </summary>
    [Serializable]
    public class DlyDataSourceOther : BaseReportPagerSourceOther
    {
        public DlyDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
        }
        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            queryParams["OpenOtherBill"] = ServerCommonLibrary.Common.CommonFunc.GetLimit((int)VchBillsFunction.OPENOTHERBILL) ? 0 : 1;//公司账套打开其他公司有功能权限的单据
            DataTable[] tables = OperationReportProc.QueryDlyNdxProc(dbHelper, this.queryParams as HashObject);
            // Only the first result set is returned here; unlike DlyDataSource, a second set is
            // not kept.
            return tables[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // Names total and UserDefined14, 15 and 16 as the summary items for this source.
            items.Add("total");
            items.Add("UserDefined14");
            items.Add("UserDefined15");
            items.Add("UserDefined16");
        }
    }
}
