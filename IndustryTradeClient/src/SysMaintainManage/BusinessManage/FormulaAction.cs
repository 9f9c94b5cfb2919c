/*
 * Drives a dialog for editing the formula attached to one column of one bill type. Initialize
 * reads the bill type, column number and formula category from the page parameters and the column
 * names from the server context, then hides the calculation checkbox for columns outside a fixed
 * set. Column names from a list, or text from generated buttons, are inserted at the caret.
 * Verify, save and copy-to-another-bill-type all call the service's formula check first, except
 * saving an empty formula, which only asks for confirmation. Each later step runs inside the
 * previous call's callback, so the steps happen in order.
 */
using System;
using System.Collections.Generic;
using Carpa.Collections;
using Carpa.Common;
using Carpa.Net;
using Galbenia.Windows;
using Galbenia.Windows.Common;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy;
using CommonClient.Selector;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    /// <summary>
    /// 公式设置Action
    /// </summary>
    public class FormulaAction : PageAction<FormulaForm, FormulaServiceProxy>
    {
        //表单参数
        private string nVchType;    //单据类型
        /// <summary>
        /// Besides being sent to the service, this decides whether the calculation checkbox is
        /// shown, and LoadData returns it under the "freeitem" key.
        /// </summary>
        private int nColumNo;       //单据列Id        
        private int nDataArea;      //公式类别
        private string FFieldName;  //栏目
        private string FColumnName; //栏目英文名
        private int nDec; //小数位数
       
        public override void Initialize()
        {
            base.Initialize();

            //初始化变量
            nVchType = PageParams.GetValue<string>("vchtype", "0");
            nColumNo = PageParams.GetValue<int>("columnno", 0);
            nDataArea = PageParams.GetValue<int>("dataarea", 0);
            FFieldName = ServerContext["FFieldName"].ToString();     
            FColumnName = ServerContext["FColumnName"].ToString();  

            // Trimming and character filtering are turned off so the spaces that padded insertions
            // add around each token stay in the text.
            Form.eFormula.IsTrimmingText = false;
            Form.eFormula.FilterChars = "";
            Form.label1.Text = string.Format("单据：{0}-{1} ", GlobalStaticParams.GetBillName( int.Parse(nVchType)), FFieldName);
            //不需要计算栏
            if (!nColumNo.In(new int[] { 41, 42, 43, 44, 45, 80, 81, 82, 83, 84 }))
            {
                // Any column number outside the list (for example 40) loses the calculation
                // option. The checkbox is forced unchecked, so verify and save later see the
                // non-calculation state.
                Form.chkCalc.IsChecked = false; //初始化无计算字符
                Form.chkCalc.IsEnabled = false; //不可操作
                Form.chkCalc.IsVisible = false; //设置不显示
                Form.hs1.Width = 229; //设置宽度                               

            }
        }

        /// <summary>
        /// 返回当前数据集HashObject中取得公式
        /// </summary>
        private void LoadData()
        {
            // Packs the bill type, column number and current formula into retRecords, which
            // SaveFormula fills after a successful save. A missing formula value becomes an empty
            // string, and any other value is trimmed.
            HashObject hash = new HashObject();
            hash["vchtype"] = nVchType;
            hash["freeitem"] = nColumNo;
            string s = Form.SaveData().GetValue<string>("formula","");
            hash["formula"] = s == null ? string.Empty : s.Trim();
            Form.retRecords.Value = hash;
        }
        /// <summary>
        /// 在面板增加按钮
        /// </summary>
        /// <param name="parPanel"></param>
        /// <param name="text"></param>
        private void SetButton(HPanel parPanel, string text)
        {
            // Each button is 85 by 25 and shares DoMakeFormula, which inserts the button's own
            // caption into the formula.
            Button btn = new Button();
            btn.Width = 85;
            btn.Height = 25;
            btn.Text = text;
            btn.Click += DoMakeFormula;
            parPanel.Items.Add(btn);
        }

        internal void DoCalcChange(object sender, EventArgs e)
        {
            // Switches the caption to show the 60-character limit while the calculation option is
            // on. Render redraws the label so the new caption appears.
            if (Form.chkCalc.IsChecked)
                Form.lblCaption.Caption = "公式内容：最长支持60个字符";
            else
                Form.lblCaption.Caption = "公式内容";
            Form.lblCaption.Render();
        }

        /// <summary>
        /// 生成公式
        /// </summary>
        internal void DoMakeFormula(object sender, EventArgs e)
        {
            Button btn = sender as Button;
            int iPos = Form.eFormula.SelectionStart;
            string strOld = Form.eFormula.Text;
            // The token is padded with one space on each side. For example, with text "a+b", caret
            // 1 and button "*", the result is "a * +b" and the caret moves to 4, just after the
            // inserted text.
            string newStr = string.Format(" {0} ", btn.Text);

            Form.eFormula.Text = strOld.Substring(0, iPos) + newStr + strOld.Substring(iPos, strOld.Length - iPos);
            Form.eFormula.SelectionStart = iPos + newStr.Length;
            Form.eFormula.Focus();
        }

        /// <summary>
        /// 校验公式
        /// </summary>
        internal void DoFormlaVerifyClick(object sender, EventArgs e)
        {
            // The service receives the inverted checkbox state. The message box appears only from
            // the success callback.
            Service.VerifyFormula(nVchType, nDataArea, nColumNo, FFieldName, Form.eFormula.Text, !Form.chkCalc.IsChecked, true, delegate(string isSucceed)
            {
                MessageBox.Show("公式验证正确。");
            });
        }

        /// <summary>
        /// 保存公式
        /// </summary>
        internal void DoSaveClick(object sender, EventArgs e)
        {
            //如删除公式
            if (Form.eFormula.Text.Trim() == string.Empty)
            {
                // An empty formula skips verification entirely. After confirmation, SaveFormula
                // sends an empty string, which removes any existing formula for this column.
                string strMessage =
                    string.Format("公式内容为空，保存后，将删除【{0}】在【{1}】上对应的公式(如果原来有公式)，是否继续？", 
                    GlobalStaticParams.GetBillName( int.Parse(nVchType)), FFieldName);
                MessageBox.ConfirmOk(strMessage, delegate()
                {
                    SaveFormula();
                });
                return;
            }

            //校验公式后保存
            Service.VerifyFormula(nVchType, nDataArea, nColumNo, FFieldName, Form.eFormula.Text, !Form.chkCalc.IsChecked, true, delegate(string isSucceed)
            {
                SaveFormula();
            });
        }

        /// <summary>
        /// 保存公式服务器方法
        /// </summary>
        private void SaveFormula()
        {
            // Unlike the verify calls, the checkbox state is passed here as it is, not inverted.
            // On success, LoadData stores the saved formula in retRecords.
            Service.SaveFormula(nVchType, FColumnName, FFieldName, nColumNo, nDataArea, Form.eFormula.Text.Trim(),
                Form.chkCalc.IsChecked, delegate() 
            {                
                LoadData();
                MessageBox.Show("公式保存成功。");
            });
        }

        /// <summary>
        /// 复制到其它单据
        /// </summary>
        internal void DoSaveOtherVchTypeClick(object sender, EventArgs e)
        {           
            // An empty formula is rejected before anything is sent to the server.
            UIUtils.CheckError(Form.eFormula.Text.Trim()==string.Empty, "公式内容为空，不能应用到其他单据。");
            Service.VerifyFormula(nVchType, nDataArea, nColumNo, FFieldName, Form.eFormula.Text, !Form.chkCalc.IsChecked, true, delegate(string isSucceed)
            {
                CommonClient.Selector.SelectorIntf.SelectBilltype(null, null, delegate(List<BaseInfo> info)
                {
                    //获取其他单据类型id
                    string oVchtype = info[0].Rec.ToString();
                    // The bill type IDs are compared as strings, so copying onto the current bill
                    // type is refused.
                    if (nVchType == oVchtype)
                    {
                        MessageBox.Show(string.Format("当前公式为【{0}】的公式，您选择的也是【{0}】，不能将公式复制给自己。",
                                GlobalStaticParams.GetBillName(int.Parse(nVchType))));
                        return;
                    }
                    
                    Service.OtherFormulaExist(oVchtype, FFieldName, FColumnName, nDataArea, delegate(IHashObject otherFormula)
                    {
                        //已有不同公式
                        if (otherFormula.GetValue<string>("formulacontent", "") != string.Empty)
                        {
                            string strMessage =
                                 string.Format("【{0}】的【{1}】已有公式:{2}，是否将当前的公式覆盖它？覆盖后无法还原。",
                                  info[0].FullName, FFieldName, otherFormula.GetValue<string>("formulacontent", ""));
                            MessageCommonBox.ConfirmYesNo(strMessage, (isYes) =>
                            {
                                if (isYes)
                                {
                                    Service.SaveOtherVchtypeFormula(oVchtype, nDataArea, FFieldName, FColumnName, nColumNo,
                                        Form.eFormula.Text.Trim(), Form.chkCalc.IsChecked, () =>
                                        {
                                            MessageBox.Show(string.Format("已经将公式：{0} 成功复制到【{1}】的【{2}】下。",
                                                Form.eFormula.Text, GlobalStaticParams.GetBillName(int.Parse(oVchtype)), FFieldName));
                                        });
                                }
                            });
                        }
                        else
                        {
                            //其他单据无此公式或公式为空
                            Service.SaveOtherVchtypeFormula(oVchtype, nDataArea, FFieldName, FColumnName, nColumNo,
                                Form.eFormula.Text.Trim(), Form.chkCalc.IsChecked, () =>
                                {
                                    MessageBox.Show(string.Format("已经将公式：{0} 成功复制到【{1}】的【{2}】下。",
                                        Form.eFormula.Text, GlobalStaticParams.GetBillName(int.Parse(oVchtype)), FFieldName));
                                });
                        }
                    });
                });
            });
        }

        internal void DoLBDoubleClick(object sender, EventArgs e)
        {
            // Works like DoMakeFormula but takes the selected column name from the list box. For
            // example, caret 0 and item "price" give " price " followed by the old text.
            int iPos = Form.eFormula.SelectionStart;
            string strOld = Form.eFormula.Text;
            string newStr = string.Format(" {0} ", Form.lbColumnList.Text);

            Form.eFormula.Text = strOld.Substring(0, iPos) + newStr + strOld.Substring(iPos, strOld.Length - iPos);
            Form.eFormula.SelectionStart = iPos + newStr.Length;
            Form.eFormula.Focus();
        }

        internal void DoFormLoaded(object sender, EventArgs e)
        {
            // Brings the caption in line with the checkbox state the form starts with.
            DoCalcChange(sender, e);
        }

        #region 构造方法
        public FormulaAction(FormulaForm form)
            : base(form)
        {
        }

        public FormulaAction()
        {
        }
        #endregion

        #region 覆盖父类方法
        protected override FormulaForm CreateForm()
        {
            // The form layout is loaded from a GAML file path relative to the client.
            return GamlReader.LoadForm<FormulaForm>("SysMaintainManage/BusinessManage/Formula.gaml");
        }
        #endregion
    }
}
