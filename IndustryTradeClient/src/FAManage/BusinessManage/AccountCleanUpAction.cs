/*
 * Deletes accounting vouchers chosen by the user from a grid. The grid lists either every period
 * or only the current one, depending on ckIsAllPeriod. PageParams holds the IsAllPeriod value that
 * each LoadGridData call receives. curPeriod is read once in Initialize and is shared by the
 * filter, the delete loop and the renumbering step; it stays 0 until Initialize runs. Each
 * selected voucher is sent to P_CW_CleanUpVoucher in turn, and any refusals are gathered into one
 * summary. If a selected voucher belonged to the current period, the user may then renumber that
 * period before the grid reloads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using IndustryTradeServer.FAManage.BusinessManage.Proxy;
using Carpa.Collections;
using ArrayList = Carpa.Collections.ArrayList;
using IndustryTradeClient.FAManage.Common;
using Carpa.Net;
using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;

namespace IndustryTradeClient.FAManage.BusinessManage
{
    /// <summary>
    /// 账套清理
    /// </summary>
    [PageAction]
    public class AccountCleanUpAction : FAManageAction<AccountCleanUpForm, AccountCleanUpServiceProxy>
    {
        #region -- 加载数据 Initialize --
        /// <summary>
        /// 加载数据
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // The current period comes from ServerContext as text. int.Parse throws if that text
            // is not an integer.
            this.curPeriod = int.Parse(ServerContext["curPeriod"].ToString());

            // IsAllPeriod is 0 when the box is checked, and otherwise the current period number.
            // LoadGridData reads it from PageParams.
            if (Form.ckIsAllPeriod.IsChecked)
                PageParams["IsAllPeriod"] = 0;
            else
                PageParams["IsAllPeriod"] = this.curPeriod;

            // The fixed size is applied only when the page is shown modally.
            if (Form.IsModal)
            {
                Form.Height = 500;
                Form.Width = 800;
            }

        }
        #endregion

        #region -- DoIsAllPeriod 全部期间选择变化 --
        /// <summary>
        /// 全部期间选择变化
        /// </summary>
        internal void DoIsAllPeriod(object sender1, EventArgs e1)
        {
            if (Form.ckIsAllPeriod.IsChecked)
                PageParams["IsAllPeriod"] = 0;
            else
                PageParams["IsAllPeriod"] = this.curPeriod;
            // The selected row index is saved before the asynchronous reload and restored only if
            // the new data is long enough. For example, index 5 is kept only when at least 6
            // records come back.
            int index = Form.grid.SelectedRowIndex;
            Service.LoadGridData(PageParams, (result)=> { 
            Form.grid.DataSource = result; 
            if ((Form.grid.RecordCount > index))
                Form.grid.SelectedRowIndex = index;
            });
        }
        #endregion

        #region -- 全选button点击 --
        /// <summary>
        /// 全选
        /// </summary>
        internal void btnSelectAllClick(object sender, EventArgs e)
        {
            // With an empty grid, selecting all or none is skipped.
            if (Form.grid.DataSource.Count == 0)
                return;
            Form.grid.SelectAll();
        }
        #endregion

        #region -- 全不选button点击 --
        /// <summary>
        /// 全不选
        /// </summary>
        internal void btnSelectNoneClick(object sender, EventArgs e)
        {
            if (Form.grid.DataSource.Count == 0)
                return;
            Form.grid.DeselectAll();
        }
        #endregion

        #region -- 删除button点击 --
        /// <summary>
        /// 删除按钮
        /// </summary>
        internal void BtnDeleteVoucher(object sender, EventArgs e)
        {
            // CheckError stops the deletion here when no row is selected.
            UIUtils.CheckError(Form.grid.SelectedItems.Count == 0, "没有选择需要删除的凭证。");
            // The selection is captured in a local, and the confirmation callback works from that.
            var list = Form.grid.SelectedItems;
            MessageBox.Ask("确定要删除选择的凭证？", new string[] { "确定", "取消" }, delegate(int result1)
                {
                    // Index 1 is the second option, 取消, which aborts before any server call.
                    if (result1 == 1) return;
                    IList infor = new ArrayList();
                    // This flag is set when any selected voucher is in the current period, whether
                    // or not its deletion succeeds. It decides if renumbering is offered.
                    bool bHaveCurrentPeriod = false;
                    for (int t = 0; t < list.Count; t++)
			        {
                        HashObject record = list[t] as HashObject;
                        int vchid = record.GetValue<int>("vchcode", 0);
                        string vchno = record.GetValue<string>("VoucherNo", "");
                        // The period is read as a string and parsed. A missing value gives the
                        // empty default, which int.Parse rejects with an exception.
                        int period = int.Parse(record.GetValue<string>("period", ""));
                        if (period == this.curPeriod)
                            bHaveCurrentPeriod = true;

                        // Vouchers are deleted one by one through a separate server call each, so
                        // earlier deletions stand even if later ones are refused.
                        IHashObject hashreturn = Service.P_CW_CleanUpVoucher(vchid, "") as HashObject;
                        string msg = "";

                        // The server's ErrorMessage is kept only for the -2 case below.
                        if (hashreturn.GetValue<string>("ErrorMessage") != "")
                        { 
                            msg = hashreturn.GetValue<string>("ErrorMessage");
                        }

                        int returnvalue = hashreturn.GetValue<int>("returnValue");
                        // The server's return code picks the reason recorded for a refused
                        // voucher. Codes without a case of their own are reported as a database
                        // failure.
                        switch (returnvalue)
                        {
                            case -112:
                                infor.Add("凭证" + vchno + ":这张凭证对应有单据，不能删除。");
                                break;
                            case -113:
                                infor.Add("凭证" + vchno + ":这张凭证对应有固定资产，不能删除。");
                                break;
                            case -133:
                                infor.Add("凭证" + vchno + ":单位已经删除，这张凭证再不能删除。");
                                break;
                            case -132:
                                infor.Add("凭证" + vchno + ":存货已经删除，这张凭证再不能删除。");
                                break;
                            case -181:
                                infor.Add("凭证" + vchno + ":这张凭证对应的固定资产增加，不能删除。");
                                break;
                            case -182:
                                infor.Add("凭证" + vchno + ":这张凭证对应的固定资产减少，不能删除。");
                                break;
                            case -123:
                                infor.Add("凭证" + vchno + ":这张凭证是业务单据合并生成的凭证，不能删除。");
                                break;
                            case -125:
                                infor.Add("凭证" + vchno + ":这张凭证对应的是固定资产计提折旧，不能删除。");
                                break;
                            case -126:
                                infor.Add("凭证" + vchno + ":这张凭证对应的固定资产变更，不能删除。");
                                break;
                            case -127:
                                infor.Add("凭证" + vchno + ":该凭证已经分配现金流量，不能删除，如确实需要删除，请先到现金流量数据准备中删除已分配信息。");
                                break;

                            case -101:
                                infor.Add("凭证" + vchno + ":这张凭证已经审核，不能删除。");
                                break;
                            // Code 0 records nothing, so that voucher does not appear in the
                            // summary.
                            case 0:
                                break;
                            case -2:
                                infor.Add("凭证" + vchno + ":" + msg);
                                break;
                            default:
                                infor.Add("凭证" + vchno + ":数据库操作失败，不能删除。");
                                break;
                        }

			        }

                    // Two refusals, for example, produce the completion text, a "not deleted"
                    // heading line and then one line per voucher.
                    string message = "凭证删除完成。";
                    if (infor.Count > 0)
                    {
                        message += "下列凭证没有被删除。\n";
                        for (int x = 0; x < infor.Count; x++)
                        {
                            message += infor[x].ToString() + "\n";
                        }   
                    }
                    // The follow-up runs only after the user closes the summary.
                    MessageBox.Show(message, () =>
                        {
                            if (bHaveCurrentPeriod)
                            {
                                MessageBox.Ask("是否将当前期间凭证重新编号？", new string[] { "确定", "取消" }, delegate(int result2)
                                    {
                                        // Choosing 确定 renumbers the current period and then
                                        // reloads the grid. Choosing 取消 only reloads it, and any
                                        // other result leaves the grid as it is.
                                        if (result2 == 0)
                                        {
                                            // P_CW_CleanUpAccount is called with curPeriod and its
                                            // result is not used, and the reload is issued after
                                            // it.
                                            Service.P_CW_CleanUpAccount(this.curPeriod);
                                            Service.LoadGridData(PageParams, delegate(IList result)
                                            {
                                                Form.grid.DataSource = result;
                                            });
                                        }
                                        
                                        if (result2 == 1)
                                        { 
                                            Service.LoadGridData(PageParams, delegate(IList result)
                                            {
                                                Form.grid.DataSource = result;
                                            });
                                        }
                                    });
                                

                            }
                            else
                            {
                                // When no current-period voucher was selected, the grid reloads
                                // without a renumbering prompt.
                                Service.LoadGridData(PageParams, delegate(IList result)
                                {
                                    Form.grid.DataSource = result;
                                });
                            }
                        });
                });
           
        }
        #endregion

        #region -- 关闭button点击 --
        /// <summary>
        /// 关闭按钮
        /// </summary>
        internal void BtnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }
        #endregion

        #region -- 构造函数 --
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="form"></param>
        public AccountCleanUpAction(AccountCleanUpForm form) 
            : base(form) { }

        /// <summary>
        /// 构造函数
        /// </summary>
        public AccountCleanUpAction() {}
        #endregion

        #region -- 创建界面 CreateForm --
        /// <summary>
        /// 创建界面
        /// </summary>
        protected override AccountCleanUpForm CreateForm()
        {
            // Builds the form from the gaml layout at this path.
            return GamlReader.LoadForm<AccountCleanUpForm>("FAManage/BusinessManage/AccountCleanUp.gaml");
        }
        #endregion

        #region -- curPeriod --
        /// <summary>
        /// curPeriod
        /// </summary>
        private int curPeriod;
        #endregion
    }
}
