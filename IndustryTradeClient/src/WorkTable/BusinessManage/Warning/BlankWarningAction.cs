/*
 * Builds its grid columns at load time from column definitions that the service returns for the
 * page's treetype. Each definition with a non-zero display value becomes one of four column kinds,
 * chosen by its columntype. Unknown types fall back to a base-info column. When the service
 * returns no definitions, the grid operation area is collapsed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using IndustryTradeServer.WorkTable.BusinessManage.Warning.Proxy;
using Carpa.Collections;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using Galbenia.Windows.Controls.Extensions;
using CommonClient.Common;

namespace IndustryTradeClient.WorkTable.BusinessManage.Warning
{
    /// <summary>
    /// 其他预警统计
    /// </summary>
    public class BlankWarningAction : BaseWarningParentAction<BlankWarningForm, BlankWarningServiceProxy>
    {
        public BlankWarningAction()
        {
        }

        public BlankWarningAction(BlankWarningForm form)
            : base(form)
        {
        }

        protected override BlankWarningForm CreateForm()
        {
            return GamlReader.LoadForm<BlankWarningForm>("WorkTable/BusinessManage/Warning/BlankWarning.gaml");
        }

        #region override

        public override void Initialize()
        {
            base.Initialize();
        }

        internal void DoLoading(object sender, EventArgs e)
        {
            // Columns are built while the form is loading, so the grid has its final column set
            // before it shows any data.
            LoadColumns();            
        }

        /// <summary>
        /// 加载列
        /// </summary>
        private void LoadColumns()
        {
            // treetype is the only argument GetColumns receives, so it alone decides which column
            // set comes back.
            int treetype = this.PageParams.GetValue<int>("treetype");
            // The footer shows only when the footer parameter equals 1. Any other value hides it.
            this.Form.grid.ShowFooter = (this.PageParams.GetValue<int>("footer") == 1) ? true : false;

            IList columns = base.Service.GetColumns(treetype);
            
            // With no definitions, the gaml columns are left in place and only the operation area
            // is hidden.
            if (columns.Count >0)
            {
                this.Form.grid.AllowXiWa = true;
                //清空当前的Grid
                this.Form.grid.Columns.Clear();

                foreach (IHashObject item in columns)
                {
                    // A display value of 0 leaves the column out entirely. A visible value of 0
                    // still adds the column, but hidden.
                    if (item.GetValue<int>("display") == 0)
                    {
                        continue;
                    }
                    // columntype is lowercased, so "TextColumn" and "textcolumn" select the same
                    // case.
                    string columntype = item.GetValue<string>("columntype").ToLower();
                    switch (columntype)
                    {
                        case "xwbaseinfocolumn":
                            this.Form.grid.Columns.Add(this.CreateXWBaseInfoColumn(item));
                            break;
                        case "textcolumn":
                            this.Form.grid.Columns.Add(this.CreateTextColumn(item));
                            break;
                        case "datecolumn":
                            this.Form.grid.Columns.Add(this.CreateDateColumn(item));
                            break;
                        case "xwnumbercolumn":
                            this.Form.grid.Columns.Add(this.CreateXWNumberColumn(item));
                            break;
                        default:
                            // Any type not listed here, such as "checkcolumn", is built as an
                            // XWBaseInfoColumn.
                            this.Form.grid.Columns.Add(this.CreateXWBaseInfoColumn(item));
                            break;
                    }
                }//end foreach

            }
            else//没有查到数据
            {
                this.Form.GridOperation.Visibility = System.Windows.Visibility.Collapsed;
            }
            
        }
        #region 创建栏目
        /// <summary>
        /// 创建XWBaseInfoColumn
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private XWBaseInfoColumn CreateXWBaseInfoColumn(IHashObject item)
        { 
            XWBaseInfoColumn xwBaseInfoColumn=new XWBaseInfoColumn();
            // typename, displayfields and datafield are lowercased, while displaycaptions keeps
            // its case because it is shown to the user.
            xwBaseInfoColumn.TypeName = item.GetValue<string>("typename").ToLower();
            xwBaseInfoColumn.DisplayFields =item.GetValue<string>("displayfields").ToLower();
            xwBaseInfoColumn.DataField = item.GetValue<string>("datafield").ToLower();
            xwBaseInfoColumn.DisplayCaptions = item.GetValue<string>("displaycaptions");
            // A width is set only when it is positive. For example, 120 gives a 120-unit column,
            // while 0 leaves the grid's default width.
            if (item.GetValue<int>("width", 0) > 0)
                xwBaseInfoColumn.Width = new DataGridLength(item.GetValue<double>("width"));
            // A column is visible only when visible equals 1. Any other value adds it hidden.
            xwBaseInfoColumn.IsVisible = item.GetValue<int>("visible") == 1;
            return xwBaseInfoColumn;
        }

        /// <summary>
        /// 创建TextColumn
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private TextColumn CreateTextColumn(IHashObject item)
        {
            TextColumn tc = new TextColumn();
            // The caption keeps its case, and only datafield is lowercased.
            tc.Caption = item.GetValue<string>("caption") ;
            tc.DataField = item.GetValue<string>("datafield").ToLower();
            if (item.GetValue<int>("width", 0) > 0)
                tc.Width = new DataGridLength(item.GetValue<double>("width"));
            tc.IsVisible = item.GetValue<int>("visible") == 1;
            return tc;

        }

        /// <summary>
        /// 创建DateColumn
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private DateColumn CreateDateColumn(IHashObject item)
        {
            DateColumn dc = new DateColumn();
            dc.Caption = item.GetValue<string>("caption");
            // This follows the text column rule: the caption keeps its case and datafield is
            // lowercased.
            dc.DataField = item.GetValue<string>("datafield").ToLower();
            if (item.GetValue<int>("width", 0) > 0)
                dc.Width = new DataGridLength(item.GetValue<double>("width"));
            dc.IsVisible = item.GetValue<int>("visible") == 1;
            return dc;
        }

        /// <summary>
        /// 创建XWNumberColumn
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private XWNumberColumn CreateXWNumberColumn(IHashObject item)
        { 
            XWNumberColumn xwNumberColumn=new XWNumberColumn();
            // Number columns also carry a lowercased typename, unlike text and date columns.
            xwNumberColumn.TypeName = item.GetValue<string>("typename").ToLower();
            xwNumberColumn.Caption = item.GetValue<string>("caption");
            xwNumberColumn.DataField = item.GetValue<string>("datafield").ToLower();

            if (item.GetValue<int>("width", 0) > 0)
                xwNumberColumn.Width = new DataGridLength(item.GetValue<double>("width"));
            // Visibility follows the same rule as the other builders, visible only when the value
            // equals 1.
            xwNumberColumn.IsVisible = item.GetValue<int>("visible") == 1;
            return xwNumberColumn;
        }
        #endregion
        #endregion
    }
}
