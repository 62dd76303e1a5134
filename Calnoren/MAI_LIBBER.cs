/*
 * Loads a native library from a path and passes a caller-supplied IMAILIB pointer to the library's
 * exported GetMAILIB function, keeping the module open only if that call returns 0. On Unix and
 * macOS it uses dlopen, dlsym and dlclose, and on other platforms LoadLibrary, GetProcAddress and
 * FreeLibrary, checking Environment.OSVersion.Platform each time. IsLoaded reports whether the
 * handle is non-zero, and Dispose frees the handle through CloseHandle, which sets it back to
 * zero.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

public class MAI_LIBBER : IDisposable
{
    /// <summary>
    /// Signature of the GetMAILIB export: cdecl, takes the pointer given to the constructor and
    /// returns an int status.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    private unsafe delegate int delegateGetMAILIB(void* hMAILIB);

    private IntPtr m_hModule;
    private delegateGetMAILIB GetMAILIB;

    private static int RTLD_NOW = 2;
    private static int RTLD_GLOBAL = 8;

    [DllImport("kernel32", SetLastError = true)]
    [MethodImpl(MethodImplOptions.ForwardRef)]
    private static extern bool FreeLibrary(IntPtr hModule);

    [DllImport("kernel32", SetLastError = true)]
    [MethodImpl(MethodImplOptions.ForwardRef)]
    private static extern IntPtr GetProcAddress(IntPtr hModule, [MarshalAs(UnmanagedType.LPStr)] string procedureName);

    [DllImport("kernel32", SetLastError = true, CharSet = CharSet.Ansi)]
    [MethodImpl(MethodImplOptions.ForwardRef)]
    private static extern IntPtr LoadLibrary([MarshalAs(UnmanagedType.LPStr)] string lpFileName);


    [DllImport("libdl", SetLastError = true, EntryPoint = "dlopen", CharSet = CharSet.Ansi)]
    [MethodImpl(MethodImplOptions.ForwardRef)]
    private static extern IntPtr dlopen(string filename, int flags);

    [DllImport("libdl", EntryPoint = "dlsym")]
    [MethodImpl(MethodImplOptions.ForwardRef)]
    private static extern IntPtr dlsym(IntPtr handle, string symbol);

    [DllImport("libdl", SetLastError = true, EntryPoint = "dlclose", CharSet = CharSet.Ansi)]
    [MethodImpl(MethodImplOptions.ForwardRef)]
    private static extern IntPtr dlclose(IntPtr handle);

    public unsafe MAI_LIBBER(string Filename, IMAILIB* hMAILIB)
    {
        OperatingSystem operatingSystem = default(OperatingSystem);
        operatingSystem = System.Environment.OSVersion;
        IntPtr intPtr = default(IntPtr);
        bool flag = default(bool);
        int num = default(int);
        IntPtr intPtr2;
        if (operatingSystem.Platform == PlatformID.MacOSX || operatingSystem.Platform == PlatformID.Unix)
        {
            // 10 is RTLD_NOW (2) combined with RTLD_GLOBAL (8): all symbols are resolved at load
            // time, and the library's symbols become visible to libraries loaded later.
            IntPtr intPtr3 = dlopen(Filename, 10);
            m_hModule = intPtr3;
        }
        else
        {
            intPtr2 = LoadLibrary(Filename);
            m_hModule = intPtr2;
        }

        if (m_hModule != IntPtr.Zero)
        {
            intPtr = default(IntPtr);
            if (operatingSystem.Platform == PlatformID.MacOSX || operatingSystem.Platform == PlatformID.Unix)
            {
                intPtr = dlsym(m_hModule, "GetMAILIB");
            }
            else
            {
                intPtr = GetProcAddress(m_hModule, "GetMAILIB");
            }
            // A true flag means the module is closed again. It becomes false only when GetMAILIB
            // exists and returns 0. A missing export, or any non-zero result such as 1, closes the
            // handle, and IsLoaded then returns false.
            flag = true;
            if (intPtr != IntPtr.Zero)
            {
                // Turns the raw export address into the cdecl delegate so managed code can call
                // it.
                GetMAILIB = (delegateGetMAILIB)Marshal.GetDelegateForFunctionPointer(intPtr, typeof(delegateGetMAILIB));
                num = GetMAILIB(hMAILIB);
                if (num == 0)
                {
                    flag = false;
                }
            }
            if (flag)
            {
                CloseHandle();
            }
        }
    }

    private void ReleaseManaged()
    {
    }

    public bool IsLoaded
    {
        get
        {
            bool result = m_hModule != IntPtr.Zero;
            return result;
        }
    }

    private void ReleaseUnmanaged()
    {
        CloseHandle();
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Frees the module with the platform's call and then zeroes m_hModule, so IsLoaded turns false
    /// and a later Dispose(true) does not free the same handle again.
    /// </summary>
    private void CloseHandle()
    {
        OperatingSystem operatingSystem = default(OperatingSystem);
        operatingSystem = System.Environment.OSVersion;
        IntPtr intPtr = default(IntPtr);
        if (operatingSystem.Platform == PlatformID.MacOSX || operatingSystem.Platform == PlatformID.Unix)
        {
            IntPtr intPtr2 = dlclose(m_hModule);
        }
        else
        {
            FreeLibrary(m_hModule);
        }

        intPtr = new IntPtr(0);
        m_hModule = intPtr;
    }

    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose(bool AIDisposing)
    {
        // With true, the handle is freed only while it is loaded; with false, ReleaseUnmanaged
        // runs without that check.
        if (AIDisposing)
        {
            ReleaseManaged();
            if (IsLoaded)
            {
                ReleaseUnmanaged();
            }
        }
        else
        {
            ReleaseUnmanaged();
        }
    }

    public void Dispose()
    {
        Dispose(AIDisposing: true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Assigns the same values as the field initializers.
    /// </summary>
    static MAI_LIBBER()
    {
        RTLD_GLOBAL = 8;
        RTLD_NOW = 2;
    }
}
