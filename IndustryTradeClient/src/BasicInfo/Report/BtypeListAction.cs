/*
 * Drives the supplier list page, which shows records either as a category tree or as a flat
 * filtered grid and opens BtypeInfoAction dialogs to add or edit one record. Initialize hides
 * toolbar buttons the user has no right to, and ListViewLostChange and OnGridSelectionChanged then
 * enable or disable them by view mode and by the selected code. Searching sends an empty filter to
 * ShowGroup and a non-empty one to ShowList. Both fill the shared queryParams and isGroup before
 * calling RefreshListUI. Adding a child record first goes through CheckOtherCode, which may ask to
 * clear the parent's multi-code data before the dialog opens.
 */
using Galbenia.Windows.Common;
using CommonClient.Report;
using IndustryTradeClient.BasicInfo.Report;
using IndustryTradeServer.BasicInfo.Report.Proxy;
using Galbenia.Windows.Gaml;
using Carpa.Net;
using Carpa.Collections;
using ClientCommonLibrary.Common;
using CommonClient.BaseTypeInfo;
using System;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.BasicInfo.Report
{
    /// <summary>
    /// C#业务逻辑代码文件:BtypeListAction。
    /// *****可以在此文件中添加和修改C#逻辑代码。*****
    /// </summary>
    public class BtypeListAction : BaseListAction<BtypeListForm, BtypeListServiceProxy>
    {
        public BtypeListAction(BtypeListForm form)
            : base(form)
        {
        }

        public BtypeListAction()
        {
        }

        protected override BtypeListForm CreateForm()
        {
            return GamlReader.LoadForm<BtypeListForm>("BasicInfo/Report/BtypeList.gaml");
        }

        #region 初始化界面

        /// <summary>
        /// 初始化窗体录入事件。
        /// </summary>
        public override void Initialize()
        {
            //增加权限检查
            base.Initialize();

            //工具条，根据权限加载相应的功能按钮
            Form.btnClassed.IsVisible = powerDetail.Detail[FuncDetailPowers.Classed];
            Form.btnModify.IsVisible = powerDetail.Detail[FuncDetailPowers.Modify];
            Form.btnDelete.IsVisible = powerDetail.Detail[FuncDetailPowers.Delete];
            // The sub-category button uses the same Classed right as the category button, so both
            // appear or disappear together.
            Form.btnSubClass.IsVisible = powerDetail.Detail[FuncDetailPowers.Classed];
            Form.btnPrint.IsVisible = powerDetail.Detail[FuncDetailPowers.Print];
        }

        #endregion

        #region UI事件处理

        /// <summary>
        /// 删除按钮单击事件代码。
        /// </summary>
        internal void DoDelete(object sender, EventArgs e)
        {
            // Deletion itself is done by the base list action; only the grid name and the "B"
            // prefix are supplied here.
            Delete(Form.grid.Name, "B");//供应商类别编码首字母为B
        }
        #endregion

        #region 功能点处理

        /// <summary>
        /// 列表界面失去焦点，改变界面按钮状态
        /// </summary>
        protected override void ListViewLostChange(ViewMode vMode)
        {
            // In the flat grid view the category, delete and sub-category buttons are disabled. In
            // any other view mode all three are enabled again, even if OnGridSelectionChanged
            // disabled them earlier.
            bool isEdit = true;
            if (vMode == ViewMode.Grid)
            {
                isEdit = false;
            }

            Form.btnClassed.IsEnabled = Form.btnDelete.IsEnabled = Form.btnSubClass.IsEnabled = isEdit;
        }

        //列表中的双击事件
        internal void OnRowDblClick(object sender, EventArgs e)
        {
            IHashObject rowData = Form.grid.SelectedRowData;

            if (rowData == null)
            {
                return;
            }

            if (CheckDataIsCategory(rowData))//如果双击的是类别
            {
                Category(Form.grid.Name);//则进入类别
            }
            else//否则是业务信息
            {
                Modify(Form.grid.Name);//进行编辑
            }
        }

        /// <summary>
        /// 业务资料新增开窗
        /// </summary>
        /// <param name="dataRow">新增选中的行数据</param> 
        /// <param name="typeId">新增选中的TypeID</param>
        /// <param name="parId">新增选中的ParID</param>
        /// <param name="IsAddChild">新增同级时向后传False 新增下级时为True</param>
        protected override void SetAddPopup(Carpa.Collections.IHashObject dataRow, string typeId, string parId, bool isAddChild, string copyId, bool isCopy)
        {
            // Only adding a child checks for multi-code data first. On that path the dialog opens
            // from the runOver callback, so if data exists and the user declines, no dialog
            // appears.
            if (isAddChild)//如果是新增子节点
            {
                CheckOtherCode(typeId, true, () => { AddBtypeInfo(dataRow, typeId, parId, isAddChild, copyId, isCopy); });
            }
            else
            {
                AddBtypeInfo(dataRow, typeId, parId, isAddChild, copyId, isCopy);
            }
        }
        private void AddBtypeInfo(Carpa.Collections.IHashObject dataRow, string typeId, string parId, bool isAddChild, string copyId, bool isCopy)
        {
            // The dialog is opened in Append mode. The parameters are filled before ExecuteModal,
            // and isListAdd and isShowButton are always true from this list.
            BtypeInfoAction act = new BtypeInfoAction();
            act.PageParams["typeId"] = typeId;
            act.PageParams["parId"] = parId;
            act.PageParams["cMode"] = OperationMode.Append;//操作类型
            act.PageParams["baseData"] = dataRow;
            act.PageParams["isAddChild"] = isAddChild;
            act.PageParams["copyId"] = copyId;
            act.PageParams["IsCopy"] = isCopy;
            act.PageParams["isListAdd"] = true;   //是否列表界面新增
            act.PageParams["isShowButton"] = true;

            // After an add the grid is refreshed around the new record. When a child was added,
            // the captured parId is replaced by typeId, so the refresh uses the selected record as
            // the parent; otherwise the original parId stays.
            act.OnUpdateListAfterAdd += (bool addChild, string newTypeID) =>
            {
                if (isAddChild)
                    parId = typeId;

                this.RefreshListAfterAdd(Form.grid, typeId, parId, addChild, newTypeID);
            };

            act.ExecuteModal();
        }

        /// <summary>
        /// 修改请求，并弹出编辑开窗
        /// </summary>
        /// <param name="dataRow">弹出修改选中的行数据</param>
        protected override void SetModifyPopup(Carpa.Collections.IHashObject dataRow)
        {
            if (dataRow == null)//如果选择改行数据为空，则不响应编辑命令
            {
                return;
            }

            // An empty typeid falls back to "00000", the same value ShowList uses as the root
            // ParTypeId.
            string typeId = string.IsNullOrEmpty(dataRow["typeid"].ToString()) ? "00000" : dataRow["typeid"].ToString(); //获取业务类别编码
            // The server is asked for the record synchronously. A null result is handed to
            // CheckError together with the deleted-or-invalid message before any dialog is built.
            UIUtils.CheckError(Service.GetBtypeList(typeId, 0) == null, "该记录被删除或有误，请检查。");//后台检测是否被修改或删除

            BtypeInfoAction act = new BtypeInfoAction();
            act.PageParams["typeId"] = typeId;
            act.PageParams["cMode"] = OperationMode.Edit;
            act.PageParams["baseData"] = dataRow;
            act.PageParams["isListAdd"] = true;   //是否列表界面新增

            // The edit dialog's buttons follow the visibility of the Modify button, that is,
            // whether the user holds the Modify right.
            act.PageParams["isShowButton"] = Form.btnModify.IsVisible;

            act.OnUpdateListAfterModify += () =>
            {
                this.RefreshListAfterModify(Form.grid);
            };

            act.ExecuteModal();
        }

        /// <summary>
        /// 供应商窗体帮助按钮
        /// </summary>
        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("系统初始化/供应商");
        }

        internal override void OnFormLoaded(object sender, EventArgs e)
        {
            base.OnFormLoaded(sender, e);
            // Each of the five columns, when present in the grid, gets a report caption; missing
            // columns are skipped, so a grid layout lacking some of them still loads.
            Galbenia.Windows.Controls.Column column = Form.grid.FindColumn("TypeID_bvbusercode");//供应商编码
            if (column != null)
            {
                column.ReportField = "供应商编号";
            }

            column = Form.grid.FindColumn("TypeID_bvbfullname");
            if (column != null)
            {
                column.ReportField = "供应商全名";
            }


            column = Form.grid.FindColumn("TypeID_bvmophone");
            if (column != null)
            {
                column.ReportField = "供应商电话";
            }


            column = Form.grid.FindColumn("TypeID_bvperson");
            if (column != null)
            {
                column.ReportField = "供应商联系人";
            }

            column = Form.grid.FindColumn("TypeID_bvemail");
            if (column != null)
            {
                column.ReportField = "供应商电子信箱";
            }
        }

        /// <summary>
        /// 检验多编码数据
        /// </summary>
        /// <param name="typeid">供应商编码</param>
        /// <param name="isAdd">是否是添加,false表示修改</param>
        public override void CheckOtherCode(string typeid, bool isAdd, Action runOver)
        {
            // The add variant warns that the multi-code data will be cleared and fills both {0}
            // places with the same full name returned by the service.
            string notice = "供应商【{0}】已经设置多编码数据，是否继续？";

            if (isAdd)
            {
                notice = "供应商【{0}】已经设置多编码数据，当前操作将清空供应商【{0}】多编码数据，是否继续？";
            }

            // An empty result means no multi-code data is set, and the base class decides how to
            // continue. Otherwise the user must confirm first.
            string info = Service.GetBtypeOtherCodeFullName(typeid);
            if (string.IsNullOrEmpty(info))
            {
                base.CheckOtherCode(typeid, isAdd, runOver);
            }
            else
            {
                string message = string.Format(notice, info);
                MessageCommonBox.ConfirmYesNo(message, (bool isYes) =>
                {
                    if (isYes)
                    {
                        // runOver runs only after the server has deleted the multi-code data, and
                        // only on a yes answer; answering no ends the operation without calling
                        // it.
                        Service.DeleteBtypeOtherCode(typeid, () => runOver());
                    }
                });
            }
        }

        #endregion

        #region 一级窗口 Actions

        #region 数据查询、设置处理

        /// <summary>
        /// 条件查询框敲入ENTER键搜索
        /// </summary>
        internal void edtFilter_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Only Enter starts a search; from there it follows the same path as btnSearch_Click.
            if (e.Key != System.Windows.Input.Key.Enter) return;

            // A blank or whitespace-only filter goes back to the category tree; any other text
            // lists matching records in the flat grid and puts the buttons into grid mode.
            if (string.IsNullOrEmpty(Form.edtFilter.Text.Trim()))
            {
                ShowGroup();
                ListViewLostChange(ViewMode.Tree);
            }
            else
            {
                ShowList(Form.grid, 0);
                ListViewLostChange(ViewMode.Grid);
            }
        }

        /// <summary>
        /// 大类查询按钮单击事件
        /// </summary>
        internal void btnSearch_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(Form.edtFilter.Text.Trim()))
            {
                ShowGroup();
                ListViewLostChange(ViewMode.Tree);
            }
            else
            {
                ShowList(Form.grid, 0);
                ListViewLostChange(ViewMode.Grid);
            }
        }

        #endregion

        #region 数据显示

        /// <summary>
        /// 显示列表
        /// </summary>
        protected override void ShowGroup()
        {
            // Clearing the filter first means the check below sets isGroup to true, so ShowGroup
            // requests the grouped tree with an empty filter.
            if (edtFilter != null) edtFilter.Text = "";
            if (!string.IsNullOrEmpty(edtFilter.Text))
                isGroup = false;
            else
                isGroup = true;

            queryParams["IsGroup"] = isGroup;
            queryParams["filter"] = edtFilter == null ? string.Empty : edtFilter.Text.Trim();
            RefreshListUI(queryParams);
        }

        protected override bool ShowList(DataGrid grid, int select)
        {
            // With select 1 the query drills into the selected row. That row must exist and have a
            // sonnum above 0, or false is returned without querying. Any other value restarts from
            // the root code "00000".
            if (select == 1)
            {
                IHashObject selectRow = grid.SelectedRowData;
                if (selectRow != null)
                {
                    if (int.Parse(selectRow["sonnum"].ToString()) <= 0)
                        return false;
                    queryParams["ParTypeId"] = selectRow.GetValue<string>("typeid");
                }
                else
                    return false;
            }
            else
            {
                queryParams["ParTypeId"] = "00000";
            }

            // With a filter isGroup becomes false; without one it flips from its previous value.
            // For example, after ShowGroup sets it to true, an unfiltered ShowList call requests
            // an ungrouped list and the next one a grouped list again.
            if (!string.IsNullOrEmpty(edtFilter.Text))
                isGroup = false;
            else
                isGroup = !isGroup;

            queryParams["IsGroup"] = isGroup
                ;
            queryParams["filter"] = edtFilter == null ? string.Empty : edtFilter.Text.Trim();
            RefreshListUI(queryParams);
            // true tells the caller that the list was queried again.
            return true;
        }

        #endregion

        #endregion


        #region 网格相关事件

        /// <summary>
        /// 列表row选择改变事件方法
        /// </summary>
        /// <param name="sender">触发事件Form对象</param>
        /// <param name="e">触发事件EventArgs对象</param>
        internal override void OnGridSelectionChanged(object sender, System.EventArgs e)
        {
            base.OnGridSelectionChanged(sender, e);

            // When CompanyFlag is 0 the code rules below are skipped and the base class alone sets
            // the button states.
            if (GlobalStaticParams.CompanyFlag == 0) return;

            var row = this.Form.grid.SelectedRowData;
            if (row == null) return;
            var code = row.GetValue<string>("typeid");
            if (string.IsNullOrEmpty(code)) return;
            // Codes starting with 's' or 'c' cannot be deleted or given sub-categories; only those
            // exactly 5 characters long keep the category button. An empty type id leaves the
            // buttons as they are.
            var firstCode = code[0];
            if (firstCode == 's' || firstCode == 'c')
            {
                this.Form.btnDelete.IsEnabled = Form.btnSubClass.IsEnabled = false;

                // For example, a 5-character code starting with 's' keeps the category button
                // enabled, while a 10-character one has it disabled too.
                if (code.Length != 5)
                {
                    this.Form.btnClassed.IsEnabled = false;
                }
            }
        }
        #endregion
    }
}
