/*
 * Runs the permission-setting page: a left tree of permission groups and operators (userTree), a
 * module tree, a function grid (rightGrid) and a detail grid (listRightGrid). Selecting a left
 * node stores its id in oldSelectEtype and calls OnTvRightChanged, which asks the service for the
 * function rows of the chosen module and node; selecting a function row then loads its detail rows
 * through GetDetailLimit. Double-clicks and the batch buttons send grant or revoke calls and patch
 * the grid rows in place instead of reloading. Group and operator edits open modal pages whose Ok
 * handlers call RefreshLeftTree, which reloads the tree and reselects the node stored in
 * oldSelectEtype. Nodes with id "-1" or "-2" are treated as groups when querying but get no menu
 * commands and never match a search.
 */
namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Input;
    using System.Linq;
    using ClientCommonLibrary.Common;
    using Carpa.Collections;
using ArrayList = Carpa.Collections.ArrayList;
    using Carpa.Net;
    using Galbenia.Windows.Common;
    using Galbenia.Windows.Controls;
    using Galbenia.Windows;
    using Galbenia.Windows.Gaml;

    /// <summary>
    ///  权限设置.
    /// </summary>
    public class SetRightAction : PageAction<SetRightForm, IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy.SetRightServiceProxy>
    {
        /// <summary>
        /// 构造函数.
        /// </summary>
        /// <param name="form">窗口实例</param>
        public SetRightAction(SetRightForm form)
            : base(form)
        {
        }

        /// <summary>
        /// 构造函数.
        /// </summary>
        public SetRightAction()
            : base()
        {
        }

        /// <summary>
        /// 记录左侧树是否被选中
        /// </summary>
        private string oldSelectEtype;

        /// <summary>
        /// 加载设置窗口
        /// </summary>
        /// <returns>窗体对象</returns>
        protected override SetRightForm CreateForm()
        {
            // Builds the page's form from the layout file at this relative path.
            return GamlReader.LoadForm<SetRightForm>("SysMaintainManage/BusinessManage/SetRight.gaml");
        }

        /// <summary>
        /// 窗体初始化.
        /// </summary>
        public override void Initialize()
        {
            // The wheel handler goes on rightGrid only; listRightGrid keeps its normal wheel
            // behaviour.
            base.Initialize();
            Form.rightGrid.MouseWheel += new MouseWheelEventHandler(Form_MouseWheel);
        }

        /// <summary>
        /// 屏蔽权限表格的鼠标滚轮事件.
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">参数</param>
        internal void Form_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Marking the event handled keeps rightGrid from acting on the wheel.
            e.Handled = true;
        }

        /// <summary>
        /// 左侧树节点菜单显示.
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">参数</param>
        internal void groupMenu_OnOpening(object sender, EventArgs e)
        {
            // Needs a selected node and at least eight menu items. The two branches below treat
            // indexes 0–2 as group commands and 3–7 as operator commands.
            HashObject data = (HashObject)Form.userTree.SelectedNode.Data;
            // Both special ids hide all eight items, so the menu opens with none of these
            // commands.
            if (data.GetValue<string>("id", "-1") == "-1" || data.GetValue<string>("id", "-1") == "-2")
            {
                for (int i = 0; i < 8; i++)
                {
                    ((MenuItem)Form.groupMenu.Items[i]).IsVisible = false;
                }
            }
            else
            {
                // isGroup is compared as the string "1" here, while other handlers read the same
                // field as int or bool.
                bool isGroup = data.GetValue<string>("isGroup") == "1";
                for (int i = 0; i < 8; i++)
                {
                    ((MenuItem)Form.groupMenu.Items[i]).IsVisible = true;
                    // When the server context flag NotAffiliatedAgence is false, any item for
                    // which CheckSpecialChar reports a match between the comma list and the item
                    // text is hidden again right after being shown.
                    if (!AppUtils.ToBoolean(ServerContext["NotAffiliatedAgence"]))
                    {
                        if (CommonFunc.CheckSpecialChar("修改操作员,删除操作员", ((MenuItem)Form.groupMenu.Items[i]).Text))
                        {
                            ((MenuItem)Form.groupMenu.Items[i]).IsVisible = false;
                        }
                    }
                }

                // Group nodes then lose items 3–7 and operator nodes lose items 0–2, so each kind
                // keeps only its own three or five commands, less any hidden by the flag check.
                if (isGroup)
                {
                    for (int i = 3; i < 8; i++)
                    {
                        ((MenuItem)Form.groupMenu.Items[i]).IsVisible = false;
                    }
                }
                else
                {
                    for (int i = 0; i < 3; i++)
                    {
                        ((MenuItem)Form.groupMenu.Items[i]).IsVisible = false;
                    }
                }
            }
        }

        /// <summary>
        /// 窗体加载完成.
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">参数</param>
        internal void DoLoaded(object sender, EventArgs e)
        {
            // Starts on the "-1" node, then AfterDataBind marks every row already in rightGrid as
            // selected.
            Form.userTree.LocateNode("id", "-1");
            AfterDataBind();
        }

        /// <summary>
        /// 操作模式转换为大写字符
        /// </summary>
        /// <param name="cMode">操作模式</param>
        /// <returns>对应大写字符</returns>
        private char ModeToStr(OperationMode cMode)
        {
            // Only Add maps to 'A'; every other mode, including the Cancel passed by
            // ChangeRightGridDoubleRowData, maps to 'D'.
            return cMode == OperationMode.Add ? 'A' : 'D';
        }

        /// <summary>
        /// 选择节点是操作权限节点
        /// </summary>
        /// <param name="treeNode">树节点</param>
        /// <returns>是否操作权限节点</returns>
        private bool UserNodeIsRight(TreeNode treeNode)
        {
            // With no node selected there is nothing to edit, so double-click handlers return
            // early.
            if (treeNode == null)
            {
                return false;
            }

            HashObject data = (HashObject)treeNode.Data;
            string caption = treeNode.Text;

            // Rights can be edited only on group nodes: operators (isGroup "0") are refused, and
            // the two fixed nodes are recognised by caption rather than id, so changing those
            // captions changes this check.
            if (caption == "权限组设置" || caption == "会计组" || data.GetValue<string>("isGroup") == "0")
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 根据是否选中设置权限表格已选项.
        /// </summary>
        /// <param name="isSelect">是否全选.</param>
        private void SetListRightGridSelect(bool isSelect)
        {
            // Writes the strings "1" or "0" into every detail row's select field, used by
            // ChangeRightGridDoubleRowData to keep the detail rows in step with their function
            // row.
            var dataSource = Form.listRightGrid.DataSource;
            if (isSelect)
            {
                for (int i = 0; i < dataSource.Count; i++)
                    ((HashObject)dataSource[i])["select"] = "1";
            }
            else
            {
                for (int i = 0; i < dataSource.Count; i++)
                    ((HashObject)dataSource[i])["select"] = "0";
            }

            // The edits are made on the row objects; assigning the same list back is how the grid
            // is made to show them.
            Form.listRightGrid.DataSource = dataSource;
        }

        /// <summary>
        /// 批量加入或删除权限
        /// </summary>
        /// <param name="isSelect">是否选中</param>
        private void ModifyRightAll(bool isSelect)
        {
            // Same 'A'/'D' codes as ModeToStr: 'A' grants, 'D' revokes.
            char cMode = isSelect ? 'A' : 'D';
            // Requires a selected node; the batch always targets that node's id.
            string id = ((HashObject)Form.userTree.SelectedNode.Data).GetValue<string>("id");

            // Reports the message when the server says the group no longer exists, e.g. after it
            // was deleted from another client.
            UIUtils.CheckError(!Service.CheckGroupIsExists(id), string.Format("权限组{0}已经不存在，设置失败。", Form.userTree.SelectedNode.Text));

            // Collects the functionno of every row now in rightGrid, so the batch covers only the
            // functions shown for the current module.
            ArrayList functionnos = new ArrayList();
            foreach (HashObject rowData in Form.rightGrid.DataSource)
            {
                functionnos.Add(rowData.GetValue<string>("functionno"));
            }

            // Both grids change only in the callback, after the server call returns; each row's
            // select field gets the same bool.
            Service.ModifyRightAll(cMode, id, functionnos,
                delegate
                {
                    SetGridAllSelect(Form.rightGrid, isSelect);
                    SetGridAllSelect(Form.listRightGrid, isSelect);
                });
        }

        /// <summary>
        /// 设置全选
        /// </summary>
        /// <param name="grid">表格控件</param>
        /// <param name="isSelect">是否全选</param>
        private void SetGridAllSelect(DataGrid grid, bool isSelect)
        {
            var rowList = grid.DataSource;
            foreach (HashObject rowData in rowList)
            {
                // Stores a bool, whereas other paths store "1"/"0" strings or the int 1;
                // OnListRightDoubleClick accepts either "0" or "false" as unselected.
                rowData["select"] = isSelect;
            }

            // Rebinding would lose the current row, so its index is saved and restored: a
            // selection on row 5 stays on row 5.
            int tmpRow = grid.SelectedRowIndex;
            grid.DataSource = rowList;
            grid.SelectedRowIndex = tmpRow;
        }

        /// <summary>
        /// 设置左侧树数据源
        /// </summary>
        /// <param name="isGroup">是否加载群组</param>
        private void SetUserTreeDataSource(bool isGroup)
        {
            // Queued on the tree's dispatcher, so it runs after the current callback returns and
            // the new DataSource is in place.
            Form.userTree.Dispatcher.BeginInvoke(() =>
            {
                // 完成取数据之后恢复原来的选中状态
                SetSelectAll(false);
                // oldSelectEtype holds the id stored by the last OnTvLeftChanged, so the previous
                // selection survives a reload.
                TreeNode node = CommonFunc.FindNodeByDataField(Form.userTree.ChildNodes, "id", oldSelectEtype);
                // Skips reassigning a node already selected, avoiding an extra change event and
                // reload of the right grid.
                if (node != null && node != Form.userTree.SelectedNode)
                {
                    Form.userTree.SelectedNode = node;
                }

                // If the stored id is gone, e.g. the selected group was just deleted, the fallback
                // is the "-1" node for group refreshes and the "-2" node for operator refreshes.
                if (node == null)
                {
                    if (isGroup)
                    {
                        Form.userTree.LocateNode("id", "-1");
                    }
                    else
                    {
                        Form.userTree.LocateNode("id", "-2");
                    }
                }
            });
        }

        /// <summary>
        /// 刷新左侧树
        /// </summary>
        /// <param name="isGroup">是否加载群组</param>
        private void RefreshLeftTree(bool isGroup)
        {
            // Both flags fetch the same tree; isGroup only chooses the fallback node in
            // SetUserTreeDataSource.
            Service.GetLeftTree(
                delegate(IHashObject result)
                {
                    Form.userTree.DataSource = result;
                    SetUserTreeDataSource(isGroup);
                });
        }

        /// <summary>
        /// 新建权限组
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">参数</param>
        internal void OnNewGroupClick(object sender, EventArgs e)
        {
            // Add mode sends no name, memo or id; the dialog starts empty.
            IHashObject param = new HashObject();
            param.Add("cMode", OperationMode.Add);
            ShowRightGroupInput(param);
        }

        /// <summary>
        /// 新建操作员
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">参数</param>
        internal void OnNewUserClick(object sender, EventArgs e)
        {
            // When CheckUserCount returns false the operator limit is reached, so the message is
            // shown and no dialog opens.
            if (!Service.CheckUserCount())
            {
                Galbenia.Windows.Common.MessageBox.Show("当前账套操作员数已达最大用户数上限，不能继续。");
                return;
            }

            // Default group for the new operator: the selected group's id, or the parent group of
            // a selected operator, otherwise 0.
            int iGroupId = 0;
            if (Form.userTree.SelectedNode != null)
            {
                var rowData = (HashObject)Form.userTree.SelectedNode.Data;
                string id = rowData.GetValue<string>("id");

                if (id != "-1" && id != "-2")
                {
                    if (AppUtils.ToInt32(rowData["isGroup"]) == 1)
                        iGroupId = AppUtils.ToInt32(rowData["id"]);
                    else
                    {
                        // Operator nodes are expected to sit under a group node, so the parent's
                        // id is taken.
                        rowData = (HashObject)Form.userTree.SelectedNode.ParentNode.Data;
                        iGroupId = AppUtils.ToInt32(rowData["id"]);
                    }
                }
            }

            // A negative id can come from an operator whose parent is a special node, e.g. parent
            // "-2" gives -2, which becomes 0 here.
            if (iGroupId < 0)
            {
                iGroupId = 0;
            }

            // PageParams are filled before the form is shown; an empty OperatorId marks a new
            // operator.
            OperatorInfoAction action = new OperatorInfoAction();
            action.PageParams["OperatorId"] = ""; // 传入操作员编号
            action.PageParams["DefaultGroupId"] = iGroupId; // 传入默认权限组编号
            action.PageParams["IsManager"] = false; // 设置是否是管理员
            action.Form.ShowModal();
            // After Ok the tree is reloaded with the operator fallback, so the "-2" node is chosen
            // if the old selection is gone.
            action.Form.Ok += (ss, ee) => { RefreshLeftTree(false); };
        }

        /// <summary>
        /// 设置全选操作按钮有效性.
        /// </summary>
        /// <param name="isEnabled">按钮有效性</param>
        private void SetSelectAll(bool isEnabled)
        {
            // Both batch buttons are always switched together.
            Form.allClear.IsEnabled = isEnabled;
            Form.allSelect.IsEnabled = isEnabled;
        }

        /// <summary>
        /// 左侧树更改后.
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">参数</param>
        internal void OnTvLeftChanged(object sender, EventArgs e)
        {
            // Nothing to load when the selection is cleared, e.g. while the tree rebinds.
            if (Form.userTree.SelectedNode == null)
            {
                return;
            }

            string text = Form.userTree.SelectedNode.Text;
            var hoLeft = (HashObject)Form.userTree.SelectedNode.Data;
            oldSelectEtype = hoLeft.GetValue<string>("id");    // 记录名字左侧树哪个节点
            // Both the tip visibility and the tip text come from the node's own data fields
            // tipIsVisible and tipText.
            Form.lbLeft.IsVisible = hoLeft.GetValue<bool>("tipIsVisible");
            // isAllSelect defaults to false, so nodes without the field leave the batch buttons
            // disabled.
            SetSelectAll(hoLeft.GetValue<bool>("isAllSelect", false));
            // Both branches reload the function grid; only the label text update differs.
            if (Form.lbLeft.IsVisible)
            {
                Form.lbLeft.Text = hoLeft.GetValue<string>("tipText", "");
                OnTvRightChanged(sender, e);
            }
            else
            {
                OnTvRightChanged(sender, e);
            }
        }

        /// <summary>
        /// 右及模块树改变时.
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">参数</param>
        internal void OnTvRightChanged(object sender, EventArgs e)
        {
            // Module "0" is sent when no module node is selected.
            string module;
            if (Form.moduleTree.SelectedNode == null)
            {
                module = "0";
            }
            else
            {
                module = ((HashObject)Form.moduleTree.SelectedNode.Data).GetValue<string>("id");
            }

            // Defaults used with no left selection: group "0" as a group query with an empty
            // operator id.
            string group = "0";
            int isGroup = 1;
            string operId = "";
            if (Form.userTree.SelectedNode != null)
            {
                HashObject hoLeft = (HashObject)Form.userTree.SelectedNode.Data;
                isGroup = hoLeft.GetValue<int>("isGroup");
                group = operId = hoLeft.GetValue<string>("id");
                // The special ids are forced to group queries, so int.Parse below receives -1 or
                // -2.
                if (group == "-1" || group == "-2") isGroup = 1;
            }

            // For a group node with id "12" the call is (module, "12", 12, 1); for an operator
            // with id "5" and isGroup 0 it is (module, "5", 0, 0). int.Parse throws if a group id
            // is not numeric.
            Service.DisplayGridTop(
                module,
                operId, // 如果isGroup是0则传入操作员ID
                isGroup == 0 ? 0 : int.Parse(group),
                isGroup,
                delegate(IList result)
                {
                    Form.rightGrid.DataSource = result;
                });
        }

        /// <summary>
        /// 功能表格发生变化时.
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">参数</param>
        internal void OnGridTopChanged(object sender, EventArgs e)
        {
            // Reads the left node the same way as OnTvRightChanged so both grids query the same
            // target.
            string group = "0";
            int isGroup = 1;
            string operId = "";

            var rowData = Form.rightGrid.SelectedRowData;
            // With no function row selected, the label and detail grid keep their previous
            // contents.
            if (rowData == null)
            {
                return;
            }

            string functionno = rowData.GetValue<string>("functionno");
            // The label changes before the detail query, even if it later returns nothing.
            Form.lbRight.Text = string.Format("选择功能模块: {0}", rowData.GetValue<string>("caption"));

            if (Form.userTree.SelectedNode != null)
            {
                HashObject hoLeft = (HashObject)Form.userTree.SelectedNode.Data;
                isGroup = hoLeft.GetValue<int>("isGroup");
                group = operId = hoLeft.GetValue<string>("id");
                if (group == "-1" || group == "-2") isGroup = 1;
            }

            // A row with an empty functionno has no detail items, so the detail grid's columns are
            // cleared instead of querying.
            if (functionno != "")
            {
                Service.GetDetailLimit(
                    int.Parse(functionno),
                    isGroup == 0 ? 0 : int.Parse(group),
                    operId,
                    isGroup,
                    delegate(IList result)
                    {
                        // The detail row index is kept across the reload, so repeated
                        // double-clicks stay on the same item.
                        int tmpRow = Form.listRightGrid.SelectedRowIndex;
                        Form.listRightGrid.DataSource = result;
                        Form.listRightGrid.SelectedRowIndex = tmpRow;
                    });
            }
            else
            {
                Form.listRightGrid.Columns.Clear();
            }
        }

        /// <summary>
        /// 批量加入权限.
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">参数</param>
        internal void OnAllClick(object sender, EventArgs e)
        {
            // Grants every function listed in rightGrid to the selected group.
            ModifyRightAll(true);
        }

        /// <summary>
        /// 批量删除权限.
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">参数</param>
        internal void OnClearClick(object sender, EventArgs e)
        {
            // Revokes every function listed in rightGrid from the selected group.
            ModifyRightAll(false);
        }

        /// <summary>
        /// 修改权限组名称.
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">参数</param>
        internal void OnModifyGroup(object sender, EventArgs e)
        {
            string name = Form.userTree.SelectedNode.Text;
            string id = ((HashObject)Form.userTree.SelectedNode.Data).GetValue<string>("id");

            // The group captioned 会计组 cannot be renamed; it is matched by caption, not id.
            UIUtils.CheckError(name == "会计组", string.Format("“{0}”不能被修改。", name));

            // The existence check runs before the dialog opens, so a group deleted elsewhere
            // cannot be edited.
            UIUtils.CheckError(!Service.CheckGroupIsExists(id), string.Format("权限组{0}已经不存在，不能修改。", name));

            IHashObject param = new HashObject();
            // Edit mode hands the current name, memo and id to the dialog for prefilling.
            param.Add("cMode", OperationMode.Edit);
            param.Add("name", name);
            param.Add("memo", ((HashObject)Form.userTree.SelectedNode.Data).GetValue<string>("memo"));
            param.Add("id", id);
            ShowRightGroupInput(param);
        }

        /// <summary>
        /// 显示设置窗体
        /// </summary>
        /// <param name="param">参数</param>
        private void ShowRightGroupInput(IHashObject param)
        {
            // Shared by new, edit and copy; the caller's param object becomes the dialog's
            // PageParams as is.
            RightGroupInputAction action = new RightGroupInputAction();
            action.PageParams = param;
            action.ExecuteModal();
            action.Form.Ok += (o, c) =>
            {
                // For copies, the source group is checked against the server again when Ok fires,
                // before the tree reload.
                if (param.GetValue<OperationMode>("cMode") == OperationMode.Copy)
                {
                    string name = Form.userTree.SelectedNode.Text;
                    string id = ((HashObject)Form.userTree.SelectedNode.Data).GetValue<string>("id");

                    UIUtils.CheckError(!Service.CheckGroupIsExists(id), string.Format("权限组{0}已经不存在，不能复制。", name));
                }

                // Reloads with the group fallback, so the "-1" node is chosen if the old selection
                // is gone.
                RefreshLeftTree(true);
            };
        }

        /// <summary>
        /// 删除权限组名称.
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">参数</param>
        internal void OnDeleteGroup(object sender, EventArgs e)
        {
            string name = Form.userTree.SelectedNode.Text;
            string id = ((HashObject)Form.userTree.SelectedNode.Data).GetValue<string>("id");

            // The group captioned 会计组 cannot be deleted.
            UIUtils.CheckError(name == "会计组" , string.Format("“{0}”不能被删除。", name));

            Galbenia.Windows.Common.MessageBox.ConfirmOk(string.Format("确定要删除权限组“{0}”？删除后不能恢复。", name), () =>
            {
                // Checked only after the user confirms, so it reflects the server at that moment.
                UIUtils.CheckError(!Service.CheckGroupIsExists(id), string.Format("权限组{0}已经不存在，删除失败。", name));

                Service.DeleteGroup(name, id,
                    delegate(int result)
                    {
                        // A result of zero or more counts as success; a negative result shows
                        // nothing here and the tree is not reloaded.
                        if (result >= 0)
                        {
                            Galbenia.Windows.Common.MessageBox.Show(string.Format("删除权限组“{0}”成功。", name), () =>
                                {
                                    RefreshLeftTree(true);
                                });
                        }
                    });
            });
        }

        /// <summary>
        /// 复制权限组名称.
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">参数</param>
        internal void OnCopyGroup(object sender, EventArgs e)
        {
            string name = Form.userTree.SelectedNode.Text;
            string id = ((HashObject)Form.userTree.SelectedNode.Data).GetValue<string>("id");

            IHashObject param = new HashObject();
            // Copy passes the source group's name, memo and id, the same fields as edit.
            param.Add("cMode", OperationMode.Copy);
            param.Add("name", name);
            param.Add("memo", ((HashObject)Form.userTree.SelectedNode.Data).GetValue<string>("memo"));
            param.Add("id", id);
            ShowRightGroupInput(param);
        }

        /// <summary>
        /// 删除操作员.
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">参数</param>
        internal void OnDeleteUser(object sender, EventArgs e)
        {
            string name = Form.userTree.SelectedNode.Text;
            string id = ((HashObject)Form.userTree.SelectedNode.Data).GetValue<string>("id");
            
            Galbenia.Windows.Common.MessageBox.ConfirmOk(string.Format("确定要删除操作员[{0}]？", name), () =>
            {
                // An operator may not delete itself: the node id is compared with the value of the
                // form's currOperatorId control.
                UIUtils.CheckError(id == ((EditControl)Form.currOperatorId).Value.ToString(), "只能删除其他操作员，不能删除自己。");
                // Operators whose isManager field is "1" cannot be deleted.
                UIUtils.CheckError(((HashObject)Form.userTree.SelectedNode.Data).GetValue<string>("isManager") == "1", string.Format("操作员[{0}]已设置为会计主管，不能被删除。", name));
                
                Service.DeleteUser(id, name,
                    delegate(IHashObject result)
                    {
                        // A negative errCode shows the server's errMsg instead of the success
                        // message.
                        UIUtils.CheckError(result.GetValue<int>("errCode") < 0, result.GetValue<string>("errMsg"));
                        Galbenia.Windows.Common.MessageBox.Show(string.Format("删除操作员[{0}]成功。", name), () =>
                        {
                            // Each reload fetches the tree again; since the deleted operator's id
                            // is no longer found, each falls back to its own special node.
                            RefreshLeftTree(true);
                            RefreshLeftTree(false);
                        });
                    });
            });
        }
         
        /// <summary>
        /// 设置权限组.
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">参数</param>
        internal void OnSetGroup(object sender, EventArgs e)
        {
            // Fetches the operator's current groups, passes them to the group picker as XML, then
            // saves the picker's result as XML in the same shape.
            string name = Form.userTree.SelectedNode.Text;
            HashObject data = (HashObject)Form.userTree.SelectedNode.Data;
            IHashObject param = new HashObject();

            string sOperatorId = data.GetValue<string>("id", "");
            Service.GetOperatorGroup(
                sOperatorId,
                delegate(IList result)
                {
                    IHashObject hohot;
                    // Built as <Root> plus one <Record GroupId="n" /> per group; groups 3 and 8
                    // give <Root><Record GroupId="3" /><Record GroupId="8" /></Root>.
                    System.Text.StringBuilder Xml = new System.Text.StringBuilder();
                    Xml.Append("<Root>");
                    foreach (var tmp in result)
                    {
                        // Each row is cast with as, so the loop expects HashObject rows carrying
                        // groupid.
                        hohot = tmp as HashObject;
                        Xml.Append("<Record ");
                        Xml.Append(string.Format("GroupId=\"{0}\"{1}"                            
                            , AppUtils.ToInt32(hohot["groupid"])
                            , " "
                            ));
                        Xml.Append("/>");
                    }

                    Xml.Append("</Root>");

                    param["userid"] = sOperatorId;
                    param["name"] = name;
                    // isManager is read as bool here, while OnModifyUser compares it to the int 1.
                    param["isManager"] = data.GetValue<bool>("isManager");
                    param["GroupXml"] = Xml.ToString();
                    SelectGroupAction action = new SelectGroupAction();
                    action.PageParams = (IHashObject)param;
                    action.ExecuteModal();

                    var selectForm = action.Form;
                    selectForm.Ok += (o, c) =>
                    {
                        // The picker's selected rows replace the server list, and the same
                        // StringBuilder is cleared and reused.
                        result = (IList)selectForm.selectValue.Value;
                        Xml.Clear();
                        Xml.Append("<Root>");
                        foreach (var tmp in result)
                        {
                            hohot = tmp as HashObject;
                            Xml.Append("<Record ");
                            // The picker's rows carry the group id in "id", not "groupid" as the
                            // server rows do.
                            Xml.Append(string.Format("GroupId=\"{0}\"{1}"
                                , AppUtils.ToInt32(hohot["id"])
                                , " "
                                ));
                            Xml.Append("/>");
                        }

                        Xml.Append("</Root>");

                        Service.SaveOperatorRightGroup(
                            sOperatorId,
                            Xml.ToString(),
                            () =>
                            {
                                // Reloads with the group fallback once the save completes.
                                RefreshLeftTree(true);
                            });
                    };
                });
        }

        /// <summary>
        /// 清空操作员密码
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">参数</param>
        internal void OnClearPassword(object sender, EventArgs e)
        {
            Galbenia.Windows.Common.MessageBox.ConfirmOk(string.Format("请确认是否真的要清空操作员[{0}]的密码？", Form.userTree.SelectedNode.Text), () =>
            {
                // The operator id is read from the node selected when the user confirms.
                string beClean = ((HashObject)Form.userTree.SelectedNode.Data).GetValue<string>("id");
                Service.ClearPassword(beClean, Form.userTree.SelectedNode.Text, delegate(int result)
                {
                    // The result value is not examined; the message uses the node text at the time
                    // the callback runs.
                    Galbenia.Windows.Common.MessageBox.Show(string.Format("已经清空操作员[{0}]的密码。", Form.userTree.SelectedNode.Text));
                });
            });
        }

        /// <summary>
        /// 设置更改操作员为管理员.
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">参数</param>
        internal void OnSetManager(object sender, EventArgs e)
        {
            HashObject data = (HashObject)Form.userTree.SelectedNode.Data;
            // The result's retCode decides success; a negative value shows errMsg and leaves the
            // tree untouched.
            Service.SetManager(data.GetValue<string>("id", ""), delegate(IHashObject result)
                {
                    if (AppUtils.ToInt32(result["retCode"]) >= 0)
                    {
                        // CurrOperatorIsAdmin becomes true only when the new manager is the
                        // signed-in operator; any other choice sets it to false.
                        if (data.GetValue<string>("id", "") == GlobalStaticParams.CurrOperatorId)
                            GlobalStaticParams.CurrOperatorIsAdmin = true;
                        else
                            GlobalStaticParams.CurrOperatorIsAdmin = false;

                        // Two reloads, one per fallback flag, so the changed manager icon shows in
                        // the tree.
                        RefreshLeftTree(true);
                        RefreshLeftTree(false);
                    }
                    else
                    {
                        Galbenia.Windows.Common.MessageBox.Show(result.GetValue<string>("errMsg"));
                    }
                });
        }

        /// <summary>
        /// 权限界面双击后.
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">参数</param>
        internal void OnRightGridDoubleClick(object sender, EventArgs e)
        {
            // Only editable group nodes accept a function toggle; operators and the fixed nodes
            // are ignored.
            if (!UserNodeIsRight(Form.userTree.SelectedNode))
            {
                return;
            }

            var nodeData = (HashObject)Form.userTree.SelectedNode.Data;
            var rowData = Form.rightGrid.SelectedRowData;
            if (rowData == null)
                return;
            // The group id is read as int, defaulting to 0 if missing.
            int groupid = nodeData.GetValue<int>("id", 0);
            CheckLimitFun(rowData, groupid);
        }

        /// <summary>
        /// 选择权限时另外2种需要处理特殊情况
        /// </summary>
        /// <param name="rowData">权限数据</param>
        /// <param name="id">权限组ID</param>
        private void ChangeRightGridDoubleRowData(IHashObject rowData, int id)
        {
            // A row without a functionno cannot be toggled.
            string functionno = rowData.GetValue<string>("functionno", "");
            if (functionno == "")
            {
                return;
            }

            OperationMode cMode;
            // A selected row is cancelled and cleared, any other is added and set to "1"; every
            // detail row is switched to match.
            if (rowData.GetValue<string>("select", "0") == "1")
            {
                cMode = OperationMode.Cancel;
                rowData["select"] = "0";
                SetListRightGridSelect(false);
            }
            else
            {
                cMode = OperationMode.Add;
                rowData["select"] = "1";
                SetListRightGridSelect(true);
            }

            // The server call is not awaited: the empty callback means the row is updated locally
            // right away.
            Service.ModifyOneRowRight(ModeToStr(cMode), id, int.Parse(functionno), () => { });

            // Writes the changed row back so rightGrid shows it without a reload.
            Form.rightGrid.ModifySelectedRowData(rowData);
        }

        /// <summary>
        /// 双击授权记录.
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">参数</param>
        internal void OnListRightDoubleClick(object sender, EventArgs e)
        {
            var detailRowData = Form.listRightGrid.SelectedRowData;
            // Requires a detail row and an editable group node.
            if (detailRowData == null || !UserNodeIsRight(Form.userTree.SelectedNode))
            {
                return;
            }

            var rowData = Form.rightGrid.SelectedRowData;
            var tnData = (HashObject)Form.userTree.SelectedNode.Data;
            // If the parent function is not yet granted ("0" or "false"), SetDetailRight grants it
            // first and the function row is marked "1" locally.
            if (rowData.GetValue<string>("select", "0") == "0" || rowData.GetValue<string>("select").ToLower() == "false")
            {
                Service.SetDetailRight(AppUtils.ToInt32(tnData["id"]), AppUtils.ToInt32(rowData["functionno"]));
                rowData["select"] = "1";
                Form.rightGrid.ModifySelectedRowData(rowData);
            }

            // The detail change is sent before the local flag flips; detailno defaults to 1 when
            // missing.
            Service.ModifyDetailLimit(
                tnData.GetValue<int>("id", 0),
                rowData.GetValue<string>("functionno", ""),
                detailRowData.GetValue<int>("detailno", 1),
                delegate
                {
                });

            // The local bool is flipped on its own; its new value drives the paired-item logic
            // below.
            bool val = !detailRowData.GetValue<bool>("select", false);
            detailRowData["select"] = val;
            Form.listRightGrid.ModifySelectedRowData(detailRowData);

            int detailno = detailRowData.GetValue<int>("detailno", 1);
            // Items 11 and 143 are linked: turning 11 off also turns 143 off, and turning 143 on
            // also turns 11 on. For example, clearing 11 finds the 143 row; if it is still true it
            // is set false, sent, and redrawn.
            if (detailno.In(11, 143))
            {
                if (detailno == 11 && val)
                {
                    // 导出权限和高级导出有强制依赖关系, 不用修改相邻项
                    return;
                }

                if (detailno == 143 && !val)
                {
                    // 同上
                    return;
                }

                int index = -1;
                if (detailno == 11) index = FindDetailno(143);
                else index = FindDetailno(11);

                // If the partner row is not in the grid, only the clicked item changes.
                if (index < 0)
                {
                    // 请求的记录不存在
                    return;
                }

                var reData = Form.listRightGrid.GetRowData(index);
                // A partner already in the new state needs no extra server call.
                if (reData.GetValue<bool>("select") == val)
                {
                    // 同上
                    return;
                }

                reData["select"] = val;
                Service.ModifyDetailLimit(
                    tnData.GetValue<int>("id", 0),
                    rowData.GetValue<string>("functionno", ""),
                    reData.GetValue<int>("detailno", 1),
                    delegate
                    {
                    });

                // Redraws the partner row at its index; the index comes from FindDetailno over the
                // same DataSource.
                Form.listRightGrid.ModifyRowData(index, reData, true);
            }
        }

        /// <summary>
        /// 查找细分项
        /// </summary>
        /// <param name="detailno">细分项编号</param>
        /// <returns>下标</returns>
        private int FindDetailno(int detailno)
        {
            // Linear search returning the index of the first row with the given detailno, or -1 if
            // none; this index is used directly with GetRowData.
            var dataSource = Form.listRightGrid.DataSource.Cast<IHashObject>().ToList();
            for (int i = 0; i < dataSource.Count(); i++)
            {
                if (dataSource[i].GetValue<int>("detailno") == detailno)
                    return i;
            }

            return -1;
        }

        /// <summary>
        /// 左权限组树呈现.
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">参数</param>
        internal void OnUserTreeNodeRendering(object sender, TreeNodeRenderingEventArgs e)
        {
            HashObject data = (HashObject)e.Node.Data;
            // Groups get the group icon; operators get one icon if isManager is true and another
            // otherwise.
            if (data.GetValue<bool>("isGroup"))
            {
                e.Icon = "/ClientCommonLibrary;component/Images/group.png";
            }
            else
            {
                e.Icon = data.GetValue<bool>("isManager") ? "/ClientCommonLibrary;component/Images/allmodule.png" : "/ClientCommonLibrary;component/Images/user.png";
            }

            // Every node is expanded as it renders, so the whole tree opens fully.
            e.Node.IsExpanded = true;
        }

        /// <summary>
        /// 右权限树呈现.
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">参数</param>
        internal void onModuleNodeRendering(object sender, TreeNodeRenderingEventArgs e)
        {
            // All module nodes share one icon and render expanded.
            e.Icon = "/ClientCommonLibrary;component/Images/module.png";
            e.Node.IsExpanded = true;
        }

        /// <summary>
        /// 退出窗口.
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">参数</param>
        internal void OnExitFormClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        /// <summary>
        /// 选择权限前根据情况弹出提示框.
        /// </summary>
        /// <param name="rowData">权限数据</param>
        /// <param name="groupid">权限组ID</param>
        private void CheckLimitFun(IHashObject rowData, int groupid)
        {
            // Function 1984 and 1974 are paired: clearing 1984 while the group holds 1974, or
            // selecting 1974 while the group lacks 1984, first shows a notice and toggles only
            // after it closes; every other case toggles at once.
            int functionno = rowData.GetValue<int>("functionno");
            bool select = rowData.GetValue<bool>("select");
            // select is read as a bool here, so the current state decides which notice applies.
            if (functionno == 1984 && select)
            {
                if (Service.CheckFun("1974", groupid.ToString()))
                {
                    Galbenia.Windows.Common.MessageBox.Show("取消该权限后，系统将自动取消单据审核中心的权限。", () =>
                    {
                        ChangeRightGridDoubleRowData(rowData, groupid);
                    });
                }
                else
                {
                    this.ChangeRightGridDoubleRowData(rowData, groupid);
                }
            }
            else if (functionno == 1974 && !select)
            {
                if (!Service.CheckFun("1984", groupid.ToString()))
                {
                    Galbenia.Windows.Common.MessageBox.Show("选择了单据审核中心权限后,系统将自动选择可以查看其他操作员录入的单据的权限。", () =>
                    {
                        ChangeRightGridDoubleRowData(rowData, groupid);
                    });
                }
                else
                {
                    this.ChangeRightGridDoubleRowData(rowData, groupid);
                }
            }
            else
            {
                this.ChangeRightGridDoubleRowData(rowData, groupid);
            }
        }

        /// <summary>
        /// 数据绑定后处理. 
        /// </summary>
        private void AfterDataBind()
        {
            // Marks every row with the int 1 and rebinds; it runs once from DoLoaded, so only rows
            // already loaded then are affected.
            for (int i = 0; i < Form.rightGrid.RowCount; i++)
            {
                ((IHashObject)Form.rightGrid.DataSource[i])["select"] = 1;
            }

            Form.rightGrid.DataSource = Form.rightGrid.DataSource;
        }

        /// <summary>
        /// 帮助.
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">参数</param>
        internal void DoHelpClick(object sender, EventArgs e)
        {
            // Opens the help topic at this path.
            AppUtils.ExecHelp("文件/操作员授权", false);
        }

        /// <summary>
        /// 用户按下搜索框的键盘.
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">参数</param>
        internal void edtLoaction_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter runs the same search as the search button.
            if (e.Key == Key.Enter) LocationOperator(Form.edtLoaction.Text.Trim());
        }

        /// <summary>
        /// 按下搜索键.
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">参数</param>
        internal void btnSearch_Click(object sender, EventArgs e)
        {
            LocationOperator(Form.edtLoaction.Text.Trim());
        }

        /// <summary>
        /// 定位操作员.
        /// </summary>
        /// <param name="szFullName">要定位的操作员名字</param>
        private void LocationOperator(string szFullName)
        {
            // A blank query does nothing.
            if (string.IsNullOrEmpty(szFullName.Trim()))
            {
                return;
            }

            // Keeps the first match anywhere but prefers the first match after the selected node,
            // so repeated searches step through matches. With matches A, B, C and B selected, C is
            // chosen; with C selected nothing follows, so A is chosen.
            List<TreeNode> lstTn = Form.userTree.ChildNodes.ToAllList();
            TreeNode tn = null;
            bool bTag = false;
            foreach (TreeNode item in lstTn)
            {
                if (tn == null && CheckMatch(item, szFullName)) tn = item;
                if (bTag)
                {
                    if (CheckMatch(item, szFullName))
                    {
                        tn = item;
                        break;
                    }
                }

                if (item == Form.userTree.SelectedNode) bTag = true;
            }

            if (tn != null)
            {
                // The parent and grandparent are expanded so the found operator is visible; a
                // match always has a parent node here.
                tn.ParentNode.IsExpanded = true;
                if (tn.ParentNode.ParentNode != null)
                {
                    tn.ParentNode.ParentNode.IsExpanded = true;
                }

                Form.userTree.SelectedNode = tn;
            }

            // Focus returns to the search box so Enter can jump to the next match.
            Form.edtLoaction.Focus();
        }

        /// <summary>
        /// 进行匹配
        /// </summary>
        /// <param name="tn">树节点</param>
        /// <param name="szFullName">要匹配的记录</param>
        /// <returns>匹配结果</returns>
        private bool CheckMatch(TreeNode tn, string szFullName)
        {
            // Group nodes never match.
            if ((tn.Data as IHashObject).GetValue<bool>("isGroup"))
            {
                // 权限组
                return false;
            }
            // The two special nodes never match.
            if ((tn.Data as IHashObject).GetValue<string>("id").In("-1", "-2"))
            {
                // 权限设置和会计组
                return false;
            }

            // Case-insensitive substring match on the node text: "AB" matches "xaby".
            if (tn.Text.ToLower().Contains(szFullName.ToLower())) return true;
            return false;
        }

        /// <summary>
        /// 修改操作员资料.
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">参数</param>
        internal void OnModifyUser(object sender, EventArgs e)
        {
            HashObject data = (HashObject)Form.userTree.SelectedNode.Data;
            OperatorInfoAction action = new OperatorInfoAction();
            // An existing operator is edited by id; the default group is 0 and IsManager comes
            // from isManager equal to 1.
            action.PageParams["OperatorId"] = data.GetValue<string>("id"); // 传入操作员编号
            action.PageParams["DefaultGroupId"] = 0; // 传入默认权限组编号
            action.PageParams["IsManager"] = AppUtils.ToInt32(data["isManager"]) == 1; // 设置是否是管理员
            action.Form.ShowModal();
            // After Ok the tree reloads with the operator fallback.
            action.Form.Ok += (ss, ee) => { RefreshLeftTree(false); };
        }
    }
}
