/*
 * Builds a tree of the TradeAtypeCW rows for the TradeID page parameter and puts it in the page
 * context as "treeList". All rows with leveal above zero are read in one query. AddChildNode then
 * attaches children recursively by matching each row's parid to its parent's TypeID. Nodes at
 * level 1 are labeled with the full name, and deeper nodes also show the user code.
 */
using System.Data;

using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.SystemInfo
{
    public class PreviewAtypeService : PageService
    {
        #region 障碍方法
        public override void Initialize()
        {
            base.Initialize();
            this.Context["treeList"] = GetTreeData(this.PageParams);
        }

        private TreeNodeData GetTreeData(IHashObject param)
        {
            TreeNodeData treeNodeData = new TreeNodeData();
            this.GetDataFromDB(treeNodeData, param);

            return treeNodeData;
        }

        private void GetDataFromDB(TreeNodeData node, IHashObject param)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@TradeID", param.GetValue<int>("TradeID"));
    
                DataTable dt = db.ExecuteSQL(@"SELECT typeId, parid, leveal, UserCode, FullName
                                            FROM TradeAtypeCW 
                                            WHERE TradeID = @TradeID
                                            AND leveal > 0
                                            ORDER BY leveal, typeId");

                if (dt.Rows.Count > 0)
                {
                    this.AddChildNode(node, dt);
                }
            }
        }

        private void AddChildNode(TreeNodeData parentNode, DataTable dt)
        {
            string szID;
            // The root node carries no data, and its direct children are the rows whose parid is
            // "00000".
            if (parentNode.Data == null)
                szID = "00000";
            else
                szID = (parentNode.Data as HashObject).GetValue<string>("TypeID");

            // Children are filtered from the in-memory table by parid and sorted by usercode, then
            // fullname. Rows whose parent chain never reaches "00000" are never attached to the
            // tree.
            DataRow[] drs = dt.Select(string.Format("parid = '{0}'", szID), "usercode,fullname");
            if (drs.Length > 0)
            {
                IHashObject ho;
                string szFullName;
                for (int i = 0; i <= drs.Length - 1; i++)
                {
                    ho = new HashObject();
                    ho["TypeID"] = drs[i][0].ToString();
                    ho["ParID"] = drs[i][1].ToString();
                    ho["Level"] = drs[i][2].ToString();
                    ho["UserCode"] = drs[i][3].ToString();
                    ho["FullName"] = drs[i][4].ToString();

                    // For example, a level-2 row with FullName "Cash" and UserCode "1001" gets the
                    // label "Cash 1001", while a level-1 row shows just its FullName.
                    if (ho.GetValue<int>("Level") == 1)
                        szFullName = ho.GetValue<string>("FullName");
                    else
                        szFullName = ho.GetValue<string>("FullName") + " " + ho.GetValue<string>("UserCode");

                    TreeNodeData childNode = parentNode.AddChild(szFullName, ho.Clone());
                    // The recursion goes as deep as the account hierarchy, and each call scans the
                    // whole table again.
                    AddChildNode(childNode, dt);
                }
            }
        }
        #endregion
    }
}
