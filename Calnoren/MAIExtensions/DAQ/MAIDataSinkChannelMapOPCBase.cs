/*
 * Specializes the generic channel map with object containers and integer tag targets for an OPC
 * server, and adds a background loop that pushes values to that server at a fixed interval.
 * Subclasses supply connection handling, value writes and the actual push; Attach starts the loop,
 * Detach stops it and pushes once more, and Dispose closes the connection. m_ServerTags has to be
 * assigned before either getter runs, since both read its Count.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Calnoren.MAIExtensions.DAQ
{
  public abstract class MAIDataSinkChannelMapOPCBase : MAIDataSinkChannelMap<Object, int, Object, int>, 
                                                       IDisposable
  {
    #region Attributes
    internal Thread m_ServerUpdateThread;
    internal uint m_ServerUpdateRate;
    /// <summary>
    /// Both getters copy from here; the name and type arrays line up index by index because a
    /// Dictionary enumerates Keys and Values in the same order.
    /// </summary>
    internal Dictionary<string, Type> m_ServerTags;
    #endregion Attributes

    #region Abstract Methods
    internal abstract void OpenConnection();
    internal abstract void CloseConnection();
    internal abstract void UpdateServer();
    internal abstract void SetValue(int AITag, object AIValue);
    #endregion Abstract Methods

    #region Constructors
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="AIUpdateRate">Update rate of the server outputs in milliseconds.</param>
    internal MAIDataSinkChannelMapOPCBase(uint AIUpdateRate)
    {
      this.m_ServerUpdateRate = AIUpdateRate;
      this.m_ServerUpdateThread = null;
    }
    #endregion Constructors

    #region Properties
    #endregion Properties

    #region Methods
    public string[] GetWritableNodeNames()
    {
      string[] NodeNames = new string[this.m_ServerTags.Count];

      this.m_ServerTags.Keys.CopyTo(NodeNames, 0);

      return NodeNames;
    }

    public Type[] GetWritableNodeTypes()
    {
      Type[] NodeTypes = new Type[this.m_ServerTags.Count];

      this.m_ServerTags.Values.CopyTo(NodeTypes, 0);

      return NodeTypes;
    }

    /// <summary>
    /// Starts the thread that hands the values set by the target to the server every
    /// m_ServerUpdateRate milliseconds.
    /// </summary>
    internal void Attach()
    {
      this.m_ServerUpdateThread = new Thread(() =>
      {
        try
        {
          while (true)
          {
            // Sleeping before each push means the first update happens one full interval after
            // Attach, for example 500 ms with a rate of 500.
            Thread.Sleep((int)this.m_ServerUpdateRate);
            this.UpdateServer();
          }
        }
        catch (ThreadInterruptedException)
        {
        }
      });
      // As a background thread the loop does not keep the process alive if Detach is never called.
      this.m_ServerUpdateThread.IsBackground = true;
      this.m_ServerUpdateThread.Start();
    }

    /// <summary>
    /// Stops the update thread and hands the last values to the server.
    /// </summary>
    internal void Detach()
    {
      if (this.m_ServerUpdateThread != null)
      {
        // Interrupt makes the blocked Sleep throw ThreadInterruptedException, which the loop
        // catches to end; Join then waits, so the final UpdateServer below never overlaps a loop
        // update.
        this.m_ServerUpdateThread.Interrupt();
        this.m_ServerUpdateThread.Join();
        this.m_ServerUpdateThread = null;
        this.UpdateServer();
      }
    }

    protected virtual void Dispose(bool Param_True)
    {
      if (Param_True)
      {
        this.CloseConnection();
      }
    }

    public void Dispose()
    {
      this.Dispose(true);

      GC.SuppressFinalize(this);
    }
    #endregion Methods

    #region Events
    #endregion Events
  }
}
