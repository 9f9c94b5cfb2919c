/*
 * Drives the salary-item settings page, which has a grid of items on the first tab and a detain
 * setting (扣零) on another. Initialize sets the button states for the current tab and loads the
 * stored detain type. The add, edit, delete and move handlers call the service and then
 * InitGridData, which reloads the grid, restores the selection and re-applies the 40-row limit on
 * adding. DoBeforeDataBind rewrites raw codes in each row into display text before binding, and
 * the delete check relies on that text.
 */
using System;
using System.Collections;
using IndustryTradeServer.WAManage.BusinessManage.Setting.Proxy;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using Carpa.Collections;
using System.Collections.Generic;
using Carpa.Net;
using Galbenia.Windows;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Galbenia.Windows.Gaml;

namespace IndustryTradeClient.WAManage.BusinessManage.Setting
{
    /// <summary>
    /// 工资项目设置 页面行为。
    /// </summary>
    public class GZSalaryItemAction : PageAction<GZSalaryItemForm, GZSalaryItemServiceProxy>
    {
        /// <summary>
        /// Detain type read from the "GZDetainZero" system value in InitDetain. A value of 0 means
        /// off, and any value n above 0 maps to dropdown index n - 1; CheckBoxClick consults it
        /// when the box is cleared.
        /// </summary>
        private int fDetainType;

        public override void Initialize()
        {
            base.Initialize();
            InitTabPage();
            InitDetain();
        }

        private void InitTabPage()
        {
            //初始第一页时
            if (this.Form.pageControl.SelectedTabIndex == 0)
            {
                // Adding is capped at 40 items, so with 40 or more rows the add button is disabled
                // on the first tab. InitGridData applies the same limit after each reload.
                if (this.Form.grid.RowCount >= 40)
                    this.Form.btnAdd.IsEnabled = false;
                else
                {
                    this.Form.btnAdd.IsEnabled = true;
                }
                this.Form.btnUpdate.IsEnabled = true;
                this.Form.btnDelete.IsEnabled = true;
                this.Form.btnSave.IsEnabled = false;
            }
            else//其它选项页时
            {
                // Any tab other than the first only offers saving the detain setting, so the grid
                // buttons are disabled there.
                this.Form.btnAdd.IsEnabled = false;
                this.Form.btnUpdate.IsEnabled = false;
                this.Form.btnDelete.IsEnabled = false;
                this.Form.btnSave.IsEnabled = true;
            }
            
        }

        private void InitDetain()
        {
            // For example, a stored value of 2 ticks cbDetain and selects dropdown index 1, while
            // 0 clears the box, selects index 0 and locks the dropdown.
            fDetainType = AppUtils.ToInt32(Service.GetSysValue("GZDetainZero"));

            if (fDetainType != 0)
            {
                this.Form.cbDetain.IsChecked = true;
                this.Form.dpeDetain.SelectedIndex = fDetainType - 1;
                this.Form.dpeDetain.IsEnabled = true;
            }
            else
            {
                this.Form.cbDetain.IsChecked = false;
                this.Form.dpeDetain.SelectedIndex = 0;
                this.Form.dpeDetain.IsEnabled = false;
            }
        }

        internal void BtnItemAddClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");

            GZSalaryItemEditAction action = new GZSalaryItemEditAction();
            // The grid is reloaded from the edit dialog's Ok handler, so it refreshes after a
            // confirmed add.
            action.Form.Ok += (asender, ae) =>
                {
                    InitGridData();
                };
            action.ExecuteModal();
        }

        internal void btnItemUpdateClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");

