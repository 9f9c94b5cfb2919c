// Stand-in for the Silverlight host: dependency properties hold their values per object and
// call their changed callbacks; elements keep their layout state, nothing is drawn.
using System.Collections.Generic;
using System.Windows.Threading;

namespace System.Windows
{
	public class DependencyObject
	{
		private static readonly Dispatcher dispatcher = new Dispatcher();

		private readonly Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();

		public Dispatcher Dispatcher
		{
			get { return dispatcher; }
		}

		public object GetValue(DependencyProperty dp)
		{
			object value;

			if (values.TryGetValue(dp, out value)) return value;

			return dp.GetDefaultValue();
		}

		public object ReadLocalValue(DependencyProperty dp)
		{
			object value;

			return values.TryGetValue(dp, out value) ? value : DependencyProperty.UnsetValue;
		}

		/// <summary>
		/// SetValue stores any object without checking it against the property's registered type,
		/// unlike Silverlight, which throws ArgumentException for a value of the wrong type.
		/// </summary>
		public void SetValue(DependencyProperty dp, object value)
		{
			object old = GetValue(dp);

			values[dp] = value;

			if (Equals(old, value) == false) dp.RaiseChanged(this, old, value);
		}

		public void ClearValue(DependencyProperty dp)
		{
			object old = GetValue(dp);

			values.Remove(dp);

			object value = GetValue(dp);

			if (Equals(old, value) == false) dp.RaiseChanged(this, old, value);
		}
	}

	public delegate void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e);

	public class DependencyPropertyChangedEventArgs : EventArgs
	{
		public DependencyPropertyChangedEventArgs(DependencyProperty property, object oldValue, object newValue)
		{
			Property = property;
			OldValue = oldValue;
			NewValue = newValue;
		}

		public DependencyProperty Property { get; private set; }

		public object OldValue { get; private set; }

		public object NewValue { get; private set; }
	}

	public delegate void DependencyPropertyChangedEventHandler(object sender, DependencyPropertyChangedEventArgs e);

	public class PropertyMetadata
	{
		public PropertyMetadata(object defaultValue) : this(defaultValue, null) { }

		public PropertyMetadata(PropertyChangedCallback propertyChangedCallback) : this(null, propertyChangedCallback) { }

		public PropertyMetadata(object defaultValue, PropertyChangedCallback propertyChangedCallback)
		{
			DefaultValue = defaultValue;
			PropertyChangedCallback = propertyChangedCallback;
		}

		public object DefaultValue { get; private set; }

		public PropertyChangedCallback PropertyChangedCallback { get; private set; }
	}

	public sealed class DependencyProperty
	{
		internal static readonly object UnsetValue = new object();

		private Type propertyType;

		private PropertyMetadata metadata;

		public string Name { get; private set; }

		public static DependencyProperty Register(string name, Type propertyType, Type ownerType, PropertyMetadata typeMetadata)
		{
			return new DependencyProperty { Name = name, propertyType = propertyType, metadata = typeMetadata };
		}

		public static DependencyProperty RegisterAttached(string name, Type propertyType, Type ownerType, PropertyMetadata defaultMetadata)
		{
			return Register(name, propertyType, ownerType, defaultMetadata);
		}

		internal object GetDefaultValue()
		{
			if (metadata != null && metadata.DefaultValue != null) return metadata.DefaultValue;

			return propertyType.IsValueType ? Activator.CreateInstance(propertyType) : null;
		}

		internal void RaiseChanged(DependencyObject d, object oldValue, object newValue)
		{
			if (metadata != null && metadata.PropertyChangedCallback != null)
			{
				metadata.PropertyChangedCallback(d, new DependencyPropertyChangedEventArgs(this, oldValue, newValue));
			}
		}
	}
}
