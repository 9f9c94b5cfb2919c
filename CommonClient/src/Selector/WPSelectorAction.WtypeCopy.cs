/*
 * Selector list for the W base type in WP mode. Initialize fills in the editor path, hash key,
 * sub-count and full-name fields and the function number before the base setup runs. The add
 * button checks the account and permission, then opens a WTypeInfoAction in new mode whose
 * completion refreshes the grid at the newly added type id.
 */
using System;
using System.Windows.Controls;
using CommonClient.BaseTypeInfo;
using CommonServer.Selector.Proxy;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;

namespace CommonClient.Selector
{
    [GamlFile("Selector/WPSelector.gaml")]
    public partial class WPSelectorForm : Form { }

    public class WPSelectorAction : BaseSelectorAction<WPSelectorForm, WPSelectorServiceProxy>
    {
        public WPSelectorAction(WPSelectorForm form) : base(form) { }

        public WPSelectorAction() { }

        protected override WPSelectorForm CreateForm()
        {
            return GamlReader.LoadForm<WPSelectorForm>("Selector/WPSelector.gaml");
        }

        /// <summary>
        /// These fields are assigned before base.Initialize(), so the base setup runs with them in
        /// place; TypeInfoFunction is also the permission checked when adding.
        /// </summary>
        public override void Initialize()
        {
            editorUrl = string.Format("{0}/BaseTypeInfo/WtypeInfo.gaml", Consts.CommonModule);
            hashKey = "W";
            sonNumField = "typeid_wsonnum";
            fullNameField = "typeid_wfullname";
            TypeInfoFunction = 1857;
            base.Initialize();
        }

        protected override string GetBaseHashKey()
        {
            return "W";
        }

        #region 新增、检查失效、生成失效表
        /// <summary>
        /// Refuses to run in a query-only account or without permission for TypeInfoFunction. The
        /// typeId is the selected row's typeid, or a fixed default when nothing is selected, and
        /// parId comes from the current queryParams parID.
        /// </summary>
        internal void BtnAddClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            UIUtils.CheckError(!Service.GetLimit(TypeInfoFunction), "你没有增加该基础资料的权限，请先在权限设置中设置。");
            WTypeInfoAction action = new WTypeInfoAction();
            string typeId = grid.SelectedRowData == null ? "000000" : grid.SelectedRowData.GetValue<string>("typeid");
            action.PageParams["typeId"] = typeId;
            action.PageParams["parId"] = queryParams["parID"].ToString();
            action.PageParams["cMode"] = OperationMode.sNew;
            action.PageParams["baseData"] = grid.SelectedRowData;
            action.PageParams["BaseMode"] = "WP";
            action.PageParams["isAddChild"] = false;
            action.PageParams["BlankData"] = true;

            // The handler is attached before ExecuteModal, so the grid reloads at the new id once
            // the editor reports an add.
            action.OnUpdateListAfterAdd += (addChild, newTypeID) => { DoRefreshGrid(newTypeID, false); };
            action.ExecuteModal();
        }
        #endregion
    }
}
