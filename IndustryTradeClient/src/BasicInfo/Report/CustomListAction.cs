/*
 * Lists custom item records in a tree-and-grid view and opens a modal CustomerInfoAction to add or
 * edit them; that dialog's callbacks refresh the grid. The selected tree node's BaseMode value
 * ("CT1" to "CT4") sets the custom type of four grid columns and the report name used for
 * printing. Editing captions opens a modal editor, reloads the four custom configurations from the
 * service into ClientSettings, and then rebuilds the tree. On load, the top-level tree nodes are
 * expanded before the base node-click handler runs.
 */
namespace IndustryTradeClient.BasicInfo.Report
{
    using Carpa.Collections;
    using Galbenia.Windows.Common;
    using Galbenia.Windows.Controls;
    using Galbenia.Windows.Gaml;
    using ClientCommonLibrary.Common;
    using CommonClient.BaseTypeInfo;
    using CommonClient.Report;
    using CommonServer.BaseTypeInfo;
    using Grasp.IndustryTrade.Controls.CMControls;
    using IndustryTradeServer.BasicInfo.Report.Proxy;
    using System;
    using System.ComponentModel;
    using System.Windows;

    public class CustomListAction : BaseListAction<CustomListForm, CustomListServiceProxy>, IPrintSetReportName
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        internal void DoDelete(object sender, EventArgs e)
        {
            // Passes the page's own BaseMode parameter with the grid name, so the delete is scoped
            // to whichever custom set this page was opened for.
            base.Delete(base.Form.grid.Name, base.PageParams.GetValue<string>("BaseMode"));
        }

        internal override void OnFormLoaded(object sender, EventArgs e)
        {
            base.OnFormLoaded(sender, e);
            // Only the direct children of the tree are expanded; deeper nodes keep their current
            // state.
            for (int i = 0; i < treeView.ChildNodes.Count; i++)
            {
                treeView.ChildNodes[i].IsExpanded = true;
            }
            // Runs after the expansion with a null sender and null args, so the base click
            // handling sees the tree already expanded.
            base.OnTreeNodeClick(null, null);
        }

        protected override void TreeViewFristNodeExpanded()
        {
            base.TreeViewFristNodeExpanded();
            // Repeats the load-time expansion each time the base expands the first node, so the
            // child nodes stay open after a tree refresh.
            for (int i = 0; i < treeView.ChildNodes.Count; i++)
            {
                treeView.ChildNodes[i].IsExpanded = true;
            }
        }

        protected override void ListViewLostChange(ViewMode vMode)
        {
            // Only ViewMode.None disables the buttons; every other mode enables the subclass,
            // delete and classify buttons together.
            bool enabled = true;
            if (vMode == ViewMode.None)
            {
                enabled = false;
            }
            base.Form.btnSubClass.IsEnabled = base.Form.btnDelete.IsEnabled = base.Form.btnClassed.IsEnabled = enabled;
        }

        internal void OnRowDblClick(object sender, EventArgs e)
        {
            IHashObject selectedRowData = base.Form.grid.SelectedRowData;
            if (selectedRowData != null)
            {
                // Category rows open the category action and other rows open modify; a
                // double-click with no selected row does nothing.
                if (base.CheckDataIsCategory(selectedRowData))
                {
                    base.Category(base.Form.grid.Name);
                }
                else
                {
                    base.Modify(base.Form.grid.Name);
                }
            }
        }

        protected override void SetAddPopup(IHashObject dataRow, string typeId, string parId, bool isAddChild, string copyId, bool isCopy)
        {
            // The dialog receives every id and flag through PageParams, and setting cMode to New
            // puts it in creation mode.
            CustomerInfoAction action = new CustomerInfoAction();
            action.PageParams["typeId"] = typeId;
            action.PageParams["parId"] = parId;
            action.PageParams["cMode"] = OperationMode.New;
            action.PageParams["BaseMode"] = base.PageParams["BaseMode"];
            action.PageParams["copyId"] = copyId;
            action.PageParams["IsCopy"] = isCopy;
            action.PageParams["baseData"] = dataRow;
            action.PageParams["isAddChild"] = isAddChild;
            action.OnUpdateListAfterAdd += (s, ss) =>
            {
                // For a child add, the captured parId is overwritten with typeId before the
                // refresh. For example, typeId "00001", parId "00000" and isAddChild true refresh
                // with parent "00001". Because the lambda changes the captured variable, any later
                // call also sees the new value.
                if (isAddChild)
                {
                    parId = typeId;
                }
                RefreshListAfterAdd(Form.grid, typeId, parId, s, ss);
            };
            action.ExecuteModal();
        }

