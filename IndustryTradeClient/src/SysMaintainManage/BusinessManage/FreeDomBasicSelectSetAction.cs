/*
 * Drives a screen for setting, per document type, which basic data each free item's column picks
 * from. Choosing a node in the document-type tree (tvList) loads that type's free items into the
 * grid through the service. Setting or modifying a row opens a modal setup page, clearing a row
 * saves a BasicType of -1, and applying a row elsewhere copies it to a document type chosen in a
 * selector. Every save is followed by a grid reload, and the previously selected row index is
 * restored. The tree's icons mark the selected node.
 */
using System;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.Selector;
using IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    public class FreeDomBasicSelectSetAction : PageAction<FreeDomBasicSelectSetForm, FreeDomBasicSelectSetServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// Copies the selected row's keys and current choice into page parameters for the setup
        /// page, which reads and updates them; the same HashObject is saved once that page's OK
        /// fires.
        /// </summary>
        internal void DoSetBasicClick(object sender, EventArgs e)
        {
            // A negative vchtype marks a tree node that is not a document type, and a type with no
            // free item listed has no selected row; nothing is edited there. A missing value reads
            // as 0 and passes.
            if (((IHashObject)Form.tvList.SelectedNode.Data).GetValue<int>("vchtype", 0) < 0 || Form.grid.SelectedRowData == null) return;
            var tSelectType = new HashObject();
            tSelectType["VchType"] = Form.grid.SelectedRowData.GetValue<int>("vchtype");
            tSelectType["CMXwColumnNo"] = Form.grid.SelectedRowData.GetValue<int>("cmxwcolumnno");
            tSelectType["CMXwColumnNoName"] = Form.grid.SelectedRowData.GetValue<string>("fieldname");
            tSelectType["BasicFullName"] = Form.grid.SelectedRowData.GetValue<string>("basicfullname");
            tSelectType["ReturnTypeName"] = Form.grid.SelectedRowData.GetValue<string>("returntypename");
            tSelectType["BasicType"] = Form.grid.SelectedRowData.GetValue<int>("basictype");


            var setUp = new SetUpBasicSelectAction();
            setUp.PageParams = tSelectType;
            setUp.ExecuteModal();
            setUp.Form.Ok += (s1, e1) =>
            {
                // The index is captured before the save so the grid, once reloaded, reselects the
                // same position (e.g. row 3 stays row 3), not necessarily the same record.
                int rowIndex = Form.grid.SelectedRowIndex;
                Service.SaveVchType(setUp.PageParams, () =>
                {
                    MessageBox.Show("保存成功。",()=>{
                        ShowGrid(setUp.PageParams.GetValue<int>("VchType"),()=>{
                            Form.grid.SelectedRowIndex = rowIndex;
                        });
                    });
                });
            };
        }

        /// <summary>
        /// Copies the selected row's choice (column number, basic type, return type name) to
        /// another document type, asking before overwriting an existing setting there.
        /// </summary>
        internal void DoOtherVchtypeClick(object sender, EventArgs e)
        {
            if (((IHashObject)Form.tvList.SelectedNode.Data).GetValue<int>("vchtype", 0) < 0) return;
            var tSelectType = Form.grid.SelectedRowData;
            // A missing basictype reads as -1, the same value a clear saves, so cleared or
            // never-set rows are refused.
            if (tSelectType == null || tSelectType.GetValue<int>("basictype",-1)<0)
            {
                MessageBox.Show("自由项选择内容为空，不能应用到其他单据。");
                return;
            }
            SelectorIntf.SelectBilltype(null, null, info =>
            {
                // Only the first selected bill is used; its Rec is compared as a string with the
                // row's vchtype so a type cannot copy onto itself.
                var oVchtype = info[0].Rec.ToString();
                if (tSelectType.GetValue<string>("vchtype") == oVchtype)
                {
                    MessageBox.Show("不能将设置复制给自己。");
                    return;
                }
               Service.OtherFormulaExist(oVchtype, tSelectType.GetValue<int>("cmxwcolumnno"), tSelectType.GetValue<string>("fieldname"), otherFormula =>
               {
                   var param = new HashObject();
                   param["VchType"] = oVchtype;
                   param["CMXwColumnNo"] = tSelectType.GetValue<int>("cmxwcolumnno");
                   param["BasicType"] = tSelectType.GetValue<int>("basictype");
                   param["ReturnTypeName"] = tSelectType.GetValue<string>("returntypename");

                   // The target already has a setting when the lookup returns a non-empty
                   // basictype; an absent key reads as empty and saves without asking.
                   if (otherFormula.GetValue<string>("basictype", "") != string.Empty)
                   {
                       // oVchtype is parsed as an int here only to look up the bill's display
                       // name.
                       var tipStr=string.Format("【{0}】的【{1}】已有设置，是否将当前的设置覆盖它？",
                       GlobalStaticParams.GetBillName(int.Parse(oVchtype)),
                       tSelectType.GetValue<string>("fieldname"));
                       System.Action action = new System.Action(() =>
                       {
                           Service.SaveVchType(param, () =>
                           {
                               MessageBox.Show(string.Format("已经将设置成功复制到【{0}】的【{1}】下。", GlobalStaticParams.GetBillName(int.Parse(oVchtype)),
                   tSelectType.GetValue<string>("fieldname")));
                           });
                       });

                       MessageBox.ConfirmOk(tipStr, new MessageBoxShowClosedHandler(action));
                   }
                   else
                   {
                       Service.SaveVchType(param, () =>
                       {
                           MessageBox.Show(string.Format("已经将设置成功复制到【{0}】的【{1}】下。", GlobalStaticParams.GetBillName(int.Parse(oVchtype)),
                   tSelectType.GetValue<string>("fieldname")));
                       });
                   }

                  
               });
            });

         
        }

        internal void HClick(object sender, EventArgs e)
        {
        }

        internal void DoClose(object sender, EventArgs e)
        {
            Form.DoCancel();
        }

        internal void OnUserTreeNodeRendering(object sender, TreeNodeRenderingEventArgs e)
        {
           RenderNode(e.Node);
        }

        /// <summary>
        /// Walks the whole tree depth first, so the newly selected node gets the selected icon and
        /// every other node, including the one selected before, gets the plain icon.
        /// </summary>
        protected void RefTreeNodeIcon(TreeNodeCollection tns)
        {
            foreach (var node in tns)
            {
                RenderNode(node);
                if (node.ChildNodes.Count > 0)
                    RefTreeNodeIcon(node.ChildNodes);
            }
        }

        private void RefTreeNodeIcon()
        {
            for (var i = 0; i < Form.tvList.ChildNodes.Count; i++)
            {
                var lvl1 = Form.tvList.ChildNodes[i];
                   RenderNode(lvl1);
            }
        }

        private void RenderNode(TreeNode tn)
        {
            // The selected node shows the second icon image; all other nodes show the first.
            if(tn == Form.tvList.SelectedNode)
                tn.Icon = CommonFunc.GetSYSImageName("单据格式设置图标2.jpg", true);
            else
                tn.Icon = CommonFunc.GetSYSImageName("单据格式设置图标1.jpg", true);
        }

        internal void OnTvLeftChanged(object sender, EventArgs e)
        {
            // A node without vchtype in its data reads as 0, which blanks the label; the grid is
            // still reloaded for that value.
            var nVchType = ((IHashObject)Form.tvList.SelectedNode.Data).GetValue<int>("vchtype", 0);
            if (nVchType > 0)
                Form.lblSelectVch.Text = string.Format("选择单据：{0}", Form.tvList.SelectedNode.Text);
            else
                Form.lblSelectVch.Text = "";
            RefTreeNodeIcon(Form.tvList.ChildNodes);
            ShowGrid(nVchType);
        }

        /// <summary>
        /// Loads grid rows asynchronously; runOver runs only after Refresh, so callers that restore
        /// a selection do so against the new rows.
        /// </summary>
        private void ShowGrid(int nVchType, Action runOver = null)
        {
            Service.GetGridData(nVchType,result =>
            {
                Form.grid.Refresh(result);
                if (runOver != null)
                    runOver();
            }
            );
        }

        internal void DoFormLoaded(object sender, EventArgs e)
        {
            foreach (TreeNode parentnde in Form.tvList.ChildNodes)
            {
                parentnde.IsExpanded = true;
            }
            // Starts on the first child of the first top-level node, so the tree needs at least
            // one of each or this indexing fails.
            Form.tvList.SelectedNode = Form.tvList.ChildNodes[0].ChildNodes[0];
        }

        internal void DoModifyClick(object sender, EventArgs e)
        {
            // Modifying uses the same path as setting, with the selected row's current values as
            // the starting point.
            DoSetBasicClick(sender, e);
        }

        /// <summary>
        /// Sends only the row keys and a BasicType of -1, after a confirmation, then reloads and
        /// reselects the row position as the set path does.
        /// </summary>
        internal void DoClearBasicClick(object sender, EventArgs e)
        {
            if (((IHashObject)Form.tvList.SelectedNode.Data).GetValue<int>("vchtype", 0) < 0 || Form.grid.SelectedRowData == null) return;
            var tSelectType = new HashObject();
            tSelectType["VchType"] = Form.grid.SelectedRowData.GetValue<int>("vchtype");
            tSelectType["CMXwColumnNo"] = Form.grid.SelectedRowData.GetValue<int>("cmxwcolumnno");
            tSelectType["BasicType"] = -1;//basictype为-1 清空其他栏
            MessageBox.ConfirmOk("数据清空后不能恢复，请确认继续。",()=>{
                 int rowIndex = Form.grid.SelectedRowIndex;
                 Service.SaveVchType(tSelectType, () =>
                 {
                     MessageBox.Show("清空成功。",()=>{
                         ShowGrid(tSelectType.GetValue<int>("VchType"),()=>{
                             Form.grid.SelectedRowIndex = rowIndex;
                         });
                     });
                 });
            });
        }
        public FreeDomBasicSelectSetAction(FreeDomBasicSelectSetForm form) : base(form) { }
        public FreeDomBasicSelectSetAction() { }

        protected override FreeDomBasicSelectSetForm CreateForm()
        {
            // The layout is read from the GAML resource at this relative path.
            return GamlReader.LoadForm<FreeDomBasicSelectSetForm>("SysMaintainManage/BusinessManage/FreeDomBasicSelectSet.gaml");
        }
    }
}
