/*
 * Maintains custom archives: a category list (lbAbsType) beside a paged grid of entries that
 * belong to the selected category. Selecting list index 0 disables category modify and delete. A
 * category value of 0 makes grid refreshes send mode "B" or "Q" instead of "S". Adding, changing
 * or deleting a category or entry opens UserDefinedSetEditAction modally or calls the service,
 * then reloads the list or the grid. When IsSelect is set, the chosen row is returned through
 * retRecords and DoOk, by button, Enter or double-click.
 */
using System;
using CommonClient.BaseTypeInfo;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using Carpa.Net;
using System.Collections;
using System.Windows;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls.CMControls;
using Grasp.IndustryTrade.Controls;
using CommonServer.Selector.Proxy;

namespace CommonClient.Selector
{
    /// <summary>
    /// 自定义档案
    /// </summary>
    public class UserDefinedSetAction : PageAction<UserDefinedSetForm, UserDefinedSetServiceProxy>
    {
        protected CMGridOperationTools gridOperationTools;
        protected CommonBox.CMGridOperation mGridOperation;
        protected XWGrid grid;

        public override void Initialize()
        {
            base.Initialize();
            Form.btnSelect.IsVisible = PageParams.GetValue<bool>("IsSelect");
            // The grid is 620 wide while the select button is visible and 550 otherwise.
            Form.grid.Width = Form.btnSelect.IsVisible ? 620 : 550;
            Form.lbAbsType.SelectedIndex = 0;
            // Button states are set for index 0 here. DoLoaded later repositions the list and
            // refreshes the grid.
            DoAbsTypeOnChange(null, null);
            Form.imgAddType.Image = ClientCommonLibrary.Common.CommonFunc.GetSYSImageName("add.png", true);
            Form.imgModifyType.Image = ClientCommonLibrary.Common.CommonFunc.GetSYSImageName("edit.png", true);
            Form.imgDeleteType.Image = ClientCommonLibrary.Common.CommonFunc.GetSYSImageName("delete.png", true);
            Form.imgAddType.HoverImage = Form.imgAddType.Image;
            Form.imgModifyType.HoverImage = Form.imgModifyType.Image;
            Form.imgDeleteType.HoverImage = Form.imgDeleteType.Image;
            // The grid field comes from a name lookup with an as-cast, so it can be null;
            // IniLocateAndFilter checks for that before building the filter and locate helper.
            grid = Form.FindControl("grid") as XWGrid;
            gridOperationTools = (CMGridOperationTools)Form.FindControl("GridOperation");
            IniGridOperationTools();
            IniLocateAndFilter();
            Form.KeyUp += Form_KeyUp;
        }

        #region 血色筛选和定位
        protected virtual void IniLocateAndFilter()
        {
            if (grid != null)
            {
                mGridOperation = new CommonBox.CMGridOperation(grid);
            }
        }

        protected virtual void IniGridOperationTools()
        {
            // The grid filter tool is shown only when Service.IsDBToPager() returns false.
            if (gridOperationTools != null) gridOperationTools.GridFilterVisible = !Service.IsDBToPager();
        }
        #endregion

        internal void DoLoaded(object sender, EventArgs e)
        {
            // Filter mode applies only when isFilter is set and filterStr is non-empty.
            if (PageParams.GetValue<bool>("isFilter") && !string.IsNullOrEmpty(PageParams.GetValue<string>("filterStr")))
            {
                // With no matching rows, the typed filter text is returned as the userdefined
                // value, so the caller still receives something on OK.
                if (Form.grid.DataSource.Count == 0)
                {
                    string _value = PageParams.GetValue<string>("filterStr");
                    IHashObject _hash = new HashObject();
                    _hash["userdefined"] = _value;
                    Form.retRecords.Value = _hash;
                    Form.DoOk();
                }
                else
                    if (Form.grid.DataSource.Count == 1)
                        DoSelectClick(null, null);
            }
            LocationListBox();
        }