        protected override void SetModifyPopup(IHashObject dataRow)
        {
            if (dataRow != null)
            {
                // An empty typeid falls back to "00000"; otherwise the row's own id is passed to
                // the dialog.
                string typeId = string.IsNullOrEmpty(dataRow["typeid"].ToString()) ? "00000" : dataRow["typeid"].ToString();
                CustomerInfoAction action = new CustomerInfoAction();
                action.PageParams["typeId"] = typeId;
                action.PageParams["cMode"] = OperationMode.Edit;
                action.PageParams["BaseMode"] = base.PageParams["BaseMode"];
                action.PageParams["baseData"] = dataRow;
                // The grid is refreshed only when the dialog raises its modify callback, not when
                // the modal simply closes.
                action.OnUpdateListAfterModify += () =>
                {
                    RefreshListAfterModify(base.Form.grid);
                };
                action.ExecuteModal();
            }
        }

        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp(@"系统初始化/自定义1、2", false);
        }

        protected override void AfterTreeNodeChange()
        {
            base.AfterTreeNodeChange();
            // The BaseMode is matched with AppUtils.SameText against CT1 to CT4; any other value
            // leaves the column types unchanged.
            IHashObject data = treeView.SelectedNode.Data as IHashObject;
            string str = data.GetValue<string>("BaseMode");
            if (AppUtils.SameText(str, "CT1"))
            {
                SetGridColumnCustomType(CustomType.CustomType1);
            }
            else if (AppUtils.SameText(str, "CT2"))
            {
                SetGridColumnCustomType(CustomType.CustomType2);
            }
            else if (AppUtils.SameText(str, "CT3"))
            {
                SetGridColumnCustomType(CustomType.CustomType3);
            }
            else if (AppUtils.SameText(str, "CT4"))
            {
                SetGridColumnCustomType(CustomType.CustomType4);
            }
        }

        private void SetGridColumnCustomType(CustomType ACustomType)
        {
            // All four text columns get the same custom type. Each FindColumn result is used
            // directly, so these column names must exist in the grid.
            base.Form.grid.FindColumn("usercode").ColumnCustomType = ACustomType;
            base.Form.grid.FindColumn("fullname").ColumnCustomType = ACustomType;
            base.Form.grid.FindColumn("namepy").ColumnCustomType = ACustomType;
            base.Form.grid.FindColumn("comment").ColumnCustomType = ACustomType;
        }

        internal void DoEditCaption(object sender, EventArgs e)
        {
            IHashObject data = treeView.SelectedNode.Data as IHashObject;
            string baseMode = data.GetValue<string>("BaseMode");
            // The caption editor receives the BaseMode of the selected tree node, so it edits the
            // set that is currently shown.
            CustomEditCaptionAction action = new CustomEditCaptionAction();
            action.PageParams["BaseMode"] = baseMode;
            action.ExecuteModal();
            action.Form.Ok += ((s, e1) =>
            {
                // Settings are reloaded before the tree is rebuilt, so the rebuild reads the
                // updated captions and visibility.
                RefreshAllCustomConfig();
                RefreshTreeView(true);
            });
        }

        public void RefreshAllCustomConfig()
        {
            // The keys Custom01 to Custom04 map in order onto ClientSettings Custom1 to Custom4.
            // Each caption is read as a string, and each visible value is converted with
            // AppUtils.ToBoolean.
            IHashObject customData = base.Service.GetCustomData("Custom01");
            ClientSettings.Custom1Caption = customData.GetValue<string>("caption");
            ClientSettings.Custom1Visible = AppUtils.ToBoolean(customData["visible"]);
            customData = base.Service.GetCustomData("Custom02");
            ClientSettings.Custom2Caption = customData.GetValue<string>("caption");
            ClientSettings.Custom2Visible = AppUtils.ToBoolean(customData["visible"]);
            customData = base.Service.GetCustomData("Custom03");
            ClientSettings.Custom3Caption = customData.GetValue<string>("caption");
            ClientSettings.Custom3Visible = AppUtils.ToBoolean(customData["visible"]);
            customData = base.Service.GetCustomData("Custom04");
            ClientSettings.Custom4Caption = customData.GetValue<string>("caption");
            ClientSettings.Custom4Visible = AppUtils.ToBoolean(customData["visible"]);
        }

        public void SetReportName(CMReportAction action)
        {
            // Uses the same BaseMode dispatch as the column setup; an unmatched value leaves
            // CMReportName as it was.
            IHashObject data = treeView.SelectedNode.Data as IHashObject;
            string str = data.GetValue<string>("BaseMode");
            if (AppUtils.SameText(str, "CT1"))
            {
                action.CMReportName = "存货自定义项1";
            }
            else if (AppUtils.SameText(str, "CT2"))
            {
                action.CMReportName = "存货自定义项2";
            }
            else if (AppUtils.SameText(str, "CT3"))
            {
                action.CMReportName = "存货自定义项3";
            }
            else if (AppUtils.SameText(str, "CT4"))
            {
                action.CMReportName = "存货自定义项4";
            }
        }

        internal override void OnGridSelectionChanged(object sender, EventArgs e)
        {
            base.OnGridSelectionChanged(sender, e);
            // Modify is re-evaluated only when CompanyFlag is 2. It is enabled first, then
            // disabled when the typeid starts with a lowercase 'a'. For example, "a0001" disables
            // Modify and "00001" keeps it enabled.
            if (GlobalStaticParams.CompanyFlag == 2)
            {
                base.Form.btnModify.IsEnabled = true;
                IHashObject selectedRowData = grid.SelectedRowData;
                if (selectedRowData != null)
                {
                    string str = selectedRowData.GetValue<string>("typeid");
                    // An empty or null id leaves Modify enabled.
                    if (!string.IsNullOrEmpty(str) && str[0] == 'a')
                    {
                        base.Form.btnModify.IsEnabled = false;
                    }
                }
            }
        }

//        Constructors

        public CustomListAction(CustomListForm form) : base(form)
        {
        }

        public CustomListAction()
        {
        }

        protected override CustomListForm CreateForm()
        {
            // Builds the form from the GAML layout at this relative path.
            return GamlReader.LoadForm<CustomListForm>("BasicInfo/Report/CustomList.gaml");
        }
    }


}
