/*
 * Runs a server-side period-end operation over a list of accounts for the current period, either
 * as one batch or split into groups by account property. Initialize reads the current period, the
 * stored split setting and the permission for the config button. FormLoaded closes the form when
 * GetIsInit returns true. DoOk validates options and permissions, has GetJZATypeXml pack the
 * server's account list into XML groups, and runs JZSYRun once per group. On full success it may
 * open the last voucher or the CheckOutAction dialog. chkApartClick keeps the split setting both
 * locally and on the server.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using CommonClient.Message;
using Galbenia.Windows.Controls.Primitives;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using IndustryTradeServer.FAManage.BusinessManage.Proxy;
namespace IndustryTradeClient.FAManage.BusinessManage
{
    public class JZSYAction : PageAction<JZSYForm, JZSYServiceProxy>
    {
        private int curPeriod;
        private IList atypeList;
        private ClientCommonLibrary.Common.PowerDetailRelations LimitList;
        public override void Initialize()
        {
            base.Initialize();
            curPeriod = (int)ServerContext["curPeriod"];
            // System setting 158 holds the split choice that chkApartClick saves, so the checkbox
            // reopens in its last state.
            Form.chkApart.IsChecked = GlobalStaticParams.CheckSysCon(158);
            Form.Loaded += new System.EventHandler(this.FormLoaded);
            Form.imgLeft.Url = CommonFunc.GetSYSImageName("zt1副本.png",true);
            // LimitList must be loaded before CheckDetailLimit is called on the next line.
            LimitList = CommonFunc.GetDetailLimit(Service.GetDetailLimitString(1218));
            Form.btnConfig.IsVisible = CheckDetailLimit(FuncDetailPowers.KaiQiryiPeiZhi);
        }
        private bool CheckDetailLimit(FuncDetailPowers detail)
        {
            return LimitList.Detail[detail];
        }
        [Publish(PublishTo.ClientAndForms, nameof(FormLoaded))]
        internal void FormLoaded(object sender, System.EventArgs e)
        {
            if (Service.GetIsInit())
            {
                MessageBox.Show("必须期初结账后才能使用此功能。");
                Form.Close();
            }
            else
                Form.lblPeriod.Text = CommonFunc.FormatSimplePeriod(curPeriod);
        }
        [Publish(PublishTo.ClientAndForms, nameof(DoOk))]
        internal void DoOk(object sender, System.EventArgs e)
        {
            int vchcode = 0;
            UIUtils.CheckError(Service.IsYearClose(), "当前账套已做年结存，不能再做结转损益。");
            // The checks run in order and the first failing one reports its message; end-period
            // closing needs cbxMakeVoucher checked, which cbxEndPeriodClick also enforces.
            UIUtils.CheckError(Form.cbxMakeVoucher.IsChecked && !Service.GetLimit(1215), "没有记账的权限，不能选择结转损益后立即记账。");
            UIUtils.CheckError(Form.cbxEndPeriod.IsChecked && !Form.cbxMakeVoucher.IsChecked, "必须选择结转损益后将凭证立即记账，才能在结转损益后期末结账。");
            UIUtils.CheckError(Form.cbxEndPeriod.IsChecked && !Service.GetLimit(1219), "没有期末结账的权限，不能选择结转损益后立即期末结账。");
            //检查结转损益必要条件是否满足
            var checkVal = this.Service.CheckJZSY();
            // The server check reports failure as a negative result together with @ErrorMsg.
            UIUtils.CheckError(checkVal.GetValue<int>("result")<0, checkVal.GetValue<string>("@ErrorMsg"));
            
            List<HashObject> Jzs = this.GetJZATypeXml();
            bool bResult = true;
            MessageComm msg = new MessageComm();
            // Every group runs even after one fails; bResult ends true only if all succeed, and
            // vchcode keeps the code from the last run that returned one.
            for (int i = 0; i < Jzs.Count; i++)
            {
                string errorMsg = string.Empty;
                bool succeeded = JZSYRun(Jzs[i], ref vchcode, ref errorMsg);
                if (succeeded)
                    msg.AddMsg(string.IsNullOrEmpty(errorMsg) ? string.Format("{0}：成功。", Jzs[i].GetValue<string>("Title")) : errorMsg);
                else
                    msg.AddMsg(errorMsg);
                bResult = bResult && succeeded;
            }
            // Any failure shows the collected messages alone, without closing the form or opening
            // a voucher.
            if (!bResult)
                msg.ShowMsg();
            else
            {
                if (msg.HasMsg())
                {
                    msg.OnSettled += delegate(ClientCommonLibrary.Common.TMessageResult result)
                    {
                        // The voucher opens only when neither follow-up option is checked and a
                        // code above 0 was returned; the form then closes, and the checkout dialog
                        // opens last when end-period closing was chosen.
                        if (!Form.cbxEndPeriod.IsChecked && !Form.chkApart.IsChecked && vchcode > 0)//如果不选择后面的操作时，才可以显示凭证结果
                            CommonFunc.LoadVoucher(vchcode, false, false, true);
                        Form.Close();
                        if (Form.cbxEndPeriod.IsChecked)
                        {
                            CheckOutAction act = new CheckOutAction();
                            act.Form.ShowModal();
                        }
                    };
                    msg.ShowMsg();
                    return;
                }
                // Reached only when no messages were collected; its callback repeats the same
                // follow-up steps.
                MessageBox.Show("结转损益成功。", delegate
                {
                    //根据用户的选择，判断是否显示生成的凭证
                    if (!Form.cbxEndPeriod.IsChecked && !Form.chkApart.IsChecked && vchcode>0)//如果不选择后面的操作时，才可以显示凭证结果
                        CommonFunc.LoadVoucher(vchcode, false, false, true);
                    Form.Close();
                    if (Form.cbxEndPeriod.IsChecked)
                    {
                        CheckOutAction act = new CheckOutAction();
                        act.Form.ShowModal();
                    }
                });
            }
        }
       
        private void LoadATypeList()
        {
            IHashObject paramObject = Service.P_CW_GetJZSYList();
            int appCode = paramObject.GetValue<int>("@prm_AppCode", 0);
            // A negative @prm_AppCode signals failure, and its @prm_ErrorMsg becomes the message
            // passed to CheckError.
            string errorMsg = (appCode < 0) ? paramObject.GetValue<string>("@prm_ErrorMsg", string.Empty) : string.Empty;
            UIUtils.CheckError(appCode < 0, errorMsg);
            atypeList = paramObject.GetValue<IList>("data");
        }
        private List<HashObject> GetJZATypeXml()
        {
            List<HashObject> list = new List<HashObject>();
            LoadATypeList();
            if (atypeList == null)
            {
                return list;
            }
            // Grouping starts from the first row's propertyid; an empty list gives 0 and yields no
            // group, because atypesXml stays empty.
            int groupPropertyId = (atypeList.Count == 0) ? 0 : (atypeList[0] as HashObject).GetValue<int>("propertyid");
            string atypesXml = string.Empty;
            foreach (HashObject hashObject in atypeList)
            {
                int propertyId = hashObject.GetValue<int>("propertyid");
                // With chkApart checked, a group is closed each time propertyid changes, so rows
                // split at every change rather than being gathered by id. Example: ids 5,5,6 give
                // an income-titled group with two AType elements, then a one-element group titled
                // for expense, since 6 is not 5.
                if (Form.chkApart.IsChecked && groupPropertyId != propertyId)
                {
                    HashObject groupData = new HashObject();
                    groupData["Title"] = ((groupPropertyId == 5) ? "收入类科目结转损益" : "支出类科目结转损益");
                    groupData["DataXml"] = $"<Root>{atypesXml}</Root>";
                    list.Add(groupData);
                    groupPropertyId = propertyId;
                    atypesXml = string.Empty;
                }
                // Each row adds one AType element with its atypeid and nratypeid; missing values
                // become empty attributes.
                atypesXml += $"<AType SYATypeId=\"{hashObject.GetValue<string>("atypeid", string.Empty)}\" NRAtypeId=\"{hashObject.GetValue<string>("nratypeid", string.Empty)}\"/>";
            }
            if (!string.IsNullOrEmpty(atypesXml))
            {
                HashObject lastGroupData = new HashObject();
                if (Form.chkApart.IsChecked)
                {
                    lastGroupData["Title"] = ((groupPropertyId == 5) ? "收入类科目结转损益" : "支出类科目结转损益");
                }
                else
                {
                    // Without chkApart every row ends up in this single group under the general
                    // title.
                    lastGroupData["Title"] = "结转损益";
                }
                lastGroupData["DataXml"] = $"<Root>{atypesXml}</Root>";
                list.Add(lastGroupData);
            }
            return list;
        }
        private bool JZSYRun(HashObject atypeList, ref int vchcode, ref string errorMsg)
        {
            // cbxMakeVoucher picks the mode passed to the server: 1 when checked, -1 otherwise.
            int prm_Type = Form.cbxMakeVoucher.IsChecked ? 1 : (-1);
            IHashObject iHashObject = Service.JZSYRun(prm_Type, atypeList);
            int prm_ErrorCode = iHashObject.GetValue<int>("@ErrorCode");
            if (prm_ErrorCode < 0)
            {
                // Codes -100 and -102 still count as success, but the server message is returned
                // so DoOk shows it; other negative codes fail.
                errorMsg = iHashObject.GetValue<string>("@ErrORMessage");
                //这两个错误，都是告诉用户，执行了什么动作但是没有数据，可以不做提示。
                return prm_ErrorCode == -100 || prm_ErrorCode == -102;
            }
            // A non-negative code is taken as the voucher code, with 0 meaning none for DoOk's
            // later check.
            vchcode = ((prm_ErrorCode < 0) ? 0 : prm_ErrorCode);
            return true;
        }
        [Publish(PublishTo.ClientAndForms, nameof(cbxEndPeriodClick))]
        internal void cbxEndPeriodClick(object sender, System.EventArgs e)
        {
            // Ticking end-period closing forces cbxMakeVoucher on; unticking leaves it as is.
            if(Form.cbxEndPeriod.IsChecked)
                Form.cbxMakeVoucher.IsChecked = true;
        }
        [Publish(PublishTo.ClientAndForms, nameof(chkApartClick))]
        internal void chkApartClick(object sender, System.EventArgs e)
        {
            // The local cache and the server are both updated so Initialize's CheckSysCon(158)
            // returns the new choice.
            GlobalStaticParams.SetOneSysCon(158, Form.chkApart.IsChecked ? 1 : 0);
            this.Service.SetSysCon(158, Form.chkApart.IsChecked);
        }
        [Publish(PublishTo.ClientAndForms, nameof(btnConfigClick))]
        internal void btnConfigClick(object sender, System.EventArgs e)
        {
            JZSYConfigAction act = new JZSYConfigAction();
            act.Form.ShowModal();
        }
        public JZSYAction(JZSYForm form) : base(form)
        {
        }
        public JZSYAction()
        {
        }
        protected override JZSYForm CreateForm()
        {
            return GamlReader.LoadForm<JZSYForm>("FAManage/BusinessManage/JZSY.gaml");
        }
    }
}
