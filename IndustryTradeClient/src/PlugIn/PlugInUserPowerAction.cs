/*
 * Drives a permission screen built from a tree of groups and operators (userTree), a module tree,
 * a grid of modules (rightGrid) and a grid of finer detail rights (listRightGrid). Selecting a
 * tree node reloads the module grid through Service.DisplayGridTop, and selecting a module row
 * loads the detail grid through Service.GetDetailLimit. Double-clicks and the select-all and clear
 * buttons send add ('A') or delete ('D') changes to the service and mirror them in each row's
 * "select" flag. Group and operator edits open modal forms whose Ok event calls RefreshLeftTree,
 * which rebinds the tree and reselects the node remembered in oldSelectEtype. The ids "-1" and
 * "-2" mark root nodes that are resolved to the manager id held in hfManagerID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Browser;
using System.Windows.Input;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls;
using IndustryTradeClient.SysMaintainManage.BusinessManage;
using IndustryTradeServer.PlugIn.Proxy;
namespace IndustryTradeClient.PlugIn
{
    /// <summary>
    /// Gets its controls from PlugInUserPowerForm and its server calls through Service, a
    /// PlugInUserPowerServiceProxy; CreateForm builds the form from its gaml layout.
    /// </summary>
    public class PlugInUserPowerAction : PageAction<PlugInUserPowerForm, PlugInUserPowerServiceProxy>
    {
        /// <summary>
        /// Id of the last selected user-tree node, kept as a string by OnTvLeftChanged so
        /// SetUserTreeDataSource can find that node again after the tree is reloaded.
        /// </summary>
        private string oldSelectEtype;

        public override void Initialize()
        {
            base.Initialize();
            // Wheel events over the module grid go to Form_MouseWheel, which marks each one
            // handled.
            Form.rightGrid.MouseWheel += new MouseWheelEventHandler(Form_MouseWheel);
        }

        internal void Form_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // A handled routed event stops bubbling, so parent elements do not get this wheel
            // input.
            e.Handled = true;
        }

        /// <summary>
        /// Sets which of the first eight context-menu items show for the selected node; it needs a
        /// selected node and at least eight menu items, with group actions at positions 0 to 2 and
        /// operator actions at 3 to 7.
        /// </summary>
        internal void groupMenu_OnOpening(object sender, EventArgs e)
        {
            HashObject node = (HashObject)Form.userTree.SelectedNode.Data;
            int i;
            // The two root nodes get every one of the eight items hidden.
            if ((node.GetValue<string>("id", "-1") == "-1") || (node.GetValue<string>("id", "-1") == "-2"))
            {
                for (i = 0; i < 8; i++)
                {
                    ((MenuItem)Form.groupMenu.Items[i]).IsVisible = false;
                }
            }
            else
            {
                bool isGroup = node.GetValue<string>("isGroup") == "1";
                for (i = 0; i < 8; i++)
                {
                    ((MenuItem)Form.groupMenu.Items[i]).IsVisible = true;
                    // When the server context value NotAffiliatedAgence is false, items whose text
                    // CheckSpecialChar matches against the listed captions stay hidden; the loops
                    // below only hide more, so this hiding is kept.
                    if (!AppUtils.ToBoolean(ServerContext["NotAffiliatedAgence"]))
                    {
                        if (CommonFunc.CheckSpecialChar("修改操作员,删除操作员", ((MenuItem)Form.groupMenu.Items[i]).Text))
                            ((MenuItem)Form.groupMenu.Items[i]).IsVisible = false;
                    }
                }

                // For example, a group node keeps items 0 to 2 and an operator node keeps items 3
                // to 7, less any item hidden above.
                if (isGroup)
                {
                    for (i = 3; i < 8; i++)
                    {
                        ((MenuItem)Form.groupMenu.Items[i]).IsVisible = false;
                    }
                }
                else
                {
                    for (i = 0; i < 3; i++)
                    {
                        ((MenuItem)Form.groupMenu.Items[i]).IsVisible = false;
                    }
                }
            }

        }
        /// <summary>
        /// Opens on root "-1", then AfterDataBind marks every module row as selected.
        /// </summary>
        internal void DoLoaded(object sender, EventArgs e)
        {
            Form.userTree.LocateNode("id", "-1");
            AfterDataBind();
        }
        /// <summary>
        /// Add maps to 'A'; every other mode, Edit and Copy included, maps to 'D'.
        /// </summary>
        private char ModeToStr(ClientCommonLibrary.Common.OperationMode cMode)
        {
            if (cMode == OperationMode.Add)
                return 'A';
            else
                return 'D';
        }

        /// <summary>
        /// Returns true only for a group node that is neither of the two fixed captions; a null
        /// node or a node whose isGroup is "0" gives false. The double-click handlers use it so
        /// rights change only on an ordinary group.
        /// </summary>
        private bool UserNodeIsRight(TreeNode treeNode)
        {
            if (treeNode == null)
            {
                return false;
            }
            HashObject node = (HashObject)treeNode.Data;
            string text = treeNode.Text;
            if ((text == "权限组设置")
                || (text == "会计组")
                || (node.GetValue<string>("isGroup") == "0")
                )
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes "1" or "0" into the select field of every detail row; an empty list is just
        /// rebound.
        /// </summary>
        private void SetListRightGridSelect(bool isSelect)
        {
            IList list = Form.listRightGrid.DataSource;
            int i;
            if (isSelect)
                for (i = 0; i < list.Count; i++)
                    ((HashObject)list[i])["select"] = "1";
            else
                for (i = 0; i < list.Count; i++)
                    ((HashObject)list[i])["select"] = "0";
            // Assigning the same list again rebinds the grid so it shows the changed flags.
            Form.listRightGrid.DataSource = list;
        }
        /// <summary>
        /// Grants ('A') or removes ('D') every listed module for the selected group in one service
        /// call. Nothing is sent when the module grid is empty, and both grids are updated only in
        /// the callback, once the service has answered.
        /// </summary>
        private void ModifyRightAll(bool isSelect)
        {
            char mode = isSelect ? 'A' : 'D';
            // Needs a selected tree node whose id reads as an int.
            int groupId = ((HashObject)Form.userTree.SelectedNode.Data).GetValue<int>("id");
            if (Form.rightGrid.DataSource.Count <= 0)
                return;
            Service.ModifyRightAll(mode, groupId, (IList)Form.rightGrid.DataSource, delegate
            {
                SetGridAllSelect(Form.rightGrid, isSelect);
                SetGridAllSelect(Form.listRightGrid, isSelect);
            });
        }

        /// <summary>
        /// Sets every row's select field, then rebinds the grid; the selected row index is saved
        /// and restored around the rebind so the highlighted row stays where it was.
        /// </summary>
        private void SetGridAllSelect(DataGrid grid, bool isSelect)
        {
            IList dbRecords = grid.DataSource;
            foreach (HashObject rec in dbRecords)
            {
                rec["select"] = isSelect;
            }
            int i = grid.SelectedRowIndex;
            grid.DataSource = dbRecords;
            grid.SelectedRowIndex = i;
        }

        /// <summary>
        /// Binds the new tree data, then queues the reselection with Dispatcher.BeginInvoke so it
        /// runs after this call returns, once the tree has taken the new data. The buttons are
        /// disabled first; OnTvLeftChanged enables them again from the next selected node.
        /// </summary>
        private void SetUserTreeDataSource(bool isGroup, IHashObject result)
        {
            Form.userTree.DataSource = result;
            Form.userTree.Dispatcher.BeginInvoke(delegate
            {
                SetSelectAll(false);
                // If the node with id oldSelectEtype is still present it is reselected, unless it
                // is already the selection.
                TreeNode selectNode = CommonFunc.FindNodeByDataField(Form.userTree.ChildNodes, "id", oldSelectEtype);
                if (selectNode != null && selectNode != Form.userTree.SelectedNode)
                    Form.userTree.SelectedNode = selectNode;
                // If that node is gone, selection falls back to root "-1" for a group refresh and
                // root "-2" for an operator refresh.
                if (selectNode == null)
                {
                    if (isGroup)
                        Form.userTree.LocateNode("id", "-1");
                    else
                        Form.userTree.LocateNode("id", "-2");
                }
            });
        }

        /// <summary>
        /// Fetches the tree asynchronously; isGroup only chooses the fallback root used when the
        /// old node is missing.
        /// </summary>
        private void RefreshLeftTree(bool isGroup)
        {
            Service.GetLeftTree(delegate(IHashObject result)
            {
                SetUserTreeDataSource(isGroup, result);
            });
        }

        /// <summary>
        /// Opens the group form in Add mode with no name, memo or id.
        /// </summary>
        internal void OnNewGroupClick(object sender, EventArgs e)
        {
            IHashObject param = new HashObject();
            param.Add("cMode", OperationMode.Add);
            ShowRightGroupInput(param);
        }
        /// <summary>
        /// Checks the user limit with a synchronous call first, then opens the operator form with a
        /// default group: the selected group's id, or the parent group's id when an operator is
        /// selected.
        /// </summary>
        internal void OnNewUserClick(object sender, EventArgs e)
        {
            if (!Service.CheckUserCount())
            {
                MessageBox.Show("当前账套操作员数已达最大用户数上限，不能继续。");
                return;
            }
            int n = 0;
            if (this.Form.userTree.SelectedNode != null)
            {
                HashObject node = (HashObject)Form.userTree.SelectedNode.Data;
                string s = node.GetValue<string>("id");
                if (s != "-1" || s != "-2")
                {
                    if (AppUtils.ToInt32(node["isGroup"]) == 1)
                        n = AppUtils.ToInt32(node["id"]);
                    else
                    {
                        node = (HashObject)Form.userTree.SelectedNode.ParentNode.Data;
                        n = AppUtils.ToInt32(node["id"]);
                    }
                }
            }
            // A negative id falls back to 0; for example, a selected root "-2" whose isGroup is 1
            // gives n = -2, which becomes 0.
            if (n < 0) n = 0;
            OperatorInfoAction inputForm = new OperatorInfoAction();
            inputForm.PageParams["OperatorId"] = "";
            inputForm.PageParams["DefaultGroupId"] = n;
            inputForm.PageParams["IsManager"] = false;
            inputForm.Form.ShowModal();
            // Saving the new operator reloads the tree, falling back to the operator root.
            inputForm.Form.Ok += (ss, ee) => {
                RefreshLeftTree(false);
            };
        }

        /// <summary>
        /// Adds records one at a time by calling itself with index + 1. Results -1 and -2 queue a
        /// message and go on, -3 stops the whole run with the limit message and then refreshes, and
        /// any other result goes on. After the last record all queued messages show together and
        /// the tree is refreshed. For example, results 0, -1, 0 leave one queued message, for the
        /// second record.
        /// </summary>
        private void GetAddResult(List<BaseInfo> records, int index, CommonClient.Message.MessageComm FMessageComm)
        {
            if (index < records.Count)
            {
                BaseInfo dbRec = records[index];
                int flagflg = Service.AddUserInfo(dbRec.TypeId, dbRec.FullName);
                if (flagflg == -1)
                {
                    FMessageComm.AddMsg(string.Format("职员[{0}]已被设置为操作员，无法再次增加。", dbRec.FullName));
                    GetAddResult(records, index + 1, FMessageComm);
                }
                else if (flagflg == -2)
                {
                    FMessageComm.AddMsg(string.Format("职员[{0}]已被分类，无法增加。", dbRec.FullName));
                    GetAddResult(records, index + 1, FMessageComm);
                }
                else if (flagflg == -3)
                {
                    MessageBox.Show("当前账套操作员数已达最大用户数上限，不能继续。", delegate
                    {
                        RefreshLeftTree(false);
                    });
                }
                else
                    GetAddResult(records, index + 1, FMessageComm);
            }
            else
            {
                if (FMessageComm.HasMsg())
                    FMessageComm.ShowErrorMsg();

                RefreshLeftTree(false);
            }
        }
        /// <summary>
        /// Enables or disables the select-all and clear buttons together.
        /// </summary>
        private void SetSelectAll(bool isEnabled)
        {
            Form.allClear.IsEnabled = isEnabled;
            Form.allSelect.IsEnabled = isEnabled;
        }

        /// <summary>
        /// Stores the node id in oldSelectEtype, shows or hides the tip label from the node's
        /// tipIsVisible field and sets the button state from isAllSelect (default false). It then
        /// reloads the module grid; both branches do that, and only the visible-label branch sets
        /// the tip text.
        /// </summary>
        internal void OnTvLeftChanged(object sender, EventArgs e)
        {
            if (Form.userTree.SelectedNode == null)
                return;
            string s = Form.userTree.SelectedNode.Text;
            HashObject node = (HashObject)Form.userTree.SelectedNode.Data;
            oldSelectEtype = node.GetValue<string>("id");
            Form.lbLeft.IsVisible = node.GetValue<bool>("tipIsVisible");
            SetSelectAll(node.GetValue<bool>("isAllSelect", false));
            if (Form.lbLeft.IsVisible)
            {
                Form.lbLeft.Text = node.GetValue<string>("tipText", "");
                OnTvRightChanged(sender, e);
            }
            else
                OnTvRightChanged(sender, e);
        }

        /// <summary>
        /// Builds the module-grid query: the module key comes from the module tree, or "" with no
        /// selection. The user and group ids come from the user tree.
        /// </summary>
        internal void OnTvRightChanged(object sender, EventArgs e)
        {
            string moduleKeyName;
            if (Form.moduleTree.SelectedNode == null)
                moduleKeyName = "";
            else
                moduleKeyName = ((HashObject)Form.moduleTree.SelectedNode.Data).GetValue<string>("managename", "");

            // Defaults used when no tree node is selected: group 0, treated as a group, with an
            // empty row id.
            string groupID = "0";
            int isGroup = 1;
            string OneRowID = "";
            if (Form.userTree.SelectedNode != null)
            {
                HashObject node = (HashObject)Form.userTree.SelectedNode.Data;
                isGroup = node.GetValue<int>("isGroup");
                groupID = OneRowID = node.GetValue<string>("id");
                // A root node is treated as a group, and the manager id replaces its id in both
                // values.
                if (groupID == "-1" || groupID == "-2")
                {
                    isGroup = 1;
                    groupID = OneRowID = Form.hfManagerID.Value.ToString();
                }
            }
            // An operator (isGroup 0) is sent with group id 0 and its own id as the row id; a
            // group is sent with its id in both. For example, a group node with id "5" sends row
            // id "5", group 5 and isGroup 1.
            Service.DisplayGridTop(moduleKeyName, OneRowID, isGroup == 0 ? 0 : AppUtils.ToInt32(groupID), isGroup,
                delegate(IList result)
                {
                    Form.rightGrid.DataSource = result;
                }
                );
        }
        /// <summary>
        /// Loads the detail rights for the selected module row, resolving the user and group ids
        /// the same way as OnTvRightChanged, and shows the row's caption in lbRight.
        /// </summary>
        internal void OnGridTopChanged(object sender, EventArgs e)
        {
            string groupID = "0";
            int isGroup = 1;
            string OneRowID = "";
            IHashObject gridTopRowData = Form.rightGrid.SelectedRowData;
            if (gridTopRowData == null)
                return;
            string moduleKeyName = gridTopRowData.GetValue<string>("managename");
            int moduleID = gridTopRowData.GetValue<int>("functionno", 0);
            Form.lbRight.Text = string.Format("选择功能模块: {0}", gridTopRowData.GetValue<string>("caption"));
            if (Form.userTree.SelectedNode != null)
            {
                HashObject node = (HashObject)Form.userTree.SelectedNode.Data;
                isGroup = node.GetValue<int>("isGroup");
                groupID = OneRowID = node.GetValue<string>("id");
                if (groupID == "-1" || groupID == "-2")
                {
                    isGroup = 1;
                    groupID = OneRowID = Form.hfManagerID.Value.ToString();
                }
            }
            // A functionno of 0 or a missing one means the module has no detail rights, so the
            // detail grid's columns are cleared and nothing is loaded.
            if (moduleID > 0)
            {
                Service.GetDetailLimit(moduleKeyName, moduleID, OneRowID, (isGroup == 0) ? 0 : AppUtils.ToInt32(groupID),
                    isGroup, delegate(IList result)
                        {
                            // The selected detail row index is kept across the rebind.
                            int idx = Form.listRightGrid.SelectedRowIndex;
                            Form.listRightGrid.DataSource = result;
                            Form.listRightGrid.SelectedRowIndex = idx;
                        });
            }
            else
                Form.listRightGrid.Columns.Clear();
        }
        /// <summary>
        /// Grants all listed modules to the selected group.
        /// </summary>
        internal void OnAllClick(object sender, EventArgs e)
        {
            ModifyRightAll(true);
        }
        /// <summary>
        /// Removes all listed modules from the selected group.
        /// </summary>
        internal void OnClearClick(object sender, EventArgs e)
        {
            ModifyRightAll(false);
        }
        /// <summary>
        /// Opens the group form in Edit mode, prefilled with the selected node's name, memo and id.
        /// </summary>
        internal void OnModifyGroup(object sender, EventArgs e)
        {
            string okText = Form.userTree.SelectedNode.Text;
            UIUtils.CheckError(okText == "会计组", string.Format("“{0}”不能被修改。", okText));
            // 实例化

            IHashObject param = new HashObject();
            param.Add("cMode", OperationMode.Edit);
            param.Add("name", okText);
            param.Add("memo", ((HashObject)Form.userTree.SelectedNode.Data).GetValue<string>("memo"));
            param.Add("id", ((HashObject)Form.userTree.SelectedNode.Data).GetValue<string>("id"));
            ShowRightGroupInput(param);
        }
        /// <summary>
        /// Shows the group form modally; its Ok event reloads the tree, falling back to the group
        /// root.
        /// </summary>
        private void ShowRightGroupInput(IHashObject param)
        {
            RightGroupInputAction inputForm = new RightGroupInputAction();
            inputForm.PageParams = param;
            inputForm.ExecuteModal();
            inputForm.Form.Ok += delegate(object o, CancelEventArgs c)
            {
                RefreshLeftTree(true);
            };
        }
        /// <summary>
        /// Deletes only after confirmation. The name used in the messages is read before the
        /// prompt, while the id is read from the selection inside the callback. The tree is
        /// refreshed only when the service returns a result of 0 or more.
        /// </summary>
        internal void OnDeleteGroup(object sender, EventArgs e)
        {
            string okText = Form.userTree.SelectedNode.Text;
            UIUtils.CheckError(okText == "会计组", string.Format("“{0}”不能被删除。", okText));

            MessageBox.ConfirmOk(string.Format("确定要删除权限组“{0}”？删除后不能恢复。", okText), delegate()
            {
                string IdEtype = ((HashObject)Form.userTree.SelectedNode.Data).GetValue<string>("id");
                Service.DeleteGroup(okText, IdEtype, delegate(int result)
                {
                    if (result >= 0)
                    {
                        string s = string.Format("删除权限组“{0}”成功。", okText);
                        MessageBox.Show(s, delegate()
                        {
                            RefreshLeftTree(true);
                        });
                    }
                });
            });
        }

        internal void OnCopyGroup(object sender, EventArgs e)
        {
            string okText = Form.userTree.SelectedNode.Text;
            IHashObject param = new HashObject();
            param.Add("cMode", OperationMode.Copy);
            param.Add("name", okText);
            param.Add("memo", ((HashObject)Form.userTree.SelectedNode.Data).GetValue<string>("memo"));
            param.Add("id", ((HashObject)Form.userTree.SelectedNode.Data).GetValue<string>("id"));
            ShowRightGroupInput(param);
        }
        /// <summary>
        /// Id and name are captured before the prompt. After a delete both the group and operator
        /// refreshes start; each runs asynchronously and reselects using its own fallback root.
        /// </summary>
        internal void OnDeleteUser(object sender, EventArgs e)
        {
            string name = Form.userTree.SelectedNode.Text;
            string id = ((HashObject)Form.userTree.SelectedNode.Data).GetValue<string>("id");
            MessageBox.ConfirmOk(string.Format("确定要删除操作员[{0}]？", name), delegate()
            {
                UIUtils.CheckError(id == Form.currOperatorId.Value.ToString(), "只能删除其他操作员，不能删除自己。");
                UIUtils.CheckError(((HashObject)Form.userTree.SelectedNode.Data).GetValue<string>("isManager") == "1", string.Format("操作员[{0}]已设置为会计主管，不能被删除。", name));
                Service.DeleteUser(id, name, delegate(IHashObject result)
                {
                    UIUtils.CheckError(result.GetValue<int>("errCode") < 0, result.GetValue<string>("errMsg"));
                    MessageBox.Show(string.Format("删除操作员[{0}]成功。", name), delegate()
                    {
                        RefreshLeftTree(true);
                        RefreshLeftTree(false);
                    });
                });
            });
        }
        /// <summary>
        /// Reads the operator's current groups, encodes them as XML for the selection form and
        /// saves the chosen groups when Ok is pressed. For example, groups 3 and 7 give
        /// &lt;Root&gt;&lt;Record GroupId="3" /&gt;&lt;Record GroupId="7" /&gt;&lt;/Root&gt;.
        /// </summary>
        internal void OnSetGroup(object sender, EventArgs e)
        {
            string name = Form.userTree.SelectedNode.Text;
            HashObject data = (HashObject)Form.userTree.SelectedNode.Data;
            HashObject param = new HashObject();
            string sOperatorId = data.GetValue<string>("id", "");
            Service.GetOperatorGroup(sOperatorId, delegate (IList result)
            {
                StringBuilder Xml = new StringBuilder();
                Xml.Append("<Root>");
                foreach (object record in result)
                {
                    HashObject row = record as HashObject;
                    Xml.Append("<Record ");
                    // Server rows carry the group id in "groupid"; ToInt32 turns each one into a
                    // plain number in the attribute.
                    Xml.Append(string.Format("GroupId=\"{0}\"{1}", AppUtils.ToInt32(row["groupid"]), " "));
                    Xml.Append("/>");
                }
                Xml.Append("</Root>");
                param["userid"] = sOperatorId;
                param["name"] = name;
                param["isManager"] = data.GetValue<bool>("isManager");
                param["GroupXml"] = Xml.ToString();
                SelectGroupAction inputForm = new SelectGroupAction();
                inputForm.PageParams = param;
                inputForm.ExecuteModal();
                SelectGroupForm selectForm = inputForm.Form;
                selectForm.Ok += delegate(object o, CancelEventArgs c)
                {
                    IList rst = (IList)selectForm.selectValue.Value;
                    // The same builder is reused, so Clear empties it before the chosen groups are
                    // written. Rows from the selection form carry the id in "id" rather than
                    // "groupid".
                    Xml.Clear();
                    Xml.Append("<Root>");
                    foreach (IHashObject rec in rst)
                    {
                        HashObject row = rec as HashObject;
                        Xml.Append("<Record ");
                        Xml.Append(string.Format("GroupId=\"{0}\"{1}", AppUtils.ToInt32(row["id"]), " "));
                        Xml.Append("/>");
                    }
                    Xml.Append("</Root>");
                    Service.SaveOperatorRightGroup(sOperatorId, Xml.ToString(), delegate()
                    {
                        RefreshLeftTree(true);
                    });
                };
            });
        }
        /// <summary>
        /// Clears the password after confirmation; the name in the final message is read from the
        /// selection when the service answers.
        /// </summary>
        internal void OnClearPassword(object sender, EventArgs e)
        {
            MessageBox.ConfirmOk(string.Format("请确认是否真的要清空操作员[{0}]的密码？", Form.userTree.SelectedNode.Text), delegate()
            {
                string id = ((HashObject)Form.userTree.SelectedNode.Data).GetValue<string>("id");
                Service.ClearPassword(id, Form.userTree.SelectedNode.Text, delegate(int result)
                {
                    MessageBox.Show(string.Format("已经清空操作员[{0}]的密码。", Form.userTree.SelectedNode.Text));
                });
            });
        }

        /// <summary>
        /// A negative retCode shows the server's errMsg and changes nothing. On success,
        /// CurrOperatorIsAdmin becomes true only when the new manager is the logged-in operator,
        /// and false otherwise, before both tree views are reloaded.
        /// </summary>
        internal void OnSetManager(object sender, EventArgs e)
        {
            HashObject data = (HashObject)Form.userTree.SelectedNode.Data;
            Service.SetManager(data.GetValue<string>("id", ""), delegate(IHashObject result)
            {
                if (AppUtils.ToInt32(result["retCode"]) < 0)
                    MessageBox.Show(result.GetValue<string>("errMsg"));
                else
                {
                    if (data.GetValue<string>("id", "") == GlobalStaticParams.CurrOperatorId)
                        GlobalStaticParams.CurrOperatorIsAdmin = true;
                    else
                        GlobalStaticParams.CurrOperatorIsAdmin = false;
                    RefreshLeftTree(true);
                    RefreshLeftTree(false);
                }
            });
        }
        /// <summary>
        /// Toggles one module for the selected group, but only for an ordinary group with a module
        /// row selected.
        /// </summary>
        internal void OnRightGridDoubleClick(object sender, EventArgs e)
        {
            if (UserNodeIsRight(Form.userTree.SelectedNode) == false)
            {
                return;
            }
            HashObject node = (HashObject)Form.userTree.SelectedNode.Data;
            IHashObject rowData = Form.rightGrid.SelectedRowData;
            if (rowData == null)
                return;
            int groupId = node.GetValue<int>("id", 0);
            CheckLimitFun(rowData, groupId);
        }

        /// <summary>
        /// Toggles the module row: a row with select "1" sends 'D' and clears the row and every
        /// detail row, while any other value sends 'A' and sets them. For example, a row with
        /// select "0" sends 'A' and becomes "1". The local change is applied at once and does not
        /// wait for the empty service callback.
        /// </summary>
        private void ChangeRightGridDoubleRowData(IHashObject rowData, int id)
        {
            if (rowData == null)
            {
                return;
            }
            string moduleKeyName = rowData.GetValue<string>("managename");
            int moduleID = rowData.GetValue<int>("functionno", 0);
            char mode = ' ';
            if (rowData.GetValue<string>("select", "0") == "1")
            {
                mode = 'D';
                rowData["select"] = "0";
                SetListRightGridSelect(false);
            }
            else
            {
                mode = 'A';
                rowData["select"] = "1";
                SetListRightGridSelect(true);
            }
            Service.ModifyOneRowRight(mode, id, moduleID, moduleKeyName, delegate
            {
            });
            Form.rightGrid.ModifySelectedRowData(rowData);
        }

        /// <summary>
        /// Toggles one detail right. It needs a selected detail row, an ordinary group, a positive
        /// group id and module id, and a non-empty module key.
        /// </summary>
        internal void OnListRightDoubleClick(object sender, EventArgs e)
        {
            IHashObject rowData = Form.listRightGrid.SelectedRowData;
            if (rowData == null)
                return;
            if (UserNodeIsRight(Form.userTree.SelectedNode) == false)
            {
                return;
            }
            IHashObject rowRightData = Form.rightGrid.SelectedRowData;
            HashObject node = (HashObject)Form.userTree.SelectedNode.Data;
            int groupId = AppUtils.ToInt32(node.GetValue<int>("id", 0));
            int moduleID = AppUtils.ToInt32(rowRightData.GetValue<string>("functionno", ""));

            string moduleKeyName = rowData.GetValue<string>("managename");
            if (groupId <= 0 || moduleID <= 0 || string.IsNullOrEmpty(moduleKeyName))
                return;
            // A detail right needs its module granted, so an unselected module is first granted
            // through SetDetailRight and its row marked "1".
            if (rowRightData.GetValue<string>("select", "0") == "0")
            {
                Service.SetDetailRight(groupId, moduleID, moduleKeyName);
                rowRightData["select"] = "1";
                Form.rightGrid.ModifySelectedRowData(rowRightData);
            }
            // The detail number defaults to 1 when the row has none.
            int detailNo = rowData.GetValue<int>("detailno", 1);
            Service.ModifyDetailLimit(groupId, moduleID, detailNo, moduleKeyName, delegate
            {
            });
            // The flag is flipped locally as a bool, read with a default of false.
            rowData["select"] = !rowData.GetValue<bool>("select", false);
            Form.listRightGrid.ModifySelectedRowData(rowData);
        }
        /// <summary>
        /// Icons: group nodes get the group image, manager operators the all-module image and other
        /// operators the user image; every node is expanded.
        /// </summary>
        internal void OnUserTreeNodeRendering(object sender, TreeNodeRenderingEventArgs e)
        {
            HashObject data = (HashObject)e.Node.Data;
            if (data.GetValue<bool>("isGroup"))
                e.Icon = "/ClientCommonLibrary;component/Images/group.png";
            else
                e.Icon = data.GetValue<bool>("isManager") ? "/ClientCommonLibrary;component/Images/allmodule.png" : "/ClientCommonLibrary;component/Images/user.png";
            e.Node.IsExpanded = true;
        }

        /// <summary>
        /// Every module node gets the same icon and is expanded.
        /// </summary>
        internal void onModuleNodeRendering(object sender, TreeNodeRenderingEventArgs e)
        {
            e.Icon = "/ClientCommonLibrary;component/Images/module.png";
            e.Node.IsExpanded = true;
        }
        internal void OnExitFormClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        /// <summary>
        /// Passes the module row and group id on to ChangeRightGridDoubleRowData.
        /// </summary>
        private void CheckLimitFun(IHashObject rowData, int groupid)
        {
            int rowDataFunctionNo = rowData.GetValue<int>("functionno");
            bool rowDataSelect = rowData.GetValue<bool>("select");

            ChangeRightGridDoubleRowData(rowData, groupid);
        }

        /// <summary>
        /// Sets select to 1 on every module row and rebinds; an empty grid is just rebound.
        /// </summary>
        private void AfterDataBind()
        {
            for (int i = 0; i < Form.rightGrid.RecordCount; i++)
            {
                ((IHashObject)Form.rightGrid.DataSource[i])["select"] = 1;
            }
            Form.rightGrid.DataSource = Form.rightGrid.DataSource;
        }
        internal void DoHelpClick(object sender, EventArgs e)
        {
            // Opens help at the given topic path.
            AppUtils.ExecHelp("文件/操作员授权", false);
        }
        /// <summary>
        /// Opens the operator form for an existing operator, with DefaultGroupId 0 and IsManager
        /// true only when the node's isManager converts to 1.
        /// </summary>
        internal void OnModifyUser(object sender, EventArgs e)
        {
            HashObject node = (HashObject)Form.userTree.SelectedNode.Data;
            OperatorInfoAction inputForm = new OperatorInfoAction();
            inputForm.PageParams["OperatorId"] = node.GetValue<string>("id");
            inputForm.PageParams["DefaultGroupId"] = 0;
            inputForm.PageParams["IsManager"] = AppUtils.ToInt32(node["isManager"]) == 1 ? true : false;
            inputForm.Form.ShowModal();

            // Saving reloads the tree, falling back to the operator root.
            inputForm.Form.Ok += (ss, ee) => {
                RefreshLeftTree(false);
            };
        }

        public PlugInUserPowerAction(PlugInUserPowerForm form)
            : base(form)
        {
        }

        public PlugInUserPowerAction()
        {

        }

        protected override PlugInUserPowerForm CreateForm()
        {
            // The form layout is read from the gaml file at this relative path.
            return GamlReader.LoadForm<PlugInUserPowerForm>("PlugIn/PlugInUserPower.gaml");
        }
    }
}
