// Stand-in for the Tracer of ReflectionStudio.Core, a library that no registry serves:
// it writes what it is given to standard error.
namespace ReflectionStudio.Core.Events
{
	using System;

	public static class Tracer
	{
		public static void Error(string message, Exception exception)
		{
			Console.Error.WriteLine(message + Environment.NewLine + exception.Message);
		}
	}
}
