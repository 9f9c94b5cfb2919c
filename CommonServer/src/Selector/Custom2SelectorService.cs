/*
 * Drives the selector for the Custom2 base-info table. Initialize sets the Customer2 base-info
 * object, decides whether quantities are shown, and picks the quantity column caption from the
 * voucher type. The overrides supply the grid's pager source, the leaf records under a parent, and
 * a parent's full path.
 */
using System.Data;
using ServerCommonLibrary.Proc;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace CommonServer.Selector
{
    /// <summary>
    /// 客户2选择界面服务
    /// </summary>
    public class Custom2SelectorService : BaseSelectorService
    {
        public override void Initialize()
        {
            
            // basicinfo is assigned before the base initialization runs, so the base already sees
            // the Customer2 instance.
            basicinfo = new Customer2();
            base.Initialize();
            // Enum GetHashCode yields the option's underlying value, which is what selectOption is
            // checked against.
            Context["ShowQty"] = selectOption.Contains(BaseSelectOption.DisplayQty.GetHashCode());

            //以下专门为库存显示了 "委托库存" 提供支持, 需要根据单据类型判定是否委托单, 所以才采用这种方式.
            int vchType = PageParams.GetValue<int>("realvchtype", 0);
            // Four delegated-voucher types show "委托库存" and four other voucher types show "实物库存".
            // Anything else, including the default 0 when realvchtype is missing, shows "库存数量".
            if (vchType.In((int)VoucherType.FHYSWTCGDMX, (int)VoucherType.FHYSWTXSDMX, (int)VoucherType.FHYSWTYSPKDMX, (int)VoucherType.FHYSWTRKDMX))
            {
                Context["QtyCaption"] = "委托库存";
            }
            else if (vchType.In((int)VoucherType.FHYSSHCKD, (int)VoucherType.FHYSSHDBD, (int)VoucherType.FHYSSHPDD, (int)VoucherType.FHYSSHYSD))
            {
                Context["QtyCaption"] = "实物库存";
            }
            else
            {
                Context["QtyCaption"] = "库存数量";
            }
        }

        public override BaseSelectorPagerSource GetGridData(Galbenia.Web.Script.HashObject queryParams)
        {
            return new Custom2SelectorPagerSource(AppUtils.ConnectionString, queryParams);
        }

        public override IHashObjectList GetSonData(string parid)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The typeid prefix match returns every non-deleted leaf under the parent, and the
                // parent itself if it is a leaf. A null parid becomes "", which matches all
                // leaves.
                string sql = "select * from Custom2 where typeid like @ParId + '%' and sonnum = 0 and deleted = 0";
                dbHelper.AddParameter("@ParId", parid ?? "");
                return DbHelper.DataTableToObjectList(dbHelper.ExecuteSQL(sql));
            }
        }

        public override string GetFullPath(string parid)
        {
            return CommonFunc.GetBaseFullPath("custom2", parid);
        }        
    }
}
