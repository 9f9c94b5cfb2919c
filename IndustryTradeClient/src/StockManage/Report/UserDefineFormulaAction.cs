/*
 * Builds a user-defined formula in a text box from list items and '+'/'-' operators. It keeps a
 * parallel token list and a character budget so the expression stays within 100. Initialize seeds
 * the token list and budget from the coded formula in the query parameters. The double-click, add,
 * subtract, backspace and clear handlers each change the text, the token list and the budget
 * together. CheckFormula then validates the token sequence, and on success CloseForm stores the
 * formula with display names swapped for codes, either reporting it correct or closing the page.
 */
using System;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Galbenia.Windows.Gaml;
using IndustryTradeServer.StockManage.Report.Proxy;
using Carpa.Collections;
using Carpa.Net;
using ClientCommonLibrary.Common;
using System.Windows.Controls;
using Galbenia.Windows.Controls.Primitives;

namespace IndustryTradeClient.StockManage.Report
{
    /// <summary>
    /// 用户自定义计算公式。
    /// 公式由项目与“+”“-”组成，表达式总长度不能超过100
    /// </summary>
    public class UserDefineFormulaAction : PageAction<UserDefineFormulaForm, UserDefineFormulaServiceProxy>
    {
        /// <summary>
        /// Text the edit box held when Initialize ran; the No branch of DoError puts it back.
        /// </summary>
        private string iniFormula;

        /// <summary>
        /// Token kinds in entry order, 0 for an item and 1 for an operator; CheckFormula validates
        /// this list rather than the text, so every change to FEdit must add or remove a matching
        /// entry here.
        /// </summary>
        private ArrayList fNumAl = new ArrayList();

        /// <summary>
        /// Replaced in Initialize by the hidden field's value when that control exists; its "formu"
        /// entry seeds the tokens and the budget.
        /// </summary>
        protected IHashObject queryParams = new HashObject();

        public UserDefineFormulaAction(UserDefineFormulaForm form)
            : base(form)
        {
        }

        public UserDefineFormulaAction()
        {
        }

        protected override UserDefineFormulaForm CreateForm()
        {
            return GamlReader.LoadForm<UserDefineFormulaForm>("StockManage/Report/UserDefineFormula.gaml");
        }

        /// <summary>初始化描述</summary>
        /// <remarks>页面操作初始化，此函数由页面调用管理自动调用</remarks>
        public override void Initialize()
        {
            base.Initialize();

            // When the form has no queryParams control, the default empty HashObject is kept.
            if (Form.FindControl<HiddenField>("queryParams") != null)
                queryParams = Form.FindControl<HiddenField>("queryParams").Value as HashObject;

            //记录初始公式
            iniFormula = Form.FEdit.Text;
            // Tokens and budget come from the coded formula passed in, not from the edit box text.
            SetfNumAl(queryParams.GetValue<string>("formu"));
        }


        /// <summary>
        /// Running budget checked against 100 before each addition: the edit handlers charge 13 per
        /// item and 1 per operator, while SetfNumAl counts 12 per item.
        /// </summary>
        int length = 0;
        /// <summary>
        /// 设置自定义公式的长度
        /// </summary>
        /// <param name="t"></param>
        private void SetfNumAl(string t)
        {
            // Reduces the coded formula to one digit per token, with codes becoming 0 and
            // operators 1. jexistqty and xexistqty must be replaced before qty, or their tails
            // would become 0 and leave letters that int.Parse rejects. Example: "qty + jexistqty"
            // becomes "0 1 0".
            t = t.Replace("\r", "").Replace("\n", "");
            t = t.Replace("jexistqty", "0");
            t = t.Replace("xexistqty", "0");
            t = t.Replace("qty", "0");
            t = t.Replace("+", "1");
            t = t.Replace("-", "1");
            char[] ch = t.ToCharArray();
            // Each non-space character becomes a token, so "0 1 0" gives fNumAl [0,1,0] and length
            // 12+1+12 = 25; a non-digit character makes int.Parse throw.
            for (int i = 0; i < ch.Length; i++)
            {
                if (ch[i] != ' ')
                {
                    fNumAl.Add(int.Parse(ch[i].ToString()));
                    if (ch[i] == '0')
                    {
                        length += 12;
                        continue;
                    }

                    length += 1;
                }
            }
        }

