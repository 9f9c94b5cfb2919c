/*
 * Base action for opening stock-balance reports that filter a grid through a tree of locations.
 * Refreshing asks the service to build the tree from the pDBName account set. The callback binds
 * the tree, resets the ktypeid and btypeid query parameters to "00000", clears the condition
 * label, refreshes the grid pager and queues selection of the first node. Selecting a node copies
 * its typeid into queryParams under the pDataField key, updates the label and refreshes the grid
 * again. For printing, rows flagged with redword "T" have the columns in needRedCol either masked
 * or negated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galbenia.Windows.Controls.Extensions;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using IndustryTradeServer.StockManage.Report.Proxy;
using Carpa.Collections;
using CommonClient.Report;


namespace CommonClient.Report
{
    /// <summary>
    /// 期初库存余额
    /// </summary>
    public abstract class IniGoodsParentAction<TForm, TService> : BaseReportAction<TForm, TService>, IGetRowPrintData, NeedReSizeForm
        where TForm : Form
        where TService : IniGoodsParentServiceProxy
    {
        #region 属性
        /// <summary>
        /// 需要红冲的列集(红冲标志为T)
        /// </summary>
        protected List<string> needRedCol = new List<string>();
        /// <summary>
        /// 查询条件
        /// </summary>
        protected string pDataField = "ktypeid";
        /// <summary>
        /// 库存账套
        /// </summary>
        protected string pDBName = "stock";
        /// <summary>
        /// When true, printed red-word rows have their needRedCol values negated. It defaults to
        /// false, so values print as stored unless a subclass sets it.
        /// </summary>
        protected bool isTakeRedWord = false;

        /// <summary>
        /// Found by name in Initialize. If the form has no control named tvParRec it stays null,
        /// and btnRefreshClick then does nothing.
        /// </summary>
        protected TreeView tvParRec = null;
        #endregion
        #region 命令
        public IniGoodsParentAction()
        {
        }
        public IniGoodsParentAction(TForm form)
            : base(form)
        {

        }
        #endregion

        public override void Initialize()
        {
            base.Initialize();
            grid = Form.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            tvParRec = Form.GetControl<TreeView>("tvParRec");
        }
         internal void btnRefreshClick(object sender, EventArgs e)
        {
            if (tvParRec != null)
            {
               // The tree arrives asynchronously: art runs as the callback once the service
               // returns the node data.
               Service.CreateTreeNode(pDBName, art);
            }
        }
         private void art(Carpa.Collections.IHashObject result)
         {
             tvParRec.DataSource = result;
             // Assumes the returned data yields at least one root node; the first one is expanded.
             tvParRec.ChildNodes[0].IsExpanded = true;
             // Selecting the first node is queued on the form's dispatcher rather than done here,
             // so it runs after this callback, including the grid refresh below, has finished.
             Form.Dispatcher.BeginInvoke(new Action(aru));
             this.queryParams["ktypeid"] = "00000";
             this.queryParams["btypeid"] = "00000"; // 带入默认值
             lblCondition.Text = ""; // 条件文字显示
             // Refreshes with the defaults just set, so the grid shows results for the "00000"
             // codes until a node selection replaces the filter value.
             grid.Pager.Refresh(queryParams);
         }
         private void aru()
         {
             tvParRec.SelectedNode = tvParRec.ChildNodes[0];
         }
        internal void btnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        internal void TVTreeNodeRendering(object sender, TreeNodeRenderingEventArgs e)
        {
            if (e.Node.ChildNodes.Count > 0)
                e.Icon = "/ClientCommonLibrary;component/Images/rwzx1.png";
            else
                e.Icon = "/ClientCommonLibrary;component/Images/rwzx2.png";
        }

        internal void TVSelectChanged(object sender, EventArgs e)
        {
            TreeView tvRec = sender as TreeView;

            TreeNode selectedNode = tvRec.SelectedNode;

            if (selectedNode != null)
            {
                IHashObject tvData = selectedNode.Data as IHashObject;

                // With the default pDataField of "ktypeid", choosing a node whose typeid is
                // "00012" sets queryParams["ktypeid"] = "00012". Subclasses can change pDataField
                // to filter on another key.
                this.queryParams[pDataField] = tvData.GetValue<string>("typeid");

                ShowConditionText(tvData);

                // grid stays null if Initialize did not find it; in that case only the parameter
                // and the label change.
                if (grid != null)
                {
                    grid.Pager.Refresh(queryParams);
                }
            }
        }

        /// <summary>
        /// 显示查询条件对应的文本
        /// </summary>
        protected virtual void ShowConditionText(IHashObject tvData)
        {
            //仓库 
            if (tvData.GetValue<string>("typeid") == "00000")
                lblCondition.Text = "";
            else
                lblCondition.Text = "仓     库 : " + tvData.GetValue<string>("fullname");
       
        }


        #region IGetRowPrintData 成员

        /// <summary>
        /// 需要特殊处理的数据源
        /// </summary>
        /// <param name="printGrid"></param>
        /// <param name="nRow"></param>
        /// <returns></returns>
        public virtual IHashObject GetRowPrintData(Galbenia.Windows.Controls.DataGrid printGrid, int nRow)
        {
            if (printGrid == null)
                return null;

            if (printGrid.GetRowData(nRow) == null)
                return null;

            // Later edits are applied to the result of Clone(), not to the object that GetRowData
            // returns.
            IHashObject rowPrintData = printGrid.GetRowData(nRow).Clone();


            // 红冲处理
            if (rowPrintData != null && rowPrintData.GetValue<string>("redword") != null
                && rowPrintData.GetValue<string>("redword").ToUpper() == "T")
            {
                // For a row whose redword is "t" or "T", each listed column that the row contains
                // is either hidden or sign-flipped. Listed columns absent from the row are
                // skipped.
                for (int i = 0; i < needRedCol.Count; i++)
                {
                    // Masking takes precedence over negation. Without CheckViewCost, a column that
                    // is also in needStartCol prints as "***". Otherwise, when isTakeRedWord is
                    // set, a qty of 5 prints as -5.
                    if (rowPrintData.ContainsKey(needRedCol[i]))
                    {
                        // 视图成本权限 对列接收到的字段进行替换
                        if (!this.queryParams.GetValue<bool>("CheckViewCost") && needStartCol.Contains(needRedCol[i]))
                             rowPrintData[needRedCol[i]] = "***";
                        else
                        if (isTakeRedWord)
                                rowPrintData[needRedCol[i]] = -1 * rowPrintData.GetValue<double>(needRedCol[i]);
                    }

                }
            }

            // Rows not flagged red, and every row when needRedCol is empty, come back without
            // changes to their values.
            return rowPrintData;
        }
        #endregion

        #region NeedReSizeForm 成员

        public void ResetSize()
        {
        }

        #endregion
    }
}