        private void LocationListBox()
        {
            // The list item whose text equals LocationStr is selected, taking the first match. If
            // nothing matches, or LocationStr is empty, the current selection is kept.
            string _txt = PageParams.GetValue<string>("LocationStr");
            if (!string.IsNullOrEmpty(_txt))
            {
                for (int i = 0; i < Form.lbAbsType.ItemCount; i++)
                {
                    if (Form.lbAbsType.Items[i].Text == _txt)
                    {
                        Form.lbAbsType.SelectedIndex = i;
                        break;
                    }
                }
            }
            DoAbsTypeOnChange(null, null);
            // The mode depends on the category value, not the index: value 0 refreshes with "B",
            // any other value with "S".
            RefreshGrid(Form.lbAbsType.Value.ToInt() == 0 ? "B" : "S");
        }

        /// <summary>
        /// 刷新自定义档案目录
        /// </summary>
        private void RefreshList()
        {
            // The list query sends id 0, parId 0 and mode "A". Its callback resets the selection
            // to the first item, updates the buttons and reloads the grid with an empty mode.
            HashObject parameters = new HashObject();
            parameters["id"] = 0;
            parameters["parId"] = 0;
            parameters["userDefined"] = "";
            parameters["cMode"] = "A";
            Service.GetList(parameters,
                (IList result) =>
                {
                    Form.lbAbsType.DataSource = result;
                    Form.lbAbsType.SelectedIndex = 0;
                    DoAbsTypeOnChange(null, null);
                    RefreshGrid("");
                });
        }

        /// <summary>
        /// 刷新自定义档案明细
        /// </summary>
        /// <param name="cMode">运行标志</param>
        /// <param name="onSuccess">成功回调函数</param>
        private void RefreshGrid(string cMode, Action onSuccess = null)
        {
            // The current category value is the parent id, and onSuccess is passed to the pager so
            // callers can act after the rows arrive.
            HashObject parameters = new HashObject();
            parameters["id"] = 0;
            parameters["parId"] = Form.lbAbsType.Value;
            parameters["userDefined"] = "";
            parameters["cMode"] = cMode;
            Form.grid.Pager.Refresh(parameters, onSuccess);
        }

        internal void DoSelectClick(object sender, EventArgs e)
        {
            // With no selected row, an empty HashObject is returned, so retRecords is set before
            // every DoOk.
            if (Form.grid.SelectedRowData != null)
            {
                Form.retRecords.Value = Form.grid.SelectedRowData;
                Form.DoOk();
            }
            else
            {
                Form.retRecords.Value = new HashObject();
                Form.DoOk();
            }
        }

        internal void DoAddType(object sender, EventArgs e)
        {
            UIUtils.CheckError(VersionSystem.AccountFormally == false, "当前账套为查询账套，不能使用此功能。");
            UserDefinedSetEditAction _AbsEditAction = new UserDefinedSetEditAction();
            _AbsEditAction.PageParams["isKind"] = true;
            _AbsEditAction.PageParams["isAddNew"] = true;
            _AbsEditAction.ExecuteModal();
            _AbsEditAction.Form.Ok += (se, ea) =>
            {
                // Reloading the list also resets the selection to the first item and refreshes the
                // grid.
                RefreshList();
            };
        }

        internal void DoModifyType(object sender, EventArgs e)
        {
            UIUtils.CheckError(VersionSystem.AccountFormally == false, "当前账套为查询账套，不能使用此功能。");
            UserDefinedSetEditAction _AbsEditAction = new UserDefinedSetEditAction();
            _AbsEditAction.PageParams["isKind"] = true;
            _AbsEditAction.PageParams["isAddNew"] = false;
            HashObject baseData = new HashObject();
            baseData["id"] = Form.lbAbsType.Value;
            baseData["userdefined"] = Form.lbAbsType.Text;
            _AbsEditAction.PageParams["baseData"] = baseData;
            // The category's existence is checked on the server before the editor opens.
            UIUtils.CheckError(Service.CheckUserDefinedExists(Form.lbAbsType.Value.ToString()) == false, "自定义字段类别已被删除，不能修改。");
            _AbsEditAction.ExecuteModal();
            _AbsEditAction.Form.Ok += (se, ea) =>
            {
                RefreshList();
            };
        }

