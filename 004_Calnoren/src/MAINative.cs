/*
 * Provides two static entry points that pass an IMAILIB pointer on to native library code.
 * GetMAILIB forwards the pointer to Module1.Attach and returns that result. GetMAILIB_DEBUG builds
 * a MAI_LIBBER from a DLL path and the pointer, stores it in the shared static g_mailibber, and
 * returns 0.
 */
using System;
using System.Runtime.InteropServices;
using Calnoren;
using System.IO;

namespace Calnoren
{
    internal class MAINative
    {
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private unsafe delegate int delegateGetMAILIB(void* hMAILIB);

        public static MAI_LIBBER g_mailibber;
        private IntPtr m_hModule;
        private static delegateGetMAILIB GetMAILIBd;

        public static unsafe int GetMAILIB(IMAILIB* hMAILIB)
        {
            return Module1.Attach(hMAILIB);
        }

        public static unsafe int GetMAILIB_DEBUG(IMAILIB* hMAILIB)
        {

            string p = "D:\\WorkingSVN\\MAI_V2_2011\\branches\\working\\Ausgabe\\Debug";

            // IntPtr.Size is 4 in a 32-bit process, so the DLL is taken from the base folder;
            // otherwise it comes from the x64 subfolder.
            if (IntPtr.Size == 4)
                p = Path.Combine(p, "maiv2dll.dll");
            else
                p = Path.Combine(p, "x64\\maiv2dll.dll");

            g_mailibber = new MAI_LIBBER(p, hMAILIB);


            int result = 0;
            return result;
        }

        /// <summary>
        /// Arrays are equal only when their lengths match and every byte matches; two empty arrays
        /// compare equal, and the loop stops at the first differing byte.
        /// </summary>
        private static bool ByteArrayCompare(byte[] a1, byte[] a2)
        {
            bool result;
            if (a1.Length != a2.Length)
            {
                result = false;
            }
            else
            {
                result = true;
                for (int i = 0; i < a1.Length; i++)
                {
                    if (a1[i] != a2[i])
                    {
                        result = false;
                        break;
                    }
                }
            }
            return result;
        }
    }
}
