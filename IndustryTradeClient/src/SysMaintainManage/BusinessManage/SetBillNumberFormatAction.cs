/*
 * Drives the dialog that edits how bill numbers are formatted for one bill type, and can apply a
 * format to all bill types. The format is held as up to ten drop-down pieces, dp1 to dp10, which
 * are joined with '\r' into one string for the service and split back apart when loading. The
 * static Vchtype chooses which bill type is loaded, previewed and saved; it is set from page
 * parameters and changed when another bill is picked. Each edit to a piece or a preset asks the
 * service for a sample number, which is shown in lblSimple. Saving runs CheckMark first, then
 * sends the joined format and both radio-list choices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Carpa.Common;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using CommonClient.Selector;
using IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy;
using Galbenia.Windows.Gaml;
using CommonServer.Selector.Proxy;


namespace IndustryTradeClient.SysMaintainManage.BusinessManage {
    /// <summary>
    /// 单据编号格式设置的界面业务
    /// </summary>
    public class SetBillNumberFormatAction : PageAction<SetBillNumberFormatForm, SetBillNumberFormatServiceProxy> {
        public SetBillNumberFormatAction(SetBillNumberFormatForm form)
            : base(form) {
        }

        public SetBillNumberFormatAction() {
        }

        /// <summary>
        /// Static, so every instance of this action reads and writes the same bill type; a value of
        /// 0 or less means no bill is loaded when the form opens.
        /// </summary>
        public static int Vchtype;
       
        public override void Initialize() {
            base.Initialize();
            // Must run before DoFormLoaded, which reads Vchtype to decide whether to load a
            // format.
            Vchtype = this.PageParams.GetValue<int>("vchtype");
        }

        protected override SetBillNumberFormatForm CreateForm() {
            return GamlReader.LoadForm<SetBillNumberFormatForm>("SysMaintainManage/BusinessManage/SetBillNumberFormat.gaml");
        }

        internal void DoFormLoaded(object sender, EventArgs e) {
            if (Vchtype > 0)
            {
                // The third tab is shown only when a bill type was passed in.
                Form.pgMain.SelectedTabIndex = 2;

                RefreshData(Vchtype);
            }
        }

        internal void DoCkbListModeOnchange(object sender, EventArgs e) {
            SetModeInDDP();
        }

        /// <summary>
        /// Loads the stored format for a bill type into the ten drop-downs, then detects which
        /// preset it matches, loads both numbering options and shows a sample number.
        /// </summary>
        private void RefreshData(int vchtype) {
            Service.GetFormate(vchtype, result => {
                // Double quotes are removed before splitting, and the same stripped string is
                // later sent to GetVchSN for the sample.
                var sn = result.GetValue<string>("snformat").Replace("\"", "");
                // The pieces map by position: "A\r-\ryyyy" puts "A" in dp1, "-" in dp2 and "yyyy"
                // in dp3, and later controls keep whatever text they already had.
                var sns = sn.Split('\r');

                for (int i = 0; i < sns.Length; i++)
                {
                    var dp = Form.FindControl(string.Format("dp{0}", (i + 1).ToString())) as DropDownEdit;
                    dp.Text = sns[i];

                    // A value that is not one of the list's items leaves SelectedIndex at -1, so
                    // it is written back through SelectedText instead of Text.
                    if (dp.SelectedIndex == -1)
                    {
                        dp.Text = "";
                        dp.SelectedText = sns[i];
                    }
                }
                
                FormatSample();

                Service.GetSysValue("SNLex1", sysresult =>
                {
                    Form.radioList1.Value = sysresult;
                });

                Service.GetSysValue("SNLex3", sysresult =>
                {
                    Form.radioList2.Value = sysresult;
                });

                Service.GetVchSN(Vchtype, 0, sn, DateTime.Now, result1 =>{
                    Form.lblSimple.Text = result1;
                });
            });
        }

        /// <summary>
        /// Compares the pieces with the five preset layouts in turn and selects the first that
        /// matches; -1 clears the preset choice when none fits.
        /// </summary>
        private void FormatSample() {
            if (IsSampleFirst()) Form.ckblistMode.SelectedIndex = 0;
            else if (IsSampleSecond()) Form.ckblistMode.SelectedIndex = 1;
            else if (IsSampleThird()) Form.ckblistMode.SelectedIndex = 2;
            else if (IsSampleFour()) Form.ckblistMode.SelectedIndex = 3;
            else if (IsSampleFive()) Form.ckblistMode.SelectedIndex = 4;
            else Form.ckblistMode.SelectedIndex = -1;
        }

        private bool IsSampleFirst() {
            if (Form.dp1.Text == "单据前缀" &&
                Form.dp2.Text == "-" &&
                Form.dp3.Text == "yyyy" &&
                Form.dp4.Text == "-" &&
                Form.dp5.Text == "mm" &&
                Form.dp6.Text == "-" &&
                Form.dp7.Text == "dd" &&
                Form.dp8.Text == "-" &&
                Form.dp9.Text == "[00000]")
                return true;
            else return false;

        }

        /// <summary>
        /// Only dp1 to dp5 are compared, so text left in dp6 to dp10 does not stop a match; the
        /// other presets likewise check only their own pieces.
        /// </summary>
        private bool IsSampleSecond() {
            if (Form.dp1.Text == "单据前缀" &&
                Form.dp2.Text == "-" &&
                Form.dp3.Text == "yyyy" &&
                Form.dp4.Text == "-" &&
                Form.dp5.Text == "[00000]")
                return true;
            else return false;
        }

        private bool IsSampleThird()
        {
            if (Form.dp1.Text == "单据前缀" &&
                Form.dp2.Text == "-" &&
                Form.dp3.Text == "mm" &&
                Form.dp4.Text == "-" &&
                Form.dp5.Text == "dd" &&
                Form.dp6.Text == "-" &&
                Form.dp7.Text == "[00000]")
                return true;
            else return false;
        }

        private bool IsSampleFour() {
            if (Form.dp1.Text == "单据前缀" &&
                Form.dp2.Text == "-" &&
                Form.dp3.Text == "yyyy" &&
                Form.dp4.Text == "mm" &&
                Form.dp5.Text == "dd" &&
                Form.dp6.Text == "-" &&
                Form.dp7.Text == "[00000]")
                return true;
            else return false;
        }

        private bool IsSampleFive() {
            if (Form.dp1.Text == "机器名" &&
                Form.dp2.Text == "单据前缀" &&
                Form.dp3.Text == "-" &&
                Form.dp4.Text == "yyyy" &&
                Form.dp5.Text == "-" &&
                Form.dp6.Text == "mm" &&
                Form.dp7.Text == "-" &&
                Form.dp8.Text == "dd" &&
                Form.dp9.Text == "-" &&
                Form.dp10.Text == "[00000]")
                return true;
            else return false;
        }

        /// <summary>
        /// Clears all ten pieces, then fills them from the preset whose value is "1" to "5"; any
        /// other value leaves them all empty. The sample is refreshed afterwards.
        /// </summary>
        private void SetModeInDDP() {
            var mode = Form.ckblistMode.Value.ToString();

            Form.dp1.Text = "";
            Form.dp2.Text = "";
            Form.dp3.Text = "";
            Form.dp4.Text = "";
            Form.dp5.Text = "";
            Form.dp6.Text = "";
            Form.dp7.Text = "";
            Form.dp8.Text = "";
            Form.dp9.Text = "";
            Form.dp10.Text = "";

            if (mode == "1") {
                Form.dp1.Text = "单据前缀";
                Form.dp2.Text = "-";
                Form.dp3.Text = "yyyy";
                Form.dp4.Text = "-";
                Form.dp5.Text = "mm";
                Form.dp6.Text = "-";
                Form.dp7.Text = "dd";
                Form.dp8.Text = "-";
                Form.dp9.Text = "[00000]";
                Form.dp10.Text = "";
            }
            else if (mode == "2") {
                Form.dp1.Text = "单据前缀";
                Form.dp2.Text = "-";
                Form.dp3.Text = "yyyy";
                Form.dp4.Text = "-";
                Form.dp5.Text = "[00000]";
                Form.dp6.Text = "";
                Form.dp7.Text = "";
                Form.dp8.Text = "";
                Form.dp9.Text = "";
                Form.dp10.Text = "";
            }
            else if (mode == "3")
            {
                Form.dp1.Text = "单据前缀";
                Form.dp2.Text = "-";
                Form.dp3.Text = "mm";
                Form.dp4.Text = "-";
                Form.dp5.Text = "dd";
                Form.dp6.Text = "-";
                Form.dp7.Text = "[00000]";
                Form.dp8.Text = "";
                Form.dp9.Text = "";
                Form.dp10.Text = "";
            }

            else if (mode == "4")
            {
                Form.dp1.Text = "单据前缀";
                Form.dp2.Text = "-";
                Form.dp3.Text = "yyyy";
                Form.dp4.SelectedText = "mm";
                Form.dp5.Text = "dd";
                Form.dp6.Text = "-";
                Form.dp7.Text = "[00000]";
                Form.dp8.Text = "";
                Form.dp9.Text = "";
                Form.dp10.Text = "";
            }

            else if (mode == "5") {
                Form.dp1.Text = "机器名";
                Form.dp2.SelectedText = "单据前缀";
                Form.dp3.SelectedText = "-";
                Form.dp4.SelectedText = "yyyy";
                Form.dp5.SelectedText = "-";
                Form.dp6.SelectedText = "mm";
                Form.dp7.SelectedText = "-";
                Form.dp8.SelectedText = "dd";
                Form.dp9.SelectedText = "-";
                Form.dp10.SelectedText = "[00000]";
            }

            MakeSample();
        }

        /// <summary>
        /// The answer to the save prompt only decides whether to save first; the bill selector
        /// opens either way.
        /// </summary>
        internal void DoBtnOtherBillClick(object sender, EventArgs e) {
            MessageBox.Confirm("保存当前单据的编号样式吗？", ok => {
                if (ok) {
                    // A failed check returns before the selector is opened.
                    if (CheckMark() == false) return;
                    SaveFormate(Vchtype, false);
                }

                var billaction = new BillSelectorAction();

                billaction.PageParams["Custome2"] = 1;
                // Starts from the parent last used for "VCH" in the selector, or "00000" when
                // there is none.
                billaction.PageParams["ParID"] = BillSelectorAction.LastParentId.ContainsKey("VCH") ? BillSelectorAction.LastParentId["VCH"] : "00000";

                billaction.ExecuteModal();
                billaction.Form.Ok += (sender1, e1) => {
                    // Only the first returned record is used: its FullName goes into the title and
                    // its Rec becomes the new Vchtype.
                    var retRecords = (List<BaseInfo>)billaction.Form.GetControl<HiddenField>("retRecords").Value;
                    Form.Title = string.Format("单据编号格式设置 -[{0}]", retRecords[0].FullName);
                    Form.lblBillName.Text = Form.Title;
                    Vchtype = retRecords[0].Rec;

                    RefreshData(Vchtype);
                };
            });
        }

        /// <summary>
        /// Saving and updating the system settings happen only when CheckMark returns true; the
        /// form is closed in both cases.
        /// </summary>
        internal void DoBtnOkClick(object sender, EventArgs e) {
            if (CheckMark()) {
                SaveFormate(Vchtype, false);
                SetSysCon();
            }
            
            this.Form.DoOk();
         
        }

        /// <summary>
        /// When the second option of radioList1 is chosen, radioList2 is forced to its first option
        /// and locked; any other choice unlocks it.
        /// </summary>
        internal void DoRdio1OnChange(object sender, EventArgs e) {
            if (Form.radioList1.SelectedIndex == 1) {
                Form.radioList2.SelectedIndex = 0;
                Form.radioList2.IsEnabled = false;
            }else Form.radioList2.IsEnabled = true;
        }

        internal void DPOnchange(object sender, EventArgs e) {
            MakeSample();
        }

        /// <summary>
        /// Builds the preview from the current pieces, the current bill type and the current time.
        /// </summary>
        private void MakeSample() {
            Service.GetVchSN(Vchtype, 0, GetSZSN(), DateTime.Now, result => {
                Form.lblSimple.Text = result;
            });
        }

        /// <summary>
        /// Always joins all ten pieces with nine '\r' separators, empty ones included, so the
        /// result splits back into the same positions in RefreshData.
        /// </summary>
        private string GetSZSN() {
            var a = Form.dp1.Text + "\r"
                + Form.dp2.Text + "\r"
                + Form.dp3.Text + "\r"
                + Form.dp4.Text + "\r"
                + Form.dp5.Text + "\r"
                + Form.dp6.Text + "\r"
                + Form.dp7.Text + "\r"
                + Form.dp8.Text + "\r"
                + Form.dp9.Text + "\r"
                + Form.dp10.Text;

            return a;
        }

        /// <summary>
        /// Nothing is sent when either radio list has no value. With isUseAll set, a message is
        /// shown only when the service reports success.
        /// </summary>
        private void SaveFormate(int vchtype, bool isUseAll) {
            if (Form.radioList1.Value == null || Form.radioList2.Value == null) return;

            Service.SaveFormate(GetSZSN(), vchtype, isUseAll, Form.radioList1.Value.ToString(), Form.radioList2.Value.ToString(), result => {
                if (isUseAll == true && result == true) MessageBox.Show("已成功将当前编号规则应用到所有单据。");
            });
        }

        internal void DoBtnClearBillClick(object sender, EventArgs e)
        {
            MessageBox.Confirm("将全部单据的编号计数器设置为'0',确定要继续吗？", result =>
            {
                if (!result) return;

                // Asks the service to set every bill's counter to "0"; only a failure is reported.
                Service.UpdateData("0",(result2) => {
                    if (!result2) MessageBox.Show("未能将全部单据的编号计数器设置为'0'！");
                });
            });
        }

        internal void DoBtnUserAllBillClick(object sender, EventArgs e) {
            // Passes bill type 0 together with isUseAll, so the format is applied to all bills and
            // not to Vchtype.
            if (CheckMark()) SaveFormate(0, true);
        }

        /// <summary>
        /// Calls the service to update all settings, then sets settings 13, 48, 72, 132 and 133 to
        /// 0 locally. Each item checked in chckList1 is then converted to an int, set to 1 locally
        /// and sent to the service one by one.
        /// </summary>
        private void SetSysCon() {
            Service.UpdateAllSysCon();
            GlobalStaticParams.SetOneSysCon(13, 0);
            GlobalStaticParams.SetOneSysCon(48, 0);
            GlobalStaticParams.SetOneSysCon(72, 0);
            GlobalStaticParams.SetOneSysCon(132, 0);
            GlobalStaticParams.SetOneSysCon(133, 0);
            for (var i = 0; i < Form.chckList1.SelectedItems.Count; i++) {
                var val = AppUtils.ToInt32(Form.chckList1.SelectedItems[i]);
                GlobalStaticParams.SetOneSysCon(val, 1);
                Service.UpdateSysCon(1, val, result => { });
            }
        }

        /// <summary>
        /// Each rule is passed to UIUtils.CheckError; the method returns true whenever it reaches
        /// its end.
        /// </summary>
        private bool CheckMark() {
            int maxlength = 200;
            string errormsg = "";

            // The second preset has no month or day, so it is only accepted with the first option
            // of radioList2.
            UIUtils.CheckError(Form.ckblistMode.SelectedIndex == 1 && Form.radioList2.SelectedIndex > 0,
                string.Format("单据编号格式使用了'样式二'，编号设置必须选择'全年编号递增'，请重新设置编号规则。"));
            
            // The limit counts bytes of the joined string, '\r' separators included, not
            // characters.
            UIUtils.CheckError(StringUtils.GetByteLength(GetSZSN()) > maxlength,
                string.Format("单据编号格式总长度超出系统范围，请重新设置编号规则。"));

            var charlist = @"~,`,!,@,#,$,%,^,&,*,"",<";//里边的 应该是 " 需要csharp转换
            // The message text gets a space after each comma, so the list reads "~, `, !" and so
            // on.
            errormsg = charlist.Replace("&&", "&");
            errormsg = errormsg.Replace(",", ", ");
            // The whole list string is searched, so the commas between the symbols also count as
            // forbidden characters.
            UIUtils.CheckError(CheckSpecialChar(charlist, GetSZSN().Trim()), 
                string.Format("单据编号不能包含以下特殊字符：{0}", errormsg));
        
                var sn = GetSZSN();

            // Apostrophes must come in pairs: 0 or 2 pass, while 3 fails because 3 % 2 is 1.
            var c = sn.Count(s => s == '\'');
            UIUtils.CheckError(c > 0 && c % 2 != 0, "单据编号格式中的'必须成对出现，请重新设置编号规则。");


            return true;
        }
        /// <summary>
        /// 检查单据编号格式的特殊字符
        /// </summary>
        private bool CheckSpecialChar(string aspeciallist, string acustomname) {
            // Stops at the first character that occurs anywhere in the list. An empty name returns
            // false.
            for (var i = 0; i < acustomname.Length; i++) {
                if (aspeciallist.IndexOf(acustomname.Substring(i, 1)) >= 0) return true;
            }
            return false;
        }

        internal void HClick(object sender, EventArgs e) {
            // Opens the help topic for this dialog.
            AppUtils.ExecHelp("文件/单据编号格式设置", false);
        }
        
    }
}
