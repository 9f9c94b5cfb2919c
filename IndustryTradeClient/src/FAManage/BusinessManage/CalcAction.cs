/*
 * Implements a calculator dialog. Digit buttons append to the display text, which is then parsed
 * into newValue. Operator buttons move newValue into currValue and store their Tag in flag. The
 * equals button applies flag and shows the result. Keyboard characters are mapped to button Tags
 * and sent through the same click handlers. The assign button writes the result to
 * PageParams["value"] and closes the form with OK.
 */
using System;
using System.Collections;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using IndustryTradeServer.FAManage.BusinessManage.Proxy;
using IndustryTradeClient.GeneralManage.BusinessManage;

namespace IndustryTradeClient.FAManage.BusinessManage
{
    public class CalcAction : PageAction<CalcForm, CalcServiceProxy>
    {
        // 当前计算器的值
        public CalcAction(int value) : base()
        {
            // Seeds both the working value and PageParams["value"] with the starting number. The
            // other constructors leave newValue at 0.
            newValue = value;
            PageParams["value"] = value;
        }

        private double currValue;
        private double newValue; // 小于15位的数字
        /// <summary>
        /// The switch in btnSpeedButton15_Click actually uses the operator button Tags: 20 divide,
        /// 21 multiply, 22 subtract, 23 add. Any other value just copies the entry.
        /// </summary>
        private int flag = 0;    // 1-加，2-减，3-乘，4-除

        /// <summary>
        /// Holds 1 to 9 so FormKeyPress can recognise digit characters.
        /// </summary>
        private IList list = new Carpa.Collections.ArrayList(); //用于获取 1~9之间的值

        public override void Initialize()
        {
            base.Initialize();
            IniForm();
            // Enter triggers the equals button.
            Form.btnSpeedButton15.Shortcut= Shortcut.Enter;
        }

        private void xxx()
        {
        }

        private void IniForm()
        {
            ShowDisplay(newValue.ToString());

            //获取的数字为 1~9 数组
            for (int i = 1;i<=9;i++)
            {
                list.Add(i);
            }
        }
        private void ShowDisplay(string value)
        {           
            // Removes one leading zero unless the text is just "0" or starts with "0.": "05"
            // becomes "5" and "0.5" stays as it is. A leading dot gets a zero in front, so ".5"
            // becomes "0.5".
            if (value.IndexOf("0") == 0 && value.IndexOf(".") != 1 && value.Length!=1)
                value = value.Substring(1, value.Length - 1);
            else if (value.IndexOf(".") == 0)
                value = "0"+value;
            Form.display.Text = value;
            // The spacer keeps the text right-aligned, allowing 7.5 px per character and about 5
            // for a minus. With a 200 px panel, "123" gives 147.5 and "-12" gives 150.
            if (Form.display.Text.IndexOf("-") < 0)
                Form.hspacer.Width = Form.hpDisplay.Width - Form.display.Text.Length * 7.5-30;
            else
                Form.hspacer.Width = Form.hpDisplay.Width - (Form.display.Text.Length - 1) * 7.5-5-30;
        }

        /// <summary>
        /// Builds the new text from the current display. For Tags below 10 the Tag itself is
        /// appended, Tag 10 appends "0", Tag 11 appends "." and Tag 12 toggles the sign.
        /// </summary>
        internal void btnSpeedButton_Click(object sender, EventArgs e)
        {
            string newValueStr = Form.display.Text;
            //button 按钮的TAG 值
            if (AppUtils.ToInt32((sender as Button).Tag) < 10)
                newValueStr = string.Format("{0}{1}",newValueStr, (sender as Button).Tag.ToString());
            //当TAG为10的时候 按下的按钮为0
            if (AppUtils.ToInt32((sender as Button).Tag) == 10)
                newValueStr = string.Format("{0}0", newValueStr);
            //当TAG为11的时候 按下的按钮为.
            if (AppUtils.ToInt32((sender as Button).Tag) == 11)
                newValueStr = string.Format("{0}.", newValueStr);
            //当TAG为12的时候 按下的按钮为正负号
            if (AppUtils.ToInt32((sender as Button).Tag) == 12)
            {
                if (newValueStr.IndexOf("-") < 0)
                    newValueStr = string.Format("-{0}", newValueStr);
                else
                    if(newValueStr.IndexOf("-")!= newValueStr.IndexOf("E"))
                        newValueStr = newValueStr.Substring(1, newValueStr.Length - 1);
            }
            //不少于15个数，不予操作
            if (newValueStr.Length >= 15)
            {
                //如果是正负，大于15个数的时候，可以强行把最后的一个数去掉
                if (AppUtils.ToInt32((sender as Button).Tag) == 12 && newValueStr.IndexOf("-") == 0)
                {
                    newValueStr = newValueStr.Substring(0, newValueStr.Length - 1);
                }
                else
                    return;
            }
            ShowDisplay(newValueStr);
            // The text is parsed as a double, and a failed parse gives 0.
            newValue = ClientCommonLibrary.Common.BasicFun.StrToFloatDef(newValueStr, 0);
        }

