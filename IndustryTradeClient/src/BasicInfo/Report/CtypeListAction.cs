using System;

using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;

using ClientCommonLibrary.Common;
using CommonClient.Report;
using CommonClient.BaseTypeInfo;
using IndustryTradeServer.BasicInfo.Report.Proxy;
using System.Windows.Input;

namespace IndustryTradeClient.BasicInfo.Report
{
    /// <summary>
    /// List screen for customers, with a tree view and a filtered list view; button visibility
    /// follows the user's add, modify and delete rights.
    /// </summary>
    public class CtypeListAction : BaseListAction<CtypeListForm, CtypeListServiceProxy>
    {
        #region 按钮事件
        public override void Initialize()
        {
            base.Initialize();

            Form.btnClassed.IsVisible = powerDetail.Detail[FuncDetailPowers.AddBtn];
            Form.btnModify.IsVisible = powerDetail.Detail[FuncDetailPowers.MdfBtn];
            Form.btnDelete.IsVisible = powerDetail.Detail[FuncDetailPowers.DelBtn];
            // Adding a child needs the same add right as adding a sibling.
            Form.btnSubClass.IsVisible = powerDetail.Detail[FuncDetailPowers.AddBtn];
        }

        internal void DoDelete(object sender, EventArgs e)
        {
            base.Delete(Form.grid.Name, "B");
        }

        protected override void ListViewLostChange(ViewMode vMode)
        {
            bool IsEnabledFlag = true;
            if (vMode == ViewMode.GroupShow)  //当前为组显示，查询结果后调用
                IsEnabledFlag = false;

            Form.btnClassed.IsEnabled = Form.btnDelete.IsEnabled = Form.btnSubClass.IsEnabled = IsEnabledFlag;
        }

        internal void OnRowDblClick(object sender, EventArgs e)
        {
            IHashObject data = Form.grid.SelectedRowData;
            if (data == null)
                return;
            if (CheckDataIsCategory(data))
                Category(Form.grid.Name);
            else
                Modify(Form.grid.Name);
        }

        protected override void SetAddPopup(IHashObject dataRow, string typeId, string parId, bool isAddChild, string copyId, bool isCopy)
        {

            // Only a child add runs the multi-code check first, because adding under a customer
            // can clear that customer's multi-code data; a plain add opens the dialog straight
            // away.
            if (isAddChild)
            {
                this.CheckOtherCode(typeId, true, () =>
                {
                    AddCtypeInfo(dataRow, typeId, parId, isAddChild, copyId, isCopy);
                });
            }
            else
            {
                AddCtypeInfo(dataRow, typeId, parId, isAddChild, copyId, isCopy);

            }
        }
        private void AddCtypeInfo(IHashObject dataRow, string typeId, string parId, bool isAddChild, string copyId, bool isCopy)
        {
            CtypeInfoAction ctypeInfoAc = new CtypeInfoAction();
            ctypeInfoAc.PageParams["typeId"] = typeId;
            ctypeInfoAc.PageParams["parId"] = parId;
            ctypeInfoAc.PageParams["copyId"] = copyId;
            ctypeInfoAc.PageParams["IsCopy"] = isCopy;
            ctypeInfoAc.PageParams["cMode"] = OperationMode.Add;
            ctypeInfoAc.PageParams["baseData"] = dataRow;
            ctypeInfoAc.PageParams["isAddChild"] = isAddChild;
            // isListAdd and isShowButton tell the dialog it was opened from this list; on add the
            // buttons are always shown.
            ctypeInfoAc.PageParams["isListAdd"] = true;
            ctypeInfoAc.PageParams["isShowButton"] = true;
            ctypeInfoAc.OnUpdateListAfterAdd += delegate(bool addChild, string newTypeID)
            {
                if (isAddChild)  //添加子项，DataGrid中ParentID为下一级选项卡typeId
                    parId = typeId;
                RefreshListAfterAdd(Form.grid, typeId, parId, addChild, newTypeID);
            };
            ctypeInfoAc.ExecuteModal();
        }

        protected override void SetModifyPopup(IHashObject dataRow)
        {
            if (dataRow == null)
                return;
            // An empty typeid is read as "00000" so the lookup still gets a key.
            string typeId = string.IsNullOrEmpty(dataRow["typeid"].ToString()) ? "00000" : dataRow["typeid"].ToString(); //由于该项数据库默认值有问题 
            Service.GetBtypeList(typeId, 1, (Obj) =>
            {
                UIUtils.CheckError(Obj == null, "该记录被删除或有误，请检查。");
                CtypeInfoAction ctypeInfoAc = new CtypeInfoAction();
                ctypeInfoAc.PageParams["typeId"] = typeId;
                ctypeInfoAc.PageParams["cMode"] = OperationMode.Modify;
                ctypeInfoAc.PageParams["baseData"] = dataRow;
                ctypeInfoAc.PageParams["isListAdd"] = true;
                // The dialog shows its buttons only when this user can see the modify button.
                ctypeInfoAc.PageParams["isShowButton"] = Form.btnModify.IsVisible;
                ctypeInfoAc.OnUpdateListAfterModify += () => { RefreshListAfterModify(Form.grid); };
                ctypeInfoAc.ExecuteModal();
            });
        }
        #endregion

