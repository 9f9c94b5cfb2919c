/*
 * Edits the multi-level audit settings for one bill type. These are the audit mode, the flow name,
 * a special approver and a grid of levels, each holding comma-joined approver IDs and names.
 * Initialize populates the form from the server before base initialization runs. Approvers are
 * picked in a MultiLevelSelectorAction that shares this action's PageParams and returns its values
 * there. Saving first validates the mode and levels, then checks every chosen approver against the
 * server's operator list. It then counts the active levels into fsonleveal and sends everything in
 * one call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Carpa.Collections;
using Carpa.Common;
using Carpa.Net;
using Galbenia.Windows;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy;
using CommonClient.Selector;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    public class MultiLevelAuditSetAction : PageAction<MultiLevelAuditSetForm, MultiLevelAuditSetServiceProxy>   
    {
        /// <summary>
        /// Bill type name and ID, read from the page parameters "avchname" and "fvchtype".
        /// </summary>
        private string fvchname;
        private int fvchtype;
        /// <summary>
        /// Level count. It is loaded from the server's "sonleveal" and replaced on save by the
        /// number of rows that have approver IDs and no deleted flag.
        /// </summary>
        private int fsonleveal;
        /// <summary>
        /// Length limits: 100 applies to the audit header and the special-approver selector, and 50
        /// applies to the level detail and the per-row selector. Both are passed to the service or
        /// selector as given.
        /// </summary>
        private int cndxmaxlen = 100;
        private int cdetailmaxlen = 50;

        private List<ClientCommonLibrary.Common.BaseSelectOption> selectOptions = new List<ClientCommonLibrary.Common.BaseSelectOption>() { ClientCommonLibrary.Common.BaseSelectOption.OnlyOperation };

        /// <summary>
        /// 默认构造方法
        /// </summary>
        /// <param name="form"></param>
        public MultiLevelAuditSetAction(MultiLevelAuditSetForm form)
            : base(form)
        {
        }

        public MultiLevelAuditSetAction()
        {
        }

        #region 覆盖父类方法
        protected override MultiLevelAuditSetForm CreateForm()
        {
            return GamlReader.LoadForm<MultiLevelAuditSetForm>("SysMaintainManage/BusinessManage/MultiLevelAuditSet.gaml");
        }

        public override void Initialize()
        {
            // The page parameters are cast to a concrete HashObject to read the bill type name and
            // ID.
            HashObject vchType = (HashObject)PageParams;
            fvchname = vchType.GetValue<string>("avchname");
            fvchtype = vchType.GetValue<int>("fvchtype");
            fsonleveal = 0;

            // The form is filled before base.Initialize is called.
            MainRun();

            base.Initialize();
        }
        #endregion

        #region 控件事件
        internal void DoEtypeSelectorEditClick(object sender, EventArgs e)
        {
            // The current special approver is written into the shared PageParams under "etypeid",
            // "ename" and "max" so the selector opens with it preselected.
            PageParams["etypeid"] = Form.txtEmployee.Value;
            PageParams["ename"] = Form.txtEmployee.Text;
            PageParams["max"] = cndxmaxlen;

            //打开选择员工业务员
            MultiLevelSelectorAction queryform = new MultiLevelSelectorAction();
            queryform.PageParams = this.PageParams;
            queryform.Form.ShowModal();
            queryform.Form.Ok += (object sender1, System.ComponentModel.CancelEventArgs e1) =>
            {
                // The selector's PageParams replace this action's own, and the chosen IDs and
                // names are copied back into the special-approver box.
                PageParams = queryform.Form.PageParams;
                Form.txtEmployee.Value = this.PageParams.GetValue<string>("etypeid");
                Form.txtEmployee.Text = this.PageParams.GetValue<string>("ename");
            };
        }
        internal void OnAduitorsClick(object sender, EventArgs e)
        {
            //点击多级选人打开选人界面
            int row = Form.grid.SelectedRowIndex;
            // Works like the special-approver picker but for the selected grid row. The row's
            // usercode and aduitors values are read, and the lower limit of 50 is passed.
            HashObject hash = (HashObject)Form.grid.GetRowData(row);
            PageParams["etypeid"] = hash.GetValue<string>("usercode");
            PageParams["ename"] = hash.GetValue<string>("aduitors");
            PageParams["max"] = cdetailmaxlen;

            MultiLevelSelectorAction queryform = new MultiLevelSelectorAction();
            queryform.PageParams = this.PageParams;
            queryform.Form.ShowModal();
            queryform.Form.Ok += (object sender1, System.ComponentModel.CancelEventArgs e1) =>
            {
                PageParams = queryform.Form.PageParams;
                // The captured row object is updated and written back into the same row index.
                hash["usercode"] = PageParams.GetValue<string>("etypeid");
                hash["aduitors"] = PageParams.GetValue<string>("ename");
                Form.grid.ModifyRowData(row, hash, true);
            };
        }
        internal void btnSetClick(object sender, EventArgs e)
        {
            int icount = 0;  // 判断含有人员字段的记录的个数。 

            // 整体检查是否正确
            if (!CheckData()) return;

            // 检查特审人是否已被删除。
            CheckShenPeopleIsDel();
            // 检查审核人是否已经被删除。
            for (int i = 0; i < Form.grid.RowCount; i++)
            {
                IHashObject hash = Form.grid.GetRowData(i);
                string st1 = hash.GetValue<string>("usercode");
                if (hash == null) return;
                if (st1 == null) continue;   //以防用户使用由行所组合出来的对象修改usercode导致为空异常。
                if (st1 != "" && !hash.GetValue<bool>("deleted"))
                {
                    string sret = CheckDelOperation(st1, hash.GetValue<string>("aduitors"));
                    UIUtils.CheckError(sret.Length > 0, string.Format("审核人“{0}”已经被删除，请重新选择。", sret));
                    icount++;
                }
            }
            
            // This count is stored in fsonleveal and sent with the save.
            fsonleveal = icount;

            SaveAuditSetData(fvchtype);
        }
        // 检查特审人是否已被删除。
        private void CheckShenPeopleIsDel()
        {
            // With no special approver there is nothing to check.
            string shenPeople = Form.txtEmployee.Value == null ? "" : Form.txtEmployee.Value.ToString();
            if (string.IsNullOrEmpty(shenPeople)) return;
            string sret = CheckDelOperation(shenPeople, Form.txtEmployee.Text);
            UIUtils.CheckError(sret.Length > 0, string.Format("特审人“{0}”已经被删除，请重新选择。", sret));
         
        }

        internal void IbtnClick(object sender, EventArgs e)
        {
            Form.txtAuditName.Focus(true);
            // Each delete button's Tag holds the zero-based row index it removes. Focus moves to
            // the name box first.
            DeleteAuditLevel(int.Parse(((ImageButton)(sender)).Tag.ToString()));
        }
        #endregion

        #region 自定义方法
        private void MainRun()
        {
            InitialForm();
            LoadAuditSetData(fvchtype);
        }

        private void InitialForm()
        {
            Form.lblVchType.Text = fvchname;
            Form.txtAuditName.Text = fvchname;
            Form.txtEmployee.Text = "";
            // The hint text is prepared for every bill type. It is shown only if the server
            // reports bills of this type currently in the audit process.
            Form.lblHint.Text = string.Format("{0}有单据在审核流程中，不能修改该单据的审核设置，修改后也不能保存。", fvchname);

            Service.CheckAuditBillIsExists(fvchtype, delegate(IList result)
            {
                if (result.Count > 0)
                    Form.lblHint.IsVisible = true;
            });
        }

        private void LoadAuditSetData(int avchtype)
        {
            int iaudittype = 0;
            // Only the first header record is used. Audit type 1 maps to rbAudit1, 2 to rbAudit2,
            // and 0 to rbAudit3, which is also chosen when no record exists. SaveAuditSetData maps
            // the buttons back the same way.
            Service.GetAuditNdx(avchtype, cndxmaxlen, delegate(IList result)
            {
                if (result.Count > 0)
                {
                    HashObject ret = (HashObject)result[0];
                    if (ret == null) return;

                    fsonleveal = ret.GetValue<int>("sonleveal");
                    iaudittype = ret.GetValue<int>("audittype");

                    // A blank stored flow name falls back to the bill type name.
                    if (ret.GetValue<string>("fullname") == "")
                        Form.txtAuditName.Text = fvchname;
                    else
                        Form.txtAuditName.Text = ret.GetValue<string>("fullname");
                    Form.txtEmployee.Value = ret.GetValue<string>("etypeid");
                    Form.txtEmployee.Text = ret.GetValue<string>("efullname");

                    switch (iaudittype)
                    {
                        case 0: Form.rbAudit3.IsChecked = true; break;
                        case 1: Form.rbAudit1.IsChecked = true; break;
                        case 2: Form.rbAudit2.IsChecked = true; break;
                        default: break;
                    }
                }
                else
                    Form.rbAudit3.IsChecked = true;
            });

            this.Service.ShowWaiting(null, "");
            // The level rows arrive separately and become the grid's data source.
            Service.GetAuditDetail(avchtype, cdetailmaxlen, delegate(IList result)
            {
                Form.grid.DataSource = result;
            });
        }

        private void DeleteAuditLevel(int alevel)
        {
            IList arr = Form.grid.SaveData();
            if (alevel >= arr.Count) return;
            IHashObject tmph = (IHashObject)Form.grid.GetRowData(alevel);
            if (tmph == null) return;
            // A row with no auditors, no IDs and no deleted flag is already empty, so nothing is
            // shifted.
            if (string.IsNullOrEmpty((tmph.GetValue<string>("aduitors") ?? "").Trim()) &&
                string.IsNullOrEmpty(tmph.GetValue<string>("usercode")) &&
                tmph.GetValue<bool>("deleted") == false)
                return;

            int maxRow = Form.grid.RowCount;
            // Each row from alevel down takes the contents of the row below it, and the last row
            // is cleared. Levels are renumbered as row+1, so they stay 1-based. For example, rows
            // A, B, C, D with index 1 deleted become A, C, D and a blank row with levels 2, 3 and
            // 4 below A.
            for (int row = alevel; row < maxRow; row++)
            {
                IHashObject tmpa = null;
                IHashObject tmpb = null;
                if (row < (maxRow - 1))
                {
                    tmpa = Form.grid.GetRowData(row);
                    tmpb = Form.grid.GetRowData(row + 1);

                    tmpa["leveal"] = row + 1;
                    tmpa["fullname"] = tmpb.GetValue<string>("fullname");
                    tmpa["usercode"] = tmpb.GetValue<string>("usercode");
                    tmpa["aduitors"] = tmpb.GetValue<string>("aduitors");
                    tmpa["deleted"] = tmpb.GetValue<bool>("deleted");

                }
                else
                {
                    tmpa = Form.grid.GetRowData(row);
                    tmpa["leveal"] = row + 1;
                    tmpa["fullname"] = "";
                    tmpa["usercode"] = "";
                    tmpa["aduitors"] = "";
                    tmpa["deleted"] = false;
                }
                Form.grid.ModifyRowData(row, tmpa, true);
            }
        }

        private string CheckDelOperation(string typeid, string aduitors)
        {
            // The operator list is fetched on each call and its result is used directly, with no
            // callback.
            IList arr = Service.GetAuditOperation();
            string[] st = typeid.Split(',');
            string strRet = "";
            for (int i = 0; i < st.Length; i++)
            {
                bool idel = true;
                for (int j = 0; j < arr.Count; j++)
                {
                    HashObject hash = (HashObject)arr[j];
                    if (st[i] == hash.GetValue<string>("typeid"))
                        idel = false;
                }
                // Each ID not found among the operators' "typeid" values adds the name at the same
                // position in the comma-joined names. The two lists must therefore line up one to
                // one. For example, IDs "01,02,03" with names "A,B,C" and only 02 missing build
                // ",B", which is returned as "B".
                if (idel)
                    strRet = string.Format("{0},{1}", strRet, aduitors.Split(',')[i]);
            }

            return StringUtils.GetByteLength(strRet) > 0 ? strRet.Substring(1) : "";
        }

        private bool CheckData()
        {
            bool bRet = true;

            // These checks apply only when the mode is not rbAudit3, which loads and saves as
            // audit type 0. The other modes need a name, at least one filled level, and at least
            // one level without the deleted flag.
            UIUtils.CheckError(!Form.rbAudit3.IsChecked && Form.txtAuditName.Text.Trim() == "", "审核流程名称不能为空。");
            
            if ( !Form.rbAudit3.IsChecked)
            {
                int aCount = GetAllCount();
                UIUtils.CheckError(aCount == 0, "多级审核至少要有一个审核级数。");

                int aSCount = GetAllSelectCount();
                UIUtils.CheckError(aSCount >= aCount, "审核级数不能全部停止审核。");
            }
            // bRet is never changed, so the caller's early return depends only on what
            // UIUtils.CheckError does with a failing condition.
            return bRet;
        }

        private void SaveAuditSetData(int vchtype)
        {
            int iAuditType = 0;
            // Maps the radio buttons back to the type codes used on load: 1, 2, and 0 for
            // rbAudit3.
            if (Form.rbAudit1.IsChecked) iAuditType = 1;
            else if (Form.rbAudit2.IsChecked) iAuditType = 2;

            // The header fields, fsonleveal, the special approver ID (empty if none) and every
            // grid row are sent in one call.
            Service.OperationVchtypeAuditNdx(vchtype, Form.txtAuditName.Text.Trim(),
                fsonleveal, iAuditType, Form.txtEmployee.Value == null ? "" : Form.txtEmployee.Value.ToString(), Form.grid.SaveData(), delegate(int result)
                    {
                    // A negative result is passed to UIUtils.CheckError as a failure. Otherwise
                    // the dialog closes through DoOk once the success message is dismissed.
                    UIUtils.CheckError(result < 0, "审核级数设置保存失败。");
                    
                    MessageBox.Show("审核级数设置保存成功。", delegate{
                        
                        Form.DoOk();
                    });
                    });
        }

        private int GetAllCount()
        {
            int iCount = 0;

            // A row counts if it has either IDs or names. Counting stops at the first missing row
            // or missing field and returns the total so far.
            for (int i = 0; i < Form.grid.RowCount; i++)
            {
                IHashObject hash = Form.grid.GetRowData(i);
                if (hash == null) return iCount;
                if (hash.GetValue<string>("usercode") == null || hash.GetValue<string>("aduitors") == null) return iCount;

                if (hash.GetValue<string>("usercode") != "" || hash.GetValue<string>("aduitors") != "")
                    iCount++;
            }
            return iCount;
        }

        private int GetAllSelectCount()
        {
            int iSCount = 0;

            // Same scan as GetAllCount, but it counts only filled rows whose deleted flag is set.
            // CheckData requires this to be lower than the filled count.
            for (int i = 0; i < Form.grid.RowCount; i++)
            {
                IHashObject hash = Form.grid.GetRowData(i);
                if (hash == null) return iSCount;
                if (hash.GetValue<string>("usercode") == null || hash.GetValue<string>("aduitors") == null) return iSCount;

                if ((hash.GetValue<string>("usercode") != "" || hash.GetValue<string>("aduitors") != "") &&
                    hash.GetValue<bool>("deleted"))
                    iSCount++;
            }
            return iSCount;
        }
        #endregion

        #region 公共方法
        internal void OnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }
        #endregion
    }
}
