/*
 * Backs the bill audit centre page. Initialize puts into Context a caption, a 1 or 0 flag read
 * from system setting 113, a two-group left tree and the text shown in place of totals. Each tree
 * node carries IsMyAudit and IsAudited values, and GetGridData and GetGridDataByServerPager fill
 * those same keys with defaults before building a data source. Both data sources use IsMyAudit to
 * choose between two report procedures. The web methods check rights over rows sent by the client,
 * return a bill's audit detail and read or write system settings.
 */
using CommonServer.Report;
using System;
using System.Data;
using ServerCommonLibrary.Proc;
using Galbenia.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace CommonServer.AutoPopup
{
    public class AuditCenterService : DetailReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();
            Context["MulAuditQueryCaption"] = "单据审核中心";
            HashObject queryParams = (HashObject)PageParams;
            // Stats is 1 when setting 113 is on and 0 otherwise. SetAutoShowPage writes the same
            // setting, so the page reads back what it last saved.
            Context["Stats"] = GetAutoPage();
            Context["tvLeftData"] = GetTreeNodeData();

            // When the cost-view check for 1974 fails, the page receives "***" to show in place of
            // totals; otherwise it receives an empty string.
            if (!CommonFunc.CheckViewCost(1974))
                Context["TotalReplaceText"] = "***";
            else
                Context["TotalReplaceText"] = "";
        }

        /// <summary>
        /// The root holds two groups. The first group has IsMyAudit true and two children with
        /// IsAudited 0 and 1. The second has IsMyAudit false and three children with IsAudited 0, 1
        /// and 2. Group nodes themselves carry IsAudited 0.
        /// </summary>
        private TreeNodeData GetTreeNodeData()
        {
            TreeNodeData pNode = new TreeNodeData();
            TreeNodeData node = AddNodeData(pNode, "我审核的单据", true,true,0);
            AddNodeData(node, "待审核单据", false,true,0);
            AddNodeData(node, "已审核单据", false, true, 1);

            node = AddNodeData(pNode, "我提交的单据", true, false,0);
            AddNodeData(node, "待审核单据", false, false, 0);
            AddNodeData(node, "已审核单据", false, false, 1);
            AddNodeData(node, "被驳回单据", false, false, 2);
            return pNode;
        }

        /// <summary>
        /// Stores the text, group flag, IsMyAudit and IsAudited in a HashObject and adds it under
        /// pNode, keyed by its text. The new child is returned so callers can nest further nodes
        /// under it.
        /// </summary>
        private TreeNodeData AddNodeData(TreeNodeData pNode, string text, bool isGroup, bool isMyAudit, int isAudited)
        {
            HashObject data = new HashObject();
            data["Text"] = text;
            data["IsGroup"] = isGroup;
            data["IsMyAudit"] = isMyAudit;
            data["IsAudited"] = isAudited;
            return pNode.AddChild(text,data);
        }

        [WebMethod]
        public DataTable GetAuditList(int vchcode, int vchtype)
        {
            return OperationReportProc.P_Jxc_AuditCenter_AuditDetail(vchcode, vchtype);
        }

        /// <summary>
        /// Maps the boolean setting to the int the page stores in Stats: true gives 1, false gives
        /// 0.
        /// </summary>
        private int GetAutoPage()
        {
            return GlobalStaticParams.CheckSysCon(113) ? 1 : 0;
        }

        [WebMethod]
        public void SetAutoShowPage(int stats)
        {
            ServerCommonLibrary.Common.CommonFunc.SetSysCon(113, stats);
        }

        [WebMethod]
        public void SetSysConAuto(int conid, int stats)
        {
            ServerCommonLibrary.Common.CommonFunc.SetSysCon(conid, stats);
        }

        [WebMethod]
        public bool CheckBillAudit(object[] list)
        {
            // One database helper serves every row in the loop. Each row must carry vchtype and
            // vchcode, which are read as ints.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                for (int i = 0; i < list.Length; i++)
                {
                    IHashObject item = (IHashObject)list[i];
                    // CheckError gets the negated result of the basic-rights check and the
                    // message, once per row. The method returns true after every row has been
                    // through it.
                    CommonFunc.CheckError(!BillFunc.CheckBillHasBasicRights(dbHelper, item.GetValue<int>("vchtype"), item.GetValue<int>("vchcode"), false), "您没有单据上所涉及基本信息的权限，不能打开。");
                }
                return true;
            }
        }
        [NeedSyncProxy]
        [WebMethod]
        public string CheckVchtypeCanDelete(int vchtype, string sNumber)
        {
            // An empty string means the delete is allowed. Otherwise the message names the bill by
            // sNumber.
            CheckFunction check = new CheckFunction();
            if (!check.CheckBillRelation(vchtype, 5))
            {
                return  string.Format("您没有删除单据【{0}】的权限。", sNumber);
            }
            return "";
        }

        [NeedSyncProxy]
        [WebMethod]
        public bool CheckBillDelRight(object[] list)
        {
            // Only rows whose select flag is true are checked. The reported row number is i + 1,
            // so the first row appears as [1].
            for (int i = 0; i < list.Length; i++)
            {
                IHashObject item = (IHashObject)list[i];
                if (item.GetValue<bool>("select"))
                {
                    CheckFunction check = new CheckFunction();
                    CommonFunc.CheckError(!check.CheckBillRelation(item.GetValue<int>("vchtype"), 5), string.Format("您没有第[{0}]行单据的删除权限，不能删除该单据。", i + 1));
                }
            }
            return true;
        }

        [NeedSyncProxy]
        [WebMethod]
        public bool CheckBillRight(object[] list)
        {
            // Same loop as CheckBillDelRight, but it checks relation 65 instead of 5 and uses the
            // audit message.
            for (int i = 0; i < list.Length; i++)
            {
                IHashObject item = (IHashObject)list[i];
                if (item.GetValue<bool>("select"))
                {
                    CheckFunction check = new CheckFunction();
                    CommonFunc.CheckError(!check.CheckBillRelation(item.GetValue<int>("vchtype"), 65), string.Format("您没有第[{0}]行单据的权限，不能审核该单据。", i + 1));
                }
            }
            return true;
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            // Defaults fill only missing keys, so values from the client win: IsMyAudit true,
            // IsAudited 0, ShowAll false. The caller's own queryParams object is changed.
            if (!queryParams.ContainsKey("IsMyAudit")) queryParams["IsMyAudit"] = true;
            if (!queryParams.ContainsKey("IsAudited")) queryParams["IsAudited"] = 0;
            if (!queryParams.ContainsKey("ShowAll")) queryParams["ShowAll"] = false;
            return new AuditCenterDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            // Uses the same defaults as GetGridData, so both pager kinds start from the same view.
            if (!queryParams.ContainsKey("IsMyAudit")) queryParams["IsMyAudit"] = true;
            if (!queryParams.ContainsKey("IsAudited")) queryParams["IsAudited"] = 0;
            if (!queryParams.ContainsKey("ShowAll")) queryParams["ShowAll"] = false;
            return new AuditCenterDataSourceOther(AppUtils.ConnectionString, queryParams);
        }

        /// <summary>
        /// 获取当前进销存期间的结束日期
        /// </summary>
        [NeedSyncProxy]
        [WebMethod]
        public string GetPeriodEndDate()
        {
            return ServerCommonLibrary.Common.CommonFunc.CurrJxcPeriodToEndDate();
        }
    }

    [Serializable]
    public class AuditCenterDataSource : BaseReportPagerSource
    {
        public AuditCenterDataSource(string value, HashObject queryParams)
            : base(value,queryParams)
        {
            // Keeps its own reference to the parameters, which DoQuery reads to pick the
            // procedure.
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // IsMyAudit true lists bills for the user to audit; false lists the user's own bills.
            // Only the first table of the procedure's result is returned.
            if (queryParams.GetValue<bool>("IsMyAudit"))
                return GetAuditBill(dbHelper);
            else
                return GetMakedBill(dbHelper);
        }

        private DataTable GetAuditBill(DbHelper dbHelper)
        {
            DataTable[] list = OperationReportProc.P_Xiwa_AuditCenter(dbHelper, queryParams);
            return list[0];
        }

        private DataTable GetMakedBill(DbHelper dbHelper)
        {
            DataTable[] list = OperationReportProc.P_XIWA_AuditCenter_MyMakedBill(dbHelper, queryParams);
            return list[0];
        }
    }

    [Serializable]
    public class AuditCenterDataSourceOther : BaseReportPagerSourceOther
    {
        public AuditCenterDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            // Same branching as AuditCenterDataSource.DoQuery, used for the server-paged grid.
            if (queryParams.GetValue<bool>("IsMyAudit"))
                return GetAuditBill(dbHelper);
            else
                return GetMakedBill(dbHelper);
        }

        private DataTable GetAuditBill(DbHelper dbHelper)
        {
            DataTable[] list = OperationReportProc.P_Xiwa_AuditCenter(dbHelper, queryParams);
            return list[0];
        }

        private DataTable GetMakedBill(DbHelper dbHelper)
        {
            DataTable[] list =OperationReportProc.P_XIWA_AuditCenter_MyMakedBill(dbHelper, queryParams);
            return list[0];
        }
    }
}