        internal void DoDeleteType(object sender, EventArgs e)
        {
            UIUtils.CheckError(VersionSystem.AccountFormally == false, "当前账套为查询账套，不能使用此功能。");
            string _strMsg = string.Empty;
            // The wording depends on whether the grid currently shows entries; {0} is filled with
            // the category text.
            if (Form.grid.DataSource.Count > 0) _strMsg = "类别\"{0}\"下已有自定义字段项，确定要删除吗？";
            else _strMsg = "确定要删除类别\"{0}\"吗？";

            MessageBox.ConfirmOk(string.Format(_strMsg, Form.lbAbsType.Text), () =>
            {
                HashObject parameters = new HashObject();
                parameters["id"] = 0;
                parameters["parId"] = Form.lbAbsType.Value;
                // Category deletion sends id 0, the category as parId and mode "G". Success
                // reloads the whole list.
                parameters["cMode"] = "G";
                Service.DelUserDefined(parameters,
                     () =>
                     {
                         RefreshList();
                     });
            });
        }

        internal void DoAdd(object sender, EventArgs e)
        {
            UIUtils.CheckError(VersionSystem.AccountFormally == false, "当前账套为查询账套，不能使用此功能。");
            UserDefinedSetEditAction _AbsEditAction = new UserDefinedSetEditAction();
            _AbsEditAction.PageParams["isKind"] = false;
            _AbsEditAction.PageParams["isAddNew"] = true;
            _AbsEditAction.PageParams["sparid"] = Form.lbAbsType.Value;
            // Category value "0" skips the existence check; any other value must still exist.
            if (Form.lbAbsType.Value.ToString() != "0")
                UIUtils.CheckError(Service.CheckUserDefinedExists(Form.lbAbsType.Value.ToString()) == false, "自定义字段类别已被删除，不能新增自定义字段。");
            _AbsEditAction.ExecuteModal();
            _AbsEditAction.OnSaved += () =>
            {
                // After a save, the grid reloads with "Q" for category value 0 and "S" otherwise.
                RefreshGrid(Form.lbAbsType.Value.ToInt() == 0 ? "Q" : "S");
            };
        }

        internal void DoModify(object sender, EventArgs e)
        {
            UIUtils.CheckError(VersionSystem.AccountFormally == false, "当前账套为查询账套，不能使用此功能。");
            if (Form.grid.SelectedRowData != null)
            {
                UserDefinedSetEditAction _AbsEditAction = new UserDefinedSetEditAction();
                _AbsEditAction.PageParams["isKind"] = false;
                _AbsEditAction.PageParams["isAddNew"] = false;
                _AbsEditAction.PageParams["baseData"] = Form.grid.SelectedRowData;
                string _sparid = Form.grid.SelectedRowData.GetValue<string>("parid");
                _AbsEditAction.PageParams["sparid"] = _sparid;
                // The entry id is captured before the editor runs, so the row can be located again
                // once the grid has reloaded.
                int id = Form.grid.SelectedRowData.GetValue<int>("id");
                UIUtils.CheckError(Service.CheckUserDefinedExists(id.ToString()) == false, "自定义字段已被删除，不能修改。");
                _AbsEditAction.ExecuteModal();
                _AbsEditAction.Form.Ok += (se, ea) =>
                {
                    // LocateInGrid is passed as the pager callback, so it searches only after the
                    // new rows have loaded.
                    RefreshGrid(Form.lbAbsType.Value.ToInt() == 0 ? "Q" : "S", () => LocateInGrid(id));
                };
            }
        }

        private void LocateInGrid(int Id)
        {
            // Only the loaded rows are scanned. If the id is not among them, the selection is left
            // unchanged.
            for (int index = 0; index < Form.grid.RecordCount; index++)
            {
                IHashObject obj = Form.grid.GetRowData(index);
                if (obj.GetValue<int>("id") == Id)
                {
                    Form.grid.SetSelectedRowIndex(index, true);
                    return;
                }
            }
        }

