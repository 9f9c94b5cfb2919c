/*
 * Serves a bill-picker page. A base page service sets the page title and the cost-view flag, and
 * exposes web methods to store the "additional" selection choice, check cost-viewing rights and
 * load detail rows. The invoice subclass specialises it to pick sales or purchase bills for an
 * invoice. Its Initialize runs the base setup, then rewrites BTypeId in PageParams, and only then
 * builds the master and detail data sources from those params, so the order of these steps
 * matters. Detail requests go through LoadDetail or GetDetail into the overridden LoadDetailData.
 * The master list runs a stored procedure that NdxProcName can replace.
 */
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;
namespace CommonServer.Bills.BillByVchTypeSelecor
{
    public abstract class BaseBillSelectorService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            SetFormTitleName();

            Context["CheckViewCost"] = true;
        }

        protected virtual void SetFormTitleName()
        {
            int vchType = PageParams.GetValue<int>("vchtype", 0);
            // A missing or zero vchtype gives the generic title. Any other value appends the bill
            // name that GlobalStaticParams returns for that type.
            if (vchType == 0) Context["Title"] = "单据选择";
            else Context["Title"] = string.Format("单据选择：{0}", GlobalStaticParams.GetBillName(vchType));
        }

        /// <summary>
        /// 当选中附加的时候，这里就把它记到数据库里面
        /// </summary>
        /// <param name="vchtype"></param>
        /// <param name="value"></param>
        [WebMethod, NeedSyncProxy]
        public void SaveSelectBillAdditional(int vchtype, bool value)
        {
            // Stores the flag per bill type; the Initialize methods read it back through
            // GetSelectBillAdditional.
            BillProcFactory.SaveSelectBillAdditional(vchtype, value);
        }

        [WebMethod, NeedSyncProxy]
        public DataTable LoadDetail(IHashObject param)
        {
            return LoadDetailData(param);
        }

        [WebMethod, NeedSyncProxy]
        public bool CheckViewCost(int vchtype)
        {
            // The bill type is first mapped to its function number, and the rights check is made
            // against that number.
            return CommonFunc.CheckViewCost(GlobalStaticParams.GetBillFunctionNo(vchtype));
        }

        protected virtual DataTable LoadDetailData(IHashObject param)
        {
            // Default for selectors without a detail grid: a new table with no columns and no
            // rows.
            return new DataTable();
        }
    }

    /// <summary>
    /// 发票：选择销售出库单\购货入库单.参数：cMode： 0销售\1购货
    /// </summary>
    public class InvoiceBillByVchTypeService : BaseBillSelectorService
    {
        public override void Initialize()
        {
            base.Initialize();

            // Reads back the flag stored by SaveSelectBillAdditional for the source bill type
            // named in the page parameters.
            Context["IsAdditional"] = BillProcFactory.GetSelectBillAdditional(PageParams.GetValue<int>("sourcevchtype", 0));

            // Must run before the data sources below are built. They receive PageParams through a
            // cast rather than a clone, so they see the BTypeId set here.
            IniQueryParam();
            // Both flags come from LMode: any nonzero value turns them on, while 0 or a missing
            // key leaves them off.
            Context["IsShowDetailData"] = PageParams.GetValue<int>("LMode", 0) != 0;
            Context["InVoicedByPtype"] = PageParams.GetValue<int>("LMode", 0) != 0;
            Context["IsSale"] = PageParams.GetValue<int>("cMode", 0) == 0;

            Context["NdxData"] = new InvoiceNdxDataSource(AppUtils.ConnectionString, (HashObject)PageParams);
            Context["DetailData"] = new InvoiceDetailDataSource(AppUtils.ConnectionString, (HashObject)PageParams);
            // cMode 0, which is also the default, labels the party column with the receiving-unit
            // caption; any other value uses the supplier caption.
            Context["BtypeCaptions"] = PageParams.GetValue<int>("cMode", 0) == 0 ? "收货单位全名" : "供应商全名";
        }

        /// <summary>
        /// 根据vchtype判断把往来单位id改成哪个值
        /// </summary>
        private void IniQueryParam()
        {
            // The type is compared as a string, so "82" matches but "082" does not. If the chosen
            // source key is missing, BTypeId becomes an empty string.
            string vchtype = PageParams.GetValue<string>("sourcevchtype", "0");
            if (vchtype == "82")
                PageParams["BTypeId"] = PageParams.GetValue<string>("STypeId", "");
            else
                PageParams["BTypeId"] = PageParams.GetValue<string>("CTypeId", "");
        }

        [WebMethod,NeedSyncProxy]
        public DataTable GetDetail(HashObject queryParams)
        {
            return LoadDetailData(queryParams);
        }

        /// <summary>
        /// 重载读取数据
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        protected override DataTable LoadDetailData(IHashObject param)
        {
            var dsDetailData = new InvoiceDetailDataSource(AppUtils.ConnectionString, (HashObject)param);
            var dt = dsDetailData.QueryData;
            // When no rows match, a new column-less table is returned instead of the empty query
            // result.
            if (dt.Rows.Count <= 0) return new DataTable();
            return dt;
        }
    }

    [System.Serializable]
    [DelayQuery]
    public class InvoiceNdxDataSource : XWDbPagerDataSource<HashObject>
    {
        public InvoiceNdxDataSource(string value, HashObject queryParams)
            : base(value)
        {
            this.queryParams = queryParams;
        }

       

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            dbHelper.AddParameter("@szBTypeID", queryParams.GetValue<string>("BTypeId", ""));
            dbHelper.AddParameter("@VchType", queryParams.GetValue<int>("VchType", 0));
            dbHelper.AddParameter("@szBillNumber", queryParams.GetValue<string>("BillNumber", ""));
            dbHelper.AddParameter("@szPTypeID", queryParams.GetValue<string>("PTypeId", ""));
            dbHelper.AddParameter("@szBeginDate", queryParams.GetValue<string>("BeginDate", ""));
            dbHelper.AddParameter("@szEndDate", queryParams.GetValue<string>("EndDate", ""));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@cMode", queryParams.GetValue<string>("cMode", ""));
            dbHelper.AddParameter("@lMode", queryParams.GetValue<string>("LMode", ""));
            dbHelper.AddParameter("@isOver", queryParams.GetValue<int>("Custom2"));
            dbHelper.AddParameter("@MtypeId", queryParams.GetValue<string>("MTypeId", ""));
            dbHelper.AddParameter("@IncludeTax", queryParams.GetValue<int>("SelectIndex", 0));
            
            // A non-empty NdxProcName runs that procedure with the same parameter set. Otherwise
            // the default invoice index procedure runs.
            if (!string.IsNullOrEmpty(queryParams.GetValue<string>("NdxProcName", "")))
                return dbHelper.ExecuteProcedure(queryParams.GetValue<string>("NdxProcName"));
            else
                return dbHelper.ExecuteProcedure("P_Jxc_DlyInvoiceNdxQuery");
        }
    }
}
