/*
 * Warning report service that sets cMode to 2 before base setup, then checks cost-view permission
 * for four bill kinds and stores the results in Context["ViewCost"] for column control. When none
 * of the four is granted, message 8044 is reported through CheckError. The two grid methods return
 * the matching AR/AP warning data sources over AppUtils.ConnectionString.
 */
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.WorkTable.BusinessManage.Warning
{
    public class ARAPWarning1Service : BaseWarningParentService
    {
        /// <summary>
        /// 初始化服务
        /// </summary>
        public override void Initialize()
        {
            //设置该预警报表为应收应付预警报表
            PageParams["cMode"] = 2;

            // cMode is set before this call, so it is already in PageParams during the base setup.
            base.Initialize();

            //把浏览成本权限信息放到上下文用于列权限控制
            IHashObject obj = new HashObject();
            // The service uses its own CheckViewCost, while the data sources call
            // CommonFunc.CheckViewCost with the same function numbers.
            obj["34"] = this.CheckViewCost(GlobalStaticParams.GetBillFunctionNo((int)SaleBillType.ComBill));
            obj["6"] = this.CheckViewCost(GlobalStaticParams.GetBillFunctionNo((int)PurchaseBillType.ComBill));
            obj["37"] = this.CheckViewCost(GlobalStaticParams.GetBillFunctionNo((int)OldChangeNewBillType.ComBill));
            obj["204"] = this.CheckViewCost(GlobalStaticParams.GetBillFunctionNo((int)CheckBillType.ComBill));
            Context["ViewCost"] = obj;

            if (!obj.GetValue<bool>("34") && !obj.GetValue<bool>("6") && !obj.GetValue<bool>("37") && !obj.GetValue<bool>("204"))
            {
                // Reached only when all four permissions are false; any single grant lets the page
                // open.
                CommonFunc.CheckError(true, CommonFunc.GetMessage(8044));
            }
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new ARAPWarning1PagerDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new ARAPWarning1PagerDataSourceOther(AppUtils.ConnectionString, queryParams);
        }
    }
}