        #region UI Events

        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("系统初始化/客户");
        }
        internal void btnSearch_Click(object sender, EventArgs e)
        {
            // A blank or whitespace-only filter goes back to the tree; otherwise the flat list is
            // searched from the root and the tree-only buttons are disabled.
            if (string.IsNullOrEmpty(Form.edtFilter.Text.Trim())) //搜索过滤为空，则不搜索
            {
                ShowGroup();
                ListViewLostChange(ViewMode.ListShow);
            }
            else
            {
                ShowList(Form.grid, 0);
                ListViewLostChange(ViewMode.GroupShow);
            }
        }
        internal void edtFilter_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                if (string.IsNullOrEmpty(Form.edtFilter.Text.Trim())) //搜索过滤为空，则不搜索
                {
                    ShowGroup();
                    ListViewLostChange(ViewMode.ListShow);
                }
                else
                {
                    ShowList(Form.grid, 0);
                    ListViewLostChange(ViewMode.GroupShow);
                }
            }
        }

        /// <summary>
        /// If the customer has no multi-code data the base check runs; otherwise the user must
        /// confirm, and runOver runs only after the server deletes that data. Answering no leaves
        /// the action undone.
        /// </summary>
        public override void CheckOtherCode(string typeid, bool isAdd, Action runOver)
        {
            string str = "客户【{0}】已经设置多编码数据，是否继续？";
            if (isAdd)
            {
                // When adding, the prompt warns that the multi-code data will be cleared, not just
                // that it exists.
                str = "客户【{0}】已经设置多编码数据，当前操作将清空客户【{0}】多编码数据，是否继续？";
            }
            // This is a synchronous server call; an empty name means there is no multi-code data.
            string typename = Service.GetBtypeOtherCodeFullName(typeid);
            if (string.IsNullOrEmpty(typename))
            {
                base.CheckOtherCode(typeid, isAdd, runOver);
            }
            else
            {
                ClientCommonLibrary.Common.MessageCommonBox.ConfirmYesNo(string.Format(str, typename),
                    (isYes) =>
                    {
                        if (isYes)
                        {
                            Service.DeleteBtypeOtherCode(typeid,
                               () =>
                               { runOver(); });
                        }
                    });
            }
        }
        #endregion

        #region Protected

        protected override void ShowGroup()
        {
            // The filter is cleared first, so isGroup is always true after this line; the check
            // below only matters if edtFilter is null, and then reading its Text fails.
            if (this.edtFilter != null) this.edtFilter.Text = "";
            if (!string.IsNullOrEmpty(this.edtFilter.Text))
                isGroup = false;
            else
                isGroup = true;
            queryParams["IsGroup"] = isGroup;
            queryParams["filter"] = this.edtFilter == null ? string.Empty : this.edtFilter.Text.Trim();

            RefreshListUI(queryParams);
        }

        protected override bool ShowList(DataGrid grid, int select)
        {
            if (select == 1) // 列表显示 查看选中数据的下级数据
            {
                IHashObject Hash = grid.SelectedRowData;
                if (Hash != null)
                {
                    // A row with no children (sonnum 0 or less) cannot be opened, and false tells
                    // the caller nothing changed.
                    if (int.Parse(Hash["sonnum"].ToString()) <= 0)
                        return false;
                    queryParams["ParTypeId"] = Hash.GetValue<string>("typeid");
                }
                else
                    return false;
            }
            else
            {
                // Any value other than 1 lists from the root, "00000".
                queryParams["ParTypeId"] = "00000";
            }
            if (!string.IsNullOrEmpty(this.edtFilter.Text))
                isGroup = false;
            else
                isGroup = !isGroup;
            queryParams["IsGroup"] = isGroup;
            queryParams["filter"] = this.edtFilter == null ? string.Empty : this.edtFilter.Text.Trim();
            RefreshListUI(queryParams);

            return true;
        }
        #endregion
        internal override void OnGridSelectionChanged(object sender, EventArgs e)
        {
            base.OnGridSelectionChanged(sender, e);

            // Flag 0 skips the restrictions below, so all buttons keep their state from the base
            // handler.
            if (GlobalStaticParams.CompanyFlag == 0)  //不是分公司用户，分公司公共客户，分公司客户，不允许修改，删除，创建子结点..
                return;

            IHashObject rowData = Form.grid.SelectedRowData;
            if (rowData == null)
                return;
            string typeid = rowData.GetValue<string>("typeid");
            // Ids starting with 's' or 'c' cannot be deleted or given children; one that is not 5
            // characters long also cannot get siblings. An empty typeid leaves the buttons as
            // they are.
            if (!string.IsNullOrEmpty(typeid) && (typeid[0] == 's' || typeid[0] == 'c'))
            {
                Form.btnDelete.IsEnabled = Form.btnSubClass.IsEnabled = false;   //合并客户不能修改，删除
                if (typeid.Length != 5) Form.btnClassed.IsEnabled = false;  //分公司公共客户，分公司客户不能创工相同级次结点
            }
        }
        public CtypeListAction(CtypeListForm form)
            : base(form)
        {
        }

        public CtypeListAction()
        {
        }

        protected override CtypeListForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<CtypeListForm>("BasicInfo/Report/CtypeList.gaml");
        }
    }
}
