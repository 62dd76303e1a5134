using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
#if CRT_STARTUP // C++/CLI start-up runtime: its types and CRT entry points are not in the sources
using CrtImplementationDetails;
#endif
using NI_DDC_NET20_DLL;

internal partial class Module1
	{
#if CRT_STARTUP
	[FixedAddressValueType]
	internal static int DomainUninitialized;

	[FixedAddressValueType]
	internal static Progress.State InitializedVtables;

	[FixedAddressValueType]
	internal static bool IsDefaultDomain;

	[FixedAddressValueType]
	internal static Progress.State InitializedNative;

	[FixedAddressValueType]
	internal static int DomainInitialized;

	[FixedAddressValueType]
	internal static Progress.State InitializedPerProcess;

	[FixedAddressValueType]
	internal static Progress.State InitializedPerAppDomain;

	[FixedAddressValueType]
	internal static uint __exit_list_size_app_domain;

	[FixedAddressValueType]
	internal unsafe static delegate*<void>* __onexitbegin_app_domain;

	[FixedAddressValueType]
	internal unsafe static delegate*<void>* __onexitend_app_domain;

	[FixedAddressValueType]
	internal unsafe static void* LockHandle;

	[FixedAddressValueType]
	internal static int LockRefCount;

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static void* _getFiberPtrId();

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void _amsg_exit(int p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void __security_init_cookie();

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void Sleep(uint p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void ThrowModuleLoadException(string p0, Exception p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void ThrowModuleLoadException(string p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void Terminate();

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void ThrowNestedModuleLoadException(Exception p0, Exception p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void RegisterModuleUninitializer(EventHandler p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void _cexit();

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static void* _encode_pointer(void* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static void* _decode_pointer(void* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static void* _encoded_null();

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);
#endif

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_OpenFileEx(sbyte* p0, sbyte* p1, int p2, int** p3);

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_CreateFile(sbyte* p0, sbyte* p1, sbyte* p2, sbyte* p3, sbyte* p4, sbyte* p5, int** p6);

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_GetNumFileProperties(int* p0, uint* p1);

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_GetFileProperty(int* p0, sbyte* p1, void* p2, uint p3);

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_GetFilePropertyString(int* p0, sbyte* p1, sbyte* p2, uint p3);

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_GetFileStringPropertyLength(int* p0, sbyte* p1, uint* p2);

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_SetFilePropertyTimestampComponents(int* p0, sbyte* p1, uint p2, uint p3, uint p4, uint p5, uint p6, uint p7, double p8);

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_SetFilePropertyUInt8(int* p0, sbyte* p1, byte p2);

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_SetFilePropertyInt32(int* p0, sbyte* p1, int p2);

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_SetFilePropertyInt16(int* p0, sbyte* p1, short p2);

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_SetFilePropertyFloat(int* p0, sbyte* p1, float p2);

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_SetFilePropertyDouble(int* p0, sbyte* p1, double p2);

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_SetFilePropertyString(int* p0, sbyte* p1, sbyte* p2);

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_GetFilePropertyType(int* p0, sbyte* p1, DDCDataType* p2);

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_GetFilePropertyNameFromIndex(int* p0, uint p1, sbyte* p2, uint p3);

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_GetFilePropertyNameLengthFromIndex(int* p0, uint p1, uint* p2);

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_GetFilePropertyTimestampComponents(int* p0, sbyte* p1, uint* p2, uint* p3, uint* p4, uint* p5, uint* p6, uint* p7, double* p8, uint* p9);

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_GetNumChannelGroupProperties(int* p0, uint* p1);

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_GetChannelGroupProperty(int* p0, sbyte* p1, void* p2, uint p3);

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_GetChannelGroupPropertyString(int* p0, sbyte* p1, sbyte* p2, uint p3);

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_GetChannelGroupStringPropertyLength(int* p0, sbyte* p1, uint* p2);

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_SetChannelGroupPropertyTimestampComponents(int* p0, sbyte* p1, uint p2, uint p3, uint p4, uint p5, uint p6, uint p7, double p8);

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_SetChannelGroupPropertyUInt8(int* p0, sbyte* p1, byte p2);

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_SetChannelGroupPropertyInt32(int* p0, sbyte* p1, int p2);

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_SetChannelGroupPropertyInt16(int* p0, sbyte* p1, short p2);

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_SetChannelGroupPropertyFloat(int* p0, sbyte* p1, float p2);

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_SetChannelGroupPropertyDouble(int* p0, sbyte* p1, double p2);

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_SetChannelGroupPropertyString(int* p0, sbyte* p1, sbyte* p2);

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_GetChannelGroupPropertyType(int* p0, sbyte* p1, DDCDataType* p2);

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_GetChannelGroupPropertyNameFromIndex(int* p0, uint p1, sbyte* p2, uint p3);

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_GetChannelGroupPropertyNameLengthFromIndex(int* p0, uint p1, uint* p2);

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_GetChannelGroupPropertyTimestampComponents(int* p0, sbyte* p1, uint* p2, uint* p3, uint* p4, uint* p5, uint* p6, uint* p7, double* p8, uint* p9);

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_GetNumChannelProperties(int* p0, uint* p1);

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_GetChannelProperty(int* p0, sbyte* p1, void* p2, uint p3);

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_GetChannelPropertyString(int* p0, sbyte* p1, sbyte* p2, uint p3);

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_GetChannelStringPropertyLength(int* p0, sbyte* p1, uint* p2);

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_SetChannelPropertyTimestampComponents(int* p0, sbyte* p1, uint p2, uint p3, uint p4, uint p5, uint p6, uint p7, double p8);

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_SetChannelPropertyUInt8(int* p0, sbyte* p1, byte p2);

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_SetChannelPropertyInt32(int* p0, sbyte* p1, int p2);

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_SetChannelPropertyInt16(int* p0, sbyte* p1, short p2);

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_SetChannelPropertyFloat(int* p0, sbyte* p1, float p2);

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_SetChannelPropertyDouble(int* p0, sbyte* p1, double p2);

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_SetChannelPropertyString(int* p0, sbyte* p1, sbyte* p2);

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_GetChannelPropertyType(int* p0, sbyte* p1, DDCDataType* p2);

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_GetChannelPropertyNameFromIndex(int* p0, uint p1, sbyte* p2, uint p3);

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_GetChannelPropertyNameLengthFromIndex(int* p0, uint p1, uint* p2);

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_GetChannelPropertyTimestampComponents(int* p0, sbyte* p1, uint* p2, uint* p3, uint* p4, uint* p5, uint* p6, uint* p7, double* p8, uint* p9);

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_GetDataValues(int* p0, uint p1, uint p2, void* p3);

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_ReplaceDataValues(int* p0, uint p1, void* p2, uint p3);

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_GetDataValuesTimestampComponents(int* p0, uint p1, uint p2, uint* p3, uint* p4, uint* p5, uint* p6, uint* p7, uint* p8, double* p9, uint* p10);

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_SetDataValuesTimestampComponents(int* p0, uint* p1, uint* p2, uint* p3, uint* p4, uint* p5, uint* p6, double* p7, uint p8);

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_ReplaceDataValuesTimestampComponents(int* p0, uint p1, uint* p2, uint* p3, uint* p4, uint* p5, uint* p6, uint* p7, double* p8, uint p9);

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_AppendDataValuesTimestampComponents(int* p0, uint* p1, uint* p2, uint* p3, uint* p4, uint* p5, uint* p6, double* p7, uint p8);

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_SetDataValues(int* p0, void* p1, uint p2);

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_GetNumDataValues(int* p0, ulong* p1);

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_AppendDataValues(int* p0, void* p1, uint p2);

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_AddChannel(int* p0, DDCDataType p1, sbyte* p2, sbyte* p3, sbyte* p4, int** p5);

#if CRT_STARTUP
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static void delete(void* p0);
#endif

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_GetDataType(int* p0, DDCDataType* p1);

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_GetChannels(int* p0, int** p1, uint p2);

#if CRT_STARTUP
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static void* @new(uint p0);
#endif

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_GetNumChannels(int* p0, uint* p1);

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_AddChannelGroup(int* p0, sbyte* p1, sbyte* p2, int** p3);

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_SaveFile(int* p0);

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_GetChannelGroups(int* p0, int** p1, uint p2);

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_GetNumChannelGroups(int* p0, uint* p1);

#if CRT_STARTUP
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static void __CxxUnregisterExceptionObject(void* p0, int p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static int __CxxQueryExceptionSize();

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int __CxxDetectRethrow(void* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int __CxxRegisterExceptionObject(void* p0, void* p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);
#endif

	[DllImport(NILIBDDC)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int DDC_CloseFile(int* p0);

#if CRT_STARTUP
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsInDllMain()
	{
		// uint.MaxValue is the value meaning "not inside DllMain". Any other value is the reason
		// code of the call in progress.
		return __native_dllmain_reason != uint.MaxValue;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsInProcessAttach()
	{
		return __native_dllmain_reason == 1;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsInProcessDetach()
	{
		return __native_dllmain_reason == 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsInVcclrit()
	{
		return __native_vcclrit_reason != uint.MaxValue;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsSafeForManagedCode()
	{
		// uint.MaxValue in the dllmain reason means no DllMain call is in progress, so managed
		// code may run.
		if (__native_dllmain_reason == uint.MaxValue)
		{
			return true;
		}
		// A reason set by the vcclrit path also allows managed code, even inside DllMain.
		if (__native_vcclrit_reason != uint.MaxValue)
		{
			return true;
		}
		// Inside DllMain, managed code is allowed for every reason except process attach (1) and
		// process detach (0).
		return __native_dllmain_reason != 1 && __native_dllmain_reason != 0;
	}

	internal unsafe static int DoNothing(void* cookie)
	{
		// The call keeps the method from having an empty body. It has no other effect, and the
		// method always returns 0.
		GC.KeepAlive(2147483647);
		return 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool NeedsInitialization()
	{
		// The first part of the condition depends on per-process state, and the second part also
		// requires the native startup state to still be __uninitialized.
		return ew() && !cc || ex() && !ce && __native_startup_state == __enative_startup_state.__uninitialized;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool NeedsUninitialization()
	{
		return cd;
	}

	internal static void InitializeDomainInitialized()
	{
		DomainInitialized = 0;
	}

	internal static void InitializeDomainUninitialized()
	{
		DomainUninitialized = 0;
	}

	internal static void InitializeIsDefaultDomain()
	{
		IsDefaultDomain = false;
	}

	internal static void InitializeInitializedPerProcess()
	{
		InitializedPerProcess = Progress.State.Uninitialized;
	}

	internal static void InitializeInitializedNative()
	{
		InitializedNative = Progress.State.Uninitialized;
	}

	internal static void InitializeInitializedPerAppDomain()
	{
		InitializedPerAppDomain = Progress.State.Uninitialized;
	}

	internal static void InitializeInitializedVtables()
	{
		InitializedVtables = Progress.State.Uninitialized;
	}

	/// <summary>
	/// The message is stored before the work starts so that a failure inside it is reported as a
	/// default-appdomain failure.
	/// </summary>
	internal unsafe static void InitializeDefaultAppDomain(LanguageSupport* support)
	{
		SetStringRoot((IntPtr*)support, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		fa();
	}

	[DebuggerStepThrough]
	internal unsafe static void InitializeUninitializer(LanguageSupport* support)
	{
		// From here on, a load failure is reported as an unload-event registration failure.
		SetStringRoot((IntPtr*)support, "The C++ module failed to load during registration for the unload events.\n");
		// DomainUnload is registered as the handler and relies on DomainInitialized being nonzero
		// before it does any work.
		RegisterModuleUninitializer(DomainUnload);
	}

	internal static void UninitializeAppDomain()
	{
		_app_exit_callback();
	}

	/// <summary>
	/// The order matters: the process exit callbacks run first, then the CRT is shut down with
	/// _cexit, and only after that is the startup state reset so that a later load can initialize
	/// again.
	/// </summary>
	internal unsafe static int UninitializeDefaultDomain(void* cookie)
	{
		_exit_callback();
		cc = false;
		// _cexit runs only when the flag tested here is set, and the flag is cleared right
		// afterwards, so CRT shutdown happens at most once per set.
		if (cn)
		{
			_cexit();
			__native_startup_state = __enative_startup_state.__uninitialized;
			cn = false;
		}
		ce = false;
		return 0;
	}

	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[PrePrepareMethod]
	internal static void DomainUnload(object source, EventArgs arguments)
	{
		// The exchange lets only the first unload callback for a domain that finished initializing
		// get through, so later or repeated callbacks do nothing and the counter below is never
		// decremented twice for one domain.
		if (DomainInitialized != 0 && Interlocked.Exchange(ref DomainUninitialized, 1) == 0)
		{
			// The result is taken before the app-domain exit callbacks run, so the code after them
			// knows whether this was the last domain without reading the counter again.
			bool lastDomain = Interlocked.Decrement(ref cf) == 0;
			_app_exit_callback();
			// Per-process teardown runs only when the decrement reached zero, and only after this
			// domain's exit callbacks have finished.
			if (lastDomain)
			{
				fr();
			}
		}
	}

	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[DebuggerStepThrough]
	internal unsafe static void Cleanup(LanguageSupport* support, Exception innerException)
	{
		try
		{
			// This mirrors DomainUnload: decrement first, run the app-domain exit callbacks, then
			// do per-process teardown only if this was the last domain.
			bool lastDomain = Interlocked.Decrement(ref cf) == 0;
			UninitializeAppDomain();
			if (lastDomain)
			{
				fr();
			}
		}
		catch (Exception exception)
		{
			// A failure during cleanup is reported together with the load failure that caused it,
			// so the first error is still there to see.
			ThrowNestedModuleLoadException(innerException, exception);
		}
		catch
		{
			// This handles exceptions that do not derive from Exception. The inner exception is
			// passed as null because nothing more is known about it.
			ThrowNestedModuleLoadException(innerException, null);
		}
	}

	[DebuggerStepThrough]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal unsafe static void Initialize(LanguageSupport* support)
	{
		bool counted = false;
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			SetStringRoot((IntPtr*)support, "The C++ module failed to load.\n");
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
			}
			finally
			{
				// The increment sits in a finally block inside a constrained region so it cannot
				// be cut off by a thread abort once it starts, and counted is set with it. The
				// catch blocks rely on this pairing to decide whether Cleanup must undo the
				// increment.
				Interlocked.Increment(ref cf);
				counted = true;
			}
			// Any exception from here on has to be paired with the decrement in Cleanup, which is
			// why counted is already true by this point.
			fo(support);
		}
		catch (Exception exception)
		{
			// Cleanup runs only when the increment has taken place, so a failure before it cannot
			// drive the counter below its true value.
			if (counted)
			{
				Cleanup(support, exception);
			}
			// The message comes from the string root. Each startup stage overwrites it with
			// SetStringRoot, so the text names the last stage entered before the failure.
			ThrowModuleLoadException(GetStringRoot((IntPtr*)support), exception);
		}
		catch
		{
			if (counted)
			{
				Cleanup(support, null);
			}
			ThrowModuleLoadException(GetStringRoot((IntPtr*)support), null);
		}
	}

	internal unsafe static LanguageSupport* ConstructLanguageSupport(LanguageSupport* support)
	{
		CreateStringRoot((IntPtr*)support);
		return support;
	}

	internal unsafe static void DestructLanguageSupport(LanguageSupport* support)
	{
		FreeStringRoot((IntPtr*)support);
	}

	[DebuggerStepThrough]
	internal unsafe static IntPtr* CreateStringRoot(IntPtr* root)
	{
		// The handle starts with a null target and is filled in later by SetStringRoot. It must be
		// freed with FreeStringRoot, or the handle leaks.
		System.IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(null));
		*root = handle;
		return root;
	}

	[DebuggerStepThrough]
	internal unsafe static void FreeStringRoot(IntPtr* root)
	{
		// FromIntPtr expects a handle made by CreateStringRoot. After Free, the slot is zeroed so
		// that a stale handle value is not left behind in it.
		System.Runtime.InteropServices.GCHandle handle = GCHandle.FromIntPtr(*root);
		handle.Free();
		*root = IntPtr.Zero;
	}

	[DebuggerStepThrough]
	internal unsafe static IntPtr* SetStringRoot(IntPtr* root, string message)
	{
		// Only the target is replaced; the handle itself stays the same. The caller's pointer is
		// returned so calls can be chained.
		System.Runtime.InteropServices.GCHandle handle = GCHandle.FromIntPtr(*root);
		handle.Target = message;
		return root;
	}

	internal unsafe static string GetStringRoot(IntPtr* root)
	{
		System.Runtime.InteropServices.GCHandle handle = GCHandle.FromIntPtr(*root);
		// The target is null until SetStringRoot has been called.
		return (string)handle.Target;
	}

	[DebuggerStepThrough]
	internal unsafe static ValueType GetLockHandle()
	{
		// A null LockHandle means no lock object exists yet, and null is returned instead of a
		// handle. Otherwise the result is a boxed GCHandle.
		if (LockHandle != null)
		{
			nint handle = new System.IntPtr(LockHandle);
			return GCHandle.FromIntPtr(handle);
		}
		return null;
	}

	[DebuggerStepThrough]
	internal unsafe static void SetLockObject(object value)
	{
		LockHandle = null;
		gd(value);
	}

	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsLockInitialized()
	{
		return ge() != null;
	}

	[DebuggerStepThrough]
	internal unsafe static void ConstructLock()
	{
		// The lock object is created only on the first construct. Later calls only increase the
		// reference count, so every ConstructLock must be matched by one DestructLock or
		// UninitializeLock.
		if (!IsLockInitialized())
		{
			object lockObject = new object();
			LockHandle = null;
			gd(lockObject);
			// The count is reset here and incremented right after, so a freshly created lock
			// starts with a count of 1.
			LockRefCount = 0;
		}
		LockRefCount = LockRefCount + 1;
	}

	[DebuggerStepThrough]
	internal static void DestructLock()
	{
		LockRefCount = LockRefCount - 1;
		// The lock object is released only when the last reference is gone.
		if (LockRefCount == 0)
		{
			gf();
		}
	}

	[DebuggerStepThrough]
	internal static void EnterLock()
	{
		// EnterLock and ExitLock assume the lock has been constructed. The Try variants check
		// first and return false when there is no lock.
		Monitor.Enter(ge());
	}

	[DebuggerStepThrough]
	internal static void ExitLock()
	{
		Monitor.Exit(ge());
	}

	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryEnterLock()
	{
		bool entered = false;
		if (IsLockInitialized())
		{
			// Callers should pair a true result here with TryExitLock.
			Monitor.Enter(ge());
			entered = true;
		}
		return entered;
	}

	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryExitLock()
	{
		bool exited = false;
		if (IsLockInitialized())
		{
			Monitor.Exit(ge());
			exited = true;
		}
		return exited;
	}

	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool InitializeLock()
	{
		ConstructLock();
		// The result is true when a lock exists after the construct, and the callers below
		// allocate their exit tables only in that case.
		return IsLockInitialized();
	}

	[DebuggerStepThrough]
	internal static void UninitializeLock()
	{
		LockRefCount = LockRefCount - 1;
		if (LockRefCount == 0)
		{
			gf();
		}
	}

	[DebuggerStepThrough]
	internal unsafe static int _initatexit_m()
	{
		// The result is 0 when the lock could not be set up, and in that case nothing is
		// allocated.
		int result = 0;
		if (InitializeLock())
		{
			// 128 bytes hold 32 entries of 4 bytes each on a 32-bit process, which matches the 32
			// stored as the capacity. The start pointer is stored encoded, and the end pointer
			// starts equal to it, meaning the table is empty.
			System.IntPtr buffer = Marshal.AllocHGlobal(128);
			cs = (delegate*<void>*)_encode_pointer(buffer.ToPointer());
			ct = cs;
			// The capacity is counted in entries, not bytes.
			cr = 32u;
			result = 1;
		}
		return result;
	}

	[DebuggerStepThrough]
	internal unsafe static int _initatexit_app_domain()
	{
		if (InitializeLock())
		{
			// This table has the same layout as the process table: 128 bytes, 32 entries, stored
			// encoded, begin equal to end when empty.
			System.IntPtr buffer = Marshal.AllocHGlobal(128);
			__onexitbegin_app_domain = (delegate*<void>*)_encode_pointer(buffer.ToPointer());
			__onexitend_app_domain = __onexitbegin_app_domain;
			__exit_list_size_app_domain = 32u;
		}
		// The result is always 1, even when the lock was not set up and the table was not
		// allocated.
		return 1;
	}

	[DebuggerStepThrough]
	internal static ModuleHandle GetThisModuleHandle()
	{
		return typeof(ThisModule).Module.ModuleHandle;
	}

	[DebuggerStepThrough]
	internal unsafe static delegate*<void*> ResolveFunctionPointer(delegate*<void*> methodToken)
	{
		System.IntPtr functionPointer;
		System.RuntimeMethodHandle methodHandle;
		System.ModuleHandle moduleHandle = GetThisModuleHandle();
		// The value passed in is a metadata method token of this module rather than a callable
		// address. It is resolved through the module handle, and the JIT-compiled entry point is
		// returned.
		methodHandle = moduleHandle.ResolveMethodHandle((int)(void*)methodToken);
		functionPointer = methodHandle.GetFunctionPointer();
		return (delegate*<void*>)functionPointer.ToPointer();
	}
#endif

	internal static void CheckError(DDCError AICode)
	{
		// Any code other than DDC_NoError becomes a plain Exception whose message is the library's
		// text for that code. Warnings are therefore treated as errors too.
		if (AICode != DDCError.DDC_NoError)
		{
			throw new Exception(NI_DDC.ErrorCodeToString(AICode));
		}
	}

	internal static void CheckError(int AICode)
	{
		// The int overload lets raw native return codes be passed straight in. Codes outside the
		// enum still reach ErrorCodeToString unchanged.
		CheckError((DDCError)AICode);
	}

	internal unsafe static StringToCharA* CreateAnsiString(StringToCharA* target, string text)
	{
		// The text is copied into unmanaged memory as a NUL-terminated ANSI string. Characters
		// outside the current ANSI code page are replaced. The memory must be released with
		// FreeAnsiString.
		System.IntPtr ansi = Marshal.StringToHGlobalAnsi(text);
		*(IntPtr*)target = ansi;
		return target;
	}

	internal unsafe static void FreeAnsiString(StringToCharA* target)
	{
		// This must be called exactly once for each CreateAnsiString. Pointers taken from
		// GetAnsiChars become invalid after this call.
		Marshal.FreeHGlobal(*(IntPtr*)target);
	}

	internal unsafe static sbyte* GetAnsiChars(StringToCharA* target)
	{
		// The returned pointer refers into the HGlobal block and stays valid only until
		// FreeAnsiString.
		sbyte* chars = *(sbyte**)target;
		return chars;
	}

	/// <summary>
	/// The file, group, channel and property checks behave the same as CheckError. The separate
	/// names only mark where a call was made.
	/// </summary>
	internal static void CheckFileError(DDCError AICode)
	{
		if (AICode != DDCError.DDC_NoError)
		{
			throw new Exception(NI_DDC.ErrorCodeToString(AICode));
		}
	}

	internal static void CheckFileError(int AICode)
	{
		CheckFileError((DDCError)AICode);
	}

	internal static void CheckGroupError(DDCError AICode)
	{
		if (AICode != DDCError.DDC_NoError)
		{
			throw new Exception(NI_DDC.ErrorCodeToString(AICode));
		}
	}

	internal static void CheckGroupError(int AICode)
	{
		CheckGroupError((DDCError)AICode);
	}

	internal static void CheckChannelError(DDCError AICode)
	{
		if (AICode != DDCError.DDC_NoError)
		{
			throw new Exception(NI_DDC.ErrorCodeToString(AICode));
		}
	}

	internal static void CheckChannelError(int AICode)
	{
		CheckChannelError((DDCError)AICode);
	}

	internal static void CheckPropertyError(DDCError AICode)
	{
		if (AICode != DDCError.DDC_NoError)
		{
			throw new Exception(NI_DDC.ErrorCodeToString(AICode));
		}
	}

	internal static void CheckPropertyError(int AICode)
	{
		CheckPropertyError((DDCError)AICode);
	}

	internal static int GetTypeSize(DDCDataType AIProptype)
	{
		int size;
		switch (AIProptype)
		{
		case DDCDataType.DDC_Int16:
			size = 2;
			break;
		case DDCDataType.DDC_Int32:
		case DDCDataType.DDC_Float:
			size = 4;
			break;
		case DDCDataType.DDC_Double:
			size = 8;
			break;
		case DDCDataType.DDC_UInt8:
			size = 1;
			break;
		default:
			// Types not listed here get size 0.
			size = 0;
			break;
		}
		return size;
	}

	internal unsafe static object GetPropertyValue(DDCDataType AIProptype, byte* AIPropVal)
	{
		object value;
		float floatValue;
		double doubleValue;
		int intValue;
		short shortValue;
		byte byteValue;
		// Every view of the buffer is read before the type is known, and the switch only chooses
		// which view to box.
		byteValue = *AIPropVal;
		shortValue = *(short*)AIPropVal;
		intValue = *(int*)AIPropVal;
		doubleValue = *(double*)AIPropVal;
		floatValue = *(float*)AIPropVal;
		switch (AIProptype)
		{
		case DDCDataType.DDC_Int16:
			value = shortValue;
			break;
		case DDCDataType.DDC_Int32:
			value = intValue;
			break;
		case DDCDataType.DDC_UInt8:
			value = byteValue;
			break;
		case DDCDataType.DDC_Float:
			value = floatValue;
			break;
		case DDCDataType.DDC_Double:
			value = doubleValue;
			break;
		default:
			// Types without a case here, such as strings and timestamps, produce null, and callers
			// must read those through their own calls.
			value = null;
			break;
		}
		return value;
	}

	/// <summary>
	/// The arguments are copied into static fields, so concurrent callers overwrite each other's
	/// values. The last argument is fractional milliseconds, stored as a double.
	/// </summary>
	internal static void SetTimestampComponents(uint AIYear, uint AIMonth, uint AIDay, uint AIHour, uint AIMinute, uint AISecond, double AIMilliSecond)
	{
		TimestampYear = AIYear;
		TimestampMonth = AIMonth;
		TimestampDay = AIDay;
		TimestampHour = AIHour;
		TimestampMinute = AIMinute;
		TimestampSecond = AISecond;
		TimestampMilliSecond = AIMilliSecond;
	}
}
