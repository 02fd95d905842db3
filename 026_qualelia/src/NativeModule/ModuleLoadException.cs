/*
 * Defines serializable exception types for a native module that fails to load.
 * ModuleLoadExceptionHandlerException adds a second exception, raised while the first was being
 * handled. It keeps that exception through serialization under the key "NestedException". Its
 * ToString prints the primary exception (InnerException) and the nested one in separate marked
 * sections. Inside this namespace the name Exception means the local class, so every use of the
 * framework type is written out as System.Exception.
 */
using System;
using System.Runtime.Serialization;
using System.Security;

namespace NativeModule
{
	[Serializable]
	internal class Exception : System.Exception
	{
		protected Exception(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		public Exception(string message, System.Exception innerException) : base(message, innerException)
		{
		}

		public Exception(string message) : base(message)
		{
		}
	}

	[Serializable]
	internal class ModuleLoadException : System.Exception
	{
		/// <summary>
		/// Message text for the case where a second failure happens while the first load failure is
		/// being handled.
		/// </summary>
		public const string Nested = "A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n";

		protected ModuleLoadException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		public ModuleLoadException(string message, System.Exception innerException) : base(message, innerException)
		{
		}

		public ModuleLoadException(string message) : base(message)
		{
		}
	}

	[Serializable]
	internal class ModuleLoadExceptionHandlerException : ModuleLoadException
	{
		/// <summary>
		/// Placeholders: {0} exception type, {1} message, {2} primary (inner) exception text, {3}
		/// nested exception text.
		/// </summary>
		private const string formatString = "\n{0}: {1}\n--- Start of primary exception ---\n{2}\n--- End of primary exception ---\n\n--- Start of nested exception ---\n{3}\n--- End of nested exception ---\n";

		private System.Exception nestedException;

		protected ModuleLoadExceptionHandlerException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			// Reads the value that GetObjectData stored; the key string must match in both places
			// or deserialization fails.
			NestedException = (System.Exception)info.GetValue("NestedException", typeof(System.Exception));
		}

		public ModuleLoadExceptionHandlerException(string message, System.Exception innerException, System.Exception nestedException) : base(message, innerException)
		{
			NestedException = nestedException;
		}

		public System.Exception NestedException
		{
			get { return nestedException; }
			set { nestedException = value; }
		}

		public override string ToString()
		{
			// A missing inner or nested exception becomes an empty string, so the start and end
			// markers still print with nothing between them.
			string inner = (InnerException != null) ? InnerException.ToString() : string.Empty;
			string nested = (NestedException != null) ? NestedException.ToString() : string.Empty;

			return string.Format(formatString, GetType(), Message ?? string.Empty, inner ?? string.Empty, nested ?? string.Empty);
		}

		[SecurityCritical]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			// The base call comes first so the standard exception fields are stored next to the
			// nested one.
			info.AddValue("NestedException", NestedException, typeof(System.Exception));
		}
	}
}
