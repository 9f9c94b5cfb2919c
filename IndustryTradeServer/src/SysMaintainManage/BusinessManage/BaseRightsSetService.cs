/*
 * Backs the basic-information rights page: operators appear as a tree on the left, and the right
 * tree lists warehouses, suppliers or customers depending on a one-letter mode ("K", "S" or "C").
 * Initialize builds both trees, seeds PageParams with mode "K" and root id "00000", and creates
 * BaseRightsSource, whose DoQuery reads the rights grid for that mode, parent id and operator. The
 * web methods let the client rebuild the right tree for another mode, copy rights between two ids
 * and change a single right, each through one SystemInfoProc call.
 */
using System;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using CommonServer.Report;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.SysMaintainManage.BusinessManage
{
    /// <summary>
    /// 基本信息权限设置。
    /// </summary>
    public class BaseRightsSetService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            Context["Title"] = "基本信息权限设置";
            Context["treeLeftList"] = GetLeftTree();
            Context["treeRightList"] = GetRightTree("K");
            Context["GetManagerID"] = CommonFunc.GetManagerID();
            // The mode and parent id are set before the data source is created from PageParams, so
            // the first grid shows the warehouse rights under the root id "00000".
            PageParams["cmode"] = "K";
            PageParams["parid"] = "00000";
            Context["dataSource"] = new BaseRightsSource(AppUtils.ConnectionString, (HashObject)PageParams);
        }
        
        /// <summary>
        /// 获取操作员数据
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public TreeNodeData GetLeftTree()
        {
            // The returned node is an unlabeled holder whose single child "操作员" carries id "00000"
            // and gets one child per login user.
            TreeNodeData tnLeft = new TreeNodeData();
            HashObject hashObject = new HashObject();
            hashObject["id"] = "00000";
            TreeNodeData tnGroup = tnLeft.AddChild("操作员", hashObject);
            DisplayLoginUser(tnGroup);
            return tnLeft;
        }

        /// <summary>
        /// 构造操作员树形
        /// </summary>
        /// <returns></returns>
        private void DisplayLoginUser(TreeNodeData fNodeGroup)
        {
            DataTable dataTable = SystemInfoProc.GetLoginUser();
            // Existing children are cleared first, so the group holds only the rows of this query
            // even when it is rebuilt.
            fNodeGroup.ChildNodes.Clear();
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                HashObject hObject = new HashObject();
                string isManager = dataTable.Rows[i]["IsManager"].ToString();
                string text = dataTable.Rows[i]["FullName"].ToString();
                string id = dataTable.Rows[i]["typeid"].ToString();
                hObject["id"] = id;
                // The first row's id is published as GetFirstID; when the query returns no users,
                // it is not set.
                if (i == 0) Context["GetFirstID"] = id;
                hObject["isManager"] = isManager;
                // Rows with IsManager "1" get the 【会计主管】 suffix on their label, while the node
                // data keeps the raw flag.
                if (isManager == "1") text = text + "【会计主管】";
                fNodeGroup.AddChild(text, hObject);
            }
        }

        /// <summary>
        /// 获取树形数据，根据传入的模式不同而生成不同的树形。
        /// </summary>
        /// <param name="mode">树形类型，分为3种：供应商，客户，库位。</param>
        /// <returns></returns>
        [WebMethod]
        public TreeNodeData GetRightTree(string mode)
        {
            string text ="";
            // A mode other than "K", "S" or "C" leaves the root label empty; the tree is still
            // built from GetTreeRight with that mode.
            if (mode =="K")
                text = "所有仓库";
            else if (mode =="S")
                text = "所有供应商";
            else if (mode =="C")
                text = "所有客户";
            TreeNodeData tnRight = new TreeNodeData();
            HashObject hashObject = new HashObject();
            hashObject["id"] = "00000";
            TreeNodeData tnGroup = tnRight.AddChild(text, hashObject);
            DisplayRight(tnGroup, mode);
            return tnRight;
        }

        /// <summary>
        /// 构造供应商数据 大类
        /// </summary>
        /// <returns></returns>
        private void DisplayRight(TreeNodeData fNodeGroup, string mode)
        {
            DataTable dataTable = SystemInfoProc.GetTreeRight(mode);
            fNodeGroup.ChildNodes.Clear();
            // nodeParrentNode is the node under which the previous row was attached, and the next
            // row's parent is searched only from there.
            TreeNodeData nodeParrentNode = fNodeGroup; 
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                HashObject hObject = new HashObject();
                hObject["id"] = dataTable.Rows[i]["typeid"].ToString();
                string text = dataTable.Rows[i]["FullName"].ToString();
                string parId = dataTable.Rows[i]["ParId"].ToString();

                // With root 00000, row A (ParId 00000) matches the root itself and goes under it.
                // Row B with A's id as ParId is found among the root's children and goes under A,
                // which becomes the search start. A later row whose parent is neither that node
                // nor one of its direct children gets null, so it is added under the root, and the
                // root becomes the search start again.
                TreeNodeData tnTemp = FindParrentNode(parId, nodeParrentNode);
                if (tnTemp == null)
                {
                    fNodeGroup.AddChild(text, hObject);
                    nodeParrentNode = fNodeGroup;
                }
                else
                {
                    nodeParrentNode = tnTemp;
                    tnTemp.AddChild(text, hObject);
                }
            }
        }

        /// <summary>
        /// 遍历子节点找到父节点。
        /// </summary>
        /// <param name="parId"></param>
        /// <param name="nodeData"></param>
        /// <returns></returns>
        private TreeNodeData FindParrentNode(string parId, TreeNodeData nodeData)
        {
            TreeNodeData tnData = null;
            // Only nodeData itself and its direct children are compared; grandchildren are not
            // searched, and null is returned when neither matches.
            if (((HashObject)nodeData.Data).GetValue<string>("id") == parId)
                return nodeData;
            else
            {
                for (int k = 0; k < nodeData.ChildNodes.Count; k++)
                {
                    TreeNodeData nodeDTemp = (TreeNodeData)nodeData.ChildNodes[k];
                    HashObject hObjectTemp = (HashObject)nodeDTemp.Data;
                    if (hObjectTemp["id"].ToString() == parId)
                    {
                        tnData = nodeDTemp;
                        break;
                    }
                }
                return tnData;
            }
        }

        /// <summary>
        /// 权限存储过程是否存在
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public bool BaseIsExists()
        {
            // Any non-negative result from RtBaseIsExists counts as existing.
            return SystemInfoProc.RtBaseIsExists() >= 0;
        }

        /// <summary>
        /// 复制权限。
        /// </summary>
        /// <param name="cmode"></param>
        /// <param name="setypeid"></param>
        /// <param name="tetypeid"></param>
        [WebMethod]
        public void RtCopyBaseRights(string cmode, string setypeid, string tetypeid)
        {
            SystemInfoProc.P_JXC_RtCopyBaseRights(cmode, setypeid, tetypeid);
        }

        /// <summary>
        /// 修改权限。
        /// </summary>
        /// <param name="cmode"></param>
        /// <param name="baseType"></param>
        /// <param name="etypeid"></param>
        /// <param name="baseTypeID"></param>
        /// <param name="baseIsLeaf"></param>
        /// <returns></returns>
        [WebMethod]
        public int RtModifyBaseRights(string cmode, string baseType, string etypeid, string baseTypeID, int baseIsLeaf)
        {
            // The procedure's return code goes back to the client unchanged.
            return SystemInfoProc.P_JXC_RtModifyBaseRights(cmode, baseType, etypeid, baseTypeID, baseIsLeaf);
        }
    }


    /// <summary>
    /// 基本信息权限设置,数据源。
    /// </summary>
    [Serializable]
    public class BaseRightsSource : BaseReportPagerSource
    {
        public BaseRightsSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // The grid is filtered by the mode, parent id and operator id taken from the query
            // parameters.
            DataTable[] dtAry = SystemInfoProc.GetBaseRights(dbHelper, queryParams.GetValue<string>("cmode"), queryParams.GetValue<string>("parid")
                                                ,queryParams.GetValue<string>("operatorid"));
            if (dtAry.Length > 1)
                doSumTable = dtAry[1];
            return dtAry[0];
        }
    }
}
