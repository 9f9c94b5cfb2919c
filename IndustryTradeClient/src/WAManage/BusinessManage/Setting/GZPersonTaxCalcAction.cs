/*
 * Runs an editor for personal income tax brackets. A tree lists tax groups, a grid holds the
 * selected group's brackets (min, max, deduction, rate), a text box holds the group's threshold,
 * and a trial calculator uses all three. Selecting a group loads its brackets through the service
 * proxy. Accepted edits set bModify, and switching group, adding a group or closing the form then
 * asks whether to save first. Grid edits keep the brackets contiguous: each row's max becomes the
 * next row's min, and the last row's max holds the MaxStr marker. SaveData validates the input,
 * stores the threshold and then the whole grid, and reloads the tree.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Carpa.Collections;
using IndustryTradeServer.WAManage.BusinessManage.Setting.Proxy;
using Carpa.Net;

namespace IndustryTradeClient.WAManage.BusinessManage.Setting
{
    /// <summary>
    /// 自动生成的表达对象模型的类。可以在其中定制表达对象模型的逻辑。
    /// </summary>
    public class GZPersonTaxCalcAction : PageAction<GZPersonTaxCalcForm, GZPersonTaxCalcServiceProxy>
    {
        #region 设计器支持

        public GZPersonTaxCalcAction(GZPersonTaxCalcForm form)
            : base(form)
        {

        }

        public GZPersonTaxCalcAction()
        {

        }

        protected override GZPersonTaxCalcForm CreateForm()
        {
            return GamlReader.LoadForm<GZPersonTaxCalcForm>("WAManage/BusinessManage/Setting/GZPersonTaxCalc.gaml");
        }

        #endregion

        /// <summary>
        /// Set by each accepted edit handler and cleared after a save, a discard or a group delete;
        /// it decides whether the save prompt appears.
        /// </summary>
        private bool bModify = false;
        /// <summary>
        /// Marks the open upper bound of the last bracket. It is not a number, so double.TryParse
        /// turns it into 0, and the code compares against it as text before reading max as a
        /// number.
        /// </summary>
        private const string MaxStr = "＋∞";
        /// <summary>
        /// Key of the current group, passed to every service call; the selection handler also
        /// compares it to ignore reselecting the same group.
        /// </summary>
        private int nGroupRec;
        private string szGroupName;

        /// <summary>
        /// Stays false until DoFormLoaded finishes, so the LoadTaxGroupList call during Initialize
        /// fills the tree without choosing a group.
        /// </summary>
        private bool IsLoaded = false;

        /// <summary>
        /// 初始化此功能实例的方法。
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // The caption shows that a bracket includes its max, matching the money <= maxTax test
            // in DoPersonTaxCalc.
            this.Form.grid.Columns["max"].Caption += "(<=)";
            LoadTaxGroupList("");

            // The handler runs each time the grid's popup menu loads and adds the row-delete item
            // that DelRowClick serves.
            this.Form.grid.PopopMenuLoading += (seneder, e) =>
            {
                MenuItem mi = new MenuItem();
                mi.Text = "删除一行";
                mi.BeginGroup = true;
                mi.Click += new EventHandler(DelRowClick);
                e.PopupMenu.Items.Add(mi);
            };
        }

        /// <summary>
        /// Rebuilds the tree from the service. The node whose fullname equals selectnotename is
        /// chosen, or index 0 if none matches; with duplicate names the last match wins. Example:
        /// groups A, B, C with "B" give select = 1.
        /// </summary>
        private void LoadTaxGroupList(string selectnotename)
        {
            this.Form.tvTaxGroup.ChildNodes.Clear();
            IList groups = this.Service.GetTaxRateGroup();
            int select = 0;
            TreeNodeCollection nodes = new TreeNodeCollection();
            for (int i = 0; i < groups.Count; i++)
            {
                IHashObject group = groups[i] as IHashObject;
                TreeNode node = new TreeNode();
                node.Text = group.GetValue<string>("fullname");
                node.Data = group;
                nodes.Add(node);
                if (selectnotename == node.Text)
                    select = i;
            }
            this.Form.tvTaxGroup.UpdateChildNodes(nodes);

            // Before the form has loaded, DoFormLoaded picks the group, so nothing is selected
            // here.
            if (this.IsLoaded && nodes.Count > 0)
            {
                nGroupRec = (this.Form.tvTaxGroup.ChildNodes[select].Data as IHashObject).GetValue<int>("rec");
                szGroupName = (this.Form.tvTaxGroup.ChildNodes[select].Data as IHashObject).GetValue<string>("fullname");
                // nGroupRec is already updated, so if the selection handler runs for this node it
                // returns at its same-group check and the grid is not reloaded; callers call
                // LoadTaxRateList themselves when they need it.
                this.Form.tvTaxGroup.SelectedNode = this.Form.tvTaxGroup.ChildNodes[select];
            }
            this.Form.tvTaxGroup.Focus(true);
        }

        /// <summary>
        /// Loads the brackets of nGroupRec. An empty list gets one seeded row from 0 to MaxStr with
        /// zero rate and deduction, so the grid always has at least one row.
        /// </summary>
        private void LoadTaxRateList()
        {
            IList items = this.Service.GetTaxRateListByGroup(nGroupRec);
            if (items.Count == 0)
            {
                IHashObject newHo = new HashObject();
                newHo["min"] = 0;
                newHo["max"] = MaxStr;
                newHo["tax"] = 0;
                newHo["rate"] = 0;
                newHo["rateshow"] = "";
                items.Add(newHo);
            }

            this.Form.grid.DataSource = items;
            // Capping rows at the current count means new rows come only from DoMaxColumnChanged
            // appending one.
            this.Form.grid.MaxRowCount = this.Form.grid.RowCount;
            this.Form.tvTaxGroup.Focus(true);
        }

        /// <summary>
        /// Subtracts the threshold from the entered amount and uses the first row where min &lt;
        /// taxable &lt;= max, falling back to the last row. Tax is taxable * rate - deduction,
        /// rounded to 2 places. Example: 8000 - 5000 = 3000 in a 0–3000 row with rate 0.03 and
        /// deduction 0 gives 90. Text that does not parse counts as 0. The result overwrites
        /// txtMoney.
        /// </summary>
        internal void DoPersonTaxCalc(object sender, EventArgs e)
        {
            double money = 0;
            double.TryParse(this.Form.txtMoney.Text, out money);
            double basepoint = 0;
            double.TryParse(this.Form.txtBasePoint.Text, out basepoint);
            if (money > 10000000000)
            {
                MessageBox.Show("输入的数字过大。");
                this.Form.txtMoney.Focus();
                return;
            }

            double tax = 0, rate = 0, kouchu = 0;
            // A taxable amount of zero or less skips the bracket search, so the tax stays 0.
            money = money - basepoint;
            if (money > 0)
            {
                for (int i = 0; i < this.Form.grid.RecordCount; i++)
                {
                    IHashObject ho = this.Form.grid.CMGetRowData(i);
                    // A missing row ends the method without writing any result.
                    if (ho == null)
                        return;
                    double minTax = ho.GetValue<double>("min", 0);
                    double maxTax = 0;
                    // The MaxStr marker parses to 0, so the open last row is matched only by the
                    // last-row clause.
                    double.TryParse(ho["max"].ToString(), out maxTax);

                    if ((money > minTax && money <= maxTax)||(i == this.Form.grid.RecordCount - 1))
                    {
                        rate = ho.GetValue<double>("rate");
                        kouchu = ho.GetValue<double>("tax");
                        tax = Math.Round(money * rate - kouchu, 2);
                        break;
                    }
                }
            }

            tax = Math.Round(tax, 2);
            // Results below 0.0001, including negative ones where the deduction exceeds rate times
            // amount, are shown as 0.00. Example: 100 * 0.1 - 105 = -95 shows 0.00.
            if (tax < 0.0001)
            {
                // money + basepoint restores the originally entered amount for the bracketed echo.
                this.Form.txtMoney.Text = "个人所得税: 0.00  [" + Math.Round(money + basepoint, 2) + "]";
            }
            else
            {
                this.Form.txtMoney.Text =  "个人所得税: ("+ Math.Round(money + basepoint, 2) + "-" + basepoint + ")*" + rate + "-" + kouchu + "=" + tax +"  [" + Math.Round(money + basepoint, 2) +"]";
            }
        }
        
        #region 事件处理

        #region 分组显示TreeView事件

        /// <summary>
        /// Ignores a missing node, a node without data, or the same group. With unsaved edits it
        /// asks first. Saving or discarding leads to the switch: threshold text, rec and name come
        /// from the node, then the grid reloads. A confirmed save that fails reloads the tree at
        /// the old group name instead.
        /// </summary>
        internal void tvTaxGroup_SelectionChanged(object sender, EventArgs e)
        {
            if (this.Form.tvTaxGroup.SelectedNode == null)
                return;
            IHashObject group = this.Form.tvTaxGroup.SelectedNode.Data as IHashObject;
            if (group == null)
                return;

            if (nGroupRec == group.GetValue<int>("rec"))
                return;
            if (bModify)
            {
                string msg = "是否保存当前分组，点击“确定”保存，点击“取消”放弃？";
                // Confirm takes a callback, so the method returns at once and the switch happens
                // later inside the callback.
                MessageBox.Confirm(msg, result =>
                {
                    if (result)
                    {
                        if (!SaveData())
                        {
                            // Reloading by the old name puts the selection back on the group whose
                            // edits failed to save.
                            LoadTaxGroupList(szGroupName);
                            this.Form.tvTaxGroup.Focus(true);
                            return;
                        }
                    }
                    this.bModify = false;
                    this.Form.txtBasePoint.Text = group.GetValue<string>("taxstart");
                    nGroupRec = group.GetValue<int>("rec");
                    szGroupName = group.GetValue<string>("fullname");
                    LoadTaxRateList();
                });
                return;
            }

            this.Form.txtBasePoint.Text = group.GetValue<string>("taxstart");
            nGroupRec = group.GetValue<int>("rec");
            szGroupName = group.GetValue<string>("fullname");
            LoadTaxRateList();
        }
        #endregion

        #region Form事件响应
        /// <summary>
        /// Selects the first group and calls the selection handler directly, so the grid loads even
        /// if setting SelectedNode raises no event. If the event does fire, the direct call returns
        /// at the same-group check.
        /// </summary>
        internal void DoFormLoaded(object sender, EventArgs e)
        {
            if (this.Form.tvTaxGroup.ChildNodes.Count > 0)
            {
                this.Form.tvTaxGroup.SelectedNode = this.Form.tvTaxGroup.ChildNodes[0];
                this.Form.tvTaxGroup.Focus();

                tvTaxGroup_SelectionChanged(sender, e);
            }

            // From now on LoadTaxGroupList also sets the current group and selects its node.
            IsLoaded = true;
        }
        #endregion

        #region TAX列表响应

        /// <summary>
        /// Accepts a percentage with or without a trailing %, rounds it to 2 places and requires 0
        /// to 100. The fraction goes to "rate" and the cell shows the percent. Example: "3.5%"
        /// stores 0.035 and shows "3.5%". An empty value cancels the edit without a message.
        /// </summary>
        internal void DoRateColumnChanged(object sender, ColumnChangeEventArgs e)
        {
            if (e.Value.ToString() == "")
            {
                e.Cancel = true;
                return;
            }
            double tax = 0;
            if (double.TryParse(e.Value.ToString().TrimEnd('%'), out tax) == false)
            {
                MessageBox.Show("请输入正确的数字。");
                e.Cancel = true;
                return;
            }
            tax = Math.Round(tax, 2);
            if (tax < 0 || tax > 100)
            {
                MessageBox.Show("税率只能是0到100之内。");
                e.Cancel = true;
                return;
            }
            (e.RowData as IHashObject)["rate"] = tax / 100;
            e.Value = tax + "%";
            bModify = true;
        }

        /// <summary>
        /// Validates a new max in 0 to 100000000 that is above the row's min. On the last row it
        /// appends a new open row starting at the new max. On other rows it moves the next row's
        /// min to the new max. Example: with rows 0–3000 and 3000–12000, editing 3000 to 5000 makes
        /// the second row 5000–12000, and 12000 is refused.
        /// </summary>
        internal void DoMaxColumnChanged(object sender, ColumnChangeEventArgs e)
        {
            if (e.Value.ToString() == "")
            {
                e.Cancel = true;
                return;
            }
            double cur = 0;
            if (double.TryParse(e.Value.ToString(), out cur) == false)
            {
                MessageBox.Show("请输入正确的数字。");
                e.Cancel = true;
                return;
            }
            cur = Math.Round(cur, 2);
            if (cur < 0)
            {
                MessageBox.Show("输入的数字不能小于0。");
                e.Cancel = true;
                return;
            }
            else if (cur > 100000000)
            {
                MessageBox.Show("输入的数字过大。");
                e.Cancel = true;
                return;
            }
            else if ((e.RowData as IHashObject).GetValue<double>("min") >= cur)
            {
                MessageBox.Show("修改后的最大值必须大于当前行的最小值。");
                e.Cancel = true;
                return;
            }

            // Raising MaxRowCount after the append lets the grid hold the extra row.
            if (e.RowIndex == this.Form.grid.RecordCount - 1)
            {
                IHashObject newHo = new HashObject();
                newHo["min"] = cur;
                newHo["max"] = MaxStr;
                newHo["rateshow"] = "";
                newHo["rate"] = 0;
                newHo["tax"] = 0;
                this.Form.grid.AppendRowData(newHo);
                this.Form.grid.MaxRowCount = this.Form.grid.RowCount;
                // Deferred so the selection and focus on the edited row's rate cell apply after
                // the current edit finishes.
                this.Form.grid.Dispatcher.BeginInvoke(() =>
                {
                    this.Form.grid.SelectedRowIndex = e.RowIndex;
                    this.Form.grid.FocusSelectedRowColumn("rateshow");
                    this.Form.grid.ApplyGridState();
                });
            }
            else
            {
                IHashObject newHo = this.Form.grid.CMGetRowData(e.RowIndex + 1);
                // The MaxStr test comes first because the marker cannot be read as a number; an
                // open next row accepts any new max.
                if (newHo.GetValue<string>("max") != MaxStr && newHo.GetValue<double>("max") <= cur)
                {
                    MessageBox.Show("修改后将造成后继数据最小值大于等于最大值，不能修改。");
                    e.Cancel = true;
                    return;
                }

                newHo["min"] = cur;
                this.Form.grid.ModifyRowData(e.RowIndex + 1, newHo, true);
            }
            e.Value = cur;
            bModify = true;
        }

        /// <summary>
        /// Enter is cancelled only while the last record is selected; other rows keep the grid's
        /// normal Enter handling.
        /// </summary>
        internal void DoEnterPress(object sender, NumberColumnEnterPressEventArgs e)
        {
            if (this.Form.grid.SelectedRowIndex == this.Form.grid.RecordCount - 1)
                e.Cancel = true;
        }

        /// <summary>
        /// Validates a deduction in 0 to 100000000 rounded to 2 places; a null or empty value
        /// cancels without a message.
        /// </summary>
        internal void DoTaxColumnChanged(object sender, ColumnChangeEventArgs e)
        {
            if (e.Value == null || e.Value.ToString() == "")
            {
                e.Cancel = true;
                return;
            }
            double cur = 0;
            if (double.TryParse(e.Value.ToString(), out cur) == false)
            {
                MessageBox.Show("请输入正确的数字。");
                e.Cancel = true;
                return;
            }
            cur = Math.Round(cur, 2);
            if (cur < 0)
            {
                MessageBox.Show("输入的数字不能小于0。");
                e.Cancel = true;
                return;
            }
            else if (cur > 100000000)
            {
                MessageBox.Show("输入的数字过大。");
                e.Cancel = true;
                return;
            }
            e.Value = cur;
            bModify = true;
        }
        
        #endregion

        #region 起征金额事件响应

        /// <summary>
        /// Any change to the threshold marks the page as modified.
        /// </summary>
        internal void DoTaxStartChanged(object sender, EventArgs e)
        {
            bModify = true;
        }

        #endregion

        #region 行菜单删除

        /// <summary>
        /// After confirmation, removes every row below the selected one. The selected row stays as
        /// the new open last bracket, with max MaxStr and zero rate and deduction. Example: with 4
        /// rows and row 1 selected, rows 3 and 2 are removed and row 1 becomes min–MaxStr.
        /// </summary>
        internal void DelRowClick(object sender, EventArgs e)
        {
            if (this.Form.grid.SelectedRowData == null)
                return;
            MessageBox.ConfirmOk("删除该行后，将会删除该行及该行后的所有记录，是否删除？", () =>
             {
                 int row = this.Form.grid.SelectedRowIndex;
                 // Deleting from the end backward keeps the indices of the rows still to be
                 // deleted unchanged.
                 for (int i = this.Form.grid.RowCount - 1; i > row; i--)
                     this.Form.grid.DeleteRow(i);
                 this.Form.grid.MaxRowCount = this.Form.grid.RowCount;

                 IHashObject newHo = this.Form.grid.SelectedRowData;
                 newHo["max"] = MaxStr;
                 newHo["rateshow"] = "0%";
                 newHo["rate"] = 0;
                 newHo["tax"] = 0;
                 this.Form.grid.ModifySelectedRowData(newHo);
                 bModify = true;
             });
        }

        #endregion

        #region 起征金额和列表检测
        /// <summary>
        /// Requires a non-empty threshold and, for each row, non-empty max, rate text and
        /// deduction. It focuses the first empty cell and reports its 1-based row number. A null
        /// row ends the scan as valid.
        /// </summary>
        private bool CheckData()
        {
            if(String.IsNullOrEmpty(this.Form.txtBasePoint.Text))
            {
                MessageBox.Show("个税起征金额不能为空。");
                this.Form.txtBasePoint.Focus();
                return false;
            }
            for (int i = 0; i <= this.Form.grid.RecordCount - 1; i++)
            {
                IHashObject ho = this.Form.grid.CMGetRowData(i);
                if (ho == null)
                    return true;
                if (ho.GetValue<string>("max").Trim() == "")
                {
                    MessageBox.Show("第" + (i + 1) + "行的最大值为空。");
                    this.Form.grid.SetSelectedRowIndex(i, false);
                    this.Form.grid.FocusSelectedRowColumn("max");
                    return false;
                }
                if (ho.GetValue<string>("rateshow").Trim() == "")
                {
                    MessageBox.Show("第" + (i + 1) + "行的税率为空。");
                    this.Form.grid.SetSelectedRowIndex(i, false);
                    this.Form.grid.FocusSelectedRowColumn("rateshow");
                    return false;
                }
                if (ho.GetValue<string>("tax").Trim() == "")
                {
                    MessageBox.Show("第" + (i + 1) + "行的扣除数为空。");
                    this.Form.grid.SetSelectedRowIndex(i, false);
                    this.Form.grid.FocusSelectedRowColumn("tax");
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region 保存方法 SaveData()

        /// <summary>
        /// Runs the steps in order: require a group, CheckData, parse and round the threshold,
        /// update the group (0 means it no longer exists), then save the grid (non-zero means
        /// failure). The threshold update is sent before the bracket list, so it is sent even when
        /// the list save fails.
        /// </summary>
        private bool SaveData()
        {
            if (this.Form.tvTaxGroup.ChildNodes.Count == 0)
            {
                MessageBox.Show("请先新增分组。");
                return false;
            }
            if (!CheckData())
                return false;
            // CheckData only tests for empty text, so a non-numeric threshold is rejected here.
            double basepoint = 0;
            if (!double.TryParse(this.Form.txtBasePoint.Text, out basepoint))
            {
                MessageBox.Show("请输入正确的数字。");
                this.Form.txtBasePoint.Focus();
                return false;
            }
            basepoint = Math.Round(basepoint, 2);
            int res = this.Service.UpdateTaxRateGroup(nGroupRec, basepoint);
            if (res == 0)
            {
                MessageBox.Show("该分组不存在或已被删除。");
                return false;
            }
            res = this.Service.SaveTaxRateList(nGroupRec, this.Form.grid.SaveData());
            if (res != 0)
            {
                MessageBox.Show("保存数据失败。");
                return false;
            }
            // Reloads by the selected name; with IsLoaded set, this also refreshes nGroupRec and
            // szGroupName from that node.
            LoadTaxGroupList(this.Form.tvTaxGroup.SelectedNode.Text);
            bModify = false;
            return true;
        }
        #endregion

        #region 关闭窗体轩转

        /// <summary>
        /// With unsaved edits the close is cancelled and the user is asked. After a successful save
        /// or a discard, the handler detaches itself before calling Close so the second close does
        /// not prompt again. A failed save leaves the form open.
        /// </summary>
        internal void DoCloseQuery(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (bModify)
            {
                e.Cancel = true;
                string msg = "是否保存当前分组，点击“确定”保存，点击“取消”放弃。";
                MessageBox.Confirm(msg, result =>
                {
                    if (result)
                        if (!SaveData())
                            return;
                    this.Form.Closing -= new EventHandler<System.ComponentModel.CancelEventArgs>(DoCloseQuery);
                    this.Form.Close();
                });
            }
        }
        #endregion

        #region 菜单按钮响应

        #region btnSave 保存按钮
        /// <summary>
        /// After a successful save the grid is reloaded to show the rows as stored.
        /// </summary>
        internal void btnSaveClick(object sender, EventArgs e)
        {
            if (SaveData())
            {
                MessageBox.Show("保存成功。");
                LoadTaxRateList();
                this.Form.tvTaxGroup.Focus(true);
            }
        }
        #endregion

        #region btnAdd 新增
        /// <summary>
        /// With unsaved edits, first prompts, then calls itself again with bModify cleared so the
        /// second pass opens the dialog. The dialog runs in mode 'A'. On Ok its rec and name become
        /// current, the tree reselects that group, the threshold is set to "0" and the grid
        /// reloads; an empty list gets the seeded open row.
        /// </summary>
        internal void btnAddClick(object sender,EventArgs e)
        {
            if (bModify)
            {
                string msg = "是否保存当前分组，点击“确定”保存，点击“取消”放弃。";
                MessageBox.Confirm(msg, result =>
                {
                    if(result)
                        if (!SaveData())
                            return;
                    bModify = false;
                    btnAddClick(sender,e);
                });
                return;
            }
            GZPersonTaxRateGroupEditAction action = new GZPersonTaxRateGroupEditAction();
            action.Form.Ok += (se, ea) =>
            {
                nGroupRec = action.nRec;
                szGroupName = action.nName;
                LoadTaxGroupList(szGroupName);
                this.Form.txtBasePoint.Text = "0";
                LoadTaxRateList();
            };

            IHashObject iho = new HashObject();
            iho["cMode"] = 'A';
            action.PageParams = iho;
            action.ExecuteModal();
        }
        #endregion

        #region btnUpdate 修改
        /// <summary>
        /// Opens the group dialog in mode 'M' for the current rec without a save prompt. On Ok only
        /// the tree is reloaded at the returned name; the grid keeps its rows.
        /// </summary>
        internal void btnUpdateClick(object sender, EventArgs e)
        {
            GZPersonTaxRateGroupEditAction action = new GZPersonTaxRateGroupEditAction();
            action.Form.Ok += (se, ea) =>
            {
                nGroupRec = action.nRec;
                szGroupName = action.nName;
                LoadTaxGroupList(szGroupName);
            };

            IHashObject iho = new HashObject();
            iho["cMode"] = 'M';
            iho["Rec"] = nGroupRec;
            action.PageParams = iho;
            action.ExecuteModal();
        }
        #endregion

        #region btnDelete 删除
        /// <summary>
        /// After confirmation the service deletes the current group and reports back through a
        /// callback, where -1 means the group is in use. Otherwise the tree reloads at its first
        /// group, that group's grid loads, and the threshold comes from the selected node.
        /// </summary>
        internal void btnDeleteClick(object sender, EventArgs e)
        {
            MessageBox.ConfirmOk("将删除分组对应的税率表，数据删除后不能恢复，请确认是否删除？", () =>
            {
                this.Service.DeleteTaxGroupByRec(nGroupRec, res => 
                {
                    if (res == -1)
                    {
                        MessageBox.Show("当前分组正在使用，不能删除。");
                    }
                    else
                    {
                        bModify = false;
                        LoadTaxGroupList("");
                        LoadTaxRateList();
                        if (this.Form.tvTaxGroup.SelectedNode != null)
                            this.Form.txtBasePoint.Text = (this.Form.tvTaxGroup.SelectedNode.Data as IHashObject).GetValue<string>("taxstart");
                    }
                });
            });
        }
        #endregion

        #endregion

        #endregion
    }
}