            GZSalaryItemEditAction action = new GZSalaryItemEditAction();
            // Unlike the add handler, this passes the selected row to the edit dialog as its page
            // parameters.
            action.PageParams = this.Form.grid.SelectedRowData;
            action.Form.Ok += (asender, ae) =>
                {
                    InitGridData();
                };
            action.ExecuteModal();
        }

        private void InitGridData()
        {
            // The selection is remembered before the reload so that the same position can be
            // selected again.
            int keepIndex = this.Form.grid.SelectedRowIndex;//原选择行

            this.Form.grid.DataSource = Service.GetGridData();

            // The old index is kept if that row still exists, and otherwise the selection moves up
            // one. For example, with row 5 selected and 5 rows left after a delete, 5 >= 6 fails
            // and row 4 is selected. With no selection (-1), 0 >= 0 holds and the index stays -1.
            if (this.Form.grid.RowCount >= keepIndex + 1)
                this.Form.grid.SelectedRowIndex = keepIndex;
            else
                this.Form.grid.SelectedRowIndex = keepIndex - 1;

            this.Form.btnAdd.IsEnabled = (this.Form.grid.RowCount < 40);
            this.Form.grid.Focus();
        }

        internal void btnItemDeleteClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");

            IHashObject data = this.Form.grid.SelectedRowData;
            int keepIndex = this.Form.grid.SelectedRowIndex;//原选择行

            // Nothing happens when no row is selected.
            if (data != null)
            {
                int id = data.GetValue<int>("id");
                string name = data.GetValue<string>("name");

                // Items with id 1, 2 or 3, or named 个人所得税 (income tax), 基本工资 (basic salary) or
                // 计件工资 (piece-rate wage), are refused before any confirmation is asked.
                UIUtils.CheckError(id == 1 || name == "个人所得税", "该记录涉及个人所得税计算,不能删除。");
                UIUtils.CheckError(id == 2 || name == "基本工资", "基本工资,不能删除。");
                UIUtils.CheckError(id == 3 || name == "计件工资", "该记录涉及计件工资计算,不能删除。");

                string question = "是否删除当前数据？";
                string[] items = new string[2];
                items[0] = "  是  ";//0  
                items[1] = "  否  ";//1

                // Answer index 1 is "否" (no), and any other result goes on with the deletion.
                MessageBox.Ask(question, items, result =>
                {
                    if (result != 1)
                    {
                        // The state compared here is the display text written by DoBeforeDataBind
                        // ("正在使用", in use), not the raw "enabled" value, so that conversion must
                        // have run on the grid data.
                        UIUtils.CheckError(data.GetValue<string>("state") == "正在使用", "数据正在使用，不能删除。");

                        int ret = Service.DelSalaryItem(id);

                        // A negative return is an error. The value -100 gets its own message that
                        // the item is already used, and every other negative value gets the
                        // generic delete-error message.
                        if (ret < 0)
                        {
                            UIUtils.CheckError(ret == -100, "数据已经被使用，不能删除。");
                            UIUtils.CheckError(true, "删除数据出现错误，不能删除。");
                        }
                        InitGridData();
                    }
                });

            }
        }

        internal void BtnCloseClick(object sender, EventArgs e)
        {
            this.Form.Close();
        }

        internal void btnItemSaveClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");

            int detainType = 0;
            // An unticked box saves 0. A ticked box saves the dropdown index plus one, which
            // matches the mapping read back in InitDetain (index 1 saves 2).
            if (this.Form.cbDetain.IsChecked)
                detainType = this.Form.dpeDetain.SelectedIndex + 1;

            Service.SaveDetainType(detainType);

            MessageBox.Show("扣零设置保存成功。");
        }

        internal void DoRowDblClick(object sender, EventArgs e)
        {
            btnItemUpdateClick(sender, e);
        }

        internal void ChangeTab(object sender, EventArgs e)
        {
            InitTabPage();
        }

        internal void CheckBoxClick(object sender, EventArgs e)
        {
            CheckBox cb = sender as CheckBox ;
            if (cb.IsChecked)
                this.Form.dpeDetain.IsEnabled = true;
            else
            {
                // Clearing the box is refused when the service reports existing detain data and
                // the type loaded in InitDetain is above 0, and the message callback ticks the box
                // again. Otherwise only the dropdown is disabled, and nothing is stored until
                // btnItemSaveClick.
                if (Service.CheckHasDetainData() && fDetainType > 0)
                {
                    MessageBox.Show("已经存在扣零数据，不能取消扣零。", () => { this.Form.cbDetain.IsChecked = true; });
                }
                else
                    this.Form.dpeDetain.IsEnabled = false;
            }
        }

        internal void DoBeforeDataBind(object sender, EventArgs e)
        {
            XWGrid grid = sender as XWGrid;
            IList data = grid.DataSource;            

            for (int i = 0; i < data.Count; i++)
            {
                // Each row is rewritten in place, so the grid and SelectedRowData then hold
                // display texts instead of codes.
                IHashObject item = data[i] as HashObject ;

                // A type of "I" becomes 增项 (addition) and any other type becomes 减项 (deduction). A
                // state of "enabled" in any letter case becomes 正在使用, and anything else becomes
                // 暂停使用.
                item["type"] = (item.GetValue<string>("type") == "I") ? "增项" : "减项";

                item["state"] = (item.GetValue<string>("state").ToLower() == "enabled") ? "正在使用" : "暂停使用";

                // An isfixed value of Y or N in either case becomes 是 or 否, and any other value is
                // shown blank.
                switch (item.GetValue<string>("isfixed").ToUpper())
                {
                    case "Y":
                        item["isfixed"] = "是";
                        break;
                    case "N":
                        item["isfixed"] = "否";
                        break;
                    default:
                        item["isfixed"] = "";
                        break;
                }

            }
        }

        internal void DoUpClick(object sender, EventArgs e)
        {
            int selectedRowIndex = this.Form.grid.SelectedRowIndex;

            // The first row, or no selection (-1), cannot move up.
            if (selectedRowIndex <= 0) return;

            int id = this.Form.grid.SelectedRowData.GetValue<int>("id");

            // The service moves the item by its id, and after the reload the selection follows the
            // item one row up.
            int result = Service.UpSalaryItem(id);

            InitGridData();

            this.Form.grid.SelectedRowIndex = selectedRowIndex - 1;
        }

        internal void DoDownClick(object sender, EventArgs e)
        {
            int selectedRowIndex = this.Form.grid.SelectedRowIndex;

            // No selection, or the last row, cannot move down.
            if (selectedRowIndex < 0 || selectedRowIndex == this.Form.grid.DataSource.Count - 1) return;

            int id = this.Form.grid.SelectedRowData.GetValue<int>("id");

            int result = Service.DownSalaryItem(id);

            InitGridData();

            // Selecting index + 1 keeps the moved item selected after the reload.
            this.Form.grid.SelectedRowIndex = selectedRowIndex + 1;
        }
        internal void btnHelpClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("工资管理/工资设置",false) ;
        }

        public GZSalaryItemAction(GZSalaryItemForm form) : base(form) { }

        public GZSalaryItemAction() { }

        /// <summary>
        /// Loads the form from GZSalaryItem.gaml when none is passed to the constructor.
        /// </summary>
        protected override GZSalaryItemForm CreateForm()
        {
            return GamlReader.LoadForm<GZSalaryItemForm>("WAManage/BusinessManage/Setting/GZSalaryItem.gaml");
        }
    }
}
