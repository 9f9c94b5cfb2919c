using System;
using System.Data;
using Galbenia.XiWa.Script;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using System.Web.UI.WebControls;
using Carpa;

namespace IndustryTradeServer.StockManage.Report {
    /// <summary>
    /// 存货库存查询
    /// </summary>
    public class StocksGoodsInfQryService : GatherReportParentService {
        public override void Initialize() {
            base.Initialize();
            Context["Title"] = "存货库存查询";
            Context["tvDataSource"] = queryParams.GetValue<bool>("QueryAll") ? CreateTreeNode("ptype") : new TreeNodeData();
            IHashObject othter = queryParams.Clone();
            othter["cMode"] = "P";
            if (IsDBToPager())
                Context["dataSource2"] = GetGridData(othter as HashObject);
            else
                Context["dataSource2"] = GetGridDataByServerPager(othter as HashObject);
        }

        #region 取得当前会计期间起始日期
        /// <summary>
        /// 取得当前会计期间起始日期
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public string CurrJxcPeriodToStartDate()
        {
            return CommonFunc.CurrJxcPeriodToStartDate();
        }
        #endregion
        #region 检查系统是否启用存货核算
        /// <summary>
        /// 检查系统是否启用存货核算
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public bool IsInventoryAccounting()
        {
            return CommonFunc.GetSysValue("InventoryAccounting") == "1";
        }
        #endregion

        #region 获取查询数据
        ///<summary>
        ///获取查询数据
        ///</summary>
        [WebMethod]
        public override BaseReportPagerSource GetGridData(HashObject queryParams) {
            return new StocksGoodsInfQryDataSource(AppUtils.ConnectionString, queryParams);
        }
        #endregion

        #region 库存明细账查询联查权限
        /// <summary>
        ///库存数量明细表权限判断
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public bool CheckFun()
        {
            return CommonFunc.CheckFunction("库存数量明细表", CurrentUser.GetCurrentUserId());
        }
        #endregion

        #region 分页获取数据
        /// <summary>
        /// 获取数据通过后台分页
        /// </summary>
        [WebMethod]
        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams) {
            return new StocksGoodsInfQryDataSourceOther(AppUtils.ConnectionString, queryParams);
        }
        #endregion
        #region 查询参数修改
        protected override void SetQueryParams()
        {
            base.SetQueryParams();
            //如果没有传分类编码,赋值00000
            if (string.IsNullOrEmpty(queryParams.GetValue<string>("PTypeId")))
                queryParams["PTypeId"] = "00000";
            queryParams["QueryAll"] = queryParams.GetValue<string>("PTypeId").Equals("00000");
            queryParams["IsShowDetail"] = CommonFunc.GetLimit(1821);
        }
        #endregion

        #region 实现左边树型分组
        ///<summary>
        ///实现左边树型分组
        ///</summary>
        [WebMethod]
        public TreeNodeData CreateTreeNode(string dbName) {
            TreeNodeData root = new TreeNodeData();
            //得到树型表数据集
            DataTable dt = GetTVDataTable(dbName);
            HashObject rootNode = new HashObject();
            rootNode["00000"] = root;
            foreach (DataRow row in dt.Rows) {
                //字段值编号
                string typeId = row["typeid"].ToString();
                //字段值名称
                string fullName = row["FullName"].ToString();
                //父节点
                string parId = row["ParId"].ToString();
                //是否子节点
                int sonNum = int.Parse(row["sonnum"].ToString());
                //字段值级别
                int leveal = int.Parse(row["leveal"].ToString());
                IHashObject data = DbHelper.DataRowToObject(row);
                if (sonNum == 0 && leveal!=0)
                    continue;
                else {
                    TreeNodeData child = rootNode.GetValue<TreeNodeData>(parId, root).AddChild(fullName, data);
                    if (sonNum > 0) {
                        rootNode[typeId] = child;
                    }
                }
            }
            return root;
        }
        /// <summary>
        /// 获取左边表数据
        /// </summary>
        public virtual DataTable GetTVDataTable(string dbName) {

            using (DbHelper dbHelper = AppUtils.CreateDBHelper()) {
                 string sql = @"if exists(Select 1 From T_Gbl_SysCon Where ConId = 137 and Stats = 1) Select 1 Else Select 0";
                if (dbHelper.ExecuteIntSQL(sql) == 1) {
                    //用户只包含自己的数据分类提供tvDataSource 
                    sql = @"select * from 
                            (
                                SELECT typeId, parid, leveal, FullName, sonnum FROM ptype where typeid = '00000'
                                union all
                                SELECT typeId, parid, leveal, FullName, sonnum FROM GetUserHasRightsP(@EtypeId)
                            )a
                            order by leveal, typeId" ;
                    dbHelper.AddParameter("@EtypeId", CurrentUser.GetCurrentUserId());
                 }
                else sql = "Select TypeId, ParId, Leveal, FullName, Sonnum From Ptype Order By Leveal, TypeId";
                return dbHelper.ExecuteSQL(sql);
            }
        }
        #endregion
    }
    #region 数据源类
    /// <summary>
    /// 存货库存查询
    /// </summary>
    [Serializable]
    public class StocksGoodsInfQryDataSource : BaseReportPagerSource {
        public StocksGoodsInfQryDataSource(string value, HashObject queryParams) : base(value, queryParams) {
            this.queryParams = queryParams;
        }
        #region 库存汇总表
        ///<summary>
        /// 库存汇总表
        ///</summary>
        protected override DataTable DoQuery(DbHelper dbHelper) {
            //获取查询结果集
            DataTable[] dtSet = OperationReportProc.p_Jxc_GetGoodsStocksInfo(dbHelper, (HashObject)queryParams);
            if (dtSet.Length > 1)
                doSumTable = dtSet[1];
            return dtSet[0];
        }
        #endregion
        /// <summary>
        /// 添加汇总项
        /// </summary>
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            IHashObject sumdata = GetSumData();
            if (CommonFunc.IsShowQtyFooter())
            {
                items.Add("qty", sumdata["qty"]);
                if (CommonFunc.IsShowAssistantQtyFooter())
                {
                    items.Add("fzqty1", sumdata["fzqty1"]);
                    items.Add("fzqty2", sumdata["fzqty2"]);
                }

                items.Add("qtyother", sumdata["qtyother"]);
            }
        }
    }
    #endregion
    #region 数据源类
    /// <summary>
    /// 存货库存查询
    /// </summary>
    [Serializable]
    public class StocksGoodsInfQryDataSourceOther : BaseReportPagerSourceOther
    {
        public StocksGoodsInfQryDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }
        #region 库存汇总表-后台分页获取数据
        ///<summary>
        /// 库存汇总表
        ///</summary>
        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            //获取查询结果集
            DataTable[] dtSet = OperationReportProc.p_Jxc_GetGoodsStocksInfo(dbHelper, (HashObject)this.queryParams);
            return dtSet[0];
        }
        #endregion

        /// <summary>
        /// 添加汇总项
        /// </summary>
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            if (CommonFunc.IsShowQtyFooter())
            {
                items.Add("qty");
                if (CommonFunc.IsShowAssistantQtyFooter())
                {
                    items.Add("fzqty1");
                    items.Add("fzqty2");
                }

                items.Add("qtyother");
            }
        }
    }
    #endregion
}
