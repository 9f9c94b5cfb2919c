/*
 * Base for sales detail reports that switch between a detail grid and an inventory-summary grid.
 * Initialize fetches the title label and the detail grid, and InitForm then limits cost and amount
 * columns when the matching server-context flags are false and fills needRedCol. The cklMode
 * checkbox backs LMode, and DoOnChange uses it to switch the title, queryParams["lMode"], the
 * active grid, grid visibility, the view button and the print settings. When the summary grid is
 * not yet initialized, its first refresh waits for its Loaded event, and gridGather_Loaded reads
 * the params stored in its Tag.
 */
using System.Collections.Generic;
using Carpa.Collections;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using CommonClient.CommonBox;
using CommonClient.Report;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeServer.SaleManage.Report.Proxy;

namespace IndustryTradeClient.SaleManage.Report
{    
    public abstract class SaleDetailBaseAction<TForm, TService> : DetailReportParentAction<TForm, TService> where TForm : Form where TService : SaleDetailBaseServiceProxy
    {
        protected Label lbTitle;
        protected XWGrid gridDetail;
        protected XWGrid gridGather;
        protected string mode;
        protected CheckBox cklMode;
        protected CMReportAction printAction;

        /// <summary>
        /// 数量汇总模式
        /// </summary>
        public int LMode
        {
            // Reads 1 when the box is checked and 0 otherwise; the setter checks the box for any
            // nonzero value, since Convert.ToBoolean(2) is true.
            get { return cklMode.IsChecked ? 1 : 0; }
            set { cklMode.IsChecked = System.Convert.ToBoolean(value); }
        }

        #region 构造函数

        public SaleDetailBaseAction()
        {
        }

        public SaleDetailBaseAction(TForm form)
            : base(form)
        {
        }
        #endregion

        #region 初始化

        public override void Initialize()
        {
            base.Initialize();
            lbTitle = Form.GetControl<Label>("lbTitle");
            gridDetail = Form.GetControl<XWGrid>("grid");
            InitForm();
        }
        #endregion
        /// <summary>
        /// 设置默认值
        /// </summary>
        private void SetDefaultValue()
        {
        }

        private void InitForm()
        {
            needRedCol.Clear();
            // When CheckViewCost is false, a field limit is added over the price, total, tax and
            // margin columns of grid; Convert.ToBoolean treats a null value as false.
            if (!(System.Convert.ToBoolean(ServerContext["CheckViewCost"])))
            {
                DynamicColumn column = new DynamicColumn(grid, false);
                column.AddFieldLimit("rate,maoli,price,taxprice,allprice,fzprice1,fztaxprice1,fzprice2,fztaxprice2,total,taxtotal,tax_total,plantotal,alltotal,zqprice,zqtotal,discount");
            }
            // The same applies to CheckModifyTotal for the margin and cost columns, so rate and
            // maoli can be limited by both checks.
            if (!System.Convert.ToBoolean(ServerContext["CheckModifyTotal"]))
            {
                DynamicColumn column = new DynamicColumn(grid, false);
                column.AddFieldLimit("rate,maoli,costprice,costtotal");
            }

            // needRedCol ends up holding this fixed list of quantity, total, cost and margin
            // fields, whatever it held before.
            needRedCol = new List<string>() { "qty", "total", "tax_total", "taxtotal", "alltotal", "zqtotal", "costtotal", "rate", "maoli" };
        }

        #region
        internal void DoOnChange(object sender, System.EventArgs e)
        {
            // The 存货汇总 suffix is appended in summary mode and stripped otherwise, so "X" becomes
            // "X(存货汇总)" and turns back into "X".
            string str = lbTitle.Text;
            Form.Title = lbTitle.Text = (LMode == 1 ? str + "(存货汇总)" : str.Replace("(存货汇总)", ""));
            queryParams["lMode"] = LMode;

            // Repoints grid to "gridGather" in summary mode and to "grid" otherwise, so code that
            // later uses grid, such as btnConfigClick, refreshes the grid currently in use.
            grid = Form.FindControl("grid" + (LMode == 1 ? "Gather" : "")) as XWGrid;

            if (LMode == 1)
            {
                // The checkbox stays disabled during the refresh, and the grids swap visibility
                // only in the callback, so the user cannot toggle again mid-load and the old grid
                // stays visible until the data arrives.
                mGridOperation.SetActiveGrid(gridGather);
                if (gridGather.IsInitialized)
                {
                    cklMode.IsEnabled = false;
                    gridGather.Pager.Refresh(queryParams, () =>
                    {
                        cklMode.IsEnabled = true;
                        gridGather.IsVisible = true;
                        gridDetail.IsVisible = false;
                    });
                }
                else
                {
                    // An uninitialized summary grid is shown at once, and its params are stored in
                    // Tag for gridGather_Loaded to query with.
                    cklMode.IsEnabled = true;
                    gridGather.IsVisible = true;
                    gridDetail.IsVisible = false;
                    gridGather.Tag = queryParams;
                    gridGather.Loaded += new System.Windows.RoutedEventHandler(gridGather_Loaded);
                }
            }
            else
            {
                // Detail mode always refreshes, using the same disable-then-swap pattern.
                mGridOperation.SetActiveGrid(gridDetail);
                cklMode.IsEnabled = false;
                gridDetail.Pager.Refresh(queryParams, () =>
                {
                    cklMode.IsEnabled = true;
                    gridGather.IsVisible = false;
                    gridDetail.IsVisible = true;
                });
            }

            // btnView may be either a CMToolButton or a Button, and it is hidden while summary
            // mode is checked.
            if (Form.FindControl("btnView") != null)
            {
                if (Form.FindControl("btnView") is CMToolButton)
                {
                    (Form.FindControl("btnView") as CMToolButton).IsVisible = !cklMode.IsChecked;
                }
                else
                {
                    (Form.FindControl("btnView") as Button).IsVisible = !cklMode.IsChecked;
                }
            }
            // The print action is pointed by name at the grid being shown and takes the current
            // title, with or without the suffix, as its report name.
            printAction = Form.GetControl<CMReportAction>("printAction");
            printAction.OldGrid = cklMode.IsChecked ? "gridGather" : "grid";
            printAction.CarpaGrid = printAction.OldGrid;
            printAction.CMReportName = Form.Title;
        }


        private void gridGather_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Refreshes only if Tag holds an IHashObject; the completion callback does nothing.
            if (gridGather.Tag is IHashObject)
            {
                gridGather.Pager.Refresh(gridGather.Tag as IHashObject, () =>
                {
                });
            }
            // Unsubscribing makes this a one-time load; removing a new delegate for the same
            // method and target detaches the original one.
            gridGather.Loaded -= new System.Windows.RoutedEventHandler(gridGather_Loaded);
        }
        internal void btnConfigClick(object sender, System.EventArgs e)
        {
            // Opens the config dialog modally, writes lMode 4 into its FormParams and attaches an
            // Ok handler that refreshes the active grid with the current queryParams.
            BillConfigAction baseAction = new BillConfigAction();
            baseAction.Form.ShowModal();
            baseAction.Form.FormParams["lMode"] = 4;

            baseAction.Form.Ok += (sender1, e1) =>
            {
                grid.Pager.Refresh(queryParams);
            };
        }
        #endregion
    }
}
