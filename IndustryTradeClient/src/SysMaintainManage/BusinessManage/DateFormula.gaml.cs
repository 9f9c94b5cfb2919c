/*
 * Lets the user edit one formula for a bill type's column and save it, delete it, or copy it to
 * another bill type or to all bill types. Initialize reads the bill type, column number and data
 * area from the page parameters, and the field and column names from ServerContext. Every other
 * handler reuses those values in its service calls. Each service call takes a callback, so the
 * steps of a handler run as nested callbacks, one after another. bDataSave records that a copy
 * succeeded, and DoCloseClick reads it later to choose between OK and Cancel.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using Galbenia.Windows.Common;
using System.Collections.Generic;
using Carpa.Net;
using ClientCommonLibrary;
using IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy;
using IndustryTradeServer;
using System.Windows.Controls;
using System.Web;
using Galbenia.Windows.Controls.Extensions;
using CommonClient.Selector;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    public class DateFormulaAction : PageAction<DateFormulaForm,DateFormulaServiceProxy>
    {
        int nVchType;
        int nColumNo;
        int nDataArea;
        /// <summary>
        /// Shown to the user in the messages, and sent to SaveFormula and OtherFormulaExist
        /// together with FColumnName.
        /// </summary>
        string FFieldName;
        string FColumnName;
        int nDec = 0;//小数位数
        /// <summary>
        /// Set to true only by a successful copy to another bill type or to all bill types;
        /// DoCloseClick then closes with OK instead of Cancel.
        /// </summary>
        private bool bDataSave = false;
        public DateFormulaAction(DateFormulaForm form)
            : base(form)
        {
        }
        public DateFormulaAction()
        {}
        //初始化
        public override void Initialize()
        {
            base.Initialize();
            nVchType = PageParams.GetValue<int>("vchtype", 0);
            nColumNo = PageParams.GetValue<int>("columnno", 0);
            nDataArea = PageParams.GetValue<int>("dataarea", 0);

            // Both values are read from ServerContext, unlike the three numbers above, which come
            // from the page parameters.
            FFieldName = ServerContext["FFieldName"].ToString();
            FColumnName = ServerContext["FColumnName"].ToString();

            //禁止公式窗口的结果去进行TRIM操作
            Form.eFormula.IsTrimmingText = false;
            // The label shows nColumNo minus 100 and the bill name for nVchType.
            Form.label1.Text
                = string.Format("自由项：自由项{0} 单据：{1}", GetFreeDomStr(nColumNo), GlobalStaticParams.GetBillName(nVchType));
        }
        private string GetFreeDomStr(int nFreeItem)
        {
            // For example, column number 103 is shown as "3".
            return (nFreeItem - 100).ToString();
        }
        /// <summary>
        /// Inserts the clicked button's text, padded with a space on each side, at the caret, then
        /// moves the caret past the inserted text.
        /// </summary>
        internal void DoMakeFormula(object sender, EventArgs e)
        {
            Galbenia.Windows.Controls.Button btn = sender as Galbenia.Windows.Controls.Button;

            int nSelStart = Form.eFormula.SelectionStart;
            string strValue=Form.eFormula.Text;
            string strAdd = string.Format(" {0} ", btn.Text);
            // Example: with text "a+b", the caret at 1 and button "*", the text becomes "a * +b"
            // and the caret moves to 4.
            Form.eFormula.Text = strValue.Substring(0, nSelStart) + strAdd + strValue.Substring(nSelStart, strValue.Length - nSelStart);
            Form.eFormula.SelectionStart = nSelStart + strAdd.Length;
            Form.eFormula.Focus();
        }
        private void SaveDataToPageParam()
        {
            // The stored value is trimmed, even though trimming is turned off on the editor
            // itself.
            string FFormula = Form.eFormula.Text.Trim();
            PageParams["formula"] = FFormula;
        }
        internal void DoSaveClick(object sender, EventArgs e)
        {
            //如果为空字符串,则删除当前数据库里的数据
            if (Form.eFormula.Text.Trim()==string.Empty)
            {
                // An empty formula is never sent to SaveFormula; after confirmation it goes to
                // DeleteFormula with the bill type, data area and column name.
                string FMsg = string.Format("公式内容为空，保存后，将删除【{0}】在【{1}】上对应的公式(如果原来有公式)，是否继续？",
                     GlobalStaticParams.GetBillName(nVchType), FFieldName);
                Galbenia.Windows.Common.MessageBox.ConfirmOk(FMsg, () =>
                {
                    Service.DeleteFormula(nVchType,nDataArea,
                        this.FColumnName,
                         () =>
                         {
                             Galbenia.Windows.Common.MessageBox.Show("公式保存成功。", () =>
                             {
                                 // The delete path sets the page parameter to an empty string
                                 // directly, because there is no formula text to store.
                                 PageParams["formula"] = "";
                                 Form.DoOk();
                             });
                         });
                });
            }
            else
            {
                // The trimmed text is saved first; the page parameter is updated and the dialog
                // closes with OK only after the server call succeeds and the message is
                // acknowledged.
                Service.SaveFormula(nVchType, nColumNo, nDataArea, Form.eFormula.Text.Trim(),FColumnName,FFieldName,
                    () =>
                    {
                        Galbenia.Windows.Common.MessageBox.Show("公式保存成功。", () =>
                        {
                            SaveDataToPageParam();
                            Form.DoOk();
                        });
                    });
            }
        }
        internal void DoOtherVchtypeClick(object sender, EventArgs e)
        {
            Galbenia.Windows.Common.UIUtils.CheckError(Form.eFormula.Text.Trim() == string.Empty, "公式内容为空，不能应用到其他单据。");
            // The formula is verified on the server against the current bill type before the bill
            // type selector opens; the untrimmed text is sent here.
            Service.VerifyFormula(nVchType, nColumNo, nDataArea,Form.eFormula.Text, true, (String isSucceed) =>
            {
                CommonClient.Selector.SelectorIntf.SelectBilltype(null, null, (List<ClientCommonLibrary.Common.BaseInfo> info) =>
                {
                    // The first selected entry's Rec is taken as the target bill type and compared
                    // with the current one as a string.
                    string oVchtype = info[0].Rec.ToString();
                    if (nVchType.ToString() == oVchtype)
                    {
                        Galbenia.Windows.Common.MessageBox.Show(string.Format("当前公式为【{0}】的公式，您选择的也是【{0}】，不能将公式复制给自己。",GlobalStaticParams.GetBillName(nVchType)));
                        return;
                    }
                    Service.OtherFormulaExist(oVchtype, this.nDataArea, FColumnName, FFieldName,
                        (IHashObject otherFormula) =>
                        {
                            // A non-empty formulacontent means the target bill type already has a
                            // formula, so the user must confirm before it is overwritten;
                            // otherwise it is saved without asking.
                            if (otherFormula.GetValue<string>("formulacontent", "") != string.Empty)
                            {
                                string FConfirmMsg = string.Format("【{0}】的【{1}】已有公式:{2}，是否将当前的公式覆盖它？覆盖后无法还原。",
                                    info[0].FullName, FFieldName, otherFormula.GetValue<string>("formulacontent", ""));
                                MessageCommonBox.ConfirmYesNo(FConfirmMsg, (bool isYes) =>
                                {
                                    if (isYes)
                                    {
                                        Service.SaveOtherVchtypeFormula(int.Parse(oVchtype), nColumNo, FColumnName, nDataArea, Form.eFormula.Text.Trim(),
                                            () =>
                                            {
                                                Galbenia.Windows.Common.MessageBox.Show(string.Format("已经将公式：{0} 成功复制到【{1}】的【{2}】下。", Form.eFormula.Text, GlobalStaticParams.GetBillName(int.Parse(oVchtype)), FFieldName));
                                                // Copying to another bill type does not change
                                                // PageParams["formula"], so only bDataSave records
                                                // the change.
                                                bDataSave = true;
                                            }
                                            );
                                    }
                                });
                            }
                            else
                            {
                                Service.SaveOtherVchtypeFormula(int.Parse(oVchtype), nColumNo, FColumnName, nDataArea, Form.eFormula.Text.Trim(),
                                    () =>
                                    {
                                        Galbenia.Windows.Common.MessageBox.Show(string.Format("已经将公式：{0} 成功复制到【{1}】的【{2}】下。", Form.eFormula.Text, GlobalStaticParams.GetBillName(int.Parse(oVchtype)), FFieldName));
                                        bDataSave = true;
                                    }
                                   );
                            }
                        }
                    );
                });
            });
        }
        internal void DoAllVchtypeClick(object sender, EventArgs e)
        {
            Galbenia.Windows.Common.UIUtils.CheckError(Form.eFormula.Text.Trim() == string.Empty, "公式内容为空，不能应用到其他单据。");
            Service.VerifyFormula(nVchType, nColumNo, nDataArea, Form.eFormula.Text, true, (String isSucceed) =>
            {
                Galbenia.Windows.Common.MessageBox.ConfirmOk("当前操作将会覆盖已有的设置，请确认继续。", () =>
                {
                    // Unlike copying to a single bill type, this path also stores the formula in
                    // the page parameters but leaves the dialog open.
                    Service.SaveAllVchtypeFormula(nVchType, nDataArea, this.FColumnName, Form.eFormula.Text.Trim(),
                        () =>
                        {
                            Galbenia.Windows.Common.MessageBox.Show(string.Format("已经将公式：{0} 成功复制到全部单据的【{1}】下。", Form.eFormula.Text, FFieldName));
                            SaveDataToPageParam();
                            bDataSave = true;
                        }
                    );
                }
                   );
            });
        }
        /// <summary>
        /// The result depends only on bDataSave; text typed but never saved is not returned.
        /// </summary>
        internal void DoCloseClick(object sender, EventArgs e)
        {
            if (bDataSave)
                Form.DoOk();
            else
                Form.DoCancel();
        }

        protected override DateFormulaForm CreateForm()
        {
            return GamlReader.LoadForm<DateFormulaForm>("SysMaintainManage/BusinessManage/DateFormula.gaml");
        }
    }
}
