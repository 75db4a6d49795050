using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace msclr.interop
{
    internal class context_node_base
    {
        /// <summary>
        /// This flag is static and shared by every node type, so changing it affects all of them.
        /// </summary>
        public static bool _Needs_Context = true;
    }

    // Manage the context life time:
    // - create, keep and destroy the allocated marshal_context
    internal partial class marshal_context : IDisposable
    {
        /// <summary>
        /// Each entry owns native memory that is freed when the context is disposed. Pointers from
        /// MarshalUnicode and MarshalAnsi are only valid until then.
        /// </summary>
        internal readonly LinkedList<object> _clean_up_list = new LinkedList<object>();

        public unsafe char* MarshalUnicode(ref string _from)
        {
            return UnicodeMarshaler.marshal_as(ref _from, _clean_up_list);
        }

        public unsafe sbyte* MarshalAnsi(ref string _from)
        {
            return AnsiMarshaler.marshal_as(ref _from, _clean_up_list);
        }

        void _cleanup()
        {
            IDisposable pDisp;

            // Entries that are not IDisposable are skipped silently. The list is cleared
            // afterward, so a second Dispose frees nothing again.
            foreach (object pObj in _clean_up_list)
            {
                pDisp = pObj as IDisposable;

                if (pDisp != null)
                    pDisp.Dispose();
            }
            _clean_up_list.Clear();
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool isDisposing)
        {
            if (isDisposing)
            {
                // Cleanup runs only on explicit Dispose. This class has no finalizer, so a context
                // that is never disposed leaves its nodes to their own finalizers.
                _cleanup();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public partial class UnicodeMarshaler
        {
            /// <summary>
            /// Returns a native UTF-16 copy of _from that the clean-up list owns.
            /// </summary>
            internal static unsafe char* marshal_as(ref string _from, LinkedList<object> _clean_up_list)
            {
                char* s;
                _clean_up_list.AddLast(new NativeString(&s, _from));
                return s;
            }
        }

        public partial class AnsiMarshaler
        {
            /// <summary>
            /// Returns a native single-byte copy of _from that the clean-up list owns.
            /// </summary>
            internal static unsafe sbyte* marshal_as(ref string _from, LinkedList<object> _clean_up_list)
            {
                sbyte* s = (sbyte*)Marshal.StringToHGlobalAnsi(_from).ToPointer();
                _clean_up_list.AddLast(new NativeBuffer(s));
                return s;
            }
        }
    }

    internal class NativeBuffer : context_node_base, IDisposable
    {
        private unsafe sbyte* _ptr;

        public unsafe NativeBuffer(sbyte* ptr)
        {
            _ptr = ptr;
        }

        /// <summary>
        /// The finalizer frees the buffer as a fallback when Dispose is never called.
        /// </summary>
        ~NativeBuffer()
        {
            Dispose(false);
        }

        private void DisposeManaged()
        {
            FreeBuffer();
        }

        private unsafe void FreeBuffer()
        {
            // _ptr is reset to null after freeing, so a second Dispose frees nothing.
            if (_ptr != null)
            {
                Module1.Free(_ptr);
                _ptr = null;
            }
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool isDisposing)
        {
            if (isDisposing)
            {
                DisposeManaged();
            }
            else
            {
                FreeBuffer();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    internal class NativeString : context_node_base, IDisposable
    {
        private IntPtr _ip;

        public unsafe NativeString(char** _to_object, string _from_object)
        {
            // The buffer is allocated with StringToHGlobalUni, so it must be released with
            // FreeHGlobal, as FreeHandle does. A null input yields IntPtr.Zero, which the check in
            // FreeHandle skips.
            _ip = Marshal.StringToHGlobalUni(_from_object);
            *_to_object = (char*)_ip.ToPointer();
        }

        ~NativeString()
        {
            Dispose(false);
        }

        private void DisposeManaged()
        {
            FreeHandle();
        }

        private void FreeHandle()
        {
            // _ip is reset after FreeHGlobal, so a second Dispose frees nothing.
            // SuppressFinalize stops the finalizer from running after it.
            if (_ip != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(_ip);
                _ip = IntPtr.Zero;
            }
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool isDisposing)
        {
            if (isDisposing)
            {
                DisposeManaged();
            }
            else
            {
                FreeHandle();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
