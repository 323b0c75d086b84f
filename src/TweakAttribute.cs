using System;

namespace Common.Support
{
	/// <summary>
	/// Marks a method as a developer tweak, listed under path (or the class name) in a debug menu.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class TweakAttribute : Attribute
	{
		public string path;

		public TweakAttribute()
		{
		}

		public TweakAttribute(string path)
		{
			this.path = path;
		}
	}
}
