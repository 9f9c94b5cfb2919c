/*
 * Backs a selector of source bills for a stock-in document. Initialize puts a list source and a
 * delayed detail source into the page context. GetDetail loads the detail rows for the chosen
 * bills and returns the line numbers to select. Both sources clone the query parameters, set
 * UsedType from the source bill type and ShowQty from isChecked, and then call their procedure
 * through BillProcFactory.
 */
using System;
using System.Collections;
using System.Data;

using Galbenia.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;

using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Bills;

/// <summary>
///上次生产入库单选择器
/// </summary>
namespace CommonServer.Bills.BillByVchTypeSelecor    
{
    public class FactStockBillByVchTypeService : BaseBillSelectorService
    {

        public override void Initialize()
        {
            base.Initialize();
            Context["NdxData"] = new FactStockBillNdxDataSource(AppUtils.ConnectionString, (HashObject)PageParams);
            Context["DetailData"] = new FactStockBillDetailDataSource(AppUtils.ConnectionString, (HashObject)PageParams);
        }

        [WebMethod]
        [NeedSyncProxy]
        public IList GetDetail(HashObject queryParams) {
            // Returns an empty list, before any query runs, when no bill codes are given.
            if (string.IsNullOrEmpty(queryParams.GetValue<string>("vchcodelist", ""))) 
                return new ArrayList();
            // The filter is read from the PTypeId key and later matched as a prefix of each row's
            // ptypeid.
            string bTypeId = queryParams.GetValue<string>("PTypeId", ""); 
            DataTable detail = LoadDetailData(queryParams);
            IList items = new ArrayList();
            if (detail.Rows.Count > 0) {                
                for (int i = 0; i < detail.Rows.Count; i++) {
                    // With isSelectAll, every row's dlyorder is returned. Otherwise a row is kept
                    // only if its ptypeid starts with the filter (ordinal comparison), or if the
                    // filter is empty or "00000". For example, filter "0001" keeps "000100003" and
                    // drops "000200001".
                    if (queryParams.GetValue<bool>("isSelectAll")) 
                        items.Add(detail.Rows[i]["dlyorder"]);
                    else {
                        if (bTypeId == "" || bTypeId == "00000" ||   
                            detail.Rows[i]["ptypeid"].ToString().StartsWith(bTypeId, StringComparison.Ordinal)) 
                            items.Add(detail.Rows[i]["dlyorder"]);
                    }
                }
                return items;
            } else 
                return items;
        }

        protected override DataTable LoadDetailData(IHashObject param) {
            FactStockBillDetailDataSource data = new FactStockBillDetailDataSource(AppUtils.ConnectionString, (HashObject)param);
            return data.QueryData;
        }
    }

    [Serializable]
    public class FactStockBillNdxDataSource : XWDbPagerDataSource
    {
        public FactStockBillNdxDataSource(string value, HashObject queryParams)
            : base(value)
        {
            this.queryParams = (HashObject)queryParams.Clone();
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // Any other source type leaves UsedType as it was passed in.
            if (queryParams.GetValue<int>("sourcevchtype", 0) == 46) {//辅料汇总单入库
                queryParams["UsedType"] = 2;
            } else if (queryParams.GetValue<int>("sourcevchtype", 0) == 47) {//副料汇总单入库
                queryParams["UsedType"] = 1;
            }
            queryParams["cmode"] = "";
            // cmode is cleared, and vchtype defaults to 34 when VchType is absent.
            queryParams["vchtype"] = queryParams.GetValue<int>("VchType", 34);
            // ShowQty is 1 when isChecked is true or missing, and 0 only when it is explicitly
            // false.
            if (queryParams.GetValue<bool>("isChecked", true))
                queryParams["ShowQty"] = 1;
            else
                queryParams["ShowQty"] = 0;
            DataTable result = BillProcFactory.P_Jxc_GetFascStockSourceBill(queryParams);
            return result;
        }
    }

    [Serializable]
    [DelayQuery]
    public class FactStockBillDetailDataSource : XWDbPagerDataSource {
        public FactStockBillDetailDataSource(string value, HashObject queryParams)
            : base(value) {
            this.queryParams = (HashObject)queryParams.Clone();
        }

        protected override DataTable DoQuery(DbHelper dbHelper) {
            string vchcodeList = queryParams.GetValue<string>("vchcodelist");
            if (string.IsNullOrEmpty(vchcodeList) || vchcodeList == "0") return new DataTable();
            // The check above uses vchcodelist, but the procedure receives the vchcode value under
            // that key; because queryParams is a clone, the page parameters keep their own list.
            queryParams["vchcodelist"] = queryParams.GetValue<string>("vchcode");
            if (queryParams.GetValue<int>("sourcevchtype", 0) == 46) {//辅料汇总单入库
                queryParams["UsedType"] = 2;
            } else if (queryParams.GetValue<int>("sourcevchtype", 0) == 47) {//副料汇总单入库
                queryParams["UsedType"] = 1;
            }
            if (queryParams.GetValue<bool>("isChecked", true))
                queryParams["ShowQty"] = 1;
            else
                queryParams["ShowQty"] = 0;            
            // Unlike the list source, cmode and vchtype are not set before this procedure call.
            DataTable result = BillProcFactory.P_Jxc_GetFascStockSourceBillDetail(queryParams);
            return result;            
        }
    }
}
