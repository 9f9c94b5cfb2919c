/*
 * Drives a screen with a tree of permission groups and operators on the left and a grid of
 * per-column rights on the right. Selecting a tree node records its id, updates the tip label and
 * the select-all box, then GetBBSRight asks the service for that node's rights; DoBeforeDataBind
 * expands each row's limitpower string into r1–r4 checkbox fields and a select flag. Checkbox
 * edits are written back through the service and then patched into the row in place. Menu handlers
 * add, modify, copy or delete groups and operators through modal forms, and on success
 * RefreshLeftTree reloads the tree and reselects the last chosen node. Service calls take
 * callbacks, so each follow-up step is placed inside the callback of the call it depends on.
 */
namespace IndustryTradeClient.WorkTable.BusinessManage.Announcement
{
    using Carpa.Collections;
    using Carpa.Net;
    using Galbenia.Windows.Common;
    using Galbenia.Windows.Controls;
    using Galbenia.Windows.Gaml;
    using ClientCommonLibrary.Common;
    using IndustryTradeClient.SysMaintainManage.BusinessManage;
    using IndustryTradeServer.WorkTable.BusinessManage.Announcement.Proxy;
    using System;
    using System.Collections;
    using System.Text;

    public class AnnouncementRightAction : PageAction<AnnouncementRightForm, AnnouncementRightServiceProxy>
    {
        /// <summary>
        /// Id of the most recently selected tree node. OnTvLeftChanged writes it and
        /// SetUserTreeDataSource reads it to restore the selection after the tree is reloaded.
        /// </summary>
        private string oldSelectEtype;
        /// <summary>
        /// Request counter for GetBBSRight. The response echoes it as "timer", and only a response
        /// whose timer equals the current value fills the grid. Example: select node A (timer 1),
        /// then node B (timer 2); if A's reply arrives last, 1 != 2 and that reply is dropped.
        /// </summary>
        private double GetBBSTimer;

        public AnnouncementRightAction(AnnouncementRightForm form)
            : base(form)
        {
        }

        public AnnouncementRightAction()
        {
        }

