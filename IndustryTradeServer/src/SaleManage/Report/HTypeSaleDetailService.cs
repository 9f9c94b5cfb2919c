/*
 * Serves a sales detail report grouped by the mode letter in the cMode page parameter. The letter
 * picks a display name and a function number, which is written into PageParams before the base
 * initialization. For any mode other than "P", a second, gathered data source is built from a copy
 * of the page parameters with lMode set to "1". The grid sources are always built from PageParams,
 * not from the queryParams argument.
 */
using System.Data;
using ServerCommonLibrary.Common;
using CommonServer.Report;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
namespace IndustryTradeServer.SaleManage.Report
{
    public class HTypeSaleDetailService : DetailReportParentService
    {
        private string mode;
        private string modeName;
        public override void Initialize()
        {
            // SetDefaultValue must run first so that FunNo and modeName are set before the config
            // check, the base initialization and the captions use them.
            SetDefaultValue();
            CommonFunc.CheckBillConfigForQuery(4);
            base.Initialize();
            base.Context["GoodsDetailCaption"] = "销售明细表";
            string CaptionByType = string.Format("{0}销售明细表", modeName);
            base.Context["CkName"] = "按存货汇总";
            base.Context["queryParams"] = queryParams;
            if (mode != "P")
            {
                // A clone is used so that lMode = "1" reaches only the gathered source and never
                // the PageParams that GetGridData passes on. IsDBToPager picks between the
                // in-memory and server-paged source types.
                IHashObject queryParam = PageParams.Clone();
                queryParam["lMode"] = "1";
                if (IsDBToPager())
                    base.Context["dataSourceGather"] = new GoodsDetailDataSource(AppUtils.ConnectionString, (HashObject)queryParam);
                else
                    base.Context["dataSourceGather"] = new GoodsDetailDataSourceOther(AppUtils.ConnectionString, (HashObject)queryParam);
            }
            base.Context["JustGM"] = false;
            AddUserDefineColumnByVchtype(11, 1, 16);
            AddFreedomColumnByVchtype(11, 0);
        }
        private void SetDefaultValue()
        {
            // Example: cMode "K" gives modeName "仓库" and FunNo 1687. A letter outside the map
            // matches no case, so FunNo is left as it was.
            mode = PageParams.GetValue<string>("cMode");

            IHashObject modeMapName = new HashObject();
            modeMapName["P"] = "存货";
            modeMapName["B"] = "客户";
            modeMapName["E"] = "职员";
            modeMapName["D"] = "部门";
            modeMapName["H"] = "品牌";
            modeMapName["K"] = "仓库";
            modeName = modeMapName.GetValue<string>(mode);

            switch (mode)
            {
                case "P"://存货销售明细表 
                    PageParams["FunNo"] = 1647;
                    break;
                case "B":
                    PageParams["FunNo"] = 1649;
                    break;
                case "E":
                    PageParams["FunNo"] = 1651;
                    break;
                case "D":
                    PageParams["FunNo"] = 1685;
                    break;
                case "H":
                    PageParams["FunNo"] = 1653;
                    break;
                case "K"://仓库销售明细
                    PageParams["FunNo"] = 1687;
                    break;
                default:
                    break;
            }
        }
        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            // The queryParams argument is not used; the source is built from PageParams, which
            // hold the FunNo chosen for the mode.
            return new GoodsDetailDataSource(AppUtils.ConnectionString, (HashObject)PageParams);
        }
        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new GoodsDetailDataSourceOther(AppUtils.ConnectionString, (HashObject)PageParams);
        }
    }
}
