/*
 * Serves the product promotion price maintenance page. Initialize puts an empty tree and a paged
 * data source into Context, and the DBToPager system setting decides which of the two pager-source
 * classes is used; both classes run the same list procedure and return its first table.
 * LoadTreeData runs P_Jxc_GetPtypePromotionPriceTree once and builds the whole tree in memory
 * under a fixed "全部客户" root. The existence check and the delete work directly on the header and
 * detail promotion tables, keyed by Vchcode.
 */
using System;
using System.Data;

using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Carpa.Common;

using ServerCommonLibrary.Common;
using CommonServer.Report;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.BasicInfo.BusinessManage
{
    /// <summary>
    /// 货品促销价维护界面服务类。
    /// </summary>
    /// <remarks>
    /// 负责处理当前界面的服务器端的业务操作。
    /// </remarks>
    public class PtypePromotionPriceService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            this.Context["treeList"] = new TreeNodeData();
            // IsDBToPager picks the class. The two classes differ only in their base class and in
            // which query hook they override (DoQuery or DoExQuery).
            if (IsDBToPager())
                this.Context["dataSource"] = new PtypePromotionPricePagerSource(AppUtils.ConnectionString, (HashObject)(this.PageParams.Clone()));
            else
                this.Context["dataSource"] = new PtypePromotionPricePagerSourceOther(AppUtils.ConnectionString, (HashObject)(this.PageParams.Clone()));
        }

        [WebMethod]
        [NeedSyncProxy]
        public bool IsDBToPager()
        {
              // Returns true when the DBToPager setting is off, and that true selects
              // PtypePromotionPricePagerSource in Initialize.
              return !CommonFunc.GetSysCon(GlobalSysCon.DBToPagerType);
        }

        [WebMethod]
        public TreeNodeData LoadTreeData(IHashObject param)
        {
            TreeNodeData root = new TreeNodeData();

            IHashObject rootData = new HashObject();
            // The root's TypeID is the value that top-level rows must carry in parid. For example,
            // rows with parid '00000' become the first level under "全部客户".
            rootData["TypeID"] = "00000";
            rootData["FullName"] = "全部客户";
            rootData["ParID"] = "";
            // The one visible root is created here, and its data hands TypeID "00000" to the
            // recursive AddChildNode.
            GetDataFromDB(root.AddChild("全部客户", rootData), param);

            return root;
        }

        private void GetDataFromDB(TreeNodeData node, IHashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@BillBeginDate", param.GetValue<string>("BillBeginDate"));
                dbHelper.AddParameter("@BillEndDate", param.GetValue<string>("BillEndDate"));
                dbHelper.AddParameter("@ValidBeginDate", param.GetValue<string>("ValidBeginDate"));
                dbHelper.AddParameter("@ValidEndDate", param.GetValue<string>("ValidEndDate"));
                // FilterStr defaults to "" and is trimmed, so a missing or blank filter reaches
                // the procedure as an empty string. The date values are passed through as given.
                dbHelper.AddParameter("@FilterStr", param.GetValue<string>("FilterStr", "").Trim());

                DataTable table = dbHelper.ExecuteProcedure("P_Jxc_GetPtypePromotionPriceTree");
                // An empty result leaves the root without children.
                if (table.Rows.Count > 0)
                {
                    AddChildNode(node, table);
                }
            }
        }

        private void AddChildNode(TreeNodeData parentNode, DataTable dt)
        {
            // The parent's TypeID decides which rows become its children.
            string typeId = (parentNode.Data as HashObject).GetValue<string>("TypeID");
            // The whole table is filtered on every call, and the children are sorted by usercode
            // and then fullname. For example, root "00000" finds rows A and B with parid '00000',
            // then the call for A finds the rows whose parid is A's TypeID.
            DataRow[] rows = dt.Select(string.Format("parid = '{0}'", typeId), "usercode,fullname");

            if (rows.Length > 0)
            {
                for (int i = 0; i <= rows.Length - 1; i++)
                {
                    IHashObject childData = new HashObject();
                    // Columns are read by position, so the procedure must return TypeID, ParID,
                    // UserCode, FullName and Namepy in that order.
                    childData["TypeID"] = rows[i][0].ToString();
                    childData["ParID"] = rows[i][1].ToString();
                    childData["UserCode"] = rows[i][2].ToString();
                    childData["FullName"] = rows[i][3].ToString();
                    childData["Namepy"] = rows[i][4].ToString();
                    TreeNodeData childNode = parentNode.AddChild(childData.GetValue<string>("FullName"), childData.Clone());
                    // Each child is expanded depth-first before its next sibling is added.
                    AddChildNode(childNode, dt);
                }
            }
        }

        [WebMethod]
        [NeedSyncProxy]
        public bool IsPtypePromotionExists(int vchcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Vchcode", vchcode);
                string sql = @"IF EXISTS(SELECT 1 FROM dbo.T_Jxc_PromotionPriceNdx WHERE Vchcode = @Vchcode)
                                                                   SELECT 1 ELSE SELECT 0";
                // The batch always returns a single 1 or 0, so the comparison yields true only
                // when a header row with this Vchcode exists.
                return Convert.ToInt32(dbHelper.ExecuteScalerSQL(sql)) == 1;
            }
        }

        [WebMethod]
        public void DeletePtypePromotion(int vchcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Vchcode", vchcode);
                // Both statements run in one batch and remove the header rows first, then the
                // detail rows, for the same Vchcode.
                string sql = @"DELETE FROM dbo.T_Jxc_PromotionPriceNdx WHERE Vchcode = @Vchcode 
                                              DELETE FROM dbo.T_Jxc_PromotionPriceDly WHERE Vchcode = @Vchcode";
                dbHelper.ExecuteNonQuerySQL(sql);
            }
        }
    }
    [Serializable]
    public class PtypePromotionPricePagerSource : BaseReportPagerSource
    {        
        public PtypePromotionPricePagerSource(string dbConnection, HashObject queryParams)
            : base(dbConnection, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] result = BaseInfoProc.P_Jxc_GetPtypePromotionPriceList(dbHelper, this.queryParams);
            // Only the first table from the procedure is used. The other source does the same.
            return result[0];
        }
    }
    [Serializable]
    public class PtypePromotionPricePagerSourceOther : BaseReportPagerSourceOther
    {
        public PtypePromotionPricePagerSourceOther(string dbConnection, HashObject queryParams)
            : base(dbConnection, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            DataTable[] result = BaseInfoProc.P_Jxc_GetPtypePromotionPriceList(dbHelper, this.queryParams);
            return result[0];
        }
    }
}
