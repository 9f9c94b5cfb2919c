/*
 * Defines the editing controls of gaml views, all rooted in EditControl. EditControl stores one
 * value; when an assignment changes it, EditControl calls OnValueChanged and then raises Change,
 * TextChanged and the form's change, unless the form is applying initial values. Subclasses adapt
 * that shared path. TextEdit reads an unset value as an empty string, and SelectorEdit keeps
 * display text apart from the selected value and hands button clicks and Enter to its XWSelector.
 * ListEdit keeps SelectedIndex in step with Value through OnValueChanged, and CheckBoxList stores
 * its ticks as an object array in Value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Carpa.Collections;
using Carpa.Common;

namespace Galbenia.Windows.Controls
{
	/// <summary>
	/// 编辑框：值与文本，值改变时引发 Change
	/// </summary>
	public class EditControl : Control
	{
		private object value;

		public bool IsReadOnly { get; set; }

		/// <summary>
		/// 必须填写
		/// </summary>
		public bool Required { get; set; }

		public override object Value
		{
			get { return value; }
			set
			{
				// object.Equals compares by value, so assigning an equal boxed number or an equal
				// string raises nothing. A new array, as CheckBoxList assigns, is never equal to
				// the old one and always counts as a change.
				if (Equals(this.value, value)) return;

				this.value = value;

				// OnValueChanged runs before the SettingInitialValue check, so derived state such
				// as a list's selected index follows initial values too; only the events are
				// skipped.
				OnValueChanged();

				if (SettingInitialValue) return;

				if (Change != null) Change(this, EventArgs.Empty);

				RaiseTextChanged();

				RaiseFormChange();
			}
		}

		public virtual string Text
		{
			// InvariantCulture formats the same on every machine; for example, 1.5m gives "1.5"
			// rather than "1,5".
			get { return value == null ? string.Empty : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture); }
			set { Value = value; }
		}

		protected virtual void OnValueChanged() { }

		/// <summary>
		/// 值是视图给的初值（窗体正设置“${name}”的属性）：不引发 Change
		/// </summary>
		protected bool SettingInitialValue
		{
			// Read from the enclosing form on each access; a control outside any form always
			// raises its events.
			get { Form form = Form; return form != null && form.ApplyingContext; }
		}

		/// <summary>
		/// 设置过的值（没有设置时为 null）
		/// </summary>
		protected object StoredValue
		{
			// Gives overrides of Value the raw field, so TextEdit and SelectorEdit can each decide
			// what an unset value reads as.
			get { return value; }
		}

		public event EventHandler Change;

		/// <summary>
		/// 所在窗体的 Change
		/// </summary>
		protected void RaiseFormChange()
		{
			Form form = Form;

			if (form != null) form.RaiseChange(this);
		}

		/// <summary>
		/// 不改值，引发 Change（让处理者按当前值重做）
		/// </summary>
		public void RaiseChange()
		{
			// Raises only this editor's Change; neither TextChanged nor the form's change is
			// raised.
			if (Change != null) Change(this, EventArgs.Empty);
		}

		/// <summary>
		/// 显示的文字改变之后
		/// </summary>
		public event EventHandler TextChanged;

		protected void RaiseTextChanged()
		{
			if (TextChanged != null) TextChanged(this, EventArgs.Empty);
		}
	}

	public class EditBase : EditControl { }

	public class TextEditBase : EditBase { }

	public class TextEdit : TextEditBase
	{
		/// <summary>
		/// 文字编辑框的值是其文字：没有输入时是空串，不是 null
		/// </summary>
		public override object Value
		{
			// The base setter still compares against the stored value. So assigning "" to an unset
			// edit counts as a change, even though Value already read as "".
			get { return StoredValue ?? string.Empty; }
			set { base.Value = value; }
		}

		public int MaxLength { get; set; }

		/// <summary>
		/// 取文本时去掉首尾空白
		/// </summary>
		public bool IsTrimmingText { get; set; }

		/// <summary>
		/// 不许输入的字符
		/// </summary>
		public string FilterChars { get; set; }

		/// <summary>
		/// 按字节计的最大长度（汉字算两个字节）；0 表示不限，此时看 MaxLength
		/// </summary>
		public int MaxByteLength { get; set; }

		public int SelectionStart { get; set; }

		public void SelectAll() { }
	}

	public class PasswordEdit : TextEdit { }

	/// <summary>
	/// 时刻（如 08:30）的编辑框：Text 是时刻的文字
	/// </summary>
	public class TimeEdit : TextEdit { }

	public class XWTextEdit : TextEdit { }

	public class MemoEdit : TextEdit { }

	public class SelectorButtonClickEventArgs : EventArgs
	{
		public SelectorButtonClickEventArgs(SelectorEdit edit)
		{
			Edit = edit;
		}

		/// <summary>
		/// 点了按钮的选择框（列上点按钮时是该列单元格的编辑框）
		/// </summary>
		public SelectorEdit Edit { get; private set; }
	}

	/// <summary>
	/// 选择框的可取消的事件（打开选择器前、回车）：Edit 是该选择框（列上时是单元格的编辑框）
	/// </summary>
	public class SelectorCancelEventArgs : EnterPressEventArgs
	{
		public SelectorCancelEventArgs(SelectorEdit edit)
		{
			Edit = edit;
		}

		public SelectorEdit Edit { get; private set; }
	}

	/// <summary>
	/// 打开选择器前；Cancel 为 true 时不打开
	/// </summary>
	public class SelectorInitEventArgs : SelectorCancelEventArgs
	{
		public SelectorInitEventArgs(SelectorEdit edit)
			: base(edit)
		{ }
	}

	/// <summary>
	/// 选择器选定后；Form 是选择器的窗体
	/// </summary>
	public class SelectorSelectedEventArgs : EventArgs
	{
		public SelectorSelectedEventArgs(SelectorEdit edit, Form form)
		{
			Edit = edit;
			Form = form;
			// Defaults to moving focus on, whereas EnterPressEventArgs starts with FocusNext
			// false.
			FocusNext = true;
		}

		public SelectorEdit Edit { get; private set; }

		public Form Form { get; private set; }

		public bool FocusNext { get; set; }

		/// <summary>
		/// 同 FocusNext
		/// </summary>
		public bool NeedFocusForward
		{
			get { return FocusNext; }
			set { FocusNext = value; }
		}

		/// <summary>
		/// 处理者自己移了焦点：不再移到下一个控件
		/// </summary>
		public bool Handled { get; set; }

		/// <summary>
		/// 选择器取回的所选（DoSelectorSelected 的返回值）
		/// </summary>
		public object ReturnObject { get; set; }

		/// <summary>
		/// 在表格中选择时所在的列
		/// </summary>
		public Column Column { get; set; }

		public object Tag { get; set; }

		/// <summary>
		/// 做出选择的选择器（其 Data 是所选）
		/// </summary>
		public XWSelector Component { get; set; }

		/// <summary>
		/// 所选的那一项（如选择器页面表格中选中的行）
		/// </summary>
		public object DataContext { get; set; }

		/// <summary>
		/// 所选的来历：用户选的，或按对照指定的值（此时 TagObject 是对照的参数）
		/// </summary>
		public SelectorDataType DataType { get; set; }

		public object TagObject { get; set; }
	}

	/// <summary>
	/// 选择器所选的来历
	/// </summary>
	public enum SelectorDataType
	{
		/// <summary>
		/// 用户在选择器中选的
		/// </summary>
		Normal,

		/// <summary>
		/// 按对照自动指定的值
		/// </summary>
		AppointValue
	}

	public class SelectorEnterPressEventArgs : SelectorCancelEventArgs
	{
		public SelectorEnterPressEventArgs(SelectorEdit edit)
			: base(edit)
		{
			FocusNext = true;
		}
	}

	/// <summary>
	/// 带按钮的编辑框
	/// </summary>
	public class ButtonEdit : Primitives.ButtonEditBase { }

	public class SelectorEdit : ButtonEdit
	{
		/// <summary>
		/// 所选的值（如编号）；没有选时为 null
		/// </summary>
		public override object Value
		{
			// Unlike TextEdit, an unset value reads as null, not as an empty string.
			get { return StoredValue; }
			set { base.Value = value; }
		}

		private IHashObject selectorPageParams = new HashObject();

		private XWSelector selector;

		/// <summary>
		/// 打开选择器时传给它的参数
		/// </summary>
		public IHashObject SelectorPageParams
		{
			get { return selectorPageParams; }
			set { selectorPageParams = value ?? new HashObject(); }
		}

		/// <summary>
		/// 按钮和回车交给的选择器（gaml 中以 XWSelectorManager 注册的名称给出）
		/// </summary>
		public XWSelector Selector
		{
			get { return selector; }
			set
			{
				selector = value;

				// For a plain SelectorEdit the cast gives null, so the selector is attached
				// without an edit.
				if (value != null) value.Attach(this as XWSelectorEdit, null);
			}
		}

		/// <summary>
		/// 可以直接输入文字，而不只从选择器选
		/// </summary>
		public bool AllowHandInput { get; set; }

		/// <summary>
		/// 只能从选择器选，不能手工输入
		/// </summary>
		public bool IsSelectOnly { get; set; }

		/// <summary>
		/// 所选基本信息的类别名（如 ptype、btype）
		/// </summary>
		public string TypeName { get; set; }

		/// <summary>
		/// 显示文本写入的数据字段
		/// </summary>
		public string DisplayField { get; set; }

		/// <summary>
		/// 上次选定后用户改过文本
		/// </summary>
		public bool IsTextChanged { get; set; }

		private string text;

		/// <summary>
		/// 显示的文字（如所选的名称），与值（如所选的编号）分开；没有设过时是值的文字
		/// </summary>
		public override string Text
		{
			// Until Text is set, the displayed text is the value's text. Once set, it stays
			// independent of later Value changes, including those made by EndSelect.
			get { return text ?? base.Text; }
			set
			{
				text = value;

				// Any Text assignment marks the text as user-changed, even one made in code;
				// RaiseSelectorSelected clears the flag.
				IsTextChanged = true;

				RaiseTextChanged();
			}
		}

		protected override void OnButtonClick()
		{
			if (selector != null) selector.ButtonClick();
		}

		public event EventHandler<System.ComponentModel.CancelEventArgs> DoubleClick;

		/// <summary>
		/// 用户双击编辑框；返回处理者是否取消了它
		/// </summary>
		public bool DoDoubleClick()
		{
			System.ComponentModel.CancelEventArgs e = new System.ComponentModel.CancelEventArgs();

			if (DoubleClick != null) DoubleClick(this, e);

			return e.Cancel;
		}

		public event EventHandler<SelectorInitEventArgs> SelectorInit;

		public event EventHandler<SelectorSelectedEventArgs> SelectorSelected;

		/// <summary>
		/// 回车：引发 EnterPress（参数是 SelectorEnterPressEventArgs），没有取消时交给选择器
		/// </summary>
		protected override void OnEnterPress()
		{
			SelectorEnterPressEventArgs e = new SelectorEnterPressEventArgs(this);

			// EnterPress handlers see the argument first, with FocusNext preset to true, and the
			// selector gets the Enter only if none of them set Cancel. This override does not call
			// base, so the ButtonEditBase step that turns Enter into a button click does not
			// happen for selector edits.
			RaiseEnterPress(e);

			if (selector != null && e.Cancel == false) selector.EnterPress(e);
		}

		/// <summary>
		/// 打开选择器前引发 SelectorInit；返回能否打开
		/// </summary>
		public bool BeginSelect()
		{
			SelectorInitEventArgs e = new SelectorInitEventArgs(this);

			if (SelectorInit != null) SelectorInit(this, e);

			return e.Cancel == false;
		}

		/// <summary>
		/// 选择器选定了 value：设为值并引发 SelectorSelected
		/// </summary>
		public void EndSelect(object value, Form selectorForm)
		{
			// The value is assigned before SelectorSelected, so Change handlers run first and
			// still see IsTextChanged set, while SelectorSelected handlers see it cleared.
			Value = value;

			RaiseSelectorSelected(new SelectorSelectedEventArgs(this, selectorForm));
		}

		internal void RaiseSelectorSelected(SelectorSelectedEventArgs e)
		{
			IsTextChanged = false;

			if (SelectorSelected != null) SelectorSelected(this, e);
		}
	}

	public class XWSelectorEdit : SelectorEdit
	{
		/// <summary>
		/// 选定的基本信息记录
		/// </summary>
		public object Records { get; set; }
	}

	/// <summary>
	/// 编辑框的值的类型
	/// </summary>
	public enum ValueType
	{
		/// <summary>
		/// 编辑框本来的类型（如日期框是 DateTime）
		/// </summary>
		Default,

		String
	}

	public class DateEdit : EditBase
	{
		/// <summary>
		/// 可选的最早、最晚日期；没有设时不限
		/// </summary>
		public DateTime? MinValue { get; set; }

		public DateTime? MaxValue { get; set; }

		public object DefaultValue { get; set; }

		/// <summary>
		/// 值作为日期，没有填时为 null
		/// </summary>
		public DateTime? Date
		{
			// An empty string counts as no date. Other values go through Convert.ToDateTime, with
			// strings parsed in the current culture, and the time of day is dropped.
			get { return Value == null || Value as string == string.Empty ? (DateTime?)null : Convert.ToDateTime(Value).Date; }
		}

		public override string Text
		{
			get { return Date.HasValue ? Date.Value.ToString("yyyy-MM-dd") : string.Empty; }
			set { Value = value; }
		}
	}

	public class NumberEdit : EditBase
	{
		/// <summary>
		/// 数值的总长度（位数）
		/// </summary>
		public int DecimalPrecision { get; set; }

		public decimal MaxValue { get; set; }

		public decimal MinValue { get; set; }

		/// <summary>
		/// 小数位数
		/// </summary>
		public int DecimalScale { get; set; }
	}

	public class SpinEdit : NumberEdit { }

	/// <summary>
	/// 列表类控件：Items 中的项（ListItem），当前选中的序号与项
	/// </summary>
	public class ListEdit : TextEditBase
	{
		private int selectedIndex = -1;

		public ListEdit()
		{
			Items = new ListItemCollection();
		}

		public ListItemCollection Items { get; private set; }

		public int ItemCount
		{
			get { return Items.Count; }
		}

		public int SelectedIndex
		{
			get { return selectedIndex; }
			set
			{
				// An index outside the items becomes -1, for example 5 with three items. When the
				// value differs, the Value assignment below runs OnValueChanged, which picks the
				// first item whose value text matches. So of two items both valued "A", the first
				// ends up selected.
				selectedIndex = value >= 0 && value < Items.Count ? value : -1;

				Value = selectedIndex < 0 ? null : ItemValue(Items[selectedIndex]);
			}
		}

		/// <summary>
		/// 选中的项：绑定数据源的是数据源中的那一项，否则是 ListItem
		/// </summary>
		public object SelectedItem
		{
			// A bound item returns its source object; any other returns the ListItem itself.
			get { return selectedIndex < 0 ? null : Items[selectedIndex].Data ?? Items[selectedIndex]; }
		}

		public string DataTextField { get; set; }

		public string DataValueField { get; set; }

		/// <summary>
		/// 数据源的每一项成为 Items 中的一项：文字与值取 DataTextField、DataValueField（IHashObject 的），
		/// 没有时是该项本身；Data 是该项
		/// </summary>
		public IList DataSource
		{
			get { return dataSource; }
			set
			{
				dataSource = value;

				// Rebinding clears the items and the selection index but leaves Value unchanged.
				// OnDataBound then lets TabList and DropDownEdit select a first item.
				Items.Clear();

				if (value != null)
				{
					// An item that is already a ListItem is used as it is, without reading
					// DataTextField or DataValueField.
					foreach (object item in value) Items.Add(item as ListItem ?? CreateItem(item));
				}

				selectedIndex = -1;

				OnDataBound();
			}
		}

		private IList dataSource;

		protected virtual void OnDataBound() { }

		private ListItem CreateItem(object data)
		{
			IHashObject hash = data as IHashObject;

			// Fields are read only from IHashObject items, and only when the field name is set.
			// Otherwise the whole item is both text and value, so a list of strings yields items
			// whose text and value are the same string.
			object text = hash != null && string.IsNullOrEmpty(DataTextField) == false ? hash[DataTextField] : data;

			object value = hash != null && string.IsNullOrEmpty(DataValueField) == false ? hash[DataValueField] : data;

			return new ListItem { Text = Convert.ToString(text), Value = value, Data = data };
		}

		protected static object ItemValue(ListItem item)
		{
			return item.Value;
		}

		/// <summary>
		/// 值改变时选中值相同的项
		/// </summary>
		protected override void OnValueChanged()
		{
			for (int i = 0; i < Items.Count; i++)
			{
				// Values are compared as strings, so an item valued 1 (an int) matches a Value of
				// "1". A null Value converts to "" and so matches an item whose value is null or
				// empty.
				if (Equals(Convert.ToString(ItemValue(Items[i])), Convert.ToString(Value)))
				{
					selectedIndex = i;

					return;
				}
			}

			selectedIndex = -1;
		}
	}

	public class DropDownEdit : ListEdit
	{
		public int MaxLength { get; set; }

		/// <summary>
		/// 下拉列表显示的行数（没有绘制，只记着）
		/// </summary>
		public int DropDownRows { get; set; }

		/// <summary>
		/// 列表中的一项显示之前，可改显示的文字
		/// </summary>
		public event EventHandler<ListItemRenderingEventArgs> ListItemRendering;

		/// <summary>
		/// 选中的项变了
		/// </summary>
		public event EventHandler SelectedItemChanged;

		private object lastSelectedItem;

		protected override void OnValueChanged()
		{
			base.OnValueChanged();

			// Raised only when the selected item differs from the last one recorded here, not on
			// every value change.
			if (Equals(SelectedItem, lastSelectedItem)) return;

			lastSelectedItem = SelectedItem;

			if (SelectedItemChanged != null) SelectedItemChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// 第 index 项在列表中显示的文字
		/// </summary>
		public string GetItemDisplayText(int index)
		{
			// Handlers get the item's text, or an empty string for null, and may replace it.
			// Whatever Text holds after all handlers have run is returned.
			ListItemRenderingEventArgs e = new ListItemRenderingEventArgs(Items[index].Text ?? string.Empty);

			if (ListItemRendering != null) ListItemRendering(this, e);

			return e.Text;
		}

		public DropDownStyle DropDownStyle { get; set; }

		/// <summary>
		/// 绑定数据后缺省选中第一项
		/// </summary>
		public bool DefaultSelIndex0 { get; set; }

		protected override void OnDataBound()
		{
			// Runs after DataSource has reset the selection, so the first item's value becomes
			// Value.
			if (DefaultSelIndex0 && Items.Count > 0) SelectedIndex = 0;
		}

		public string SelectedText
		{
			get { return SelectedIndex < 0 ? string.Empty : Items[SelectedIndex].Text; }
			set
			{
				for (int i = 0; i < Items.Count; i++)
				{
					// The first item whose text matches exactly, case-sensitively, is selected.
					// Text that matches no item leaves the selection unchanged.
					if (Items[i].Text == value)
					{
						SelectedIndex = i;

						return;
					}
				}
			}
		}
	}

	public class ListItemCollection : List<ListItem> { }

	/// <summary>
	/// 列表中的一项：显示的文本与值
	/// </summary>
	public class ListItem
	{
		/// <summary>
		/// 项的编号（视图中 ListItem 的 Id）
		/// </summary>
		public int Id { get; set; }

		public string Text { get; set; }

		public object Value { get; set; }

		/// <summary>
		/// 绑定数据源时，数据源中的这一项
		/// </summary>
		public object Data { get; set; }

		/// <summary>
		/// 项是否选中（列表首次显示时）
		/// </summary>
		public bool IsSelected { get; set; }

		public override string ToString()
		{
			return Text;
		}
	}

	/// <summary>
	/// 标签页式的选择条：每个标签是数据源的一项（文字、值取 DataTextField、DataValueField），
	/// 总有一个标签选中（绑定数据后是第一个），Value 是选中标签的值
	/// </summary>
	public class TabList : ListEdit
	{
		protected override void OnDataBound()
		{
			// No flag is needed here: binding a non-empty source always selects the first tab.
			if (ItemCount > 0) SelectedIndex = 0;
		}
	}

	public class ListBox : ListEdit
	{
		public event EventHandler DoubleClick;

		public event EventHandler Click;
	}

	public class RadioButtonList : ListEdit { }

	/// <summary>
	/// 多选列表：Value 是勾选项的值（object[]，按项的顺序）
	/// </summary>
	public class CheckBoxList : ListEdit
	{
		/// <summary>
		/// 勾选项的值
		/// </summary>
		public IList SelectedItems
		{
			// Any Value that is not a list, including null, reads as no ticks.
			get { return (Value as IList) ?? new object[0]; }
			set
			{
				if (value == null)
				{
					Value = null;

					return;
				}

				object[] values = new object[value.Count];

				// The values are copied into a new array, so later changes to the caller's list do
				// not alter Value, and the assignment always counts as a change.
				value.CopyTo(values, 0);

				Value = values;
			}
		}

		/// <summary>
		/// 用户最近勾选或取消的项的序号
		/// </summary>
		public int SelectedItemIndex { get; private set; }

		/// <summary>
		/// 最近勾选或取消的项现在是否勾选；设为 false 即取消它
		/// </summary>
		public bool SelectedItemChecked
		{
			get { return IsItemChecked(SelectedItemIndex); }
			set { SetItemChecked(SelectedItemIndex, value); }
		}

		public bool IsItemChecked(int index)
		{
			if (index < 0 || index >= Items.Count) return false;

			string itemValue = Convert.ToString(ItemValue(Items[index]));

			foreach (object v in SelectedItems)
			{
				if (Convert.ToString(v) == itemValue) return true;
			}

			return false;
		}

		/// <summary>
		/// 用户勾选或取消第 index 项
		/// </summary>
		public void SetItemChecked(int index, bool isChecked)
		{
			// The index is recorded even when nothing changes, so SelectedItemIndex reflects the
			// last call, whether the index was valid or not.
			SelectedItemIndex = index;

			if (index < 0 || index >= Items.Count || IsItemChecked(index) == isChecked) return;

			List<object> values = new List<object>();

			for (int i = 0; i < Items.Count; i++)
			{
				// The array is rebuilt in item order, not tick order, and old values that match no
				// item are dropped. Example: with items A, B, C and B ticked, ticking index 0
				// gives [A, B].
				if (i == index ? isChecked : IsItemChecked(i)) values.Add(ItemValue(Items[i]));
			}

			Value = values.ToArray();
		}

		/// <summary>
		/// This empty override keeps ListEdit from moving SelectedIndex whenever the tick array
		/// changes.
		/// </summary>
		protected override void OnValueChanged() { }
	}
}

namespace Galbenia.Windows.Controls.Primitives
{
	/// <summary>
	/// 带按钮的编辑框的基类：按钮点击与回车（回车也当作点击按钮）
	/// </summary>
	public class ButtonEditBase : TextEdit
	{
		/// <summary>
		/// 用户点击按钮（参数是 SelectorButtonClickEventArgs）
		/// </summary>
		public event EventHandler ButtonClick;

		/// <summary>
		/// 用户点击按钮
		/// </summary>
		public void RaiseButtonClick()
		{
			// A disabled or read-only edit raises nothing here, not even OnButtonClick.
			if (IsEnabled == false || IsReadOnly) return;

			// The argument's Edit is null for a ButtonEdit that is not a SelectorEdit.
			if (ButtonClick != null) ButtonClick(this, new SelectorButtonClickEventArgs(this as SelectorEdit));

			OnButtonClick();
		}

		protected virtual void OnButtonClick() { }

		/// <summary>
		/// 这次 ButtonClick 是否由回车引发（回车也当作点击按钮）
		/// </summary>
		public bool IsEnterPressed { get; private set; }

		protected override void OnEnterPress()
		{
			// EnterPress handlers run first, but the click is raised whatever they set in Cancel.
			base.OnEnterPress();

			IsEnterPressed = true;

			// IsEnterPressed is true only while the click runs, and finally resets it even if a
			// handler throws.
			try
			{
				RaiseButtonClick();
			}
			finally
			{
				IsEnterPressed = false;
			}
		}
	}
}
