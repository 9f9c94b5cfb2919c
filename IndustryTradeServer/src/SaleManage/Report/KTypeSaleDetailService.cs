/*
 * Three report services that add nothing of their own: each Initialize override only calls the
 * base, so all their behaviour comes from SaleDetailBaseService or SellGatherBaseService.
 */
namespace IndustryTradeServer.SaleManage.Report
{
    public class KTypeSaleDetailService : SaleDetailBaseService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }

    public class DTypeSaleDetailService : SaleDetailBaseService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }

    public class BTypeSaleArrangeMentPostService : SellGatherBaseService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
