/*
 * Configures the shared selector base for the "J" directory. It sets the editor form path, the
 * hash key, the son-count and full-name field names and permission function 1027, all before
 * base.Initialize runs. The add button checks the account mode and the 1027 permission. It then
 * opens the JtypeInfo editor modally under the current parent and refreshes the grid at the newly
 * added type id.
 */
using System;
using CommonClient.BaseTypeInfo;
using Galbenia.Windows.Common;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonServer.Selector.Proxy;

namespace CommonClient.Selector
{
    /// <summary>
    /// J供应商目录
    /// </summary>
    public class JSelectorAction : BaseSelectorAction<JSelectorForm, JSelectorServiceProxy>
    {
        public override void Initialize()
        {
            editorUrl = string.Format("{0}/BaseTypeInfo/{1}", "Common", "JtypeInfo.gaml");
            hashKey = "J";
            sonNumField = "typeid_jsonnum";
            fullNameField = "typeid_jfullname";
            TypeInfoFunction = 1027;
            // The configuration fields are assigned before base.Initialize is called, so they
            // already hold the J values while it runs.
            base.Initialize();
        }

        protected override string GetBaseHashKey()
        {
            return "J";
        }

        internal void BtnAddClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(VersionSystem.AccountFormally == false, "当前账套为查询账套，不能使用此功能。");
            UIUtils.CheckError(Service.GetLimit(TypeInfoFunction) == false, "你没有增加该基础资料的权限，请先在权限设置中设置。");
            JtypeInfoAction _editAction = new JtypeInfoAction();
            // The editor receives the selected row's typeid, or "" when no row is selected, and
            // the parent id from the base's current query parID.
            _editAction.PageParams["typeId"] = grid.SelectedRowData == null ? "" : ((HashObject)grid.SelectedRowData)["typeid"];
            _editAction.PageParams["parId"] = queryParams["parID"].ToString();
            _editAction.PageParams["cMode"] = OperationMode.Add;
            _editAction.PageParams["BaseMode"] = "J";
            _editAction.PageParams["isAddChild"] = false;
            // The handler is attached before ExecuteModal. It ignores the addChild flag and
            // refreshes the grid at newTypeID, passing false.
            _editAction.OnUpdateListAfterAdd += (addChild, newTypeID) =>
            {
                DoRefreshGrid(newTypeID,false);
            };
            _editAction.ExecuteModal();
        }

        public JSelectorAction(JSelectorForm form)
            : base(form)
        {

        }

        public JSelectorAction()
        {

        }

        protected override JSelectorForm CreateForm()
        {

            return GamlReader.LoadForm<JSelectorForm>("Selector/JSelector.gaml");
        }
    }
}
