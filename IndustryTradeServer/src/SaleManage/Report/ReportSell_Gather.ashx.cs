/*
 * Base service for the sales summary report, where the cMode query parameter selects the grouping.
 * SetQueryParams maps cMode to FunNo, ChildFunNo and ModeName and copies FunNo into functionno.
 * Initialize then builds the caption, the show-all checkbox text and the cost-view flag from those
 * values. Web methods return a brand's full name and two forms of permission check, and both grid
 * methods build their data source from PageParams. DTypeSaleArrangeMentPostService is a concrete
 * form with no changes.
 */
using System;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using CommonServer.Report;
using Galbenia.XiWa;
using ServerCommonLibrary.Common;
using Galbenia.XiWa.Script;

namespace IndustryTradeServer.SaleManage.Report
{
    /// <summary>
    /// 销售汇总表 业务逻辑;
    /// </summary>
    public abstract class SellGatherBaseService : GatherReportParentService
    {
        private string mode;

        public override void Initialize()
        {
            base.Initialize();
            // For the six known cMode values, FunNo and ModeName are the ones SetQueryParams
            // writes. For example, cMode "B" gives the id 1648 and the caption "客户销售汇总表", while a
            // missing FunNo falls back to 0.
            this.Context["id"] = queryParams.GetValue<int>("FunNo", 0);
            this.Context["FormCaption"] = string.Format("{0}销售汇总表", queryParams.GetValue<string>("ModeName"));
            this.Context["CkNameByType"] = string.Format("显示所有{0}", queryParams.GetValue<string>("ModeName"));
            this.Context["CheckViewCost"] = base.CheckViewCost(queryParams.GetValue<int>("FunNo"));
        }

        /// <summary>
        /// 获取品牌LongName;(如果为顶级节点的话，返回"",不能返回null);
        /// </summary>
        /// <param name="typeid">typeID:一定不为"";</param>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public string GetBrandTFullName(string typeid)
        {
            return BaseLocalData.GetBrandTypeFullName(typeid);
        }

        /// <summary>
        /// 检查用户权限;
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public IHashObject CheckRights(int functionNo)
        {
            // A missing right is reported as Limit = false rather than thrown, and LimitDetail is
            // only present when Limit is true.
            IHashObject obj = new HashObject();
            if (!CommonFunc.GetLimit(functionNo))
            {
                obj["Limit"] = false;
            }
            else
            {
                obj["Limit"] = true;
                obj["LimitDetail"] = CommonFunc.GetDetailLimitString(functionNo);
            }
            return obj;
        }

        /// <summary>
        /// 查询订单之类的常规操作;
        /// </summary>
        protected override void SetQueryParams()
        {
            base.SetQueryParams();
            this.mode = this.queryParams.GetValue<string>("cMode");
            // Any cMode other than these six leaves FunNo, ChildFunNo and ModeName as they came
            // in.
            switch (mode)
            {
                case "P":
                    this.queryParams["FunNo"] = 1646;
                    this.queryParams["ChildFunNo"] = 1647;
                    this.queryParams["ModeName"] = "存货";
                    break;
                case "B":
                    this.queryParams["FunNo"] = 1648;
                    this.queryParams["ChildFunNo"] = 1649;
                    this.queryParams["ModeName"] = "客户";
                    break;
                case "E":
                    this.queryParams["FunNo"] = 1650;
                    this.queryParams["ChildFunNo"] = 1651;
                    this.queryParams["ModeName"] = "职员";
                    break;
                case "D":
                    this.queryParams["FunNo"] = 1684;
                    this.queryParams["ChildFunNo"] = 1685;
                    this.queryParams["ModeName"] = "部门";
                    break;
                case "H":
                    this.queryParams["FunNo"] = 1652;
                    this.queryParams["ChildFunNo"] = 1652;
                    this.queryParams["ModeName"] = "品牌";
                    break;
                case "K":
                    this.queryParams["FunNo"] = 1686;
                    this.queryParams["ChildFunNo"] = 1687;
                    this.queryParams["ModeName"] = "仓库";
                    break;
            }
            // functionno follows FunNo and falls back to 0 when none is set.
            functionno = this.queryParams.GetValue<int>("FunNo", 0);
        }

        /// <summary>
        /// 取得权限;
        /// </summary>
        /// <param name="functionNo"></param>
        /// <returns></returns>
        [WebMethod]
        public IHashObject HasLimit(int functionNo)
        {
            IHashObject obj = new HashObject();
            // Unlike CheckRights, a missing right throws an exception carrying message 8044, so
            // callers only ever receive hasLimit = true.
            if (!CommonFunc.GetLimit(functionNo))
            {
                throw new Exception(CommonFunc.GetMessage(8044));
            }
            obj["hasLimit"] = true;
            obj["detailLimit"] = CommonFunc.GetDetailLimitString(functionNo);
            return obj;
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            // The source is built from this.PageParams cast to HashObject, not from the
            // queryParams argument.
            return new SaleArrangeMentPostSource(AppUtils.ConnectionString, (HashObject)(this.PageParams));
        }

        /// <summary>
        /// 通过数据库分页呈现数据;
        /// </summary>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new SaleArrangeMentPostSourceOther(AppUtils.ConnectionString, (HashObject)(this.PageParams));
        }
    }

    /// <summary>
    /// Concrete form of the base with no added behaviour.
    /// </summary>
    public class DTypeSaleArrangeMentPostService : SellGatherBaseService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
