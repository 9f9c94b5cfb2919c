/*
 * Runs a factory calendar page in which each day button of the memorandum control carries a State:
 * 1 marks a holiday and 0 a working day. Initialize hooks keyboard, date-change and double-click
 * handlers onto that control. Moving to another date reloads holidays from the service through
 * BindHoliday, which marks weekends and server-listed dates as 1. A double click flips one day and
 * sends that change to the server at once, while the space key flips the day only on screen.
 * Confirming the settings dialog opened by BtnSet reloads the holidays for the shown date.
 */
using Galbenia.Windows.Common;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeClient.BasicInfo.BusinessManage;
using IndustryTradeServer.BasicInfo.BusinessManage.Proxy;
using System;
using System.Collections.Generic;
using Galbenia.Windows.Controls;
using System.ComponentModel;
using System.Collections;
using Carpa.Collections;
using Galbenia.Windows.Gaml;
using Carpa.Net;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Resources;
using System.Windows.Browser;
using System.Windows.Media;
using System.Windows;
using System.Windows.Input;


namespace IndustryTradeClient.BasicInfo.BusinessManage
{
    /// <summary>
    /// C#业务逻辑代码文件:FactoryCalendarAction
    /// *****可以在此文件中添加和修改C#逻辑代码。*****
    /// </summary>
    public class FactoryCalendarAction : PageAction<FactoryCalendarForm, FactoryCalendarServiceProxy>
    {
        //黄色
        public const string Yellow_Color = "#FFFDD9";
        //白色
        public const string Normal_Color = "#FFFFFF";

        public FactoryCalendarAction(FactoryCalendarForm form)
            : base(form)
        {
        }

        public FactoryCalendarAction()
        {
        }

        protected override FactoryCalendarForm CreateForm()
        {
            // Form.memorandum and the other controls used throughout this class come from the
            // layout loaded from this gaml path.
            return GamlReader.LoadForm<FactoryCalendarForm>("BasicInfo/BusinessManage/FactoryCalendar.gaml");
        }

        #region 初始化界面

        /// <summary>
        /// 初始化窗体录入事件。
        /// </summary>
        public override void Initialize()
        {
            //增加权限检查
            base.Initialize();

            //工具条，根据权限加载相应的功能按钮
            Form.memorandum.SetItemsStateColor(System.Windows.Media.Colors.Yellow, System.Windows.Media.Colors.Yellow, System.Windows.Media.Colors.Yellow, System.Windows.Media.Colors.Yellow);
            // The handler is attached to the whole form rather than to the calendar, so key
            // presses anywhere on the page are forwarded to the calendar.
            this.Form.KeyDown += new System.Windows.Input.KeyEventHandler(memorandum_KeyDown);
            Form.memorandum.OnDateTimeChanged += new Memorandum.DateTimeChanged(memorandum_OnDateTimeChanged);

            Form.memorandum.OnDoubleItemsClick += new DoubleClick(memorandum_OnDoubleItemsClick);
        }


        /// <summary>
        /// Buttons with an empty Date are ignored, as in BindHoliday. A day at State 1 becomes 0
        /// and is sent as type "D"; any other State becomes 1 and is sent as "A".
        /// </summary>
        void memorandum_OnDoubleItemsClick(object sender, EventArgs e)
        {
            if (Form.memorandum.SelectRowItem != null && Form.memorandum.SelectRowItem.Date != "")
            {
                string type = "";
                if (Form.memorandum.SelectRowItem.State == 1)
                {
                    Form.memorandum.SelectRowItem.State = 0;
                    type = "D";
                }
                else
                {
                    Form.memorandum.SelectRowItem.State = 1;
                    type = "A";
                }

                // week is 1 for a Saturday or Sunday and 0 otherwise, so double-clicking a
                // Saturday that shows State 1 sends type "D" with week 1.
                int week = 0;
                string date = Form.memorandum.SelectRowItem.Date;
                // Date is parsed twice with Convert.ToDateTime, so the button's Date text must be
                // readable by the current culture.
                if (Convert.ToDateTime(date).DayOfWeek == DayOfWeek.Sunday || Convert.ToDateTime(date).DayOfWeek == DayOfWeek.Saturday)
                {
                    week = 1;
                }

                // The result callback is empty, so a failed save is not reported and the on-screen
                // State stays toggled.
                this.Service.InsertOrDeleteHoliday(type, date, week, (bool result) =>
                {

                });
            }
        }

        void memorandum_OnDateTimeChanged(DateTime datetime)
        {
            // The new date is passed to the holiday query as yyyy-MM-dd text.
            BindHoliday(datetime.ToString("yyyy-MM-dd"));
        }

        void memorandum_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Every key is forwarded to the calendar first, so any selection change made by
            // SendKey happens before the space check reads SelectRowItem.
            Form.memorandum.SendKey(e);
            // Space flips the State locally only; unlike the double click, nothing is sent to the
            // service.
            if (e.Key == Key.Space)
            {
                if (Form.memorandum.SelectRowItem != null && Form.memorandum.SelectRowItem.Date != "")
                {
                    if (Form.memorandum.SelectRowItem.State == 1)
                        Form.memorandum.SelectRowItem.State = 0;
                    else
                        Form.memorandum.SelectRowItem.State = 1;
                }
            }
        }

        internal void BtnSet(object sender, EventArgs e)
        {
            // Opens the calendar settings dialog modally; its Ok event reloads holidays for the
            // date the calendar currently shows.
            CalenderSetAction calenderSetAction = new CalenderSetAction();
            calenderSetAction.Form.ShowModal();
            calenderSetAction.Form.Ok += (object sender1, CancelEventArgs e1) =>
            {
                BindHoliday(Form.memorandum.Date.ToString("yyyy-MM-dd"));
            };
        }

        internal void BtnClose(object sender, EventArgs e)
        {
            Form.Close();
        }

        #endregion

        #region UI事件处理

        internal void DoCellDoubleClick(object sender, EventArgs e)
        {
            // If the cell is white it turns yellow; any other colour, yellow included, turns
            // white.
            TextColumn obj = sender as TextColumn;

            if (obj.BackColor == Normal_Color)
                obj.BackColor = Yellow_Color;
            else
                obj.BackColor = Normal_Color;
        }
        #endregion

        #region 私有方法

        /// <summary>
        /// Queries holidays for the given date and, in the callback, recolours every day button
        /// from the "date" values returned; a row without a date contributes an empty string.
        /// </summary>
        void BindHoliday(string date)
        {
            Service.GetHoliday(date, (IList list) =>
            {
                IList<string> histo = new List<string>();
                foreach (HashObject rowData in list)
                {
                    histo.Add(rowData.GetValue<string>("date", ""));
                }

                foreach (DateMemoButton button in Form.memorandum.Items)
                {
                        // Buttons with an empty Date keep whatever State they already had.
                        if (button.Date != "")
                        {
                            // Weekends always show as holidays, as well as any date the server
                            // returns. Days that are not holidays are reset to 0.
                            if (button.DayOfWeek == DayOfWeek.Sunday || button.DayOfWeek == DayOfWeek.Saturday || histo.Contains(button.Date))
                            {
                                button.State = 1;
                            }
                            else
                            {
                                button.State = 0;
                            }
                        }
                }
            });
        }

        #endregion
    }
}
