/*
 * Edits the user's desktop shortcut list, shown in the useSelectModule list box, and saves it
 * through the service. Module functions are picked from rightGrid, which is loaded per tree node,
 * while tools (external programs with functionno 0) are entered in a side editor. Every edit
 * mutates the list box's HashObjectList in place, calls RefListBox to redraw it and sets isChange.
 * It also keeps each grid row's "select" flag in step with whether its functionno is in the list.
 * Saving sends the whole list only when something changed; otherwise the form just cancels.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Common;

using IndustryTradeServer.WorkTable.BusinessManage.Proxy;
using IndustryTradeClient.WorkTable.BusinessManage.OABaseInfo;
using System.Windows;
using ClientCommonLibrary.Common;

namespace IndustryTradeClient.WorkTable.BusinessManage
{
    public class SetDeskTopAction : PageAction<SetDeskTopForm, SetDeskTopServiceProxy>
    {

        /// <summary>
        /// 是否修改过
        /// </summary>
        private bool isChange = false;

        public SetDeskTopAction(SetDeskTopForm form)
            : base(form)
        {
        }

        public SetDeskTopAction()
        {

        }

        protected override SetDeskTopForm CreateForm()
        {
            return GamlReader.LoadForm<SetDeskTopForm>("WorkTable/BusinessManage/SetDeskTop.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();
            // The list box arrives holding an object[], but every handler casts DataSource to
            // HashObjectList. This conversion must run before any of them.
            Form.useSelectModule.DataSource = ObjectToList(Form.useSelectModule.DataSource as object[]);
        }

        /// <summary>
        /// Object[]转为HashObjectList
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public HashObjectList ObjectToList(object[] o)
        {
            HashObjectList l = new HashObjectList();
            foreach (HashObject o1 in o)
            {
                l.Add(o1);
            }
            return l;
        }

        #region 上部操作
        internal void DoCloseClick(object sender, EventArgs e)
        {
            Form.DoCancel();
        }
        #endregion

        #region 右侧操作
        #region 全选
        /// <summary>
        ///  右侧选择事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoAllSelectClick(object sender, EventArgs e)
        {
            // Adds every grid row not yet flagged as selected, so rows already in the list are not
            // added a second time.
            for (int i = 0; i < Form.rightGrid.DataSource.Count; i++)
            {
                HashObject list = Form.rightGrid.DataSource[i] as HashObject;
                if (!list.GetValue<bool>("select"))
                {
                    isChange = true;
                    list["select"] = true;
                    (Form.useSelectModule.DataSource as HashObjectList).Add(list);
                    // The grid row is rewritten with select set to true so its display matches the
                    // list. The list box itself is redrawn once, after the loop.
                    this.Form.rightGrid.ModifyRowData(i, list, true);
                }
            }

            RefListBox(this.Form.useSelectModule);
        }
        #endregion

        /// <summary>
        /// 当前右侧选择事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoSelectClick(object sender, EventArgs e)
        {
            IHashObject list = this.Form.rightGrid.SelectedRowData;
            if (list != null)
            {
                // A row already flagged as selected is ignored, which keeps the same function from
                // being added twice.
                if (!list.GetValue<bool>("select"))
                {
                    isChange = true;
                    (this.Form.useSelectModule.DataSource as HashObjectList).Add(list);
                    this.RefListBox(this.Form.useSelectModule);
                    list["select"] = true;
                    this.Form.rightGrid.ModifySelectedRowData(list);
                    // Moves the list box selection to the entry just appended, which is always the
                    // last index.
                    this.Form.useSelectModule.SelectedIndex = (this.Form.useSelectModule.DataSource as HashObjectList).Count - 1;
                }
            }
        }
        #region 左侧操作区
        #region 删除当前
        /// <summary>
        ///  左侧删除事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoDelClick(object sender, EventArgs e)
        {
            int sindex = Form.useSelectModule.SelectedIndex;
            if (sindex < 0)
            {
                return;
            }

            isChange = true;

            HashObject list = (Form.useSelectModule.DataSource as HashObjectList)[sindex] as HashObject;

            // Only module functions (functionno above 0) are removed here. Tools, stored with
            // functionno 0, are removed through DoDelSoftClick instead. isChange is already set
            // even when nothing is removed.
            if (list.GetValue<int>("functionno") > 0)
            {
                (this.Form.useSelectModule.DataSource as HashObjectList).Remove(list);
                RefListBox(this.Form.useSelectModule);
                for (int i = 0; i < Form.rightGrid.DataSource.Count; i++)
                {
                    HashObject tlist = Form.rightGrid.DataSource[i] as HashObject;
                    // Matches by functionno as a string. If the grid currently shows another
                    // module's functions, nothing matches and no row changes.
                    if (list.GetValue<string>("functionno") == tlist.GetValue<string>("functionno"))
                    {
                        tlist["select"] = false;
                        Form.rightGrid.ModifyRowData(i, tlist, true);
                        break;
                    }
                }
            }
        }
        #endregion

        #region 删除全部
        /// <summary>
        ///  左侧删除全部
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoAllDelClick(object sender, EventArgs e)
        {
            isChange = true;
            HashObjectList lists = this.Form.useSelectModule.DataSource as HashObjectList;

            // Walks the list by index and removes every module function, leaving tools in place.
            for (int aIndex = 0; aIndex < lists.Count; aIndex++)
            {
                IHashObject list = lists[aIndex];
                if (list.GetValue<int>("functionno") > 0)
                {
                    for (int i = 0; i < Form.rightGrid.DataSource.Count; i++)
                    {
                        HashObject tlist = Form.rightGrid.DataSource[i] as HashObject;
                        if (list.GetValue<string>("functionno") == tlist.GetValue<string>("functionno"))
                        {
                            // This clears select on the list entry itself, and that entry is what
                            // gets written into the matching grid row.
                            list["select"] = false;
                            Form.rightGrid.ModifyRowData(i, list, true);
                            break;
                        }
                    }
                    lists.RemoveAt(aIndex);
                    // Stepping back one keeps the entry that shifted into this slot from being
                    // skipped. For example, with [A(5), T(0), B(7)], A is removed at index 0 and
                    // the index goes to -1 and then back to 0. T is kept, then B is removed at
                    // index 1, leaving [T].
                    aIndex -= 1;
                }
            }

            RefListBox(this.Form.useSelectModule);
        }

        #endregion

        /// <summary>
        /// 刷新ListBox
        /// </summary>
        /// <param name="listBox">传入的ListBox</param>
        private void RefListBox(ListBox listBox)
        {
            // Reassigns the same list to make the list box redraw after the list was changed in
            // place. Every handler that adds, removes or reorders calls this afterwards.
            listBox.DataSource = listBox.DataSource;
        }

        #region 保存
        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoSaveClick(object sender, EventArgs e)
        {
            if (isChange)
            {
                //选中的复制给系统用菜单栏
                this.Service.SaveDeskModule(Form.useSelectModule.DataSource as HashObjectList, () =>
                {
                    this.Form.DoOk();
                });
            }
            else
            {
                this.Form.DoCancel();
            }
        }
        #endregion

        #region 上移一下
        /// <summary>
        /// 上移一下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoUpClick(object sender, EventArgs e)
        {
            int aIndex = Form.useSelectModule.SelectedIndex;

            //如果第一个不能上移
            if (aIndex > 0)
            {
                isChange = true;
                HashObjectList lists = this.Form.useSelectModule.DataSource as HashObjectList;
                HashObject tlist = lists[aIndex] as HashObject;
                lists.Remove(tlist);
                lists.Insert(aIndex - 1, tlist);
                RefListBox(this.Form.useSelectModule);
                // Reselects the moved entry so that repeated clicks keep moving the same item.
                Form.useSelectModule.SelectedIndex = aIndex - 1;
            }
        }
        #endregion

        #region 下移一下
        /// <summary>
        /// 下移一下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoDownClick(object sender, EventArgs e)
        {
            int aIndex = Form.useSelectModule.SelectedIndex;
            HashObjectList lists = this.Form.useSelectModule.DataSource as HashObjectList;

            //如果不是最后一个
            if (aIndex >= 0 && aIndex < lists.Count - 1)
            {
                isChange = true;
                HashObject tlist = lists[aIndex] as HashObject;
                lists.Remove(tlist);
                lists.Insert(aIndex + 1, tlist);
                RefListBox(this.Form.useSelectModule);
                Form.useSelectModule.SelectedIndex = aIndex + 1;
            }
        }
        #endregion
        #endregion
        #endregion

        #region 左侧菜单树
        /// <summary>
        ///  左侧树形选择事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void OnTvRightChanged(object sender, EventArgs e)
        {
            string othervalue = null;
            if (Form.moduleTree.SelectedNode == null)
                othervalue = "0";//没选中树结构的初始节点，便使其为【桌面】节点

            // With no tree node selected, "0" is used, which leads to the tool-editor branch.
            // Otherwise the node's "id" is used, and int.Parse needs it to be an integer string.
            othervalue = othervalue == null ? ((HashObject)Form.moduleTree.SelectedNode.Data).GetValue<string>("id") : othervalue;

            // A positive id shows the function grid and loads that module's functions. Any other
            // id shows a cleared tool editor where only Add is enabled.
            if (int.Parse(othervalue) > 0)
            {
                Form.hPanel1.IsVisible = true;
                Form.hPanel2.IsVisible = false;
                this.Service.GetFunctionList(othervalue, (IList dt) =>
                {
                    // The select flags are set on the fetched rows before the grid refreshes, so
                    // checked rows reflect the current list.
                    this.SetFunctionList(dt);
                    Form.rightGrid.Refresh(dt);
                });
            }
            else
            {
                Form.hPanel1.IsVisible = false;
                Form.hPanel2.IsVisible = true;
                Form.SoftIcon.Image = "";
                Form.edtFullName.Text = "";
                Form.editPatch.Text = "";
                Form.AddSoft.IsEnabled = true;
                Form.ModSoft.IsEnabled = false;
                Form.DelSoft.IsEnabled = false;
            }
        }

        /// <summary>
        /// 设置快捷菜单中右侧树中已存在列表
        /// </summary>
        /// <param name="dt"></param>
        private void SetFunctionList(IList dt)
        {
            IList useList = Form.useSelectModule.DataSource as IList;

            for (int i = 0; i < dt.Count; i++)
            {
                HashObject subList = dt[i] as HashObject;
                // Each row is first reset to false so that only functionno values present in the
                // list end up true. The scan compares every grid row with every list entry.
                subList["select"] = false;
                foreach (HashObject useSubList in useList)
                {
                    if (subList.GetValue<string>("functionno") == useSubList.GetValue<string>("functionno"))
                    {
                        subList["select"] = true;
                        break;
                    }
                }
            }
        }
        #endregion

        #region 工具栏

        #region 选择工具路径
        /// <summary>
        /// 工具路径选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoOpenPatch(object sender, EventArgs e)
        {
            ClientSysInfo clientSys = new ClientSysInfo();
            // Fills the path box with the dialog's result, filtered to .exe files.
            Form.editPatch.Text = clientSys.GetDialogPath("可执行文件 (*.exe)|*.exe");
        }
        #endregion

        #region 验证
        /// <summary>
        ///  验证
        /// </summary>
        private void CheckSoftSave()
        {
            // Each of the three checks tests whether the trimmed text is empty. The name is then
            // checked against the characters listed in lstchr.
            UIUtils.CheckError(!string.IsNullOrEmpty(this.Form.edtFullName.Text.Trim()) == false, "工具名称不能为空。");
            UIUtils.CheckError(!string.IsNullOrEmpty(this.Form.editPatch.Text.Trim()) == false, "工具路径不能为空。");
            UIUtils.CheckError(!string.IsNullOrEmpty(Form.SoftIcon.Image.Trim()) == false, "工具图标不能为空。");
            string lstchr = "(,%,),&,`,;,',\",<";

            UIUtils.CheckError(CommonFunc.CheckSpecialChar(lstchr, this.Form.edtFullName.Text), string.Format("工具名称不能包含以下特殊字符:\n{0}。 ", lstchr));
        }
        #endregion

        #region 保存
        /// <summary>
        /// 新增工具
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoAddSoftClick(object sender, EventArgs e)
        {
            // Validation runs before isChange is set and before the entry is built.
            CheckSoftSave();

            isChange = true;

            HashObject list = new HashObject();

            list["caption"] = this.Form.edtFullName.Text;
            list["softpath"] = this.Form.editPatch.Text;
            // functionno 0 marks the entry as a tool. DoDelClick and DoAllDelClick therefore skip
            // it, and DoUseListClick opens the editor for it. The texts are stored untrimmed.
            list["functionno"] = 0;
            list["imagename"] = Form.SoftIcon.Image;

            (this.Form.useSelectModule.DataSource as HashObjectList).Add(list);
            RefListBox(this.Form.useSelectModule);
        }
        /// <summary>
        /// 修改工具
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoModSoftClick(object sender, EventArgs e)
        {
            int sindex = Form.useSelectModule.SelectedIndex;
            if (sindex < 0)
            {
                return;
            }

            CheckSoftSave();
            isChange = true;

            HashObject list = (Form.useSelectModule.DataSource as HashObjectList)[sindex] as HashObject;

            list["caption"] = this.Form.edtFullName.Text;
            list["softpath"] = this.Form.editPatch.Text;
            // The selected entry is overwritten in place, and functionno is written as 0 whatever
            // value it had before.
            list["functionno"] = 0;
            list["imagename"] = Form.SoftIcon.Image;

            RefListBox(this.Form.useSelectModule);
            // Restores the selection after the redraw so the edited entry stays selected.
            Form.useSelectModule.SelectedIndex = sindex;
        }
        /// <summary>
        /// 删除工具
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoDelSoftClick(object sender, EventArgs e)
        {
            int sindex = Form.useSelectModule.SelectedIndex;
            if (sindex < 0)
            {
                return;
            }

            isChange = true;

            // Removes the selected entry whatever its functionno is, then clears the editor and
            // disables Modify and Delete until another tool is selected.
            HashObject list = (Form.useSelectModule.DataSource as HashObjectList)[sindex] as HashObject;

            (this.Form.useSelectModule.DataSource as HashObjectList).Remove(list);
            RefListBox(this.Form.useSelectModule);
            this.Form.edtFullName.Text = "";
            this.Form.editPatch.Text = "";
            Form.SoftIcon.Image = "";
            Form.ModSoft.IsEnabled = false;
            Form.DelSoft.IsEnabled = false;
        }
        #endregion
        #endregion

        #region OA功能
        /// <summary>
        /// 选择功能
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoUseListClick(object sender, EventArgs e)
        {
            int sindex = Form.useSelectModule.SelectedIndex;
            if (sindex < 0)
            {
                return;
            }

            HashObject list = (Form.useSelectModule.DataSource as HashObjectList)[sindex] as HashObject;

            // A module function shows the grid panel. A tool loads its caption, path and icon into
            // the editor and enables Modify and Delete, which act on this same selected index.
            if (list.GetValue<int>("functionno") > 0)
            {
                Form.hPanel1.IsVisible = true;
                Form.hPanel2.IsVisible = false;
            }
            else
            {
                Form.hPanel1.IsVisible = false;
                Form.hPanel2.IsVisible = true;
                Form.edtFullName.Text = list.GetValue<string>("caption");
                Form.editPatch.Text = list.GetValue<string>("softpath");
                Form.SoftIcon.Image = list.GetValue<string>("imagename");
                Form.ModSoft.IsEnabled = true;
                Form.DelSoft.IsEnabled = true;
            }
        }
        #endregion

        #region 选择图标
        internal void DoIconClick(object sender, EventArgs e)
        {
            MySoftWareEditAction softImage = new MySoftWareEditAction();
            // The Ok handler is attached before ShowModal, and it copies SelectImage, which
            // DoSelectClick fills just before closing as OK. A cancelled picker leaves the current
            // icon unchanged.
            softImage.Form.Ok += (s, o) =>
                {
                    this.Form.SoftIcon.Image = softImage.SelectImage;
                };
            softImage.Form.ShowModal();
        }
        #endregion
    }
}