        /// <summary>
        /// 双击参数ListBox时把参数传过去
        /// </summary>
        internal void DblClick(object sender, EventArgs e)
        {
            int selectIndex = Form.listBox.SelectedIndex;
            // A negative SelectedIndex means nothing is selected.
            if (selectIndex < 0)
                return;
            // An item costs 13 and is refused silently if it would pass 100; at length 90, for
            // example, 103 is over, so nothing is added.
            if (length + 13 > 100)
                return;
            length += 13;
            string stTemp = Form.listBox.Items[selectIndex].Text;
            // Items are appended after a space, which BtnBackspaceClick trims away when matching.
            Form.FEdit.Text = string.Format("{0} {1}", Form.FEdit.Text, stTemp);
            fNumAl.Add(0);
        }



        /// <summary>
        /// 设置自定义公式表达式
        /// </summary>
        internal void BtnAddClick(object sender, EventArgs e)
        {
            // An operator costs 1 and is refused once length already equals 100.
            if (length + 1 > 100)
                return;
            length += 1;
            Form.FEdit.Text = Form.FEdit.Text + "+";
            fNumAl.Add(1);
        }

        internal void BtnSubClick(object sender, EventArgs e)
        {
            if (length + 1 > 100)
                return;
            length += 1;
            Form.FEdit.Text = Form.FEdit.Text + "-";
            fNumAl.Add(1);
        }

        /// <summary>
        /// 清除所有输入参数
        /// </summary>
        internal void BtnClearClick(object sender, EventArgs e)
        {
            // Text, budget and tokens are reset together.
            Form.FEdit.Text = string.Empty;
            length = 0;
            fNumAl.Clear();
        }

        internal void BtnCheckClick(object sender, EventArgs e)
        {
            // Mode 0 only reports success; BtnOkClick passes 1 to return the formula and close.
            CheckFormula(0);
        }

        internal void BtnOkClick(object sender, EventArgs e)
        {
            CheckFormula(1);
        }


        protected void CloseForm(int i)
        {
            // Both branches store the coded formula in retFormula; 0 then shows a confirmation,
            // and any other value closes the page with DoOk.
            if (i == 0)
            {
                Form.retFormula.Value = SetFormulaString();
                MessageBox.Show("公式正确。");
            }
            else
            {
                Form.retFormula.Value = SetFormulaString();
                Form.DoOk();
            }

        }

        protected void DoError(int i)
        {
            // Only mode 1, the OK path, offers a choice; after a failed check from the check
            // button nothing more happens.
            if (i == 1)
            {
                string message = "是否使用原有的公式？选择[是]恢复原有公式，选择[否]则重新输入公式。";
                MessageCommonBox.ConfirmYesNo(message, (bool resut) =>
                {
                    // Yes shows a notice and then closes with DoOk, leaving retFormula untouched.
                    if (resut)
                    {
                        string message1 = "系统将使用原来的公式.";
                        MessageBox.Show(message1, () => Form.DoOk());
                    }
                    else
                    {
                        // No restores the text captured at Initialize and rebuilds tokens and
                        // budget from the query formula, as Initialize did.
                        Form.FEdit.Text = iniFormula;
                        fNumAl.Clear();
                        length = 0;
                        SetfNumAl(queryParams.GetValue<string>("formu"));
                    }
                });
            }

        }


