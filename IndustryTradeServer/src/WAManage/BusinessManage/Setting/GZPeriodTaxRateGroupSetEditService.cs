/*
 * Changes which tax-rate group a period record uses, but only while no salary bill falls within
 * that period's dates.
 */
namespace IndustryTradeServer.WAManage.BusinessManage.Setting
{
    using Galbenia.Web.Ajax;
    using ServerCommonLibrary.Common;

    /// <summary>
    /// 期间个税税率组的修改：给一个期间（年*100+期）换税率组。
    /// </summary>
    public class GZPeriodTaxRateGroupSetEditService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// -2：该期间的工资已经分配（期间内已有工资单据），不能修改；-1：税率组不存在；0：已保存。
        /// </summary>
        [WebMethod]
        public int SavePeriodTaxRateGroup(int rec, int period, int grouprec)
        {
            // The period becomes its first and last date through CommonFunc, which reads it
            // against the current year. It serves only this check; rec alone picks the row that is
            // saved.
            string startDate = CommonFunc.GetPeriodToStartDate(period);
            string endDate = CommonFunc.GetPeriodToEndDate(period);
            if (GZDbHelp.GetSalaryDly(startDate, endDate).Rows.Count > 0)
                return -2;
            return GZDbHelp.SavePeriodTaxRateGroup(rec, grouprec);
        }
    }
}
