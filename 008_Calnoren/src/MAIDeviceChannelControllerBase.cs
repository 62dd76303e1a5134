using System;
using System.Threading;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Calnoren
{
	/// <summary>
	/// MessmodusZähelr-Objekt der Haupt-Kanalliste
	/// </summary>
	public class MAIMeasurementChannelBase
	{

		/// <summary>
		/// für interne Zwecke - jeweilige MAIChannelControllerKlasse freigabe des Messmodusobjektes
		/// </summary>
		internal int	m_ChannelListNumber;
		/// <summary>
		/// für interne Zwecke - Messkanal der HW
		/// </summary>
		internal uint m_HWChannelNumber;
		/// <summary>
		/// interne Daten
		/// </summary>
		internal string m_MeasurementchannelCaption;
		/// <summary>
		/// interne Daten
		/// </summary>
		internal string m_MeasurementchannelUnit;
		/// <summary>
		/// Objekt Tag für benutzer
		/// </summary>
		internal Object m_TaggedObject;
		/// <summary>
		/// Gerät des Kanals
		/// </summary>
		internal MAIDevice m_Device;

		/// <summary>
		/// Ctor
		/// </summary>
		/// <param name="AIChannelListNumber">interner Wert</param>
		/// <param name="AIHWChannelNumber">Kanalnummer</param>
		/// <param name="AIDevice">Gerät des Moduls</param>
		internal MAIMeasurementChannelBase(int AIChannelListNumber, uint AIHWChannelNumber,
			MAIDevice AIDevice)
		{
			m_ChannelListNumber = AIChannelListNumber;
			m_HWChannelNumber = AIHWChannelNumber;
			m_Device =AIDevice;
		}
		/// <summary>
		/// Ugültig machen
		/// </summary>
		internal void Invalidate() { m_ChannelListNumber = -1; }
		/// <summary>
		/// gibt interen Messzähler des Moduls zurück
		/// </summary>
		public Int32 Value
		{
			get { return m_ChannelListNumber; }
		}
		/// <summary>
		/// gibt zurück, ob der Kanal gültig ist
		/// </summary>
		public System.Boolean IsValid
		{
			get {return m_ChannelListNumber >= 0; }
		}

		/// <summary>
		/// gibt sensors Gerät wieder
		/// </summary>
		public MAIDevice Device 
		{
			get { return m_Device; } 
		} 
		/// <summary>
		/// gibt sensors Kanalzähler des Moduls wieder
		/// </summary>
		public UInt32 HardwareChannelNumber 
		{
			get { return m_HWChannelNumber; } 
		} 
		/// <summary>
		/// gibt sensors Kanalzähler in dem Modul wieder
		/// </summary>
		public Int32 MeasurementChannelListNumber
		{
			get { return m_ChannelListNumber; } 
		} 
		/// <summary>
		/// wert/setzt Anzeigenamen eines Kanals
		/// </summary>
		public string Name
		{
			set { m_MeasurementchannelCaption = value; } 
			get { return m_MeasurementchannelCaption; } 
		} 
		/// <summary>
		/// wert/setzt Einheiten des Kanals
		/// </summary>
		public string Unit
		{
			set { m_MeasurementchannelUnit = value; } 
			get { return m_MeasurementchannelUnit; } 
		} 
		/// <summary>
		/// gibt Tag des Kanals
		/// </summary>
		public object Tag
		{
			set { m_TaggedObject = value; } 
			get { return m_TaggedObject; } 
		} 

	}

	
	
	/// <summary>
	/// Abstrakte Basisklasse f&uuml;r MAI-Daten und Modulekanalobjel&ouml;te .
	/// </summary>
	/// <remarks>
	/// Wird von allen weiteren Modulen verwendet<br/>
	/// </remarks>
	public abstract class MAIChannelControllerBase 
	{
        // used in locks
        private object LockObject;

        // must be implemented by children!!!!
		#region abstract
        /// <summary>
        /// create channel List
        /// </summary>
		protected abstract void CreateChannelList();
        /// <summary>
        /// must be implementd by children
        /// </summary>
        /// <param name="AINotificationLevel"></param>
        /// <param name="ARThisObjectNeedsAttention"></param>
        protected abstract System.Boolean IsNotficationLevelReached( UInt32 AINotificationLevel,out object ARThisObjectNeedsAttention );
		/// <summary>
		/// deletes Measurement Channels
		/// </summary>
		public abstract void DeleteMeasurementChannels();
		/// <summary>
		/// gets size of active message channel list ( not the hardware ! )
		/// </summary>
		public abstract UInt32 GetActiveChannelListSize();
		#endregion
        ////////////////////////////
		#region Threads

		/// <summary>
		/// notification threadobject, this is running in background until the measurement is deleted
		/// </summary>
        protected Thread m_NotificationThread;
		/// <summary>
		/// notification thread method
		/// </summary>
		private void  NotificationThreadMethod()
		{
			System.Boolean WantToExit = false;

            //thread is starting up... needs time...
            Monitor.Enter(LockObject);
			m_bThreadRunning = true;
            Monitor.Exit(LockObject);
			
			UInt32 NotificationLevel;
			object ThisObjectNeedsAttention=this;

			while( !WantToExit )
			{
				NotificationLevel = 0;
				//try to enter a lock
				Monitor.Enter(LockObject);

				//we need these values, so the locked object is free meanwhile...
				NotificationLevel		= m_NotificationLevel;
				WantToExit			= m_bThreadStopPending;

                //leave the lock... so other methods can change values... 
                Monitor.Exit(LockObject);

				//OK, now check for the notification criterion
				if( IsNotficationLevelReached( NotificationLevel , out ThisObjectNeedsAttention) && !WantToExit)
				{
					raise_ProcessDataBuffers(ThisObjectNeedsAttention, EventArgs.Empty );
				}
				else System.Threading.Thread.Sleep(1);
			}
            // now let us exit...
            Monitor.Enter(LockObject);
			m_bThreadRunning = false;
            Monitor.Exit(LockObject);
			return ;
		}

		/// <summary>
		/// uses invalidate on all measurement channels and ClearMeasurementChannels afterwards
		/// </summary>
		internal void InvalidateAndClearMeasurementChannels()
		{
			foreach(MAIMeasurementChannelBase OneChannel in m_MeasurementChannels)
                OneChannel.Invalidate();
			m_MeasurementChannels.Clear();
		}

        private Boolean m_bThreadStopPending = false;
        private Boolean m_bThreadRunning= false;


		/// <summary>
		/// checks if the notificationThread is still running
		/// </summary>
		internal System.Boolean IsNotificationThreadRunning()
		{
			System.Boolean WantToExit = false;
			//lock while checking the values, so they will not be set while checked.
			Monitor.Enter(LockObject);
			WantToExit = m_bThreadRunning;			
			Monitor.Exit(LockObject);
			return WantToExit ;
		}

		/// <summary>
		/// prüft, ob ein kanal in der Messliste benutzt ist
		/// </summary>
		/// <param name="AIChannelnumber">HW-Channelnumber</param>
		internal System.Boolean ActiveListContainsChannel( UInt32 AIChannelnumber )
		{
			foreach(MAIMeasurementChannelBase OneChannel in m_MeasurementChannels)
				if(OneChannel.m_HWChannelNumber == AIChannelnumber) return true;
			return false;
		}
		#endregion
        ////////////////////////////
		#region Attributes
		/// <summary>
		/// gerätedaten
		/// </summary>
		internal MAIDevice m_Device;
		/// <summary>
		/// kanaldaten
		/// </summary>
		internal List<MAIChannelBase> m_ExistingChannels;
		/// <summary>
		/// meßdaten
		/// </summary>
		internal List<MAIMeasurementChannelBase> m_MeasurementChannels;
		/// <summary>
		/// interne Daten
		/// </summary>
		internal UInt32 m_NotificationLevel;
		/// <summary>
		/// interne Daten
		/// </summary>
		internal DateTime m_dtMeasureStart;
		/// <summary>
		/// Zählerstand des letzten verarbeietten MEßpackets
		/// </summary>
		internal UInt64 m_LastProcessedBurst=0;
		/// <summary>
		/// Handler des Ereignisses für neue Daten
		/// </summary>
		internal MAIMeasurementBufferEvent eProcessDataBuffers;

		#endregion
        #region exported
		/// <summary>
		/// Konstruktor
		/// </summary>
		internal MAIChannelControllerBase( MAIDevice AIDevice )
		{
			m_Device = (MAIDevice) AIDevice;
			m_NotificationThread = null;
			m_NotificationLevel=0;
			m_bThreadStopPending=false;
			m_bThreadRunning=false;
			LockObject = new object();
			m_ExistingChannels = new List<MAIChannelBase>();
			m_MeasurementChannels = new List<MAIMeasurementChannelBase>();
			CreateChannelList();
		}
		/// <summary>
		/// starts the notifcation thread.
		/// causes processdatabuffer to be called when notifcation level is reached.				
		/// </summary>
		public void  StartNotificationThread()
		{
			if(m_NotificationThread!=null) StopNotificationThread();
			m_bThreadStopPending=false;
			m_NotificationThread = new System.Threading.Thread(new System.Threading.ThreadStart(NotificationThreadMethod));
			m_NotificationThread.Start();
		}
		/// <summary>
		/// stops the notificationthread
		/// </summary>
		public void  StopNotificationThread()
		{
			if (m_NotificationThread == null)
				return ;
			Monitor.Enter(LockObject);
				m_bThreadStopPending=true;
			Monitor.Exit(LockObject);

			DateTime StopTimeLimit;
			DateTime ActualTime = DateTime.Now;
			while (IsNotificationThreadRunning())
			{
				StopTimeLimit = ActualTime.AddSeconds(5);
				if (DateTime.Now >= StopTimeLimit)
					break;
				else
					Thread.Sleep(500);
			}

			m_NotificationThread.Abort();
			m_NotificationThread = null;
		}
		/// <summary>
		/// event for new data!
		/// </summary>
		public event MAIMeasurementBufferEvent ProcessDataBuffers
		{
			add { eProcessDataBuffers += value; }
			remove { eProcessDataBuffers -= value; }
		}
		/// <summary>
		/// raise event
		/// </summary>
		public void raise_ProcessDataBuffers( Object obj, EventArgs args)
		{
			MAIMeasurementBufferEvent handler = eProcessDataBuffers;
			if(handler!=null) handler( obj , args );
		}
		/// <summary>
		/// sets measurement buffer notification level and reinitializes notification events!
		/// </summary>
		public void SetMeasurementBufferNotificationLevel( UInt32 AINumberOfBursts )
		{
			Monitor.Enter(LockObject);
			m_NotificationLevel=AINumberOfBursts;
			Monitor.Exit(LockObject);
		}
		/// <summary>
		/// ClearProcessDataBufferEventHandlers
		/// </summary>
		/// <remarks>
		/// deletes all event handlerse while the measurement is running
		/// </remarks>
		public void ClearProcessDataBufferEventHandlers()
		{
			if(eProcessDataBuffers!=null)
			{
				Delegate[] inv = eProcessDataBuffers.GetInvocationList();
				for(int i=0;i<inv.Length;i++)
				{
					MAIMeasurementBufferEvent eh = (MAIMeasurementBufferEvent) inv[i];
					eProcessDataBuffers-= eh;			
				}
			}
		}
		/// <summary>
		/// gibt anzahl physischer Kanäle zurück
		/// </summary>
		public Int32 HardwareChannelCount
		{
			get
			{
				if(m_ExistingChannels==null) return 0;
				return m_ExistingChannels.Count;
			}
		}		
		/// <summary>
		/// gibt die aktuelle anzahl Meßkananle zurück
		/// </summary>
	public UInt32 MeasurementChannelsCount
		{
			get
			{
				return GetActiveChannelListSize();
			}
		}
		#endregion	
	}
	
}
