/*
 * Sets up the shared base-type selector for departments: the editor page, the hash key, the
 * child-count and full-name fields, and the right number. It also adds an Add handler that checks
 * the account and the right, then opens the department editor modally and refreshes the grid with
 * the new department.
 */
using System;
using CommonClient.BaseTypeInfo;
using Galbenia.Windows.Common;
using Carpa.Collections;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonServer.Selector.Proxy;

namespace CommonClient.Selector
{
    /// <summary>
    /// D部门选择器 (DSelector.gaml, served by DSelectorService)
    /// </summary>
    public class DSelectorAction : BaseSelectorAction<DSelectorForm, DSelectorServiceProxy>
    {
        public DSelectorAction(DSelectorForm form)
            : base(form)
        {
        }

        public DSelectorAction()
        {
        }

        protected override DSelectorForm CreateForm()
        {
            return GamlReader.LoadForm<DSelectorForm>("Selector/DSelector.gaml");
        }

        public override void Initialize()
        {
            // 部门的编辑页和权限号 1017 (the department right, as baseintf and TopManage use it)
            editorUrl = "Common/BaseTypeInfo/DtypeInfo.gaml";
            // hashKey and GetBaseHashKey both give "D".
            hashKey = "D";
            sonNumField = "typeid_dsonnum";
            fullNameField = "typeid_dfullname";
            // All fields are set before base.Initialize, which runs last; BtnAddClick checks this
            // same right number.
            TypeInfoFunction = 1017;
            base.Initialize();
        }

        protected override string GetBaseHashKey()
        {
            return "D";
        }

        internal void BtnAddClick(object sender, EventArgs e)
        {
            // In a query-only account, adding is refused before any server call.
            UIUtils.CheckError(VersionSystem.AccountFormally == false, "当前账套为查询账套，不能使用此功能。");
            // The right check is asynchronous, and the editor is opened only inside its callback.
            Service.GetLimit(TypeInfoFunction, delegate(bool result)
            {
                UIUtils.CheckError(result == false, "你没有增加该基础资料的权限，请先在权限设置中设置。");
                DtypeInfoAction action = new DtypeInfoAction();
                // With no row selected, the editor gets "00000" as its type id; otherwise it gets
                // the selected row's typeid.
                string typeId = grid.SelectedRowData == null ? "00000" : grid.SelectedRowData.GetValue<string>("typeid");
                action.PageParams["typeId"] = typeId;
                action.PageParams["parId"] = queryParams["parID"].ToString();
                action.PageParams["baseData"] = GetBaseInfo(typeId);
                // The editor opens in add mode, not as a child, with blank data.
                action.PageParams["cMode"] = OperationMode.Add;
                action.PageParams["BaseMode"] = hashKey;
                action.PageParams["isAddChild"] = false;
                action.PageParams["BlankData"] = true;
                // 保存后刷新列表并定位到新部门
                action.OnUpdateListAfterAdd += (addChild, newTypeID) => DoRefreshGrid(newTypeID, false);
                action.ExecuteModal();
            });
        }
    }
}
