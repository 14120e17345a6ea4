// Stand-in for Unity 4's Debug: every log line goes to EngineHost.LogHandler as "Log: ...", "Warning: ...",
// "Error: ..." or "Exception: <type>: <message>" with the first frame of the game's own code that threw.
using System;
using System.Diagnostics;
using System.Reflection;

namespace UnityEngine
{
	public static class Debug
	{
		private static void write(string line)
		{
			Action<string> handler = EngineHost.LogHandler;
			if (handler != null)
				handler(line);
		}

		private static string text(object message)
		{
			return message != null ? message.ToString() : "Null";
		}

		public static void Log(object message)
		{
			write("Log: " + text(message));
		}

		public static void Log(object message, Object context)
		{
			Log(message);
		}

		public static void LogWarning(object message)
		{
			write("Warning: " + text(message));
		}

		public static void LogWarning(object message, Object context)
		{
			LogWarning(message);
		}

		public static void LogError(object message)
		{
			write("Error: " + text(message));
		}

		public static void LogError(object message, Object context)
		{
			LogError(message);
		}

		public static void LogException(Exception exception)
		{
			write("Exception: " + exception.GetType().Name + ": " + exception.Message + gameFrame(exception));
		}

		// " at Type.Method (file:line)" for the first stack frame outside the engine stand-in and the runtime
		private static string gameFrame(Exception exception)
		{
			StackFrame[] arFrames = new StackTrace(exception, true).GetFrames();
			if (arFrames == null)
				return "";
			StackFrame frameFirst = null;
			for (int i = 0; i < arFrames.Length; i++)
			{
				MethodBase method = arFrames[i].GetMethod();
				if (method == null || method.DeclaringType == null)
					continue;
				if (frameFirst == null)
					frameFirst = arFrames[i];
				Assembly asm = method.DeclaringType.Assembly;
				if (asm == typeof(Debug).Assembly || asm == typeof(object).Assembly || asm.GetName().Name.StartsWith("System"))
					continue;
				return describe(arFrames[i]);
			}
			return frameFirst != null ? describe(frameFirst) : "";
		}

		private static string describe(StackFrame frame)
		{
			MethodBase method = frame.GetMethod();
			Type type = method.DeclaringType;
			string strMethod = method.Name;
			// a coroutine's MoveNext is shown as the method that made it
			if (type.Name.StartsWith("<") && type.DeclaringType != null && type.Name.IndexOf('>') > 1)
			{
				strMethod = type.Name.Substring(1, type.Name.IndexOf('>') - 1);
				type = type.DeclaringType;
			}
			string strWhere = " at " + type.FullName + "." + strMethod;
			string strFile = frame.GetFileName();
			if (strFile != null)
				strWhere += " (" + System.IO.Path.GetFileName(strFile) + ":" + frame.GetFileLineNumber() + ")";
			return strWhere;
		}

		public static void Break()
		{
		}
	}
}
