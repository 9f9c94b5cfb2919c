/*
 * Two month calendars share CalendarPanelBase. It lays out 42 day cells, keeps the selected cell
 * and handles arrow and page keys. Memorandum and CMDatePanel only supply their cell type, their
 * item list and the events they raise through the Raise... hooks. A rebuild happens on Loaded and
 * on every Date change. It keeps the selection only when the same date is still in the displayed
 * month, and it ends by raising the month-changed hook. The rest of the file covers an option
 * checkbox, option tab items, a category navigation bar whose buttons share one panel, and a paged
 * message panel that clamps its page index on each Refresh.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Input;
using Carpa.Collections;
using Galbenia.Windows.Controls;

namespace Grasp.IndustryTrade.Controls.CMControls
{
	/// <summary>
	/// 月历控件中的双击
	/// </summary>
	public delegate void DoubleClick(object sender, EventArgs e);

	/// <summary>
	/// 月历中的一格：Date 是这一天（“yyyy-MM-dd”），不在所显示的月份中的格为空串
	/// </summary>
	public class CalendarDayItem : Control
	{
		public CalendarDayItem()
		{
			// Empty until the panel's Build gives the cell a date in the displayed month.
			Date = string.Empty;
		}

		public string Date { get; internal set; }

		public DayOfWeek DayOfWeek { get; internal set; }

		internal CalendarPanelBase Owner { get; set; }

		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			// The owner handles the selection; a cell not built by a panel has no owner and
			// ignores clicks. Clicking a cell with an empty Date still selects it, because only
			// keyboard moves skip such cells.
			if (Owner != null) Owner.SelectItemCore(this);
		}
	}

	/// <summary>
	/// 月历：显示 Date 所在的月，六周四十二格（从星期日起），不在该月的格 Date 为空串
	/// </summary>
	public abstract class CalendarPanelBase : Control
	{
		private readonly System.Windows.Controls.StackPanel host = new System.Windows.Controls.StackPanel();

		/// <summary>
		/// The panel starts on the first day of the current month.
		/// </summary>
		private DateTime date = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);

		private CalendarDayItem selected;

		protected CalendarPanelBase()
		{
			Content = host;

			// Cells only exist after Loaded, so the first month-changed event fires when the
			// control loads. Setting Date before then builds once, and Loaded builds again.
			Loaded += delegate { Build(); };
		}

		/// <summary>
		/// 所显示的月（该月的第一天）；设置时重建各格并通知月份改变
		/// </summary>
		public DateTime Date
		{
			get { return date; }
			set
			{
				// Any day is normalised to the first of its month, so Date always reads back as
				// day 1.
				date = new DateTime(value.Year, value.Month, 1);

				Build();
			}
		}

		protected abstract CalendarDayItem CreateItem();

		protected abstract IList ItemList { get; }

		private void Build()
		{
			// The selected date is read from the old cell's "yyyy-MM-dd" text before the cells are
			// thrown away.
			DateTime selectedDate = selected != null && selected.Date != string.Empty ? DateTime.Parse(selected.Date) : DateTime.MinValue;

			ItemList.Clear();

			host.Children.Clear();

			// The selection is dropped, and possibly restored below, without raising the
			// selection-changed hook.
			selected = null;

			// This steps back to the Sunday on or before the 1st, since Sunday is 0. For example,
			// a month starting on a Wednesday (3) begins 3 days earlier, so the 1st lands in cell
			// 3. At most 6 leading days plus 31 days is 37, which fits in 42 cells.
			DateTime first = date.AddDays(-(int)date.DayOfWeek);

			for (int i = 0; i < 42; i++)
			{
				DateTime day = first.AddDays(i);

				CalendarDayItem item = CreateItem();

				item.Owner = this;

				item.DayOfWeek = day.DayOfWeek;

				// Days of the neighbouring months keep an empty Date.
				if (day.Month == date.Month) item.Date = day.ToString("yyyy-MM-dd");

				// The selection survives only when the same date is rebuilt; after a month change
				// the selected date is never in the new month, so the selection becomes null.
				if (day == selectedDate && day.Month == date.Month) selected = item;

				ItemList.Add(item);

				host.Children.Add(item);
			}

			// This is raised on every build, including the first one at load.
			RaiseDateTimeChanged(date);
		}

		protected CalendarDayItem SelectedItemCore
		{
			get { return selected; }
			set { SelectItemCore(value); }
		}

		internal void SelectItemCore(CalendarDayItem item)
		{
			// Reselecting the same cell raises nothing; passing null clears the selection and does
			// raise.
			if (item == selected) return;

			selected = item;

			RaiseSelectChanged();
		}

		/// <summary>
		/// 用户双击一格：选中它，再通知双击
		/// </summary>
		public void DoDoubleClick(CalendarDayItem item)
		{
			// Selecting first means handlers of the double-click can read the clicked cell from
			// the selection property.
			SelectItemCore(item);

			RaiseItemDoubleClick(item);
		}

		/// <summary>
		/// 方向键移动选中的日子（左右一天，上下一周），PageUp/PageDown 换到上个、下个月
		/// </summary>
		public void SendKey(KeyEventArgs e)
		{
			if (e.Key == Key.PageUp || e.Key == Key.PageDown)
			{
				// Going through the Date setter rebuilds the cells, so the selection is lost.
				Date = date.AddMonths(e.Key == Key.PageUp ? -1 : 1);

				return;
			}

			// Any other key gives a step of 0 and is ignored.
			int step = e.Key == Key.Left ? -1 : e.Key == Key.Right ? 1 : e.Key == Key.Up ? -7 : e.Key == Key.Down ? 7 : 0;

			if (step == 0) return;

			int index = selected == null ? -1 : ItemList.IndexOf(selected);

			if (index < 0)
			{
				// With nothing selected, the first in-month cell is taken and the step is zeroed.
				// For example, pressing Right selects the 1st, not the 2nd.
				for (int i = 0; i < ItemList.Count && index < 0; i++)
				{
					if (((CalendarDayItem)ItemList[i]).Date != string.Empty) index = i;
				}

				step = 0;
			}

			int target = index + step;

			// Targets outside the 42 cells or on empty cells are ignored. For example, Left on the
			// 1st or Up within the first week leaves the selection as it was.
			if (target >= 0 && target < ItemList.Count && ((CalendarDayItem)ItemList[target]).Date != string.Empty) SelectItemCore((CalendarDayItem)ItemList[target]);
		}

		protected abstract void RaiseDateTimeChanged(DateTime value);

		protected abstract void RaiseSelectChanged();

		protected abstract void RaiseItemDoubleClick(CalendarDayItem item);
	}

	/// <summary>
	/// 日历（如工厂日历）中的一天：State 为 1 是标记了的（如休息日）
	/// </summary>
	public class DateMemoButton : CalendarDayItem
	{
		public int State { get; set; }
	}

	/// <summary>
	/// 可标记日子的月历（工厂日历）
	/// </summary>
	public class Memorandum : CalendarPanelBase
	{
		/// <summary>
		/// This doubles as ItemList, so after each build Items holds the 42 current cells.
		/// </summary>
		private readonly List<DateMemoButton> items = new List<DateMemoButton>();

		public delegate void DateTimeChanged(DateTime date);

		/// <summary>
		/// 所显示的月改变之后（第一次显示时也引发），参数是该月的第一天
		/// </summary>
		public event DateTimeChanged OnDateTimeChanged;

		/// <summary>
		/// 双击一格之后（SelectRowItem 是那一格）
		/// </summary>
		public event DoubleClick OnDoubleItemsClick;

		public event EventHandler SelectChanged;

		public List<DateMemoButton> Items
		{
			get { return items; }
		}

		public DateMemoButton SelectRowItem
		{
			// Cells built by this panel come from CreateItem, so the cast holds for them.
			get { return (DateMemoButton)SelectedItemCore; }
			set { SelectedItemCore = value; }
		}

		/// <summary>
		/// 标记了的日子的颜色（依次是正常、选中、鼠标经过、今天；没有绘制，只记着）
		/// </summary>
		public System.Windows.Media.Color[] ItemsStateColors { get; private set; }

		public void SetItemsStateColor(System.Windows.Media.Color normal, System.Windows.Media.Color selected, System.Windows.Media.Color hover, System.Windows.Media.Color today)
		{
			// The array always holds four colours in this order: normal, selected, hover, today.
			ItemsStateColors = new[] { normal, selected, hover, today };
		}

		protected override CalendarDayItem CreateItem()
		{
			return new DateMemoButton();
		}

		protected override IList ItemList
		{
			get { return items; }
		}

		protected override void RaiseDateTimeChanged(DateTime value)
		{
			if (OnDateTimeChanged != null) OnDateTimeChanged(value);
		}

		protected override void RaiseSelectChanged()
		{
			if (SelectChanged != null) SelectChanged(this, EventArgs.Empty);
		}

		protected override void RaiseItemDoubleClick(CalendarDayItem item)
		{
			// The cell is not passed on; handlers read SelectRowItem, which DoDoubleClick has
			// already set.
			if (OnDoubleItemsClick != null) OnDoubleItemsClick(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// 日程月历中的一天：ShowImage 为 true 时标出这天有备忘（Hint 是提示）
	/// </summary>
	public class CMDayControl : CalendarDayItem
	{
		public bool ShowImage { get; set; }
	}

	/// <summary>
	/// 日程的月历
	/// </summary>
	public class CMDatePanel : CalendarPanelBase
	{
		private readonly List<CMDayControl> items = new List<CMDayControl>();

		public delegate void DateTimeChangedHandler(DateTime date);

		/// <summary>
		/// 所显示的月改变之后（第一次显示时也引发），参数是该月的第一天
		/// </summary>
		public event DateTimeChangedHandler DateTimeChanged;

		public event EventHandler SelectChanged;

		/// <summary>
		/// 双击一格之后（SelectItem 是那一格）
		/// </summary>
		public event EventHandler DoubleClick;

		public List<CMDayControl> Items
		{
			get { return items; }
		}

		public CMDayControl SelectItem
		{
			// The cast relies on CreateItem, as in Memorandum.
			get { return (CMDayControl)SelectedItemCore; }
			set { SelectedItemCore = value; }
		}

		protected override CalendarDayItem CreateItem()
		{
			return new CMDayControl();
		}

		protected override IList ItemList
		{
			get { return items; }
		}

		protected override void RaiseDateTimeChanged(DateTime value)
		{
			if (DateTimeChanged != null) DateTimeChanged(value);
		}

		protected override void RaiseSelectChanged()
		{
			if (SelectChanged != null) SelectChanged(this, EventArgs.Empty);
		}

		protected override void RaiseItemDoubleClick(CalendarDayItem item)
		{
			// The cell is not passed on; handlers read SelectItem, which is already set.
			if (DoubleClick != null) DoubleClick(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// 动态的选项复选框（账套选项页中的一项）：CheckBoxChecked 即 IsChecked，改变时引发 CheckBoxChange
	/// </summary>
	public class CMDynamicCheckBox : CMCheckBox
	{
		public CMDynamicCheckBox()
		{
			// The base Change event is forwarded as CheckBoxChange, with this checkbox as the
			// sender.
			Change += delegate { if (CheckBoxChange != null) CheckBoxChange(this, EventArgs.Empty); };
		}

		public bool CheckBoxChecked
		{
			get { return IsChecked; }
			set { IsChecked = value; }
		}

		public string CheckBoxCaption
		{
			get { return Text; }
			set { Text = value; }
		}

		public event EventHandler CheckBoxChange;

		/// <summary>
		/// 系统参数的编号
		/// </summary>
		public int ConId { get; set; }

		public string ManageName { get; set; }

		public string PlugInCaption { get; set; }

		/// <summary>
		/// 改动前检查能否修改的过程名
		/// </summary>
		public string CheckProcName { get; set; }

		public string HelpButtonLink { get; set; }

		public string HelpButtonImgUrl { get; set; }

		public string NewSignButtonImgUrl { get; set; }

		/// <summary>
		/// 显示“新”的标记
		/// </summary>
		public bool NewSignBtnVisible { get; set; }

		public event EventHandler HelpBtnClick;

		/// <summary>
		/// 用户点帮助按钮
		/// </summary>
		public void DoHelpBtnClick()
		{
			if (HelpBtnClick != null) HelpBtnClick(this, EventArgs.Empty);
		}
	}

	public delegate void DynamicItemClickEventHandler(object sender, DynamicEventArgs e);

	/// <summary>
	/// 动态页的页项（账套选项的页签）
	/// </summary>
	public class CMDynamicItem : Control
	{
		public string Caption { get; set; }

		public int PageId { get; set; }

		public bool IsDynamic { get; set; }

		/// <summary>
		/// 页项的图片地址
		/// </summary>
		public string ImgUrl { get; set; }

		public bool Selected { get; set; }

		public event DynamicItemClickEventHandler OnItemClick;

		/// <summary>
		/// 用户点这一项：引发 OnItemClick（参数是它的 PageId）
		/// </summary>
		public void DoItemClick()
		{
			// The handler receives the PageId wrapped in DynamicEventArgs.
			if (OnItemClick != null) OnItemClick(this, new DynamicEventArgs(PageId));
		}

		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			// A disabled item ignores clicks.
			if (IsEnabled) DoItemClick();
		}
	}

	/// <summary>
	/// 带数据、图片与选中标记的按钮（桌面上的快捷按钮）
	/// </summary>
	public class CMCustomButton2 : CMToolButton
	{
		public object DataValue { get; set; }

		public string ImageUrl { get; set; }

		public bool IsCheck { get; set; }
	}

	/// <summary>
	/// 导航条上的按钮：DataValue 是它的值（功能号等）
	/// </summary>
	public class CMCustomButton1 : CMToolButton
	{
		public object DataValue { get; set; }

		public string ImageUrl { get; set; }

		/// <summary>
		/// 下层的按钮（导航条的分类按钮才有）
		/// </summary>
		public List<CMCustomButton1> ChildButtons { get; private set; } = new List<CMCustomButton1>();
	}

	/// <summary>
	/// 分类导航条：分类按钮与其下的按钮，用户点任一按钮时引发 OnButtonClick（sender 是该按钮）
	/// </summary>
	public class CMNavigationBar1 : Control
	{
		private readonly System.Windows.Controls.StackPanel host = new System.Windows.Controls.StackPanel();

		public CMNavigationBar1()
		{
			Content = host;

			ParentButtons = new List<CMCustomButton1>();
		}

		/// <summary>
		/// 分类按钮下方的图片
		/// </summary>
		public string ClassBottomImage { get; set; }

		public List<CMCustomButton1> ParentButtons { get; private set; }

		public event MouseButtonEventHandler OnButtonClick;

		public CMCustomButton1 AddParentButton(string text, string image, int dataValue)
		{
			// The integer is stored boxed in DataValue.
			CMCustomButton1 button = CreateButton(text, dataValue);

			button.ImageUrl = image;

			ParentButtons.Add(button);

			return button;
		}

		/// <summary>
		/// 在第 parentIndex 个分类按钮下加一个按钮
		/// </summary>
		public CMCustomButton1 AddChildButton(int parentIndex, string text, int dataValue)
		{
			CMCustomButton1 button = CreateButton(text, dataValue);

			// An index outside ParentButtons throws from the list indexer, after the new button
			// has already been added to the host.
			ParentButtons[parentIndex].ChildButtons.Add(button);

			return button;
		}

		private CMCustomButton1 CreateButton(string text, int dataValue)
		{
			CMCustomButton1 button = new CMCustomButton1 { Text = text, DataValue = dataValue };

			// The closure captures button, so the click reports this button whatever the event's
			// own sender is.
			button.MouseLeftButtonUp += delegate(object sender, MouseButtonEventArgs e) { DoButtonClick(button); };

			// Parent and child buttons go into the one StackPanel in the order they were created.
			host.Children.Add(button);

			return button;
		}

		/// <summary>
		/// 用户点了导航条上的按钮
		/// </summary>
		public void DoButtonClick(CMCustomButton1 button)
		{
			// The button is the sender, and the event args are a new instance rather than those of
			// the original mouse event.
			if (OnButtonClick != null) OnButtonClick(button, new MouseButtonEventArgs());
		}
	}

	/// <summary>
	/// 消息面板中的一条消息：DataValue 是该消息的行，Icon 是未读标记的图片（空为没有）
	/// </summary>
	public class CMMessageButton : Button
	{
		public IHashObject DataValue { get; set; }

		public string Icon { get; set; }
	}

	/// <summary>
	/// 消息滚动面板：DataSource 是各条消息的行（新的在前），按 PageSize 分页，PageData 是当前页的消息按钮
	/// </summary>
	public class CMMessagePanel : HPanel
	{
		private readonly List<IHashObject> data = new List<IHashObject>();

		private readonly List<CMMessageButton> pageData = new List<CMMessageButton>();

		public CMMessagePanel()
		{
			// The default page size is 5.
			PageSize = 5;
		}

		public delegate void PageChange(object sender);

		/// <summary>
		/// 当前页的消息按钮重建之后
		/// </summary>
		public event PageChange OnPageChange;

		public event EventHandler OnDoubleClick;

		public event EventHandler OnForwardClick;

		public event EventHandler OnReplyClick;

		public event EventHandler OnShowDetails;

		public string UpEnabledImage { get; set; }

		public string UpDisabledImage { get; set; }

		public string DownEnabledImage { get; set; }

		public string DownDisabledImage { get; set; }

		public string LeftImage { get; set; }

		public int PageSize { get; set; }

		public int PageIndex { get; private set; }

		public IList<IHashObject> DataSource
		{
			get { return data; }
		}

		public IList<CMMessageButton> PageData
		{
			get { return pageData; }
		}

		/// <summary>
		/// 把一条消息放在最前面（Refresh 后显示）
		/// </summary>
		public void AddDataToFrist(IHashObject row)
		{
			// The message is inserted at index 0, so it shows only after Refresh. PageIndex is not
			// adjusted, so later pages shift by one message.
			data.Insert(0, row);
		}

		public void Clear()
		{
			data.Clear();

			// The index is reset to 0 before the rebuild, so OnPageChange fires with an empty
			// page.
			PageIndex = 0;

			Refresh();
		}

		/// <summary>
		/// 按大小重排（没有绘制，重建当前页）
		/// </summary>
		public void RefreshSize()
		{
			Refresh();
		}

		/// <summary>
		/// 重建当前页的消息按钮，然后引发 OnPageChange
		/// </summary>
		public void Refresh()
		{
			// A PageSize of 0 or less puts every message on one page; the minimum of 1 keeps an
			// empty list from dividing by zero.
			int size = PageSize > 0 ? PageSize : Math.Max(data.Count, 1);

			// The index is clamped to the last page, which is (count - 1) / size. For example, 12
			// messages with size 5 give a last index of 2, so an index of 7 becomes 2. With 0
			// messages, -1 / 5 truncates to 0, and negative indexes become 0.
			PageIndex = Math.Max(Math.Min(PageIndex, (data.Count - 1) / size), 0);

			pageData.Clear();

			// Each button goes into both PageData and the panel's Items, so the two lists hold the
			// same buttons.
			Items.Clear();

			// For example, page 2 of size 5 with 12 messages builds buttons for indexes 10 and 11.
			for (int i = PageIndex * size; i < data.Count && i < (PageIndex + 1) * size; i++)
			{
				CMMessageButton button = new CMMessageButton { DataValue = data[i] };

				pageData.Add(button);

				Items.Add(button);
			}

			if (OnPageChange != null) OnPageChange(this);
		}

		/// <summary>
		/// 上一页、下一页
		/// </summary>
		public void MovePage(int step)
		{
			// The step is not checked here; Refresh clamps the index, so moving past the last page
			// shows the last page again.
			PageIndex += step;

			Refresh();
		}

		public void DoDoubleClick(CMMessageButton button)
		{
			// The message button is the sender, so handlers can read its DataValue row; the same
			// holds for the forward, reply and details events.
			if (OnDoubleClick != null) OnDoubleClick(button, EventArgs.Empty);
		}

		public void DoForwardClick(CMMessageButton button)
		{
			if (OnForwardClick != null) OnForwardClick(button, EventArgs.Empty);
		}

		public void DoReplyClick(CMMessageButton button)
		{
			if (OnReplyClick != null) OnReplyClick(button, EventArgs.Empty);
		}

		public void DoShowDetails(CMMessageButton button)
		{
			if (OnShowDetails != null) OnShowDetails(button, EventArgs.Empty);
		}
	}
}
