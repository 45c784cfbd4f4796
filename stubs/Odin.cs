// Stand-in for Sirenix Odin Inspector: editor-only inspector attributes, which do nothing at run time.
using System;

namespace Sirenix.OdinInspector
{
	public enum InfoMessageType { None, Info, Warning, Error }

	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public class FoldoutGroupAttribute : Attribute
	{
		public FoldoutGroupAttribute(string groupName, bool expanded = false) { }
	}

	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public class InfoBoxAttribute : Attribute
	{
		public InfoBoxAttribute(string message, InfoMessageType infoMessageType = InfoMessageType.Info) { }
	}
}
