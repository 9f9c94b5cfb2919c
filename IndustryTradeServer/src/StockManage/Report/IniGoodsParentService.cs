/*
 * Builds a category tree for initial-stock reports, plus one report service that uses it.
 * CreateTreeNode reads flat rows from GetTVDataTable, which subclasses may override, and hangs
 * each row under its parent node. IniGoodsStocksFactGroupService puts the tree, a title and a
 * permission flag in Context, then returns one pager source from GetGridData and another from
 * GetGridDataByServerPager.
 */
using Galbenia.XiWa.Script;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using System.Data;
using HashData = Galbenia.Web.Script.HashObject;
using ServerCommonLibrary.Common;
using CommonServer.Report;

namespace IndustryTradeServer.StockManage.Report
{
    public abstract class IniGoodsParentService:BaseReportService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// 取得树
        /// </summary>
        [WebMethod]
        public TreeNodeData CreateTreeNode(string dbName)
        {
            TreeNodeData rootNode = new TreeNodeData();
            DataTable dt = GetTVDataTable(dbName);
            // cache maps a typeid to the node created for it. Only rows with sonnum > 0 are added,
            // since only they can be parents; the "00000" entry starts as the empty root.
            HashData cache = new HashData();
            cache["00000"] = rootNode;

            foreach (DataRow row in dt.Rows)
            {
                string typeId = row["typeid"].ToString();
                string fullName = row["FullName"].ToString();
                string parId = row["ParId"].ToString();
                int sonnum = int.Parse(row["sonnum"].ToString());
                IHashObject record = DbHelper.DataRowToObject(row);
                // A row whose parent is not cached falls back to the root. Example: the "00000"
                // row has sonnum > 0, so once it is added its node replaces the root in
                // cache["00000"], and later rows with ParId "00000" hang under that node rather
                // than directly under the root. This works only when parents arrive before their
                // children.
                TreeNodeData parNode = cache.GetValue<TreeNodeData>(parId, rootNode);
                TreeNodeData node = parNode.AddChild(fullName, record);
                if (sonnum > 0)
                    cache[typeId] = node;
            }
            return rootNode;
        }

        /// <summary>
        /// 获取类别树的datatable
        /// </summary>
        public virtual DataTable GetTVDataTable(string dbName)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {                                
                // The first part yields the single top row with typeid '00000' from Stock; the
                // second adds the rows GetUserHasRightsK returns for the current user. Ordering by
                // typeId then leveal is what CreateTreeNode counts on to meet parents before
                // children.
                string sql = @"SELECT typeId, parid, leveal, FullName, sonnum FROM Stock where typeid ='00000'
                                union all
                               SELECT typeId, parid, leveal, FullName, sonnum FROM dbo.GetUserHasRightsK(@EtypeId)
                               order by typeId, leveal";                                               
                dbHelper.AddParameter("@EtypeId", CurrentUser.GetCurrentUserId());                                
                return dbHelper.ExecuteSQL(sql);
            }
        }

    }


    /// <summary>
    /// 进销存-期初统计-期初库存余额结存统计报表
    /// </summary>
    public class IniGoodsStocksFactGroupService : IniGoodsParentService
    {
        public override void Initialize()
        {
            base.Initialize();
            base.Context["title"] = "期初实物库存";
            base.Context["tvDataSource"] = CreateTreeNode("stock");
            // IsShowDetail holds the result of the GetLimit check for 2122.
            base.Context["IsShowDetail"] = CommonFunc.GetLimit(2122); //检测是否显示明细
        }


        /// <summary>
        /// 实现查询结果集方法
        /// </summary>
        /// <param name="queryParams">自定义参数</param>
        /// <returns>返回报表查询结果集实现类</returns>
        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new IniGoodsStocksFactGroupPagerSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new IniGoodsStocksFactGroupPagerSourceOther(AppUtils.ConnectionString, queryParams);
        }
    }
}
