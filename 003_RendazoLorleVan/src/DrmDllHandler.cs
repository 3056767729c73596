/*
 * Loads a native library from the application's base directory on each call, passes the input
 * bytes to its exported work function, copies the returned native string into a managed string,
 * and hands the native buffer back to the library's free function. The library is unloaded in a
 * finally block whether the call succeeds or throws, and each failed step throws an exception
 * whose message names that step.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Rendazo.LansaLin;
using Rendazo.LansaLin.WinApi;

namespace Rendazo.LorleVan
{
    public static class DrmDllHandler
    {
        /// <summary>
        /// Matches the native release export; it receives the same pointer the worker returned.
        /// </summary>
        public unsafe delegate void bdrmDispose(sbyte* pStr);

        /// <summary>
        /// Matches the native work export; Work always passes zero for both integer arguments.
        /// </summary>
        public unsafe delegate sbyte* bdrmWorker(byte[] Input, int callbackId, int callback);

        public unsafe static string Work(byte[] inputXml)
        {
            string valPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "bdrmf.dll");
            // The library is loaded and released within each call to Work.
            IntPtr module = Kernel32.LoadLibrary(valPath);

            if (module != IntPtr.Zero)
            {
                try
                {
                    IntPtr workPtr = Kernel32.GetProcAddress(module, "bdrmWork");
                    if (workPtr != IntPtr.Zero)
                    {
                        bdrmWorker workDelegate = (bdrmWorker)Marshal.GetDelegateForFunctionPointer(workPtr, typeof(bdrmWorker));
                        if (workDelegate != null)
                        {
                            // The native result is read as a zero-terminated byte string, up to
                            // its first zero byte.
                            IntPtr ptrToRetVal = new IntPtr(workDelegate(inputXml, 0, 0));
                            // The copy must be made before the buffer is passed to the free
                            // function below.
                            string retVal = new string((sbyte*)ptrToRetVal.ToPointer());

                            // If the free export is missing, the result is still returned and the
                            // release step is skipped.
                            IntPtr freePtr = Kernel32.GetProcAddress(module, "bdrmFree");
                            if (freePtr != IntPtr.Zero)
                            {
                                bdrmDispose freeDelegate = (bdrmDispose)Marshal.GetDelegateForFunctionPointer(freePtr, typeof(bdrmDispose));
                                if (freeDelegate != null)
                                {
                                    freeDelegate((sbyte*)ptrToRetVal.ToPointer());
                                }
                            }
                            return retVal;
                        }
                        else
                            throw new Exception("Unable to get function pointer for \"bdrmWork\"");
                    }
                    else
                        throw new Exception("Unable to find exported function \"bdrmWork\"");
                }
                finally
                {
                    // Runs after the result has been copied, and also when either exception above
                    // is thrown.
                    Kernel32.FreeLibrary(module); module = IntPtr.Zero;
                }
            }
            else
            {
                // The error code is read right after the failed load, before another call can
                // overwrite it.
                string errMsg = Kernel32.GetErrorMessage(Kernel32.GetLastError());
                throw new Exception("Unable to load dll: " + valPath + "\r\n" + errMsg);
            }
        }
    }
}
