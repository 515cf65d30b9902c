using System;

namespace UReact
{
	/// <summary>
	/// Names the method of the view to run, with no arguments, when SetValue or a binding changes
	/// the field.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class ChangeHandlerAttribute : Attribute
	{
		public string Name;

		public ChangeHandlerAttribute(string name)
		{
			Name = name;
		}
	}

	/// <summary>
	/// Marks a view class that belongs to the framework rather than to the game.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class InternalViewAttribute : Attribute
	{
	}

	/// <summary>
	/// A component the presenter adds to every view of the class and its subclasses, unless one of
	/// them removes it or the object already has a component of that type.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class AddComponentAttribute : Attribute
	{
		public Type Type;

		public AddComponentAttribute(Type type)
		{
			Type = type;
		}
	}

	/// <summary>
	/// Cancels an AddComponent of a base class for this class and its subclasses.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RemoveComponentAttribute : Attribute
	{
		public Type Type;

		public RemoveComponentAttribute(Type type)
		{
			Type = type;
		}
	}
}
