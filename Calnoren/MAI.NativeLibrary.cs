using System;
using System.Runtime.InteropServices;

namespace Calnoren
{
    public partial class MAI
    {
        /// <summary>
        /// Loads the native library (MAINative) into a function table that lives as long as the
        /// process, and creates the device pool wrapper on the pool of that table. The pool is
        /// terminated (its measurements stopped) when the process ends.
        /// </summary>
        private static unsafe void loadMAILIB()
        {
            IMAILIB* hMAILIB = (IMAILIB*)Marshal.AllocHGlobal(sizeof(IMAILIB));
            *hMAILIB = default(IMAILIB);

            MAINative.GetMAILIB(hMAILIB);
            IMAILIB.Loaded = hMAILIB;

            if ((Environment.OSVersion.Platform == PlatformID.MacOSX) ||
                (Environment.OSVersion.Platform == PlatformID.Unix))
            {
                if (IntPtr.Size == 4)
                    m_ThePool = new DevicePoolWrapper32_Moni(hMAILIB->DevicePool);
                else
                    m_ThePool = new DevicePoolWrapper64_Moni(hMAILIB->DevicePool);
            }
            else
            {
                if (IntPtr.Size == 4)
                    m_ThePool = new DevicePoolWrapper32(hMAILIB->DevicePool);
                else
                    m_ThePool = new DevicePoolWrapper64(hMAILIB->DevicePool);
            }
            AppDomain.CurrentDomain.ProcessExit += (sender, args) => m_ThePool.Term();
        }
    }
}
