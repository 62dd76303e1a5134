/*
 * Copies each incoming native data block into one private unmanaged buffer and hands it to a
 * processing delegate on a thread-pool thread, one block at a time. An auto-reset event acts as a
 * gate: CreateThreadpoolTask waits on it before overwriting the buffer, and Process sets it when
 * the callback ends. An interlocked counter tracks running Process calls so that Shutdown can wait
 * for them before freeing the buffer. The memcpy delegate is bound once, at construction, to the C
 * runtime of the current platform.
 */
using System;

internal unsafe class UnmanagedBufferProcessorThread : IDisposable
{
   IntPtr                        m_unmanagedBuffer;
   Int32                         m_iBufferLength;
   System.Threading.AutoResetEvent m_tpWaitHandle;
   System.Threading.WaitHandle[] m_tpHandleArray;




   UnmanagedBufferProcessorDelegate m_ProcessingMethod;

   private Int32 m_instances;

   private memcpyDelegate memcpy;



   static void ThreadPoolTask( Object caller )
   {
      ( (UnmanagedBufferProcessorThread) caller ).Process();
   }

   private void Process( )
   {
      System.Threading.Interlocked.Increment( ref m_instances );

      try
      {
         if ( m_ProcessingMethod != null )
            m_ProcessingMethod.Invoke( (byte*)m_unmanagedBuffer.ToPointer() , m_iBufferLength );
         // Resetting the length marks the buffer content as consumed before the gate reopens.
         m_iBufferLength = 0;
      }
      finally
      {
         // Runs in finally so that a throwing callback still releases the next caller blocked in
         // CreateThreadpoolTask.
         m_tpWaitHandle.Set();
         System.Threading.Interlocked.Decrement( ref m_instances );
      }
   }

   
   /// <summary>Konstruktor</summary>
   /// <param name="AIBufferSize">Größe des Puffers in Bytes</param>
   public UnmanagedBufferProcessorThread( Int32 AIBufferSize , UnmanagedBufferProcessorDelegate AIProcessingMethod )
   {
      m_unmanagedBuffer       = System.Runtime.InteropServices.Marshal.AllocHGlobal( AIBufferSize );

      m_ProcessingMethod      = AIProcessingMethod;
      
      // Created signaled so the first CreateThreadpoolTask call passes the gate without waiting.
      m_tpWaitHandle          = new System.Threading.AutoResetEvent( true );

      m_tpHandleArray         = new System.Threading.WaitHandle[]{ m_tpWaitHandle };

      m_instances             = 0;
      
      OperatingSystem _OS = Environment.OSVersion;
      if ( (_OS.Platform == PlatformID.MacOSX) || (_OS.Platform == PlatformID.Unix) )
      {
         memcpy = new memcpyDelegate( memcpyUNIX );
      }
      else
      {
         memcpy = new memcpyDelegate( memcpyWIN );
      }

    }

   void Shutdown( )
   {
      if ( m_ProcessingMethod != null )
         m_tpWaitHandle.WaitOne();
      // Polls every 20 ms until every queued Process call has left its finally block.
      while ( System.Threading.Interlocked.CompareExchange( ref m_instances , 0 , 0 ) > 0 ){
         System.Threading.Thread.Sleep(20);
      }
      m_ProcessingMethod = null;
      System.Runtime.InteropServices.Marshal.FreeHGlobal(m_unmanagedBuffer);
      m_unmanagedBuffer = IntPtr.Zero;
      // Reopens the gate so any caller still blocked in CreateThreadpoolTask wakes up, finds the
      // null delegate and returns without touching the freed buffer.
      m_tpWaitHandle.Set();
   }

   private delegate void* memcpyDelegate(void *dest, void *src, int count);

   public  void CreateThreadpoolTask( byte* AIData , Int32 AILength )
   {
      // Blocks until the previous callback has finished; the auto-reset event then drops back to
      // unsignaled for this call.
      System.Threading.WaitHandle.WaitAll( m_tpHandleArray );

      if ( m_ProcessingMethod == null )
         return;

      if ( m_unmanagedBuffer != IntPtr.Zero )
      {
         // AILength must not exceed the AIBufferSize given to the constructor.
         memcpy( m_unmanagedBuffer.ToPointer() , AIData , AILength );
         m_iBufferLength = AILength;
         System.Threading.ThreadPool.QueueUserWorkItem( new System.Threading.WaitCallback( ThreadPoolTask ) , this );
      }

   }
   

#region Implementierung von IDisposable

   protected virtual void Dispose( [System.Runtime.InteropServices.MarshalAs( System.Runtime.InteropServices.UnmanagedType.U1)]Boolean AIDisposing )
   {
      if ( AIDisposing )
      {
         Shutdown( );
      }
   }

   /// <summary>IDisposable.Dispose</summary>
   public void Dispose( )
   {
      Dispose( true );
      GC.SuppressFinalize( this );
   }

#endregion



   [System.Runtime.InteropServices.DllImport ("msvcrt.dll" , EntryPoint="memcpy" , CallingConvention= System.Runtime.InteropServices.CallingConvention.Cdecl)]
   [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.ForwardRef)]
   static extern void* memcpyWIN ( void* dest, void* src, Int32 count);

   [System.Runtime.InteropServices.DllImport("libc", EntryPoint="memcpy")]
   [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.ForwardRef)]
   static extern void* memcpyUNIX ( void* dest, void* src, Int32 count);
}