        protected override AnnouncementRightForm CreateForm()
        {
            return GamlReader.LoadForm<AnnouncementRightForm>("WorkTable/BusinessManage/Announcement/AnnouncementRight.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// Sets the visibility of the first eight items of the tree's context menu. Going by the
        /// branches below, items 0–2 are group actions and items 3–7 are operator actions.
        /// </summary>
        internal void groupMenu_OnOpening(object sender, EventArgs e)
        {
            HashObject data = base.Form.userTree.SelectedNode.Data as HashObject;
            // Ids "-1" and "-2" are the fallback nodes that SetUserTreeDataSource locates for
            // group and operator refreshes. On these nodes all eight items are hidden.
            if ((data.GetValue<string>("id", "-1") == "-1") || (data.GetValue<string>("id", "-1") == "-2"))
            {
                for (int i = 0; i < 8; i++)
                {
                    (base.Form.groupMenu.Items[i] as MenuItem).IsVisible = false;
                }
            }
            else
            {
                bool flag = data.GetValue<string>("isGroup") == "1";
                for (int i = 0; i < 8; i++)
                {
                    (base.Form.groupMenu.Items[i] as MenuItem).IsVisible = true;
                    // When NotAffiliatedAgence in the server context is false, items whose text
                    // CheckSpecialChar matches against the listed names are hidden. The later
                    // loops only hide items, so these items stay hidden for both groups and
                    // operators.
                    if (!AppUtils.ToBoolean(base.ServerContext["NotAffiliatedAgence"]))
                    {
                        if (CommonFunc.CheckSpecialChar("修改操作员,删除操作员", (base.Form.groupMenu.Items[i] as MenuItem).Text))
                            (base.Form.groupMenu.Items[i] as MenuItem).IsVisible = false;
                    }
                }
                // A group node keeps items 0–2, and an operator node keeps items 3–7. Example:
                // isGroup "1" hides items 3 to 7.
                if (flag)
                {
                    for (int i = 3; i < 8; i++)
                    {
                        (base.Form.groupMenu.Items[i] as MenuItem).IsVisible = false;
                    }
                }
                else
                {
                    for (int i = 0; i < 3; i++)
                    {
                        (base.Form.groupMenu.Items[i] as MenuItem).IsVisible = false;
                    }
                }
            }
        }

        /// <summary>
        /// On load, locates the node with id "-1" and then loads the grid for whatever node is
        /// selected.
        /// </summary>
        internal void DoLoaded(object sender, EventArgs e)
        {
            base.Form.userTree.LocateNode("id", "-1");
            GetBBSRight();
        }

        /// <summary>
        /// cmAdd maps to 'A', and every other mode maps to 'D'.
        /// </summary>
        private char ModeToStr(OperationMode cMode)
        {
            return ((cMode == OperationMode.cmAdd) ? 'A' : 'D');
        }

        /// <summary>
        /// Returns true only for a non-null node that is not the "权限组设置" or "会计组" node and whose
        /// isGroup is not "0". Operator nodes therefore fail this test, so every rights edit below
        /// is limited to ordinary group nodes.
        /// </summary>
        private bool UserNodeIsRight(TreeNode treeNode)
        {
            if (treeNode == null)
                return false;
            HashObject data = treeNode.Data as HashObject;
            string text = treeNode.Text;
            if (text == "权限组设置" || text == "会计组" || data.GetValue<string>("isGroup") == "0")
                return false;
            return true;
        }

        /// <summary>
        /// Writes the select flag into every row, then assigns the same list back to DataSource so
        /// the grid redraws. SelectedRowIndex is saved before the assignment and restored after it,
        /// which keeps the cursor on the same row.
        /// </summary>
        private void SetGridAllSelect(DataGrid grid, bool isSelect)
        {
            IList dataSource = grid.DataSource;
            foreach (HashObject record in dataSource)
            {
                record["select"] = isSelect;
            }

            int idx = grid.SelectedRowIndex;
            grid.DataSource = dataSource;
            grid.SelectedRowIndex = idx;
        }

        private void SetUserTreeDataSource(bool isGroup, IHashObject result)
        {
            base.Form.userTree.DataSource = result;
            // Reselection is queued on the tree's dispatcher so that it runs after the new data
            // source has been assigned. The select-all box is disabled first, and OnTvLeftChanged
            // re-enables it per node.
            this.Form.userTree.Dispatcher.BeginInvoke(delegate
            {
                this.SetSelectAll(false);
                var curSelectNode = CommonFunc.FindNodeByDataField(this.Form.userTree.ChildNodes, "id", this.oldSelectEtype);
                if (curSelectNode != null && curSelectNode != this.Form.userTree.SelectedNode)
                    this.Form.userTree.SelectedNode = curSelectNode;
                // If the previously selected node is gone, for example after a delete, the code
                // falls back to node "-1" for group refreshes or node "-2" for operator refreshes.
                if (curSelectNode == null)
                {
                    if (isGroup)
                        base.Form.userTree.LocateNode("id", "-1");
                    else
                        base.Form.userTree.LocateNode("id", "-2");
                }
            });
        }

        /// <summary>
        /// GetLeftTree reloads the whole tree either way. isGroup only chooses the fallback node
        /// when the old selection can't be found.
        /// </summary>
        private void RefreshLeftTree(bool isGroup)
        {
            base.Service.GetLeftTree(result =>
            {
                this.SetUserTreeDataSource(isGroup, result);
            });
        }

        /// <summary>
        /// Opens the group input form in add mode. When that form reports Ok, the tree is reloaded
        /// using the group fallback.
        /// </summary>
        internal void OnNewGroupClick(object sender, EventArgs e)
        {

            IHashObject hshInParam = new HashObject();
            hshInParam.Add("cMode", OperationMode.cmAdd);
            Form form = PageManager.ShowModal(string.Format("{0}/WorkTable/BusinessManage/Announcement/RightGroupInput.gaml", "IndustryTrade"), hshInParam);
            form.Ok += (o, c) =>
            {
                this.RefreshLeftTree(true);
            };
        }

        internal void OnNewUserClick(object sender, EventArgs e)
        {
            // The server-side user-count check comes first. When it fails, a message is shown and
            // no form opens.
            if (!base.Service.CheckUserCount())
            {
                MessageBox.Show("当前账套操作员数已达最大用户数上限，不能继续。");
                return;
            }
            // Works out the default group for the new operator. A group node gives its own id, an
            // operator node gives its parent group's id, and the root nodes or no selection give
            // 0.
            int nGroupId = 0;
            if (base.Form.userTree.SelectedNode != null)
            {

                HashObject data = base.Form.userTree.SelectedNode.Data as HashObject;
                string id = data.GetValue<string>("id");
                if (id != "-1" && id != "-2")
                {
                    if (AppUtils.ToInt32(data["isGroup"]) == 1)
                        nGroupId = AppUtils.ToInt32(data["id"]);
                    else
                    {
                        data = base.Form.userTree.SelectedNode.ParentNode.Data as HashObject;
                        nGroupId = AppUtils.ToInt32(data["id"]);
                    }
                }
            }
            // Negative ids are clamped so the operator form never receives a negative default
            // group.
            if (nGroupId < 0) nGroupId = 0;
            OperatorInfoAction OperatorInfoForm = new OperatorInfoAction();
            OperatorInfoForm.PageParams["OperatorId"] = "";
            OperatorInfoForm.PageParams["DefaultGroupId"] = nGroupId;
            OperatorInfoForm.PageParams["IsManager"] = false;
            OperatorInfoForm.Form.ShowModal();


            OperatorInfoForm.Form.Ok += (ss, ee) =>
            {
                RefreshLeftTree(false);
            };
        }

        private void SetSelectAll(bool isEnabled)
        {
            base.Form.allSelect.IsEnabled = isEnabled;
        }

        internal void OnTvLeftChanged(object sender, EventArgs e)
        {
            // Selection can be null, for example while the tree is being reloaded, so the handler
            // exits early in that case.
            if (base.Form.userTree.SelectedNode == null) return;
            string str = base.Form.userTree.SelectedNode.Text;
            HashObject data = base.Form.userTree.SelectedNode.Data as HashObject;
            //记录当前选中值
            this.oldSelectEtype = data.GetValue<string>("id");

            // The node data carries its own tip text, tip visibility and select-all permission.
            // isAllSelect defaults to false, which leaves the select-all box disabled.
            base.Form.lbLeft.IsVisible = data.GetValue<bool>("tipIsVisible");
            this.SetSelectAll(data.GetValue<bool>("isAllSelect", false));
            if (base.Form.lbLeft.IsVisible)
            {
                base.Form.lbLeft.Text = data.GetValue<string>("tipText", "");
            }

            GetBBSRight();
        }

        /// <summary>
        /// Chooses the arguments for the rights query from the selected node. With no selection the
        /// query is ("", 0, isGroup 1). The root ids "-1" and "-2" are forced to group mode, so
        /// int.Parse passes them through as the group id.
        /// </summary>
        private void GetBBSRight()
        {
            string sGroup = "0";
            int isGroup = 1;
            string sOperator = "";
            if (base.Form.userTree.SelectedNode != null)
            {
                HashObject data = base.Form.userTree.SelectedNode.Data as HashObject;
                isGroup = data.GetValue<int>("isGroup");
                // sOperator gets the id for groups too. Example: group "3" sends ("3", 3, 1,
                // timer), while operator "15" with isGroup 0 sends ("15", 0, 0, timer).
                sGroup = sOperator = data.GetValue<string>("id");
                if (sGroup == "-1" || sGroup == "-2")
                {
                    isGroup = 1;
                }
            }
            // Bumped before every request so that only the latest response is shown (see
            // GetBBSTimer).
            ++GetBBSTimer;
            base.Service.GetBBSRight(sOperator, (isGroup == 0) ? 0 : int.Parse(sGroup), isGroup, GetBBSTimer, result =>
            {
                if (result.GetValue<double>("timer") == GetBBSTimer)
                    base.Form.grid.DataSource = result.GetValue<IList>("dt");
            });
        }

        /// <summary>
        /// Copies the selected row's limitpower to every column for the selected group, then
        /// reloads the grid. This only proceeds for an editable group node with a row selected.
        /// </summary>
        internal void OnAllClick(object sender, EventArgs e)
        {
            if (!UserNodeIsRight(base.Form.userTree.SelectedNode)) return;
            if (base.Form.grid.SelectedRowData == null) return;
            MessageBox.ConfirmOk("确定将所选行的权限应用到所有栏目中？", () =>
            {
                // The group id is read inside the confirm callback, so it reflects the node that
                // is selected when the user confirms.
                HashObject data = base.Form.userTree.SelectedNode.Data as HashObject;
                int groupid = data.GetValue<int>("id", 0);
                string strLimitpower = base.Form.grid.SelectedRowData.GetValue<string>("limitpower");
                base.Service.SetGroupBBSRight(groupid, strLimitpower, () =>
                {
                    GetBBSRight();
                });
            });
        }

        internal void OnModifyGroup(object sender, EventArgs e)
        {
            string name = base.Form.userTree.SelectedNode.Text;
            // The "会计组" node is guarded with UIUtils.CheckError before the modify form opens.
            UIUtils.CheckError(name == "会计组", string.Format("“{0}”不能被修改。", name));
            IHashObject hshInParam = new HashObject();
            hshInParam.Add("cMode", OperationMode.cmModify);
            hshInParam.Add("name", name);
            hshInParam.Add("memo", (base.Form.userTree.SelectedNode.Data as HashObject).GetValue<string>("memo"));
            hshInParam.Add("id", (base.Form.userTree.SelectedNode.Data as HashObject).GetValue<string>("id"));
            Form form = PageManager.ShowModal(string.Format("{0}/WorkTable/BusinessManage/Announcement/RightGroupInput.gaml", "IndustryTrade"), hshInParam);
            form.Ok += (o, c) =>
            {
                RefreshLeftTree(true);
            };
        }

        internal void OnDeleteGroup(object sender, EventArgs e)
        {
            string name = base.Form.userTree.SelectedNode.Text;
            UIUtils.CheckError(name == "会计组", string.Format("“{0}”不能被删除。", name));
            // The steps run in order: confirm, then DeleteGroup, then a success message when the
            // result is >= 0, then DeleteBBSGroup to remove the group's column rights, then a tree
            // reload. A negative result takes none of these later steps.
            MessageBox.ConfirmOk(string.Format("确定要删除权限组“{0}”？删除后不能恢复。", name), () =>
            {
                string id = (base.Form.userTree.SelectedNode.Data as HashObject).GetValue<string>("id");
                base.Service.DeleteGroup(name, id, result =>
                {
                    if (result >= 0)
                    {
                        MessageBox.Show(string.Format("删除权限组“{0}”成功。", name), () =>
                        {
                            base.Service.DeleteBBSGroup(AppUtils.ToInt32(id), () =>
                            {
                                RefreshLeftTree(true);
                            });
                        });
                    }
                });
            });
        }

        internal void OnCopyGroup(object sender, EventArgs e)
        {
            string name = base.Form.userTree.SelectedNode.Text;
            IHashObject hshInParam = new HashObject();
            hshInParam.Add("cMode", OperationMode.cmCopy);
            hshInParam.Add("name", name);
            hshInParam.Add("memo", (base.Form.userTree.SelectedNode.Data as HashObject).GetValue<string>("memo"));
            // The source group's id is kept so that, after Ok, its column rights can be copied to
            // the new group.
            int nGroupId = (base.Form.userTree.SelectedNode.Data as HashObject).GetValue<int>("id");
            hshInParam.Add("id", nGroupId);
            Form form = PageManager.ShowModal(string.Format("{0}/WorkTable/BusinessManage/Announcement/RightGroupInput.gaml", "IndustryTrade"), hshInParam);
            form.Ok += (o, c) =>
            {
                // The new group's id is read from the input form's hidden field. CopyBBSRight gets
                // a null callback, so the tree reload runs without waiting for the copy to finish.
                base.Service.CopyBBSRight(nGroupId, AppUtils.ToInt32((form as RightGroupInputForm).hdnGroupId.Value), null);
                RefreshLeftTree(true);
            };
        }

        internal void OnDeleteUser(object sender, EventArgs e)
        {
            string name = base.Form.userTree.SelectedNode.Text;
            string id = (base.Form.userTree.SelectedNode.Data as HashObject).GetValue<string>("id");
            MessageBox.ConfirmOk(string.Format("确定要删除操作员[{0}]？", name), () =>
            {
                // Both checks run after confirmation: the operator may not be the one currently
                // logged in, and may not be a manager (isManager "1").
                UIUtils.CheckError(id == base.Form.currOperatorId.Value.ToString(), "只能删除其他操作员，不能删除自己。");
                UIUtils.CheckError((base.Form.userTree.SelectedNode.Data as HashObject).GetValue<string>("isManager") == "1", string.Format("操作员[{0}]已设置为会计主管，不能被删除。", name));
                base.Service.DeleteUser(id, name, result =>
                {
                    // A negative errCode from the server is reported through CheckError with the
                    // server's errMsg.
                    UIUtils.CheckError(result.GetValue<int>("errCode") < 0, result.GetValue<string>("errMsg"));
                    MessageBox.Show(string.Format("删除操作员[{0}]成功。", name), () =>
                    {
                        RefreshLeftTree(true);
                    });
                });
            });
        }

        /// <summary>
        /// Fetches the operator's current groups and encodes them as XML for the selection dialog.
        /// Example: groups 2 and 5 become &lt;Root&gt;&lt;Record GroupId="2" /&gt;&lt;Record
        /// GroupId="5" /&gt;&lt;/Root&gt;.
        /// </summary>
        internal void OnSetGroup(object sender, EventArgs e)
        {
            string name = base.Form.userTree.SelectedNode.Text;
            HashObject data = base.Form.userTree.SelectedNode.Data as HashObject;
            HashObject param = new HashObject();
            //设置操作员权限组
            string sOperatorId = data.GetValue<string>("id", "");

            base.Service.GetOperatorGroup(sOperatorId, result =>
            {
                StringBuilder Xml = new StringBuilder();
                Xml.Append("<Root>");
                foreach (Object obj in result)
                {
                    HashObject row = obj as HashObject;
                    Xml.Append("<Record ");
                    Xml.Append(string.Format("GroupId=\"{0}\"{1}", AppUtils.ToInt32(row["groupid"]), " "));
                    Xml.Append("/>");
                }
                Xml.Append("</Root>");
                param["userid"] = sOperatorId;
                param["name"] = name;
                param["isManager"] = data.GetValue<bool>("isManager");
                param["GroupXml"] = Xml.ToString();
                SelectGroupAction selectForm = new SelectGroupAction();
                selectForm.PageParams = param;
                selectForm.ExecuteModal();

                // On Ok, the same StringBuilder is cleared and rebuilt in the same shape from the
                // "id" of each chosen row. After the save, the selection handler reruns to reload
                // the grid, and then the tree is refreshed.
                selectForm.Form.Ok += (o, c) =>
                {
                    var data1 = selectForm.Form.selectValue.Value as IList;

                    Xml.Clear();
                    Xml.Append("<Root>");
                    foreach (IHashObject row in data1)
                    {
                        var currRow = row as HashObject;
                        Xml.Append("<Record ");
                        Xml.Append(string.Format("GroupId=\"{0}\"{1}", AppUtils.ToInt32(currRow["id"]), " "));
                        Xml.Append("/>");
                    }
                    Xml.Append("</Root>");
                    base.Service.SaveOperatorRightGroup(sOperatorId, Xml.ToString(), () =>
                    {
                        //操作员权限组存库
                        OnTvLeftChanged(selectForm, e);
                        RefreshLeftTree(true);
                    });

                };

            });
        }

        internal void OnClearPassword(object sender, EventArgs e)
        {
            //清除操作员密码
            MessageBox.ConfirmOk(string.Format("请确认是否真的要清空操作员[{0}]的密码？", base.Form.userTree.SelectedNode.Text), () =>
            {
                string id = (base.Form.userTree.SelectedNode.Data as HashObject).GetValue<string>("id");
                // The node text is read again inside the callbacks for the call and the message,
                // so the text shown is that of the node selected when each callback runs.
                base.Service.ClearPassword(id, base.Form.userTree.SelectedNode.Text, result =>
                {
                    MessageBox.Show(string.Format("已经清空操作员[{0}]的密码。", base.Form.userTree.SelectedNode.Text));
                });
            });
        }

        internal void OnSetManager(object sender, EventArgs e)
        {
            HashObject data = base.Form.userTree.SelectedNode.Data as HashObject;
            //变更操作员管理员状态,权限组不变化
            base.Service.SetManager(data.GetValue<string>("id", ""), result =>
            {
                // A negative retCode shows errMsg and stops, so the admin flag and the tree are
                // left unchanged.
                if (AppUtils.ToInt32(result["retCode"]) < 0)
                {
                    MessageBox.Show(result.GetValue<string>("errMsg"));
                    return;
                }
                // The global admin flag is set to true only when the changed node is the current
                // operator. Any other target sets it to false.
                if (data.GetValue<string>("id", "") == GlobalStaticParams.CurrOperatorId)
                    GlobalStaticParams.CurrOperatorIsAdmin = true;
                else GlobalStaticParams.CurrOperatorIsAdmin = false;

                // Both reloads fetch the same tree; they differ only in which fallback node is
                // used if the old selection is missing.
                RefreshLeftTree(true);
                RefreshLeftTree(false);
            });
        }

        /// <summary>
        /// Picks the group icon for group nodes, otherwise the manager or plain user icon, and
        /// expands every node as it renders.
        /// </summary>
        internal void OnUserTreeNodeRendering(object sender, TreeNodeRenderingEventArgs e)
        {
            HashObject data = e.Node.Data as HashObject;
            if (data.GetValue<bool>("isGroup"))
                e.Icon = "/ClientCommonLibrary;component/Images/group.png";
            else
                e.Icon = data.GetValue<bool>("isManager") ? "/ClientCommonLibrary;component/Images/allmodule.png" : "/ClientCommonLibrary;component/Images/user.png";
            e.Node.IsExpanded = true;
        }

        internal void onModuleNodeRendering(object sender, TreeNodeRenderingEventArgs e)
        {
            e.Icon = "/ClientCommonLibrary;component/Images/module.png";
            e.Node.IsExpanded = true;
        }

        internal void OnExitFormClick(object sender, EventArgs e)
        {
            base.Form.Close();
        }

        /// <summary>
        /// Before binding, unpacks each row's limitpower string into booleans r1–r4 through
        /// BBSPowerDetail. select is true only when all four are true; example: rights 1, 2 and 4
        /// granted but 3 not gives r3 false and select false.
        /// </summary>
        internal void DoBeforeDataBind(object sender, EventArgs e)
        {
            XWGrid grid = sender as XWGrid;
            if (grid.DataSource != null)
            {
                bool flag;
                foreach (IHashObject row in grid.DataSource)
                {
                    flag = true;
                    string detailstring = row.GetValue<string>("limitpower");
                    // Rows with an empty limitpower are skipped and keep whatever r and select
                    // values they already had.
                    if (string.IsNullOrEmpty(detailstring))
                        continue;
                    BBSPowerDetail bbsRight = new BBSPowerDetail(detailstring);
                    for (int i = 1; i < 5; i++)
                    {
                        bool value = bbsRight.Detail[(BBSRight)i];
                        row["r" + i] = value;
                        if (!value)
                            flag = false;
                    }
                    row["select"] = flag;
                }
            }
        }

        /// <summary>
        /// Handles a single checkbox edit. Non-editable nodes cancel the edit, so the cell keeps
        /// its old value.
        /// </summary>
        internal void ChangeBBSRight(object sender, ColumnChangeEventArgs e)
        {
            if (!UserNodeIsRight(base.Form.userTree.SelectedNode))
            {
                e.Cancel = true;
                return;
            }
            HashObject data = base.Form.userTree.SelectedNode.Data as HashObject;
            IHashObject rowData = e.RowData as IHashObject;
            int groupid = data.GetValue<int>("id", 0);
            string detailstring = rowData.GetValue<string>("limitpower");
            BBSPowerDetail bbsRight = new BBSPowerDetail(detailstring);
            // The column's DataField names the right: "r3" with "r" removed gives 3. That right is
            // set from the row's current value for the column, and the result is serialised back
            // into a string.
            bbsRight.Detail[(BBSRight)AppUtils.ToInt32(e.Column.DataField.Replace("r", ""))] = rowData.GetValue<bool>(e.Column.DataField);
            detailstring = bbsRight.ToString();
            // The row's limitpower is updated only after the server call succeeds. select is then
            // true only when the string equals the all-granted string from BBSPowerDetail(true).
            base.Service.SetBBSRight(rowData.GetValue<int>("typeid"), groupid, detailstring, () =>
            {
                rowData["limitpower"] = detailstring;
                rowData["select"] = (new BBSPowerDetail(true).ToString() == detailstring);
                base.Form.grid.ModifyRowData(e.RowIndex, rowData, true);
            });
        }

        /// <summary>
        /// Handles the row's select checkbox. BBSPowerDetail(isChecked) builds either all rights or
        /// none, and after the save r1–r4 are set to match.
        /// </summary>
        internal void BatchChangeBBSRight(object sender, ColumnChangeEventArgs e)
        {
            if (!UserNodeIsRight(base.Form.userTree.SelectedNode))
            {
                e.Cancel = true;
                return;
            }
            IHashObject rowData = e.RowData as IHashObject;
            bool isChecked = rowData.GetValue<bool>("select");
            HashObject data = base.Form.userTree.SelectedNode.Data as HashObject;
            int groupid = data.GetValue<int>("id", 0);
            BBSPowerDetail bbsRight = new BBSPowerDetail(isChecked);
            string detailstring = bbsRight.ToString();
            base.Service.SetBBSRight(rowData.GetValue<int>("typeid"), groupid, detailstring, () =>
            {
                rowData["limitpower"] = detailstring;
                for (int i = 1; i < 5; i++)
                {
                    rowData["r" + i] = isChecked;
                }
                base.Form.grid.ModifyRowData(e.RowIndex, rowData, true);
            });
        }

        /// <summary>
        /// Opens the operator form for the selected operator with DefaultGroupId 0, and with
        /// IsManager true when isManager is 1. The tree is reloaded using the operator fallback.
        /// </summary>
        internal void OnModifyUser(object sender, EventArgs e)
        {
            HashObject data = base.Form.userTree.SelectedNode.Data as HashObject;
            OperatorInfoAction OperatorInfoForm = new OperatorInfoAction();
            OperatorInfoForm.PageParams["OperatorId"] = data.GetValue<string>("id");
            OperatorInfoForm.PageParams["DefaultGroupId"] = 0;
            OperatorInfoForm.PageParams["IsManager"] = AppUtils.ToInt32(data["isManager"]) == 1;
            OperatorInfoForm.Form.ShowModal();


            OperatorInfoForm.Form.Ok += (ss, ee) =>
            {
                RefreshLeftTree(false);
            };
        }
    }
}
