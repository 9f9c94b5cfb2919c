/*
 * Prepares the profit-and-loss query page grouped by department or project. Initialization stores
 * the current period, the period choices and begin/end period defaults in the context, then builds
 * a checkable tree of departments, or of projects when QueryBaseType is Mtype. LoadTreeData
 * assembles that tree level by level from the leveal column, attaching each row under the
 * previous-level node whose typeid equals the row's parid, and checks nodes whose id arrived in
 * baseInfoList. ViewFilter supplies each level's rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using IndustryTradeServer.FAManage.DAL.Report;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.FAManage.Report
{
    /// <summary>
    /// 按部门查询损益表服务
    /// </summary>
    public class DepartLossProfitQueryService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            this.Context["CurrPeriod"] = CommonFunc.GetPeriod();
            this.Context["PeriodData"] = MonthCommon.GetPeriodHashData(true);
            // Both ends default to the text 本月 when the page gives no period.
            this.Context["beginperiod"] = this.PageParams.GetValue<string>("BeginPeriod", "本月");
            this.Context["endperiod"] = this.PageParams.GetValue<string>("EndPeriod", "本月");

            List<string> baseInfoIdLists = new List<string>();
            if (this.PageParams.ContainsKey("baseInfoList") && this.PageParams["baseInfoList"] != null)
            {
                foreach (object item in this.PageParams.GetValue<IList>("baseInfoList"))
                {
                    // Each entry is read as a HashObject, and its TypeId becomes a preselected
                    // tree node.
                    IHashObject obj = item as HashObject;
                    baseInfoIdLists.Add(obj.GetValue<string>("TypeId"));
                }
            }
            string queryBaseType = this.PageParams.GetValue<string>("QueryBaseType");
            // Only the exact, case-sensitive value Mtype selects projects; anything else,
            // including a missing value, shows departments.
            if (!string.IsNullOrEmpty(queryBaseType)&& queryBaseType.Equals("Mtype"))
            {
                this.Context["GroupName"] = "项目";
                this.LoadTreeData("项目", baseInfoIdLists, DepartMentLostDAL.GetMtype());
            }
            else
            {
                this.Context["GroupName"] = "部门";
                this.LoadTreeData("部门", baseInfoIdLists, DepartMentLostDAL.GetDepartMent());
            }
        }
        public void LoadTreeData(string ABaseName,List<string> baseInfoIdLists,DataTable dt)
        {
            IList<TreeNodeData[]> nodeList = new List<TreeNodeData[]>();
            TreeNodeData objTop = new TreeNodeData();
            // Level 0 holds only the top node, given id 00000 so first-level rows whose parid is
            // 00000 attach to it.
            TreeNodeData[] arrIndexTop = new TreeNodeData[1];
            HashObject param = new HashObject();
            param["typeid"] = "00000";
            param["sonnum"] = 100;
            arrIndexTop[0] = objTop.AddChild(ABaseName, param);
            nodeList.Add(arrIndexTop);
            if (dt.Rows.Count > 0)
            {   
                int nRow = 1;
                // At most levels 1 to 9 are built; the loop stops at the first level with no rows.
                while (nRow < 10)
                {
                    TreeNodeData[] arrIndex = new TreeNodeData[0];
                    DataTable levelTable = new DataTable();
                    levelTable = ViewFilter(dt, string.Format("leveal = {0}", nRow));
                    if (levelTable.Rows.Count <= 0)
                    {
                        break;
                    }
                    int tmpArrIndex = -1;
                    for (int i = 0; i < levelTable.Rows.Count; i++)
                    {
                        IHashObject paramDic = new HashObject();
                        string typeid = levelTable.Rows[i]["typeid"].ToString();
                        paramDic["typeid"] = typeid;
                        paramDic["parid"] = levelTable.Rows[i]["parid"].ToString();
                        paramDic["sonnum"] = ServerCommonLibrary.Common.AppUtils.ToInt32(levelTable.Rows[i]["sonnum"]);
                        paramDic["check"] = baseInfoIdLists.Contains(typeid);
                        // Searches the previous level's nodes for the parent; the first match or
                        // null entry ends the search. A row with no parent there is left out, and
                        // its own children then find no parent either.
                        for (int j = 0; j < nodeList[nRow - 1].Length; j++)
                        {
                            if (nodeList[nRow - 1][j] == null)
                            {
                                break;
                            }
                            else if ((nodeList[nRow - 1][j].Data as HashObject).GetValue<string>("typeid", "") == paramDic["parid"].ToString())
                            {
                                tmpArrIndex ++;
                                nodeList[nRow - 1][j].AddChild(levelTable.Rows[i]["fullname"].ToString(), paramDic);
                                // The level array grows by one per attached node, so it holds
                                // exactly this level's nodes, in row order, for the next pass.
                                TreeNodeData[] arrIndex2 = new TreeNodeData[arrIndex.Length + 1];
                                arrIndex.CopyTo(arrIndex2, 0);
                                arrIndex = arrIndex2;
                                arrIndex[tmpArrIndex] = nodeList[nRow - 1][j].ChildNodes[nodeList[nRow - 1][j].ChildNodes.Count - 1] as TreeNodeData;
                                break;
                            }
                        }
                    }
                    nodeList.Add(arrIndex);
                    nRow++;
                }
            }
            // The root carries no data; its single child is the named top node.
            this.Context["treeList"] = objTop;
        }
        public DataTable ViewFilter(DataTable dt, string filter)
        {
            DataTable dtable = new DataTable();
            DataView dataView = new DataView();
            dt.TableName = "department";
            dataView.Table = dt;
            dataView.AllowDelete = true;
            dataView.AllowEdit = true;
            dataView.AllowNew = true;
            dataView.RowFilter = filter;
            // Renames the source table to department, then returns a new table with only the rows
            // matching the filter, such as leveal = 2.
            return dataView.ToTable();
        }
    }
    
}
