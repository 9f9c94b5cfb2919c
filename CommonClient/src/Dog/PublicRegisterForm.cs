/*
 * Wires a registration form. InitializeAction looks up a memo, a panel, four input controls, a
 * horizontal panel, seven numbered text boxes, a spacer and three buttons into fields. It then
 * casts Action to PublicRegisterAction and attaches Click handlers to the three buttons only. None
 * of the input controls get a handler here.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;

namespace CommonClient.Dog
{
    /// <summary>
    /// The base Form is written with its full namespace to select it explicitly from among the
    /// imported namespaces.
    /// </summary>
    public class PublicRegisterForm : Galbenia.Windows.Controls.Form
    {
        #region Design

        internal MemoEdit regText;
        internal VPanel otherMsg;
        internal TextEdit cName;
        internal TextEdit dogNo;
        internal DropDownEdit ddeArea;
        internal TextEdit edtCardNo;
        /// <summary>
        /// regNo names a panel, not a text box. The numbered boxes regNo1 to regNo7 are looked up
        /// one by one below.
        /// </summary>
        internal HPanel regNo;
        internal TextEdit regNo1;
        internal TextEdit regNo2;
        internal TextEdit regNo3;
        internal TextEdit regNo4;
        internal TextEdit regNo5;
        internal TextEdit regNo6;
        internal TextEdit regNo7;
        internal HSpacer hSpacer;
        /// <summary>
        /// Written fully qualified because System.Windows.Controls, also imported, has its own
        /// Button, and the short name would be ambiguous.
        /// </summary>
        internal Galbenia.Windows.Controls.Button exportRegInfo;
        internal Galbenia.Windows.Controls.Button bReg;
        internal Galbenia.Windows.Controls.Button exitButton;

        protected override void InitializeAction()
        {
            regText = GetControl<MemoEdit>("regText");
            otherMsg = GetControl<VPanel>("otherMsg");
            cName = GetControl<TextEdit>("cName");
            dogNo = GetControl<TextEdit>("dogNo");
            ddeArea = GetControl<DropDownEdit>("ddeArea");
            edtCardNo = GetControl<TextEdit>("edtCardNo");
            regNo = GetControl<HPanel>("regNo");
            regNo1 = GetControl<TextEdit>("regNo1");
            regNo2 = GetControl<TextEdit>("regNo2");
            regNo3 = GetControl<TextEdit>("regNo3");
            regNo4 = GetControl<TextEdit>("regNo4");
            regNo5 = GetControl<TextEdit>("regNo5");
            regNo6 = GetControl<TextEdit>("regNo6");
            regNo7 = GetControl<TextEdit>("regNo7");
            hSpacer = GetControl<HSpacer>("hSpacer");
            exportRegInfo = GetControl<Galbenia.Windows.Controls.Button>("exportRegInfo");
            bReg = GetControl<Galbenia.Windows.Controls.Button>("bReg");
            exitButton = GetControl<Galbenia.Windows.Controls.Button>("exitButton");

            // The cast throws InvalidCastException if Action is not a PublicRegisterAction. All
            // three subscriptions are button clicks, so nothing here reacts to typing in the
            // fields.
            var _BaseAction = (PublicRegisterAction)Action;
            exportRegInfo.Click += _BaseAction.DoExportClick;
            bReg.Click += _BaseAction.DoRegClick;
            exitButton.Click += _BaseAction.DoClose;
        }

        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        public PublicRegisterForm()
        {
        }
    }
}