        internal void FormKeyPress(object sender, KeyPressEventArgs e)
        {
            // Characters map to Tags: '0' to 10, '1'-'9' to themselves, '.' to 11, '+' to 23, '-'
            // to 22, '*' to 21 and '/' to 20. Any other character leaves -1 and is ignored.
            int index = -1;
            if (e.Char == '0')
                index = 10;
            else if (list.Contains(ClientCommonLibrary.Common.BasicFun.StrToIntDef(e.Char.ToString(), 0)))
                index = ClientCommonLibrary.Common.BasicFun.StrToIntDef(e.Char.ToString(), 0);
            else if (e.Char == '.')
                index = 11;
            else if (e.Char == '+')
                index = 23;
            else if (e.Char == '-')
                index = 22;
            else if (e.Char == '*')
                index = 21;
            else if (e.Char == '/')
                index = 20;          

            //原始值为 -1
            //校验传进来的字符是否为简单运算的合法字符
            if (index != -1)
            {
                // Every button with a matching Tag is clicked, so duplicate Tags would fire more
                // than once.
                for (int i = 0; i < Form.Controls.Count; i++)
                {
                    if (Form.Controls[i] is Button)
                        if ((Form.Controls[i] as Button).Tag != null)
                            if ((Form.Controls[i] as Button).Tag.ToString() == index.ToString())     //TAG 属性相同
                    {
                        //正常的数字处理
                        if (index < 20)
                            btnSpeedButton_Click(Form.Controls[i] as Button, e);
                        else   //TAG >= 20 为加减乘除运算
                            btnAddClick(Form.Controls[i] as Button, e);
                    }
                }
            }
        }
        //公式计算
        internal void btnAddClick(object sender, EventArgs e)
        {
            // The entered operand becomes the left operand, and the display is reset to "0" ready
            // for the next number.
            currValue = newValue;
            newValue = 0;
            flag = ClientCommonLibrary.Common.BasicFun.StrToIntDef((sender as Button).Tag.ToString(), 0);
            ShowDisplay("0");
        }

        internal void btnBSClick(object sender, EventArgs e)
        {
            // Works on newValue rather than the display text. For example, 12.5 becomes "12.",
            // which parses to 12, and an emptied string becomes "0".
            string newValueStr = newValue.ToString();
            newValueStr = newValueStr.Substring(0, newValueStr.Length - 1);
            if (newValueStr == "")
                newValueStr = "0";
            ShowDisplay(newValueStr);
            newValue = ClientCommonLibrary.Common.BasicFun.StrToFloatDef(newValueStr, 0);
        }

        internal void btnClearClick(object sender, EventArgs e)
        {
            currValue = 0;
            newValue = 0;

            ShowDisplay("0");
        }

        internal void btnSqrtClick(object sender, EventArgs e)
        {
            // Negative numbers are ignored.
            if (newValue < 0)
                return;
            newValue = Math.Sqrt(newValue);
            ShowDisplay(newValue.ToString());
        }

        internal void btnPerClick(object sender, EventArgs e)
        {
            newValue /= 100;
            ShowDisplay(newValue.ToString());
        }

        internal void btnSpeedButton14_Click(object sender, EventArgs e)
        {
            // This is double division, so 0 gives Infinity rather than an exception.
            newValue = 1 / newValue;
            ShowDisplay(newValue.ToString());
        }

        internal void btnSpeedButton15_Click(object sender, EventArgs e)
        {
            switch (flag)
            {
                // Dividing by zero returns without changing anything. Otherwise, for example,
                // currValue 8 with flag 20 and newValue 2 gives 4.
                case 20: if (newValue == 0) return;
                    currValue /= newValue; break;
                case 21: currValue *= newValue; break;
                case 22: currValue -= newValue; break;
                case 23: currValue += newValue; break;
                default: currValue = newValue; break;
            }
            // The result becomes the current entry, so it can be operated on again or assigned.
            newValue = currValue;

            ShowDisplay(newValue.ToString());
        }

        //赋值
        internal void btnSpeedButton12_Click(object sender, EventArgs e)
        {
            // DoOk raises the form's Ok event, which Calc.ShowCalc uses to call the success
            // callback.
            currValue = newValue;

            PageParams["value"] = currValue;
            Form.DoOk();
        }

        internal void FormClose_Click(object sender, EventArgs e)
        {
            Form.Close();
        }

        public CalcAction(CalcForm form)
            : base(form)
        {
        }

        public CalcAction()
        {
        }

        protected override CalcForm CreateForm()
        {
            // Loads the calculator layout from its gaml file.
            return GamlReader.LoadForm<CalcForm>("FAManage/BusinessManage/Calc.gaml");
        }
    }
}
