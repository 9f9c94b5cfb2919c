/*
 * Holds a form's field values in a hash and copies them into the form's EditControls whose
 * DataField names the field. The field-to-editors map is built by walking the form's visual tree.
 * Load and both Save overloads rebuild it first, while SetValue builds it only if none exists yet.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using Carpa.Collections;

namespace Galbenia.Windows.Controls
{
	/// <summary>
	/// 窗体的数据：字段名 → 值。写入一个字段时，窗体中 DataField 为该字段的编辑框取得这个值
	/// </summary>
	public class DataController
	{
		private readonly Form form;

		private readonly HashObject data = new HashObject();

		/// <summary>
		/// Maps each DataField to every editor bound to it, in visual-tree order. It stays null
		/// until the first SetValue, Load, Save or Reset.
		/// </summary>
		private Dictionary<string, List<EditControl>> editors;

		internal DataController(Form form)
		{
			this.form = form;
		}

		public IHashObject Data
		{
			get { return data; }
		}

		public object GetValue(string dataField)
		{
			object value;

			return data.TryGetValue(dataField, out value) ? value : null;
		}

		public void SetValue(string dataField, object value)
		{
			data[dataField] = value;

			// A map built earlier is reused here, so an editor added to the form afterwards is not
			// updated until Load, Save or Reset runs again.
			if (editors == null) Reset();

			List<EditControl> bound;

			// The value has already been stored, so GetValue returns it even when no editor is
			// bound to the field.
			if (editors.TryGetValue(dataField, out bound) == false) return;

			foreach (EditControl editor in bound)
			{
				Bind(editor, value);
			}
		}

		/// <summary>
		/// 编辑框取得数据的值；复选框随后引发 DataBind
		/// </summary>
		private static void Bind(EditControl editor, object value)
		{
			editor.Value = value;

			CheckBox box = editor as CheckBox;

			if (box != null) box.RaiseDataBind();
		}

		/// <summary>
		/// 以 source 的值填各编辑框（source 中没有的字段清空）
		/// </summary>
		internal void Load(IHashObject source)
		{
			data.Clear();

			if (source != null) source.CopyTo(data);

			Reset();

			foreach (KeyValuePair<string, List<EditControl>> pair in editors)
			{
				// Every bound editor is set, including those whose field is absent from source;
				// they receive null from GetValue.
				foreach (EditControl editor in pair.Value) Bind(editor, GetValue(pair.Key));
			}
		}

		/// <summary>
		/// 各编辑框的值（按 DataField；同一字段有几个编辑框时取第一个）
		/// </summary>
		internal HashObject Save()
		{
			return Save(true, true);
		}

		/// <summary>
		/// includeHidden、includeDisabled 为 false 时不取不显示、不可用的编辑框
		/// </summary>
		internal HashObject Save(bool includeHidden, bool includeDisabled)
		{
			Reset();

			HashObject result = new HashObject();

			foreach (KeyValuePair<string, List<EditControl>> pair in editors)
			{
				// Find returns the first editor in tree order that passes both filters. For
				// example, with a hidden and then a visible editor on "name" and includeHidden
				// false, the visible one supplies the value. A field whose editors are all
				// filtered out is left out.
				EditControl editor = pair.Value.Find(e => (includeHidden || e.IsVisible) && (includeDisabled || e.IsEnabled));

				if (editor != null) result[pair.Key] = editor.Value;
			}

			return result;
		}

		/// <summary>
		/// 重新收集窗体中有 DataField 的编辑框
		/// </summary>
		internal void Reset()
		{
			editors = new Dictionary<string, List<EditControl>>();

			Collect(form);
		}

		private void Collect(DependencyObject element)
		{
			EditControl editor = element as EditControl;

			// Editors with an empty DataField are not recorded, but the walk still descends into
			// their children.
			if (editor != null && string.IsNullOrEmpty(editor.DataField) == false)
			{
				List<EditControl> bound;

				if (editors.TryGetValue(editor.DataField, out bound) == false) editors[editor.DataField] = bound = new List<EditControl>();

				bound.Add(editor);
			}

			int count = VisualTreeHelper.GetChildrenCount(element);

			for (int i = 0; i < count; i++)
			{
				Collect(VisualTreeHelper.GetChild(element, i));
			}
		}
	}
}
