// Replacement for the Opencoding debug console: RegisterCommandHandlers registers the static
// methods of a type marked [CommandHandler]; a typed line runs the named one with its arguments
// converted to the method's parameter types.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Opencoding.CommandHandlerSystem
{
	[AttributeUsage(AttributeTargets.Method)]
	public class CommandHandler : Attribute
	{
		public string Description { get; set; }
	}

	public static class CommandHandlers
	{
		private static readonly Dictionary<string, MethodInfo> _handlers = new Dictionary<string, MethodInfo>(StringComparer.OrdinalIgnoreCase);

		public static void RegisterCommandHandlers(Type type)
		{
			foreach (var method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (method.GetCustomAttribute<CommandHandler>() != null) _handlers[method.Name] = method;
		}

		/// <summary>Runs a typed console line; false when no handler has that name or the arguments do not fit.</summary>
		public static bool Run(string line)
		{
			var words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || !_handlers.TryGetValue(words[0], out var method)) return false;
			var parameters = method.GetParameters();
			if (parameters.Length != words.Length - 1) return false;
			object[] args;
			try { args = parameters.Select((p, i) => Convert.ChangeType(words[i + 1], p.ParameterType, CultureInfo.InvariantCulture)).ToArray(); }
			catch (Exception e) when (e is FormatException || e is OverflowException) { return false; }
			method.Invoke(null, args);
			return true;
		}

		public static void Clear() { _handlers.Clear(); }
	}
}

namespace Opencoding.Console
{
	/// <summary>The console's own namespace; the game imports it but calls nothing in it.</summary>
	public static class DebugConsole { }
}
