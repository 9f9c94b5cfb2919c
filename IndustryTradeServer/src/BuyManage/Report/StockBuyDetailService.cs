/*
 * Sets up the stock purchase statistics report. After base initialisation it fixes the summary
 * mode to stock, flags whether the environment is not CMSQ, and adds user-defined and free columns
 * for the purchase bill type. Two web methods return the by-stock detail source in client-paged
 * and server-paged form.
 */
using CommonServer.Report;
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Proc;
using System.Data;
using CommonServer;

namespace IndustryTradeServer.BuyManage.Report
{
    /// <summary>
    /// 存货采购统计表
    /// </summary>
    public class StockBuyDetailService : BuyDetailBaseService
    {

        public override void Initialize()
        {
            base.Initialize();

            //是否不显示成本模式信息 K3环境
            bool bNotCmsq_hand = base.CheckNotCmsqHand();

            //默认报表查询参数设置
            queryParams["lMode"] = ChoiceTypeEnum.Stock;

            //默认报表查询模式
            string cMode = queryParams.GetValue<string>("cMode");
            
            //区分管理环境之间的报表
            Context["IsGM"] = !CommonFunc.IsCMSQ();

            // The user-defined columns added are the control columns and the custom form columns
            // of the purchase bill.
            AddUserDefineColumnByVchtype(VchType.BillBuyDlyNdx, (byte)UserDefineFreedomCol.ControlCol, (byte)UserDefineFreedomCol.CustomFormCol);

            AddFreedomColumnByVchtype(VchType.BillBuyDlyNdx, 0);
        }

        [WebMethod]
        public StockBuyDetailByStockDataSource GetDetailByStock(HashObject obj)
        {
            return new StockBuyDetailByStockDataSource(AppUtils.ConnectionString, obj);
        }

        [WebMethod]
        public StockBuyDetailByStockDataSourceOther GetDetailByStockOther(HashObject obj)
        {
            return new StockBuyDetailByStockDataSourceOther(AppUtils.ConnectionString, obj);
        }
    }
}
