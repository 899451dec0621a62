// Stand-in for DesktopCompatibleAttribute of the .NET Compact Framework's designer assembly
// (Microsoft.CompactFramework.Design), which no package registry serves. GPSToolKit carries the
// attribute to tell the device designer that the component also runs on the desktop; nothing
// reads it at run time.
using System;

namespace Microsoft.CompactFramework.Design
{
	/// <summary>
	/// Marks a component as usable on the desktop framework too.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class DesktopCompatibleAttribute : Attribute
	{
		/// <summary>
		/// Marks the component as desktop compatible or not.
		/// </summary>
		public DesktopCompatibleAttribute(bool compatible)
		{
		}
	}
}
