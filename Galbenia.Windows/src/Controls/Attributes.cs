/*
 * Declares attribute classes that each keep their constructor arguments in read-only properties,
 * together with the two single-member enums used as arguments. None of them holds any logic.
 */
using System;

namespace Galbenia.Windows.Controls
{
	/// <summary>
	/// ClientAndForms is the only target defined, so every PublishAttribute carries it.
	/// </summary>
	public enum PublishTo
	{
		ClientAndForms
	}

	/// <summary>
	/// 动作的方法对外公开（如供窗体的事件绑定），名称是方法名
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class PublishAttribute : Attribute
	{
		public PublishAttribute(PublishTo to, string name)
		{
			To = to;
			Name = name;
		}

		public PublishTo To { get; private set; }

		public string Name { get; private set; }
	}

	/// <summary>
	/// 窗体保存的设置（列、布局）以这个标识存取
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class XmlPersistIdAttribute : Attribute
	{
		public XmlPersistIdAttribute(string id)
		{
			Id = id;
		}

		public string Id { get; private set; }
	}

	/// <summary>
	/// Full is the only level defined, so every ClientComponentAttribute carries it.
	/// </summary>
	public enum ACCLevel
	{
		Full
	}

	/// <summary>
	/// 客户端组件及其访问级别
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ClientComponentAttribute : Attribute
	{
		public ClientComponentAttribute(ACCLevel level)
		{
			Level = level;
		}

		public ACCLevel Level { get; private set; }
	}

	/// <summary>
	/// 动作在客户端配置中的名称
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ClientActionAttribute : Attribute
	{
		public ClientActionAttribute(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }
	}
}

namespace Galbenia.Windows.Gaml
{
	/// <summary>
	/// 动作或窗体的视图路径，代替按类名得到的路径
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class GamlFileAttribute : Attribute
	{
		public GamlFileAttribute(string path)
		{
			Path = path;
		}

		public string Path { get; private set; }
	}
}
