/*
 * Drives a picker and editor for summary entries grouped by summary type: a list box holds the
 * types and a paged grid shows the summaries of the chosen type. Type and summary add and edit
 * open modal dialogs whose callbacks reload the type list or refresh the grid with cMode and
 * ParTypeId parameters. Deletes go through Service.Delete, and its callback rebuilds the view.
 * When BaseMode is "JTC", picking a row (button, double-click, or a lone filter match) appends it
 * to retRecords, publishes it on Form.retRecords and closes through Form.DoOk.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls.CMControls;
using CommonClient.BaseTypeInfo;
using CommonClient.CommonBox;
using Galbenia.Windows.Controls.Extensions;

namespace CommonClient.Selector
{
    public partial class SummaryListAction
    {
        /// <summary>
        /// Set from PageParams["BaseMode"] in Initialize; because it is static, every instance
        /// reads the value from the latest Initialize call on any instance.
        /// </summary>
        private static bool IsTC;
        protected CMGridOperationTools gridOperationTools;
        protected CMGridOperation mGridOperation;
        protected XWGrid grid;
		#region 构造函数

        public SummaryListAction(SummaryListForm form)
            : base(form)
        {
        }

        public SummaryListAction()
        {
        }

        #endregion 构造函数

        /// <summary>
        /// 窗体初始化事件。
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            IsTC = (PageParams["BaseMode"].ToString() == "JTC");
            if (IsTC)
                Form.btnPitchOn.IsVisible = true;
            Form.lbSummaryType.SelectedIndex = 0;

            SetTypeButton();
            SetSummaryButton();

            Form.imgAddType.Image = CommonFunc.GetSYSImageName("add.png", true);
            Form.imgModifyType.Image = CommonFunc.GetSYSImageName("edit.png", true);
            Form.imgDeleteType.Image = CommonFunc.GetSYSImageName("delete.png", true);

            Form.imgAddType.HoverImage = Form.imgAddType.Image;
            Form.imgModifyType.HoverImage = Form.imgModifyType.Image;
            Form.imgDeleteType.HoverImage = Form.imgDeleteType.Image;

            Form.imgModifyType.IsEnabled = false;
            Form.imgDeleteType.IsEnabled = false;
            Form.grid.PagerShowRefreshButton = false;
            // The grid field must be filled before IniLocateAndFilter, which builds mGridOperation
            // only when this lookup finds an XWGrid.
            grid = Form.FindControl("grid") as XWGrid;
            gridOperationTools = (CMGridOperationTools)Form.FindControl("GridOperation");
            IniGridOperationTools();
            IniLocateAndFilter();
            CommonFunc.SilverlightFocus();

        }

        /// <summary>
        /// Picked rows accumulate here across picks and are handed to the form as a whole; nothing
        /// in this class clears it.
        /// </summary>
        protected List<BaseInfo> retRecords = new List<BaseInfo>();

        /// <summary>
        /// 初始化常用工具条等的设置
        /// </summary>
        protected virtual void IniGridOperationTools()
        {
            if (gridOperationTools != null)//初始化定位
            {
                // The filter tool is hidden whenever Service.IsDBToPager() is true.
                gridOperationTools.GridFilterVisible = !Service.IsDBToPager();
            }
        }
        protected virtual void IniLocateAndFilter()
        {
            if (grid != null)
            {
                mGridOperation = new CMGridOperation(grid);
            }
        }

        /// <summary>
        /// 列表加载以后事件。
        /// </summary>
        internal void DoLoaded(object sender, EventArgs e)
        {
            // Only when the page was opened with isFilter set and a non-empty filterStr: one
            // matching row is picked at once, no rows makes the filter text itself the result, and
            // two or more rows leave the choice to the user.
            if (PageParams.GetValue<bool>("isFilter") && !string.IsNullOrEmpty(PageParams.GetValue<string>("filterStr")))
            {
                if (Form.grid.DataSource.Count > 0)
                {
                    if (Form.grid.DataSource.Count == 1)
                        PitchOn(null, null);
                }
                else
                {
                    string filterStr = PageParams.GetValue<string>("filterStr");
                    // The filter text fills TypeId, FullName and UserCode alike; for filterStr
                    // "ab" the returned entry has all three set to "ab".
                    BaseInfo info = new BaseInfo();
                    info.TypeId = filterStr;
                    info.FullName = filterStr;
                    info.UserCode = filterStr;
                    info.SonNum = 0;
                    retRecords.Add(info);
                    Form.retRecords.Value = retRecords;
                    Form.DoOk();  
                }
            }
        }

        #region 设置按钮有效性

        private void SetTypeButton()
        {
            // With an empty type list the buttons keep whatever state they had.
            if (Form.lbSummaryType.DataSource.Count < 1) return;

            // The first type entry can never be modified or deleted; every later entry can.
            if (Form.lbSummaryType.SelectedIndex == 0)
            {
                Form.imgDeleteType.IsEnabled = false;
                Form.imgModifyType.IsEnabled = false;
            }
            else
            {
                Form.imgDeleteType.IsEnabled = true;
                Form.imgModifyType.IsEnabled = true;
            }
        }

        private void SetPage(bool isTC)
        {
            // Shows the pick button only for the flag passed in.
            if (isTC)
                Form.btnPitchOn.IsVisible = true;
            else
                Form.btnPitchOn.IsVisible = false;
        }

        #endregion 设置按钮有效性

        #region Event

        /// <summary>
        /// 新增记录按钮单击。
        /// </summary>
        internal void DoAdd(object sender, EventArgs e)
        {
            UIUtils.CheckError(VersionSystem.AccountFormally == false, "当前账套为查询账套，不能使用此功能。");
            SetData(false, OperationMode.Add);
        }

        /// <summary>
        /// 修改记录按钮单击。
        /// </summary>
        internal void DoModify(object sender, EventArgs e)
        {
            UIUtils.CheckError(VersionSystem.AccountFormally == false, "当前账套为查询账套，不能使用此功能。");

            // No selected row means there is nothing to edit, so the handler does nothing.
            if (Form.grid.SelectedRowData == null)
                return;
            SetData(false, OperationMode.Modify);
        }

        /// <summary>
        /// 删除记录按钮单击。
        /// </summary>
        internal void DoDelete(object sender, EventArgs e)
        { 
            UIUtils.CheckError(VersionSystem.AccountFormally == false, "当前账套为查询账套，不能使用此功能。");
            if (Form.grid.SelectedRowData == null)
                return;

            // The confirmation is answered through a callback, so the row id is read only once the
            // user agrees and comes from the row selected at that moment.
            MessageBox.Confirm("数据删除后不能恢复，请确认删除。", delegate(bool isTrue)
            {
                if (isTrue)
                {
                    // Mode "O" deletes one summary by id, with parid 0.
                    Delete("O", AppUtils.ToInt32(Form.grid.SelectedRowData["id"].ToString()), 0);
                }
            });
        }

        /// <summary>
        /// 双击行事件。
        /// </summary>
        internal void OnRowDblClick(object sender, EventArgs e)
        {
            // Outside JTC mode a double-click opens the summary for editing; in JTC mode it
            // returns the row as the pick and closes the form.
            if (!IsTC)
                SetData(false, OperationMode.Modify);
            else
            {
                AddOneBaseInfo();
                Form.DoOk();
            }
        }

        private void AddOneBaseInfo()
        {
            IHashObject row = Form.grid.SelectedRowData;
            BaseInfo baseInfo = new BaseInfo();
            // With no selected row an empty BaseInfo is still appended and returned.
            if (row != null)
            {
                baseInfo.TypeId = row["id"].ToString();
                baseInfo.FullName = row["abstract"].ToString();
                baseInfo.UserCode = row["usercode"].ToString();
                baseInfo.SonNum = 0;
            }
            retRecords.Add(baseInfo);

            Form.retRecords.Value = retRecords;
        }

        private void RefreshList(IHashObject param)
        {
            // Writes into the dictionary it is given, which callers pass as PageParams, so cMode
            // "A" is used to fetch the type list and is then overwritten with "B" and ParTypeId 0
            // before the grid is refreshed.
            param["cMode"] = "A";
            Service.GetList(param, delegate (IList list)
            {
                PageParams["cMode"] = "B";
                PageParams["ParTypeId"] = 0;
                Form.grid.Pager.Refresh(PageParams);
                // Rebinding the list resets the selection, so index 0 is selected again and both
                // button groups are recomputed.
                Form.lbSummaryType.DataSource = list;
                Form.lbSummaryType.SelectedIndex = 0;
                SetTypeButton();
                SetSummaryButton();
            });

        }

        private void AddPopup(IHashObject dataRow, bool isAddType)
        {
            if (isAddType)
            {
                SummaryTypeInfoAction action = new SummaryTypeInfoAction();
                // Both "cmode" and "cMode" are set; they are separate keys holding a letter code
                // and an OperationMode value.
                action.PageParams["cmode"] = "A";
                action.PageParams["cMode"] = OperationMode.Add;
                action.PageParams["BaseMode"] = PageParams["BaseMode"];

                action.OnUpdateListAfterAddk += delegate(bool addChild, string newTypeID)
                {
                    RefreshList(PageParams);
                };

                action.ExecuteModal();
            }
            else
            {
                SummaryInfoAction action = new SummaryInfoAction();
                action.PageParams["cmode"] = "A";
                action.PageParams["cMode"] = OperationMode.Add;
                // With the first type entry selected, a new summary is filed under the second list
                // entry, so Items[1] must exist; SetSummaryButton enables the summary buttons only
                // when the list has more than one entry.
                if (Form.lbSummaryType.SelectedIndex == 0)
                    action.PageParams["parid"] = Form.lbSummaryType.Items[1].Value;
                else
                    action.PageParams["parid"] = Form.lbSummaryType.Value;
                action.PageParams["BaseMode"] = PageParams["BaseMode"];
                IHashObject baseData = new HashObject();
                action.PageParams["baseData"] = baseData;
                action.OnUpdateListAfterAddk += delegate(bool addChild, string newTypeID)
                {
                    // After a summary is added the grid is reloaded with "S" when a specific type
                    // is selected and with "B" for the first entry, always keyed by the list's
                    // current value.
                    if (Form.lbSummaryType.SelectedIndex > 0)
                        PageParams["cMode"] = "S";
                    else
                        PageParams["cMode"] = "B";
                    PageParams["ParTypeId"] = Form.lbSummaryType.Value;
                    Form.grid.Pager.Refresh(PageParams);
                    SetTypeButton();
                    SetSummaryButton();
                };

                action.ExecuteModal();
            }
        }

        private void ModifyPopup(IHashObject dataRow, bool isAddType)
        {
            if (isAddType)
            {
                // Type editing works on the list box's current value and text, not on the grid
                // row, so dataRow is ignored on this path.
                string typeId = Form.lbSummaryType.Value.ToString();
                SummaryTypeInfoAction action = new SummaryTypeInfoAction();
                action.PageParams["typeId"] = typeId;
                action.PageParams["cMode"] = OperationMode.Modify;
                action.PageParams["cmode"] = "U";
                action.PageParams["isAddType"] = isAddType;
                action.PageParams["BaseMode"] = PageParams["BaseMode"];
                IHashObject baseData = new HashObject();
                baseData["Abstract"] = Form.lbSummaryType.Text;
                baseData["typeId"] = Form.lbSummaryType.Value;
                action.PageParams["baseData"] = baseData;
                action.OnUpdateListAfterModifyK += delegate()
                {
                    RefreshList(PageParams);
                };
                action.ExecuteModal();
            }
            else
            {
                // An empty id is replaced by "00000" before it is passed to the dialog as typeId.
                string summaryId = string.IsNullOrEmpty(dataRow["id"].ToString()) ? "00000" : dataRow["id"].ToString();
                SummaryInfoAction action = new SummaryInfoAction();
                action.PageParams["typeId"] = summaryId;
                action.PageParams["cmode"] = "U";
                action.PageParams["cMode"] = OperationMode.Modify;
                action.PageParams["isAddType"] = isAddType;
                action.PageParams["BaseMode"] = PageParams["BaseMode"];
                action.PageParams["baseData"] = dataRow;
                action.PageParams["ParTypeId"] = Form.lbSummaryType.Value;
                action.OnUpdateListAfterModifyK += delegate()
                {
                    if (Form.lbSummaryType.SelectedIndex > 0)
                        PageParams["cMode"] = "S";
                    else
                        PageParams["cMode"] = "B";
                    PageParams["ParTypeId"] = Form.lbSummaryType.Value;
                    // After the refresh finishes, the edited row is found again by its id so the
                    // selection follows it.
                    Form.grid.Pager.Refresh(PageParams, () => LocateInGrid(dataRow.GetValue<int>("id")));
                };

                action.ExecuteModal();
            }
        }

        /// <summary>
        /// Scans the rows in display order and selects the first row whose id matches; if none
        /// matches, the selection is left unchanged.
        /// </summary>
        private void LocateInGrid(int Id)
        {
            if (Form.grid.DataSource.Count == 0)
                return;
            for (int i = 0; i < Form.grid.RowCount; i++)
            {
                IHashObject row = Form.grid.GetRowData(i);
                if (row.GetValue<int>("id") == Id)
                {
                    Form.grid.SetSelectedRowIndex(i, true);
                    break;
                }
            }
        }

        /// <summary>
        /// 新增记录按钮单击。
        /// </summary>
        internal void DoAddType(object sender, EventArgs e)
        {
            UIUtils.CheckError(VersionSystem.AccountFormally == false, "当前账套为查询账套，不能使用此功能。");
            SetData(true, OperationMode.Add);
            // The buttons are recomputed once the modal call returns; the dialog's own callback
            // also recomputes them after RefreshList.
            SetTypeButton();
            SetSummaryButton();
        }

        /// <summary>
        /// 修改记录按钮单击。
        /// </summary>
        internal void DoModifyType(object sender, EventArgs e)
        {
            UIUtils.CheckError(VersionSystem.AccountFormally == false, "当前账套为查询账套，不能使用此功能。");

            // Index 0 is the entry that cannot be edited, and -1 means nothing is selected, so
            // both cases stop here.
            if (Form.lbSummaryType.SelectedIndex <= 0)
                return;
            SetData(true, OperationMode.Modify);
        }

        /// <summary>
        /// 删除记录按钮单击。
        /// </summary>
        internal void DoDeleteType(object sender, EventArgs e)
        {
            UIUtils.CheckError(VersionSystem.AccountFormally == false, "当前账套为查询账套，不能使用此功能。");
            
            // Both branches delete the selected type with mode "G" and its id as parid; they
            // differ only in the confirmation text, which warns when the grid currently shows
            // summaries.
            if (Form.grid.DataSource.Count != 0)
            {
                if (Form.lbSummaryType.SelectedIndex == 0)
                    return;

                string str = "类别\"" + (Form.lbSummaryType.Text).ToString() + "\"下已有摘要项，确定要删除吗？";
                MessageBox.Confirm(str, delegate(bool ok)
                {
                    if (ok)
                    {
                        Delete("G", 0, AppUtils.ToInt32((Form.lbSummaryType.Value).ToString()));
                    }
                });
            }
            else
            {
                if (Form.lbSummaryType.SelectedIndex == 0)
                    return;

                string str = "确定要删除类别\"" + (Form.lbSummaryType.Text).ToString() + "\"吗？";
                MessageBox.Confirm(str, delegate(bool ok)
                {
                    if (ok)
                    {
                        Delete("G", 0, AppUtils.ToInt32((Form.lbSummaryType.Value).ToString()));
                    }
                });
            }
        }

        private void Delete(string cmode, int id, int parid)
        {
            // The selected grid index is captured before the asynchronous delete so it can be
            // restored afterwards.
            int index = Form.grid.SelectedRowIndex;
            Service.Delete(cmode, id, parid, delegate(bool result)
            {
                //刷新表格
                if (cmode == "O")
                {
                    IHashObject param = new HashObject();
                    if (Form.lbSummaryType.SelectedIndex > 0)
                        param["cMode"] = "S";
                    else
                        param["cMode"] = "B";
                    param["ParTypeId"] = Form.lbSummaryType.Value;
                    // Reloads the current page and restores the old index, clamped to the last
                    // row; for example, index 5 with 5 records left selects row 4, and with 0
                    // records nothing is selected.
                    Form.grid.Pager.RefreshPage(param, Form.grid.Pager.PageIndex, delegate()
                    {
                        if (index < grid.RecordCount)
                            grid.SelectedRowIndex = index;
                        else if (grid.RecordCount > 0)
                            grid.SelectedRowIndex = grid.RecordCount - 1;
                    });
                }
                else
                {
                    // Deleting a type reloads the type list with cMode "A", rebinds it on
                    // abstract/id, selects the first entry and shows the grid in mode "B" with
                    // ParTypeId "0".
                    PageParams["cMode"] = "A";
                    Service.GetList(PageParams, delegate(IList list)
                    {
                        Form.lbSummaryType.DataSource = list;
                        Form.lbSummaryType.DataTextField = "abstract";
                        Form.lbSummaryType.DataValueField = "id";
                        Form.lbSummaryType.SelectedIndex = 0;
                        IHashObject param = new HashObject();
                        param["cMode"] = "B";
                        param["ParTypeId"] = "0";
                        Form.grid.Pager.RefreshPage(param, Form.grid.Pager.PageIndex, delegate()
                        {
                            if (index < grid.RecordCount)
                                grid.SelectedRowIndex = index;
                            else if (grid.RecordCount > 0)
                                grid.SelectedRowIndex = grid.RecordCount - 1;
                        });
                        SetTypeButton();
                        SetSummaryButton();
                    });
                }
            });
        }

        private void SetData(bool isAddType, OperationMode cMode)
        {
            // The selected row is read even for type operations and may be null; only the summary
            // branches use it.
            IHashObject dataRow = Form.grid.SelectedRowData;
            
            if (cMode == OperationMode.Modify)
                ModifyPopup(dataRow, isAddType);
            else
                AddPopup(dataRow, isAddType);
           
        }

        internal void PitchOn(object sender, EventArgs e)
        {
            // The same pick path as a double-click in JTC mode: append the selected row, publish
            // retRecords and close.
            AddOneBaseInfo();
            Form.DoOk();
        }

        #endregion Event

        /// <summary>
        /// 列表列选择单击。
        /// </summary>
        internal void lstClick(object sender, EventArgs e)
        {
            IHashObject param = new HashObject();
            // Unlike the add and edit callbacks, which test SelectedIndex, this chooses the mode
            // from the type's value: value 0 gives "B", and any other value, say 12, gives "S"
            // with ParTypeId 12.
            if (AppUtils.ToInt32(Form.lbSummaryType.Value) == 0)
                param["cMode"] = "B";
            else
                param["cMode"] = "S";
            param["ParTypeId"] = Form.lbSummaryType.Value;
            Form.grid.Pager.Refresh(param);
        }

        internal void DoSummaryTypeOnChange(object sender, EventArgs e)
        {
            // Applies the same first-entry rule as SetTypeButton but without its empty-list guard.
            if (Form.lbSummaryType.SelectedIndex == 0)
            {
                Form.imgDeleteType.IsEnabled = false;
                Form.imgModifyType.IsEnabled = false;
            }
            else
            {
                Form.imgDeleteType.IsEnabled = true;
                Form.imgModifyType.IsEnabled = true;
            }
            
            SetSummaryButton();
        }

        private void SetSummaryButton()
        {
            // The first list entry alone is not enough: with a count of 1 all three summary
            // buttons stay disabled, which keeps the Items[1] lookup in AddPopup in range.
            if (Form.lbSummaryType.DataSource.Count > 1)
            {
                Form.btnAddSummary.IsEnabled = true;
                Form.btnDeleteSummary.IsEnabled = true;
                Form.btnModifySummary.IsEnabled = true;
            }
            else
            {
                Form.btnAddSummary.IsEnabled = false;
                Form.btnDeleteSummary.IsEnabled = false;
                Form.btnModifySummary.IsEnabled = false;
            }
        }

        /// <summary>
        /// 关闭按钮单击。
        /// </summary>
        internal void DoCloseCheck(object sender, EventArgs e)
        {
            Form.Close();
        }
        /// <summary>
        /// 筛选按钮
        /// </summary>
        internal void DoFilterClick(object sender, EventArgs e)
        {
            // mGridOperation exists only if Initialize found the grid control; the filter result
            // callback takes no action here.
            mGridOperation.ShowFilterForm((isFilter) =>
                {

                });
        }
        /// <summary>
        /// 定位按钮
        /// </summary>
        internal void DoLocateClick(object sender, EventArgs e)
        {
            mGridOperation.ShowLocateForm();
        }

        /// <summary>
        /// Grid刷新
        /// </summary>
        internal virtual void DoGridRefresh(object sender, EventArgs e)
        {
            IHashObject param = new HashObject();
            // Refresh uses the same value-based mode choice as lstClick, so the grid reloads the
            // summaries of the selected type.
            if (AppUtils.ToInt32(Form.lbSummaryType.Value) == 0)
                param["cMode"] = "B";
            else
                param["cMode"] = "S";
            param["ParTypeId"] = Form.lbSummaryType.Value;
            Form.grid.Pager.Refresh(param);
        }
        /// <summary>
        /// 帮助按钮单击。
        /// </summary>
        /// <param name="sender">事件源。</param>
        /// <param name="e">路由事件数据。</param>
        internal void HClick(object sender, EventArgs e)
        {
            // Opens the help topic for common summaries; the false argument is passed to
            // AppUtils.ExecHelp as given.
            AppUtils.ExecHelp("账务初始化/常用摘要", false);
        }
    }
}
