/*
 * Runs a processing callback on the thread pool over a private unmanaged copy of each incoming
 * buffer, one call at a time. CreateThreadpoolTask waits on an auto-reset event that starts
 * signaled, copies the data with the platform's memcpy, and queues Process. Process calls the
 * delegate and signals the event in its finally block, which lets the next copy proceed.
 * m_instances counts queued work so ReleaseBuffer can wait for it before freeing the memory.
 */
using System;
using System.Threading;
using System.Runtime.InteropServices;
using System.Diagnostics;

class UnmanagedBufferProcessorThread : IDisposable
{
    private unsafe delegate void* memcpyDelegate(void* dest, void* src, int count);

    private IntPtr m_unmanagedBuffer;
    private int m_iBufferLength;
    private AutoResetEvent m_tpWaitHandle;
    private WaitHandle[] m_tpHandleArray;
    private UnmanagedBufferProcessorDelegate m_ProcessingMethod;
    private int m_instances;
    /// <summary>
    /// Chosen in the constructor: libc on Unix and macOS, msvcrt otherwise.
    /// </summary>
    private memcpyDelegate memcpy;

    [DllImport("msvcrt.dll", EntryPoint = "memcpy", CallingConvention = CallingConvention.Cdecl)]
    private static extern unsafe void* memcpyWIN(void* dest, void* src, int count);

    [DllImport("libc", EntryPoint = "memcpy")]
    private static extern unsafe void* memcpyUNIX(void* dest, void* src, int count);


    private static void ThreadPoolTask(Object caller)
    {
        ((UnmanagedBufferProcessorThread)caller).Process();
    }

    private unsafe void Process()
    {
        try
        {
            if (m_ProcessingMethod != null)
                m_ProcessingMethod((byte*)m_unmanagedBuffer.ToPointer(), m_iBufferLength);
            m_iBufferLength = 0;
        }
        finally
        {
            m_tpWaitHandle.Set();
            Interlocked.Decrement(ref m_instances);
        }
    }
    public unsafe UnmanagedBufferProcessorThread(int AIBufferSize, UnmanagedBufferProcessorDelegate AIProcessingMethod)
    {
        // Fixed capacity: every AILength passed to CreateThreadpoolTask must not exceed this size.
        m_unmanagedBuffer = Marshal.AllocHGlobal(AIBufferSize);
        m_ProcessingMethod = AIProcessingMethod;
        // Starts signaled so the first CreateThreadpoolTask does not block.
        m_tpWaitHandle = new AutoResetEvent(true);
        m_tpHandleArray = new WaitHandle[] { m_tpWaitHandle };
        m_instances = 0;

        OperatingSystem os = Environment.OSVersion;
        if (os.Platform == PlatformID.Unix || os.Platform == PlatformID.MacOSX)
            this.memcpy = memcpyUNIX;
        else
            this.memcpy = memcpyWIN;
    }

    private void ReleaseBuffer()
    {
        if (m_unmanagedBuffer == IntPtr.Zero)
            return;
        // Polls every 20 ms until no queued Process call remains, so the buffer is not freed while
        // the callback is using it.
        while (Thread.VolatileRead(ref m_instances) > 0)
            Thread.Sleep(20);
        m_ProcessingMethod = null;
        Marshal.FreeHGlobal(m_unmanagedBuffer);
        m_unmanagedBuffer = IntPtr.Zero;
        // Signals the event so that a caller blocked in CreateThreadpoolTask wakes, sees the null
        // delegate and returns.
        m_tpWaitHandle.Set();
    }

    public unsafe void CreateThreadpoolTask(byte* AIData, int AILength)
    {
        // Consumes the auto-reset signal, blocking until the previous Process has finished with
        // the shared buffer.
        WaitHandle.WaitAll(m_tpHandleArray);

        if (m_ProcessingMethod == null)
            return;

        if (m_unmanagedBuffer != IntPtr.Zero)
        {
            this.memcpy(m_unmanagedBuffer.ToPointer(), AIData, AILength);
            m_iBufferLength = AILength;
            // Incremented before queuing, so ReleaseBuffer cannot miss work that has not started
            // yet.
            Interlocked.Increment(ref m_instances);
            ThreadPool.QueueUserWorkItem(ThreadPoolTask, this);
        }
    }

    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
            ReleaseBuffer();
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}
