/*
 * Loads a native library file, looks up its exported GetMAILIB function and calls it to fill the
 * caller's IMAILIB structure. On Unix and macOS it uses dlopen and dlsym from libdl; elsewhere it
 * uses LoadLibrary and GetProcAddress from kernel32. After a successful call the module stays open
 * and IsLoaded is true. If loading, lookup or the call fails, the constructor closes the handle
 * and IsLoaded is false. Dispose closes an open handle.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Diese Klasse lädt die native MAI Bibliothek (Windows, Linux oder MacOS)
/// und ruft deren GetMAILIB Funktion auf.
/// </summary>
public class MAI_LIBBER : IDisposable
{
    IntPtr m_hModule; // handle to dll module

    /// <summary>
    /// Cdecl matches how the native export is called: one pointer argument and an int result.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    unsafe delegate int delegateGetMAILIB(void* hMAILIB);

    delegateGetMAILIB GetMAILIB;

    /// <summary>
    /// Passed to dlopen combined as 2 | 8 = 10.
    /// </summary>
    static int RTLD_NOW = 2;
    static int RTLD_GLOBAL = 8;

    [DllImport("kernel32", EntryPoint = "FreeLibrary", SetLastError = true)]
    static extern bool FreeLibrary(IntPtr hModule);

    [DllImport("kernel32", EntryPoint = "GetProcAddress", SetLastError = true)]
    static extern IntPtr GetProcAddress(IntPtr hModule, [MarshalAs(UnmanagedType.LPStr)] string procedureName);

    [DllImport("kernel32", EntryPoint = "LoadLibrary", CharSet = CharSet.Ansi, SetLastError = true)]
    static extern IntPtr LoadLibrary([MarshalAs(UnmanagedType.LPStr)] string lpFileName);

    [DllImport("libdl", EntryPoint = "dlopen", CharSet = CharSet.Ansi, SetLastError = true)]
    static extern IntPtr dlopen(string filename, int flags);

    [DllImport("libdl", EntryPoint = "dlsym")]
    static extern IntPtr dlsym(IntPtr handle, string symbol);

    [DllImport("libdl", EntryPoint = "dlclose", CharSet = CharSet.Ansi, SetLastError = true)]
    static extern IntPtr dlclose(IntPtr handle);

    /// <summary>
    /// Lädt die Bibliothek und initialisiert die MAILIB Struktur
    /// </summary>
    /// <param name="Filename"></param>
    /// <param name="hMAILIB"></param>
    public unsafe MAI_LIBBER(string Filename, IMAILIB* hMAILIB)
    {
        OperatingSystem os = Environment.OSVersion;
        // On Mono, PlatformID.Unix is also reported for Linux, so both values select the libdl
        // path.
        bool isUnix = os.Platform == PlatformID.MacOSX || os.Platform == PlatformID.Unix;

        if (isUnix)
        {
            this.m_hModule = dlopen(Filename, RTLD_NOW | RTLD_GLOBAL);
        }
        else
        {
            this.m_hModule = LoadLibrary(Filename);
        }

        if (this.m_hModule != IntPtr.Zero)
        {
            IntPtr procAddress;
            if (isUnix)
            {
                procAddress = dlsym(this.m_hModule, "GetMAILIB");
            }
            else
            {
                procAddress = GetProcAddress(this.m_hModule, "GetMAILIB");
            }

            bool failed = true;
            if (procAddress != IntPtr.Zero)
            {
                this.GetMAILIB = (delegateGetMAILIB)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(delegateGetMAILIB));
                // Only a return value of 0 counts as success; any other value, or a missing
                // export, leaves failed true.
                int ret = this.GetMAILIB(hMAILIB);
                if (ret == 0)
                {
                    failed = false;
                }
            }

            // Bibliothek wieder freigeben, wenn sie nicht initialisiert werden konnte
            if (failed)
            {
                // Closing here zeroes m_hModule, which is how callers see IsLoaded as false after
                // a failed load.
                this.CloseHandle();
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
            return this.m_hModule != IntPtr.Zero;
        }
    }

    private void ReleaseNative()
    {
        this.CloseHandle();
        GC.SuppressFinalize(this);
    }

    private void CloseHandle()
    {
        OperatingSystem os = Environment.OSVersion;
        if (os.Platform == PlatformID.MacOSX || os.Platform == PlatformID.Unix)
        {
            dlclose(this.m_hModule);
        }
        else
        {
            FreeLibrary(this.m_hModule);
        }
        // Zeroing the handle makes IsLoaded false and keeps Dispose from closing the same handle
        // again.
        this.m_hModule = new IntPtr(0);
    }

    protected virtual void Dispose(bool AIfDisposing)
    {
        if (AIfDisposing)
        {
            this.ReleaseManaged();
        }
        // Runs whatever the value of AIfDisposing, so an open native handle is closed on both
        // paths.
        if (this.m_hModule != IntPtr.Zero)
        {
            this.ReleaseNative();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}
