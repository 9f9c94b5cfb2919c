/*
 * Specialises the base selector for the "M" category of base information. It sets the editor page,
 * hash key, field names and function number before base initialization. When the page parameter
 * IsAtype is true, picks are restricted: any typeid longer than five characters is refused by the
 * select button, and a leaf row with such a typeid is refused on double-click. Adding opens a
 * modal editor; when it reports a new typeid, the grid is reloaded and that row is selected.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.BaseTypeInfo;
using CommonServer.Selector.Proxy;
using Galbenia.Windows.Common;

namespace CommonClient.Selector
{
    public class MSelectorAction : BaseSelectorAction<MSelectorForm, MSelectorServiceProxy>
    {
        /// <summary>
        /// Read from the IsAtype page parameter after base initialization; it switches on the level
        /// restriction.
        /// </summary>
        public bool isatypepage = false;

        public MSelectorAction(MSelectorForm form)
            : base(form) { }

        public MSelectorAction() { }

        protected override MSelectorForm CreateForm()
        {
            return GamlReader.LoadForm<MSelectorForm>("Selector/MSelector.gaml");
        }

        /// <summary>
        /// 页面初始化。
        /// </summary>
        public override void Initialize()
        {
            // These fields are set before base.Initialize so the base setup can use them. The
            // editor URL resolves to "Common/BaseTypeInfo/MtypeInfo.gaml".
            editorUrl = string.Format("{0}/BaseTypeInfo/MtypeInfo.gaml", "Common");
            hashKey = "M";
            sonNumField = "typeid_msonnum";
            fullNameField = "typeid_mfullname";
            TypeInfoFunction = 1030;
            base.Initialize();
            isatypepage = PageParams.GetValue<bool>("IsAtype");
        }

        protected override string GetBaseHashKey()
        {
            return "M";
        }

        internal override void DoRowDblClick(object sender, EventArgs e)
        {
            IHashObject row = grid.SelectedRowData;
            if (row == null) return;
            // A double-click is refused only for a row with sonnum "0" whose typeid is longer than
            // five characters, for example ten. Other rows go to the base handler.
            if (row["sonnum"].ToString() == "0" && row["typeid"].ToString().Length > 5 && isatypepage)
                MessageBox.Show("项目核算只能选择一级项目，请重新选择！");
            else
                base.DoRowDblClick(sender, e);
        }

        internal override void DoBtnSelectClick(object sender, EventArgs e)
        {
            if (CheckSelectedItemNull()) return;
            int sonnum = 0;
            CheckSelectedItemSonnum(ref sonnum);
            // The focused row's typeid is checked here; in multi-select every selected row is checked below.
            UIUtils.CheckError(Form.grid.SelectedRowData.GetValue<string>("typeid").Length > 5 && isatypepage, "项目核算只能选择一级项目，请重新选择！");
            // A new list is built on every click, so earlier picks are not carried over.
            retRecords = new List<BaseInfo>();
            if (useMutiSelect)
            {
                for (int i = 0; i < grid.SelectedItems.Count; i++)
                {
                    UIUtils.CheckError(((IHashObject)grid.SelectedItems[i]).GetValue<string>("typeid").Length > 5 && isatypepage, "项目核算只能选择一级项目，请重新选择！");
                    AddOneBaseInfo((IHashObject)grid.SelectedItems[i]);
                }
            }
            else
            {
                AddOneBaseInfo(grid.SelectedRowData);
            }
            ReturnSelectedRecords();
        }

        private void LocateInGrid(string typeId)
        {
            // Scans the grid rows in order and selects the first row with a matching typeid. If
            // nothing matches, the selection is left as it was.
            for (int i = 0; i < Form.grid.RowCount; i++)
            {
                IHashObject row = Form.grid.GetRowData(i);
                if (row.GetValue<string>("typeid") == typeId)
                {
                    Form.grid.SetSelectedRowIndex(i, true);
                    return;
                }
            }
        }

        internal void BtnAddClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            // The function number set in Initialize is the one checked for add permission.
            UIUtils.CheckError(!Service.GetLimit(TypeInfoFunction), "你没有增加该基础资料的权限，请先在权限设置中设置。");

            MtypeInfoAction mtypeAction = new MtypeInfoAction();
            // Without a selected row, "00000" is used as the typeid for the new item's starting
            // data.
            string typeid = grid.SelectedRowData == null ? "00000" : grid.SelectedRowData.GetValue<string>("typeid");
            mtypeAction.PageParams["typeId"] = typeid;
            // queryParams must contain parID here, or ToString on the missing value fails.
            mtypeAction.PageParams["parId"] = queryParams["parID"].ToString();
            mtypeAction.PageParams["cMode"] = OperationMode.Add;
            mtypeAction.PageParams["baseData"] = GetBaseInfo(typeid);
            mtypeAction.PageParams["isAddChild"] = false;
            mtypeAction.PageParams["BlankData"] = true;

            // After a successful add, the grid reloads with the same query and the new row is
            // located once the reload completes.
            mtypeAction.OnUpdateListAfterAdd += delegate(bool addChild, string newTypeID)
            {
                grid.Pager.Refresh(queryParams, delegate
                {
                    LocateInGrid(newTypeID);
                });
            };

            // ExecuteModal opens the editor as a modal dialog.
            mtypeAction.ExecuteModal();
        }
    }
}