        internal void DoDelete(object sender, EventArgs e)
        {
            UIUtils.CheckError(VersionSystem.AccountFormally == false, "当前账套为查询账套，不能使用此功能。");
            if (Form.grid.SelectedRowData != null)
            {
                string _msg = "数据删除后不能恢复，请确认删除。";
                MessageBox.Confirm(_msg, (bool isTrue) =>
                {
                    if (!isTrue) return;
                    HashObject param = new HashObject();
                    // The entry is deleted by its id and parid, read as strings, with mode "O".
                    param["id"] = Form.grid.SelectedRowData.GetValue<string>("id");
                    param["parId"] = Form.grid.SelectedRowData.GetValue<string>("parid");
                    param["cMode"] = "O";
                    Service.DelUserDefined(param,
                        () =>
                        {
                            // The selected index is captured before the reload, and RefreshPage
                            // stays on the current page. For example, with 5 rows and index 4
                            // deleted, 4 rows remain; 4 is not less than 4, so row 3 is selected.
                            // If no rows remain, nothing is selected.
                            var index = Form.grid.SelectedRowIndex;
                            param = new HashObject();
                            param["id"] = 0;
                            param["parId"] = Form.lbAbsType.Value;
                            param["userDefined"] = "";
                            param["cMode"] = Form.lbAbsType.Value.ToInt() == 0 ? "Q" : "S";
                            Form.grid.Pager.RefreshPage(param, Form.grid.Pager.PageIndex, () =>
                            {
                                if (index < grid.RecordCount)
                                    grid.SelectedRowIndex = index;
                                else if (grid.RecordCount > 0)
                                    grid.SelectedRowIndex = grid.RecordCount - 1;
                            });
                        });
                });
            }
        }

        internal void lstClick(object sender, EventArgs e)
        {
            RefreshGrid(Form.lbAbsType.Value.ToInt() == 0 ? "B" : "S");
        }

        internal void OnRowDblClick(object sender, EventArgs e)
        {
            // Double-click edits the entry outside select mode and returns it in select mode.
            if (!PageParams.GetValue<bool>("IsSelect")) DoModify(sender, e);
            else
            {
                DoSelectClick(null, null);
            }
        }

        internal void DoAbsTypeOnChange(object sender, EventArgs e)
        {
            // Category modify and delete are disabled while list index 0 is selected.
            if (Form.lbAbsType.SelectedIndex == 0)
            {
                Form.imgDeleteType.IsEnabled = false;
                Form.imgModifyType.IsEnabled = false;
            }
            else
            {
                Form.imgDeleteType.IsEnabled = true;
                Form.imgModifyType.IsEnabled = true;
            }
            SetUserDefinedButton();
        }

        /// <summary>
        /// 设置三个按钮的状态
        /// </summary>
        private void SetUserDefinedButton()
        {
            // The three entry buttons are enabled only when the list holds more than one item; a
            // list holding only one item disables all of them.
            if (((IList)(Form.lbAbsType.DataSource)).Count > 1)
            {
                Form.btnAddAbs.IsEnabled = true;
                Form.btnDeleteAbs.IsEnabled = true;
                Form.btnModifyAbs.IsEnabled = true;
            }
            else
            {
                Form.btnAddAbs.IsEnabled = false;
                Form.btnDeleteAbs.IsEnabled = false;
                Form.btnModifyAbs.IsEnabled = false;
            }

        }

        #region 行操作事件
        internal void DoFilterClick(object sender, EventArgs e)
        {
            // The filter form's result flag is not used.
            mGridOperation.ShowFilterForm(delegate(bool isFilter)
            {
            });
        }

        internal void DoLocateClick(object sender, EventArgs e)
        {
            mGridOperation.ShowLocateForm();
        }

        internal virtual void DoGridRefresh(object sender, EventArgs e)
        {
            RefreshGrid((Form.lbAbsType.Value.ToInt() == 0 ? "B" : "S"));
        }

        #endregion

        #region 帮助按钮
        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("系统初始化/自定义档案", false);
        }
        #endregion

        #region 回车相应
        internal void DoKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
        }

        private void Form_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enter returns the selection only in select mode; otherwise the key does nothing
            // here.
            if (e.Key == System.Windows.Input.Key.Enter)
            {
                if (PageParams.GetValue<bool>("IsSelect"))
                {
                    DoSelectClick(null, null);
                }
            }
        }
        #endregion  

        public UserDefinedSetAction(UserDefinedSetForm form)
            : base(form)
        {

        }

        public UserDefinedSetAction()
        {

        }
        protected override UserDefinedSetForm CreateForm()
        {
            return GamlReader.LoadForm<UserDefinedSetForm>("Selector/UserDefinedSet.gaml");
        }

    }
}
