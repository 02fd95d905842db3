/*
 * Managed holders for native memory used while marshaling. UnicodeStringHolder copies a string
 * into a Unicode HGlobal buffer, writes the buffer's address through the caller's pointer, and
 * frees it on Dispose or finalization. NativePointer releases its pointer through
 * Mshl_Context_Free on both paths. marshal_context keeps objects in _clean_up_list and disposes
 * each IDisposable one when the context is disposed; it has no finalizer, so without Dispose only
 * holders with their own finalizers free anything.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace msclr.interop
{
	internal class context_node_base
	{
		public context_node_base()
		{
		}

		public static bool _Needs_Context = true;
	}

	internal unsafe class NativePointer : context_node_base, IDisposable
	{
		private sbyte* _ptr;

		~NativePointer()
		{
			Dispose(false);
		}

		private void FreePointer()
		{
			NativeMethods.Mshl_Context_Free((void*)_ptr);
			// Keeps this object reachable until the native free call has returned.
			GC.KeepAlive(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				NativeMethods.Mshl_Context_Free((void*)_ptr);
				GC.KeepAlive(this);
			}
			else
			{
				FreePointer();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}

	internal unsafe class UnicodeStringHolder : context_node_base, IDisposable
	{
		private IntPtr _ip;

		/// <summary>
		/// The address written to *_to_object stays valid only until this holder is disposed or
		/// finalized.
		/// </summary>
		public UnicodeStringHolder(char** _to_object, string _from_object)
		{
			IntPtr _ptr = Marshal.StringToHGlobalUni(_from_object);
			_ip = _ptr;
			*_to_object = (char*)_ip.ToPointer();
		}

		~UnicodeStringHolder()
		{
			Dispose(false);
		}

		private void FreeString()
		{
			// A null source string yields IntPtr.Zero, which is skipped here.
			if (_ip != IntPtr.Zero)
			{
				Marshal.FreeHGlobal(_ip);
			}
		}

		protected virtual void Dispose(bool disposing)
		{
			FreeString();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}

	internal class marshal_context : IDisposable
	{
		internal readonly LinkedList<object> _clean_up_list = new LinkedList<object>();

		public marshal_context()
		{
		}

		private void CleanUp()
		{
			// Items that are not IDisposable are passed over, and disposed items stay in the list.
			foreach (object item in _clean_up_list)
			{
				IDisposable pRes = item as IDisposable;
				if (pRes != null)
					pRes.Dispose();
			}
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
				CleanUp();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		public class ScopeToken
		{
			public ScopeToken()
			{
			}
		}
	}
}