        /// <summary>
        /// 对算式进行合法检查
        /// </summary>
        /// <param name="j">参数为0时，检查通过后提示公式正确。为1时，检查通过后返回公式并关闭页面</param>
        private void CheckFormula(int j)
        {
            int i;
            // Rules on fNumAl: it must not be empty, must not start or end with an operator, and
            // must have no two operators or two items side by side. Example: [0,1,0] passes, [0,1]
            // fails the end check, and [0,0] fails as adjacent items.
            if (fNumAl.Count == 0)
            {
                string message = "表达式不能为空。";
                // Every failure message calls DoError with the same mode once the message is
                // dismissed.
                MessageBox.Show(message, () => DoError(j));
            }
            else if (fNumAl.Count == 1)
            {
                // A single token passes only if it is an item.
                if ((int)fNumAl[0] == 1)
                {
                    string message = "算式不合法,请重新输入公式。";
                    MessageBox.Show(message, () => DoError(j));
                }
                else
                {
                    CloseForm(j);
                }
            }
            else
            {
                if (fNumAl[0].ToString() == "1")
                {
                    string message = "算式不合法,请重新输入公式。";
                    MessageBox.Show(message, () => DoError(j));
                }
                else
                {
                    for (i = 1; i < fNumAl.Count; i++)
                    {
                        // The last token is tested for being an operator before the adjacency
                        // tests run on the same index.
                        if (i == fNumAl.Count - 1)
                        {
                            if (fNumAl[i].ToString() == "1")
                            {
                                string message = "算式不合法,请重新输入公式。";
                                MessageBox.Show(message, () => DoError(j));
                                return;
                            }
                        }

                        if (((int)fNumAl[i] == (int)fNumAl[i - 1]) && ((int)fNumAl[i] == 1))
                        {
                            string message = "两个运算符相邻出错,请重新输入公式。";
                            MessageBox.Show(message, () => DoError(j));
                            return;
                        }
                        if (((int)fNumAl[i] == (int)fNumAl[i - 1]) && ((int)fNumAl[i] == 0))
                        {
                            string message = "两个项目相邻出错,请重新输入公式。";
                            MessageBox.Show(message, () => DoError(j));
                            return;
                        }
                    }
                    CloseForm(j);
                }
            }
        }

        /// <summary>
        /// 替换内容
        /// </summary>
        /// <returns></returns>
        private string SetFormulaString()
        {
            // Turns display names back into the codes SetfNumAl reads: 账面库存数量 to qty, 采购在订量 to
            // jexistqty, 销售在订量 to xexistqty.
            string txt = Form.FEdit.Text;
            txt = txt.Replace("\r", "").Replace("\n", "");
            txt = txt.Replace("账面库存数量", ("qty"));
            txt = txt.Replace("采购在订量", ("jexistqty"));
            txt = txt.Replace("销售在订量", ("xexistqty"));
            return txt;
        }

        /// <summary>
        /// 删除最后一个'+'、'-'或项目
        /// </summary>
        internal void BtnBackspaceClick(object sender, System.EventArgs e)
        {
            int cnt = Form.FEdit.Text.Length;
            if (cnt == 0)
                return;
            string strTemp = string.Empty;
            // Grows a suffix from the end one character at a time and cuts off the first trimmed
            // suffix that is '+', '-' or a list item's text; for text ending in '+', the match
            // comes at i = 1 and one character is removed.
            for (int i = 1; i <= cnt; i++)
            {
                strTemp = Form.FEdit.Text.Substring(Form.FEdit.Text.Length - i, i).Trim();
                if (strTemp == "+" || strTemp == "-" || IndexOfItem(strTemp) >= 0)
                {
                    Form.FEdit.Text = Form.FEdit.Text.Substring(0, (Form.FEdit.Text.Length - i));
                    if (fNumAl.Count > 0)
                    {
                        // The refund follows the kind of the last token, 13 for an item and 1 for
                        // an operator, and is clamped at zero.
                        length -= (int)fNumAl[fNumAl.Count - 1] == 0 ? 13 : 1;
                        if (length < 0)
                            length = 0;
                        // The last token is dropped whatever text matched.
                        fNumAl.RemoveAt(fNumAl.Count - 1);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// 删除项目
        /// </summary>
        /// <param name="itemName"></param>
        /// <returns>-1：未删除，不是项目；大于0：要删除的项目序号</returns>
        private int IndexOfItem(String itemName)
        {
            // Returns the index of the first list item whose trimmed text equals the trimmed name,
            // or -1; the first item gives 0, which is why the caller tests >= 0.
            int indexI = -1;

            for (int i = 0; i <= Form.listBox.ItemCount - 1; i++)
            {
                if (itemName.Trim().Equals(Form.listBox.Items[i].Text.Trim()))
                {
                    indexI = i;
                    break;
                }
            }
            return indexI;
        }


        internal void BtnCancelClick(object sender, System.EventArgs e)
        {
            Form.DoCancel();
        }

    }

}
