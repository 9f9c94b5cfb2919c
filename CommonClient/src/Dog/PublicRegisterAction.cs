/*
 * Drives a registration dialog that collects company contact details, a sales area and a
 * registration code typed across seven boxes. It verifies the code through the service proxy and
 * then saves it. Initialize asks Service.CheckReg whether a registration exists; if so the form
 * opens in a read-only re-register mode. The register button's Tag (1 = reopen entry, 0 = submit)
 * decides what DoRegClick does. Key handlers on the code boxes move focus forward and spread
 * pasted text across the boxes. DoExportClick writes the entered details to a user-chosen text
 * file, and DoClose either cancels the dialog or closes the application, depending on the exit
 * button's Tag.
 */
using System;
using System.Linq;
using Galbenia.Windows.Controls;
using CommonServer.Dog;
using Carpa.Collections;
using Galbenia.Windows.Common;
using ClientCommonLibrary.Common;
using System.Windows;
using System.Windows.Input;
using CommonClient.Dog;
using System.IO;
using System.Windows.Controls;
using CommonServer.Dog.Proxy;
using MessageBox = Galbenia.Windows.Common.MessageBox;

namespace CommonClient.Dog
{
    public class PublicRegisterAction : PageAction<PublicRegisterForm, PublicRegisterServiceProxy>
    {
        /// <summary>
        /// Counts failed verifications for the lifetime of this action and is never reset; the
        /// tenth failure leads to DoClose.
        /// </summary>
        private int fRecCount = 0;
        public override void Initialize()
        {
            base.Initialize();
            CreateArea();

            // Already registered: hide the code entry and export controls, and turn the register
            // button into a re-register toggle by setting Tag 1, which DoRegClick checks.
            if (Service.CheckReg())
            {
                EnabledControl(false);
                Form.hSpacer.Width = 209;
                Form.bReg.Text = "重新注册";
                Form.bReg.Tag = 1;
            }
            // The flag page parameter defaults to true. When it is false, the exit button cancels
            // only this dialog (Tag 1, read by DoClose); otherwise the title-bar close button is
            // hidden.
            if ((bool)PageParams.GetValue<bool>("flag", true) == false)
            {
                Form.exitButton.Tag = 1;
                Form.exitButton.Text = "取消";
            }
            else
            {
                Form.ShowCloseButton = false;
            }
            // Only regNo1 listens for KeyDown, so pasted text is split only while that box has
            // focus; the Ctrl release is caught at form level by FormKeyUp.
            Form.regNo1.KeyDown += new EventHandler<KeyEventArgs>(regNo1_KeyDown);
            Form.KeyUp += new KeyEventHandler(FormKeyUp);
            SetRegNoKeyUp();
            Form.regText.TextColor = "Black";
        }
        /// <summary>
        /// Set when Ctrl goes down in regNo1 and cleared by FormKeyUp; while it is set,
        /// auto-advance in the code boxes is suppressed.
        /// </summary>
        private bool IsKeyCtrl = false;
        private void SetRegNoKeyUp()
        {
            // Hooks boxes regNo1 to regNo6 only, so regNo7 never auto-advances.
            for (int i = 1; i < 7; i++)
            {
                Form.FindControl<TextEdit>(string.Format("regNo{0}", i)).KeyUp += new KeyEventHandler(regNo1_KeyUp);
            }
        }
        private void regNo1_KeyUp(object sender, KeyEventArgs e)
        {
            if (IsKeyCtrl) return;
            int keyValue = (int)e.Key;
            // Only key codes in 20–55 or 68–255 count as typing, and other keys never move focus.
            // Once a box holds exactly 4 characters, focus moves to the next control.
            if (((keyValue >= 20 && keyValue <= 55) || (keyValue >= 68 && keyValue <= 255)))
            {
                TextEdit text = sender as TextEdit;
                if (text.Text.Length == 4)
                {
                    text.FocusNext();
                }
            }
        }
        private void regNo1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Ctrl) IsKeyCtrl = true;
            if (e.Key == Key.V && IsKeyCtrl)
            {
                string text = Clipboard.GetText();
                // Splits clipboard text into 4-character chunks for regNo1..regNo6, with the last
                // chunk taking whatever remains. For 26 characters, all six boxes get 4 and ss = 2
                // puts characters 24–25 in regNo7. For 10 characters, regNo1 and regNo2 get 4
                // each, regNo3 gets 2, and later boxes keep their old text.
                for (int i = 0; i < 6 && i * 4 < text.Length; i++)
                {
                    if (i * 4 + 4 < text.Length)
                        Form.FindControl<TextEdit>(string.Format("regNo{0}", i + 1)).Text = text.Substring(i * 4, 4);
                    else
                    {
                        Form.FindControl<TextEdit>(string.Format("regNo{0}", i + 1)).Text = text.Substring(i * 4, text.Length - i * 4);
                    }
                }
                int ss = text.Length - 24;
                if (ss > 0)
                    Form.regNo7.Text = text.Substring(24, ss);
            }
        }
        private void FormKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Ctrl) IsKeyCtrl = false;
        }
        /// <summary>
        /// dogNo is disabled whatever the enabled argument is.
        /// </summary>
        private void EnabledControl(bool enabled)
        {
            Form.otherMsg.IsEnabled = enabled;
            Form.regNo.IsVisible = enabled;
            Form.exportRegInfo.IsVisible = enabled;
            Form.dogNo.IsEnabled = false;
        }
        private void CreateArea()
        {
            string strArea = "四川,重庆,广东,广西,海南,福建,湖北,哈尔滨,辽宁,吉林,黑龙江,北京,天津,河北,内蒙古,山东,江苏,浙江,上海,安徽,江西,河南,湖南,云南,贵州,青海,西藏,新疆,陕西,甘肃,宁夏,山西";
            foreach (string item in strArea.Split(','))
            {
                string text = item;
                Form.ddeArea.Items.Add(new ListItem() { Text = text });
            }
            // After filling the fixed list, preselects the area stored in the form's data source;
            // with none stored nothing is selected, so the empty-area checks in DoRegClick and
            // DoExportClick reject it.
            strArea = (Form.DataSource as HashObject).GetValue<string>("Area");
            if (!string.IsNullOrEmpty(strArea))
                Form.ddeArea.Text = strArea;
            else
                Form.ddeArea.SelectedIndex = -1;
        }

        internal void DoClose(object sender, EventArgs e)
        {
            // Tag 1 is set in Initialize when the flag parameter is false; then only this dialog
            // is cancelled, otherwise the whole application is closed.
            if (Form.exitButton.Tag.ToString() == "1")
                Form.DoCancel();
            else
                AppUtils.CloseApplication();
        }
        private void ClearControl()
        {
            // Clears every TextEdit except the one bound to DogNo, so the dog number survives a
            // re-register; the area then resets to the first list entry.
            foreach (var obj in Form.Controls)
            {
                if (obj.GetType().ToString().Contains("TextEdit"))
                {
                    var text = obj as TextEdit;
                    if (text.DataField != "DogNo")
                        (obj as TextEdit).Text = "";
                }
            }
            Form.ddeArea.SelectedIndex = 0;
        }

        private string GetRegCode()
        {
            string reCode = "";
            // Concatenates the code boxes in regNo's item order with no separators; DoRegClick
            // needs 26 characters, e.g. six boxes of 4 plus 2 in regNo7.
            foreach (TextEdit te in Form.regNo.Items)
            {
                reCode += te.Text;
            }
            return reCode;
        }
        private bool CheckRegCode(IHashObject param)
        {
            // Writes the area and joined code into the caller's parameters, so the same param
            // later passed to SaveRegInfo carries them too.
            param["Area"] = Form.ddeArea.Text;
            param["RegCodeNo"] = GetRegCode();
            return Service.VerifySerialCode(param);
        }

        internal void DoRegClick(object sender, EventArgs e)
        {
            // Tag 1 means re-register mode: this click only reopens entry with cleared fields and
            // sets Tag 0, so the next click submits.
            if (Form.bReg.Tag.ToString() == "1")
            {
                EnabledControl(true);
                Form.bReg.Tag = 0;
                Form.bReg.Text = "注册";
                Form.hSpacer.Width = 110;
                ClearControl();
                Form.cName.SelectAll();
            }
            else
            {
                MessageBoxShowClosedHandler noticeMessHandle = null;
                MessageBoxShowClosedHandler errMessHandle = null;
                IHashObject param = Form.SaveData();
                param["Area"] = Form.ddeArea.Text;
                // Guards run in this order: required contact fields and area, then a 12-character
                // card number, a 26-character code, a non-empty dog number, and finally
                // Service.CheckHaspKey.
                UIUtils.CheckError(string.IsNullOrEmpty(param.GetValue<string>("UserCardNo")), "请正确输入您的正版用户卡号!");
                UIUtils.CheckError(string.IsNullOrEmpty(param.GetValue<string>("Telephone")), "请正确输入您的公司电话!");
                UIUtils.CheckError(string.IsNullOrEmpty(param.GetValue<string>("Mobile")), "请正确输入您的手机号码!");
                UIUtils.CheckError(string.IsNullOrEmpty(param.GetValue<string>("EMail")), "请正确输入您的E - Mail!");
                UIUtils.CheckError(string.IsNullOrEmpty(param.GetValue<string>("Company")), "您没有输入公司名称，请输入公司名称!");
                UIUtils.CheckError(string.IsNullOrEmpty(Form.ddeArea.Text), "您没有选择正确的注册区域,请选择区域!");
                UIUtils.CheckError(param.GetValue<string>("UserCardNo").Length != 12, "请正确输入您的正版用户卡号!");
                string regNo = GetRegCode();
                UIUtils.CheckError(regNo.Length != 26, "注册码录入不正确,请确认!");
                UIUtils.CheckError(string.IsNullOrEmpty(param.GetValue<string>("DogNo")), "系统没有正确读取加密狗号，无法注册!");
                UIUtils.CheckError(!Service.CheckHaspKey(), "请插入正确的加密狗!");


                // On success the thanks message is shown first, and the registration is saved only
                // after it is closed; the dialog closes with OK whether or not every dog property
                // could be saved.
                if (this.CheckRegCode(param))
                {
                    string _noticMess = "您已经成功注册,谢谢您对本公司的支持。";
                    if (noticeMessHandle == null) noticeMessHandle = delegate()
                    {
                        Service.SaveRegInfo(param, delegate(bool result)
                        {
                            if (result)
                                Form.DoOk();
                            else
                                MessageBox.Show("因服务端权限问题,部分加密狗属性无法保存!", delegate()
                                {
                                    Form.DoOk();
                                });
                        });
                    };
                    MessageBox.Show(_noticMess, noticeMessHandle);

                }
                else
                {
                    // On the tenth failure, closing the error message runs DoClose with this
                    // click's sender and arguments.
                    fRecCount++;
                    Form.cName.SelectAll();
                    string _errMess = "注册失败,请检查你输入的注册信息是否正确。";
                    if (errMessHandle == null) errMessHandle = delegate()
                    {
                        if (fRecCount == 10)
                            DoClose(sender, e);
                    };
                    MessageBox.Show(_errMess, errMessHandle);
                }
            }

        }

        internal void DoExportClick(object sender, EventArgs e)
        {
            IHashObject data = Form.SaveData();
            // Export requires the same contact fields and area as registration but not the code;
            // the card number is required only while edtCardNo is visible.
            if (string.IsNullOrEmpty(data.GetValue<string>("Company")))
                UIUtils.CheckError(true, "请正确录入公司名称。");
            if (string.IsNullOrEmpty(data.GetValue<string>("Telephone")))
                UIUtils.CheckError(true, "请录入公司电话(座机)。");
            if (string.IsNullOrEmpty(Form.ddeArea.Text))
                UIUtils.CheckError(true, "请选择地区。");
            if (string.IsNullOrEmpty(data.GetValue<string>("Mobile")))
                UIUtils.CheckError(true, "请录入手机号码。");
            if (string.IsNullOrEmpty(data.GetValue<string>("EMail")))
                UIUtils.CheckError(true, "请录入E-Mail。");
            if (string.IsNullOrEmpty(data.GetValue<string>("UserCardNo")) && Form.edtCardNo.IsVisible)
                UIUtils.CheckError(true, "请录入正版用户卡号。");
            SaveFileDialog savefile = new SaveFileDialog();
            savefile.Filter = "Text Files(*.txt)|*.txt";
            savefile.FilterIndex = 1;
            if (savefile.ShowDialog() == true)
            {
                // Writes a header line, then one label:value line per field. Any exception while
                // opening or writing shows a single generic access message. SafeFileName gives the
                // name without its folder for the success message.
                Stream myStream = null;
                try
                {
                    myStream = savefile.OpenFile();
                    string fileName = savefile.SafeFileName;
                    using (StreamWriter sw = new StreamWriter(myStream))
                    {
                        sw.WriteLine("[注册信息]");
                        sw.WriteLine(string.Format("公司名称:{0}", data.GetValue<string>("Company")));
                        sw.WriteLine(string.Format("公司电话(座机):{0}", data.GetValue<string>("Telephone")));
                        sw.WriteLine(string.Format("手机号码:{0}", data.GetValue<string>("Mobile")));
                        sw.WriteLine(string.Format("E-Mail:{0}", data.GetValue<string>("EMail")));
                        sw.WriteLine(string.Format("地区:{0}", Form.ddeArea.Text));
                        sw.WriteLine(string.Format("加密狗号:{0}", data.GetValue<string>("DogNo")));
                        sw.WriteLine(string.Format("正版用户卡号:{0}", data.GetValue<string>("UserCardNo")));
                    }
                    myStream.Close();
                    myStream.Dispose();
                    MessageBox.Show(string.Format("导出注册信息成功。导出文件:{0}", fileName));
                }
                catch (Exception)
                {
                    MessageBox.Show("该文件无法访问，请检查文件属性。");
                }
            }
        }
        #region Create
        public PublicRegisterAction(PublicRegisterForm form) : base(form) { }
        public PublicRegisterAction() { }
        /// <summary>
        /// Builds the form from its GAML layout file.
        /// </summary>
        protected override PublicRegisterForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<PublicRegisterForm>("Dog/PublicRegister.gaml");
        }
        #endregion //Create
    }
}
