/*
 * Links a basic-information type, chosen in the tree, and a return type, chosen in the grid, to
 * this page's data type, and saves that link through SaveVchType. Initialize reads the data type
 * and the DataSource hash, which DoFormLoaded uses to preselect a tree node and a grid row. The
 * grid is filled by an asynchronous ReadBasicFields call. While isLoading is true, tree changes
 * are ignored. OK writes the selection into PageParams before saving. Clear saves a cloned
 * parameter set holding -1 values, and only after the user confirms.
 */
namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    using Carpa.Collections;
    using Galbenia.Windows.Common;
    using Galbenia.Windows.Controls;
    using Galbenia.Windows.Gaml;
    using ClientCommonLibrary.Common;
    using IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy;
    using System;
    using System.Collections;
    using System.Collections.Generic;

    public class SetRelationBasicAction : PageAction<SetRelationBasicForm, SetRelationBasicServiceProxy>
    {
        private int nDataType;
        /// <summary>
        /// Set to true only after a clear has been saved, so that Cancel closes the form as OK.
        /// </summary>
        private bool isSaveData = false;
        /// <summary>
        /// Starts true and is cleared only inside the grid callback of DoFormLoaded, so tree
        /// selection changes made during the initial load do not reload the grid.
        /// </summary>
        private bool isLoading = true;
        private IHashObject DataSource = new HashObject();

        public override void Initialize()
        {
            base.Initialize();
            this.nDataType = base.PageParams.GetValue<int>("DataType", 0);
            // Supplies "basictype" and "returntypename", which DoFormLoaded matches to pick the
            // initial node and row.
            this.DataSource = base.ServerContext["DataSource"] as IHashObject;

        }
        internal void DoCancelClick(object sender, EventArgs e)
        {
            // After a successful clear, the caller must learn that the stored data changed, so the
            // form closes through DoOk.
            if (this.isSaveData)
            {
                base.Form.DoOk();
            }
            else
            {
                base.Form.DoCancel();
            }
        }

        internal void OnUserTreeNodeRendering(object sender, TreeNodeRenderingEventArgs e)
        {
            this.RenderNode(e.Node);
        }
        /// <summary>
        /// 刷新树节点
        /// </summary>
        /// <param name="tns"></param>
        protected void RefTreeNodeIcon(TreeNodeCollection tns)
        {
            foreach (TreeNode nodo in tns)
            {
                RenderNode(nodo);
                if (nodo.ChildNodes.Count > 0)
                    RefTreeNodeIcon(nodo.ChildNodes);
            }
        }

        /// <summary>
        /// Covers only the top-level nodes; their children keep their current icons.
        /// </summary>
        private void RefTreeNodeIcon()
        {

            for (int x = 0; x < base.Form.tvList.ChildNodes.Count; x++)
            {
                TreeNode roleNode = base.Form.tvList.ChildNodes[x];
                this.RenderNode(roleNode);
            }

        }

        /// <summary>
        /// There are only two icons: one for the selected node and one for every other node.
        /// </summary>
        private void RenderNode(TreeNode tn)
        {
            if (tn == base.Form.tvList.SelectedNode)
            {
                tn.Icon = CommonFunc.GetSYSImageName("单据格式设置图标2.jpg", true);
            }
            else
            {
                tn.Icon = CommonFunc.GetSYSImageName("单据格式设置图标1.jpg", true);
            }
        }

        internal void OnTvLeftChanged(object sender, EventArgs e)
        {
            if (this.isLoading)
            {
                return; //增加加载过程，使得此过程不起作用   
            }
            // BasicType falls back to 0 when the node's data has no such key.
            int BasicType = (base.Form.tvList.SelectedNode.Data as HashObject).GetValue<int>("BasicType", 0);
            
            // Every icon is rendered again, because the node that was selected before must lose
            // its selected icon.
            this.RefTreeNodeIcon(base.Form.tvList.ChildNodes);

            this.ShowGrid(BasicType);
        }

        private void ShowGrid(int BasicType)
        {
            // The grid changes only when the server call returns; until then it shows the previous
            // rows.
            base.Service.ReadBasicFields(BasicType, delegate(IList result)
            {
                base.Form.grid.Refresh(result);
            });
        }

        internal void DoModifyClick(object sender, EventArgs e)
        {
            this.DoOkClick(sender, e);
        }

        internal void DoFormLoaded(object sender, EventArgs e)
        {
            this.isLoading = true;
            base.Form.tvList.ChildNodes[0].IsExpanded = true;
            // Only the children of the first root are searched, and the loop does not stop early,
            // so the last matching child is selected.
            foreach (TreeNode nodo in base.Form.tvList.ChildNodes[0].ChildNodes)
            {
                if ((nodo.Data as HashObject).GetValue<int>("BasicType") == this.DataSource.GetValue<int>("basictype"))
                    base.Form.tvList.SelectedNode = nodo;
            }

            // With no match, the first child of the first root is used, so the tree needs at least
            // one root that has a child.
            if (base.Form.tvList.SelectedNode == null)
                base.Form.tvList.SelectedNode = base.Form.tvList.ChildNodes[0].ChildNodes[0];

            // The queued work runs after the current dispatcher work, so it sees the selection
            // made above.
            base.Form.Dispatcher.BeginInvoke(delegate
            {
                RenderNode(base.Form.tvList.SelectedNode);
                int d = (base.Form.tvList.SelectedNode.Data as HashObject).GetValue<int>("BasicType", 0);
                this.Service.ReadBasicFields(d, delegate(IList result)
                {
                    base.Form.grid.Refresh(result);
                    //这里应该再初始化选中项
                    for (int x = 0; x < base.Form.grid.RecordCount; x++)
                    {
                        // The last row whose returntypename matches wins; with no match, the grid
                        // keeps its current selection.
                        if (base.Form.grid.CMGetRowData(x).GetValue<string>("returntypename") == DataSource.GetValue<string>("returntypename"))
                        {
                            base.Form.grid.SelectedRowIndex = x;
                        }
                    }
                    isLoading = false;
                });
            });
        }

        internal void DoOkClick(object sender, EventArgs e)
        {
            this.SaveDataToPageParams();
            base.Service.SaveVchType(base.PageParams, delegate()
            {
                MessageBox.Show("保存成功。", delegate
                {
                    base.Form.DoOk();
                });
            });
        }

        private void SaveDataToPageParams()
        {
            // When the key is missing, the value defaults to -1, so the negative check catches
            // nodes that are not basic-information entries.
            int value = (base.Form.tvList.SelectedNode.Data as HashObject).GetValue<int>("BasicType", -1);
            UIUtils.CheckError(value < 0, "请选择一项基本信息。");
            base.PageParams["BasicType"] = value;
            // The node's TitleDataType becomes the source type and the page's DataType becomes the
            // destination type, with -1 when TitleDataType is absent.
            base.PageParams["SourceDataType"] = (base.Form.tvList.SelectedNode.Data as HashObject).GetValue<int>("TitleDataType", -1);
            base.PageParams["DestDataType"] = base.PageParams.GetValue<int>("DataType");

            // If no grid row is selected, an empty return type name is saved.
            if (base.Form.grid.SelectedRowData == null)
                base.PageParams["ReturnTypeName"] = "";
            else
                base.PageParams["ReturnTypeName"] = base.Form.grid.SelectedRowData.GetValue<string>("returntypename");

        }

        internal void DoClearClick(object sender, EventArgs e)
        {
            // The clone keeps every other page parameter; the -1 values and the empty name record
            // that no relation exists, and PageParams itself stays unchanged.
            IHashObject param = base.PageParams.Clone();
            param["BasicType"] = -1;
            param["SourceDataType"] = -1;
            param["DestDataType"] = base.PageParams.GetValue<int>("DataType");
            param["ReturnTypeName"] = "";
            
            MessageBox.ConfirmOk("数据清空后不能恢复，请确认继续。", delegate
                {
                    // The save runs only after the confirmation, and the form closes only after
                    // the message has been shown.
                    this.Service.SaveVchType(param, delegate()
                        {
                            MessageBox.Show("清空成功。", CloseAfterClear);
                        });
                });

        }

        private void CloseAfterClear()
        {
            this.isSaveData = true;
            base.Form.DoOk();
        }
        public SetRelationBasicAction(SetRelationBasicForm form) : base(form)
        {       
        }

        public SetRelationBasicAction()
        {
        }

        protected override SetRelationBasicForm CreateForm()
        {
            return GamlReader.LoadForm<SetRelationBasicForm>("SysMaintainManage/BusinessManage/SetRelationBasic.gaml");
        }
    }
}
