using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;

using Calnoren.MAITransportClasses;

namespace Calnoren
{
	/// <summary>
	/// Klasse, mit der auf die Geräte zugegriffen wird.
	/// </summary>
	public partial class MAI : IDisposable
	{

		private static MAIDeviceList m_Devicelist = null;
		private static IDevicePool m_ThePool;
		private static bool m_bPoolBool;

		internal static bool m_bCreatePCIAsMemoryMapped = true;
		internal static int s_LastErrorNumber;
		internal static string s_LastErrorString = "unknown error";
		internal static string s_GPCISearchPath;
        internal unsafe void* hDevPool;

		static MAI()
		{
			s_GPCISearchPath = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			loadMAILIB();
		}

		private void KeepNativeLibraryAlive()
		{
			if (MAINative.g_mailibber != null)
				GC.KeepAlive(MAINative.g_mailibber);
		}

		/// <summary>
		/// get a device pool
		/// </summary>
		internal static IDevicePool getDevicePool( bool Init )
		{
			if(Init&&!m_bPoolBool)
			{
				m_bPoolBool=true;
				m_ThePool.Init();
			}
    	  return m_ThePool;
		}
		/// <summary>
		/// internal function to get error description
		/// </summary>
		internal static string GetErrorDescription()
		{
			return s_LastErrorString;
		}
		#region public functions

		/// <summary>
		/// gibt den letzten Fehler der .NET-MAI-Klassenfunktionen zurück
		/// </summary>
		public static int GetLastError()
		{
				return s_LastErrorNumber;
		}
		
		/// <summary>
		/// gibt die Version als String zurück
		/// </summary>
		public static string GetAssemblyVersion()
		{
			//get and parse assemblyversion
			Assembly MAIAssembly = Assembly.GetExecutingAssembly();
			return MAIAssembly.GetName().Version.ToString();
		}

		/// <summary>
		/// Gibt eine Liste von Karten zurück die aktuell verfügbar sind
		/// </summary>
		public static System.Collections.Generic.List<MAIDevice> GetDeviceList()
		{
			return MAIDeviceList.GetDevices();
		}

        public static List<string> GetDeviceCreationErrorMessages()
        {

            if (m_Devicelist == null)
            {
                return new List<string>();
            }
            else
            {
                return MAIDeviceList.GetDeviceCreationErrorMessages();
            }
        }


				/// <summary>
		/// gibt die mit der angegebenen seriennummer Gerät zurück
		/// </summary>
		public static MAIDevice GetDeviceBySerialNumber(string AISerialNumber)
		{
			if(String.IsNullOrEmpty(AISerialNumber))
			{
				s_LastErrorNumber = (int) errTypes.E_FAIL;
                s_LastErrorString = MCErrorStrings.ToLocalizedString(s_LastErrorNumber);
				throw new ArgumentNullException("AISerialNumber");
			}
			if(m_Devicelist==null)
			{
				m_Devicelist = new MAIDeviceList();
				MAIDeviceList.GetDevices();
			}
			try
			{
				for(int i = 0 ; i < m_Devicelist.Count ; i++ ) 
				{
					if(m_Devicelist[i].Info.SerialNumber.Equals(AISerialNumber)) return m_Devicelist[i];
				}
			}
			catch(Exception)
			{
				s_LastErrorNumber = (int) errTypes.E_FAIL;
				s_LastErrorString = MCErrorStrings.ToLocalizedString(s_LastErrorNumber);
				return null;
			}
			return null;
		}

		
		/// <summary>
		/// gibt das Gerät mit dem Index in der Liste zurück
		/// </summary>
		public static MAIDevice GetDeviceByIndex(int AIDeviceIndex)
		{
			if(AIDeviceIndex<0) return null;
			return GetDeviceByIndex((UInt32) AIDeviceIndex);
		}
		/// <summary>
		/// gibt das Gerät mit dem Index in der Liste zurück
		/// </summary>
		public static MAIDevice GetDeviceByIndex(UInt32 AIDeviceIndex)
		{
			if(m_Devicelist==null)
			{
				m_Devicelist = new MAIDeviceList();
				MAIDeviceList.GetDevices();
			}
			if(AIDeviceIndex>=m_Devicelist.Count)
			{
				s_LastErrorNumber = (int) errTypes.E_FAIL;
                s_LastErrorString = MCErrorStrings.ToLocalizedString(s_LastErrorNumber);
				return null;
			}
			return (MAIDevice)m_Devicelist[(int)AIDeviceIndex];
		}

		/// <summary>
		/// liefert eine Liste der Seriennummmern der verfügbaren Geräte
		/// </summary>
		/// <returns>liste der Seriennummern</returns>
		public static List<string> GetSerialNumbersOfAllInstalledDevices()
		{
			if(m_Devicelist==null)
			{
				m_Devicelist = new MAIDeviceList();
				MAIDeviceList.GetDevices();
			}
			
			List<string> ReturnValue = new List<string>();
			for(int i = 0 ; i < m_Devicelist.Count ; i++ )
			{
				try {
					ReturnValue.Add(m_Devicelist[i].Info.SerialNumber);
				} catch (Exception) {

				}
			}
			return ReturnValue;
		}

		/// <summary>
		/// liefert eine Liste der Seriennummmern der verfügbaren Geräte eines bestimmten typs
		/// </summary>
        public static List<string> GetSerialNumbersOfInstalledDevicesofType(MeasurementDeviceType AIType)
		{
			if(AIType == MeasurementDeviceType.MULTICHOICE_ANY ) return GetSerialNumbersOfAllInstalledDevices();
			List<string> ReturnValue = new List<string>();
			if( m_Devicelist == null )
			{
				m_Devicelist = new MAIDeviceList();
				MAIDeviceList.GetDevices();
			}

			for(int i = 0 ; i < m_Devicelist.Count ; i++ )
				try
				{
					if( m_Devicelist[i].DeviceType == AIType ) ReturnValue.Add( m_Devicelist[i].Info.SerialNumber );
				}
			catch(Exception) {}
			return ReturnValue;
		}

		/// <summary>
		/// Sucht im MAIDeviceList-Objekt das mit der Seriennummer angegebene Gerät
		/// MAIDeviceList wird dabei ggf. erst erzeugt
		/// </summary>
		/// <param name="AISerialNumber">die Seriennummer (Zeichenfolge)</param>
		/// <returns>Index in der Liste oder -1 wenn das Gerät nicht gefunden wurde</returns>
		public static int GetIndexOfDevice(string AISerialNumber)
		{
			if(String.IsNullOrEmpty(AISerialNumber))
			{
				throw(new ArgumentNullException("AISerialNumber"));
			}
			
			if( m_Devicelist == null )
			{
				m_Devicelist = new MAIDeviceList();
				MAIDeviceList.GetDevices();
			}
			try
			{
				for(int i = 0 ; i < m_Devicelist.Count ; i++ ) 
				{
					if(m_Devicelist[i].Info.SerialNumber.Equals(AISerialNumber)) return i;
				}
			}
			catch(Exception)
			{
				return -1;
			}
			return -1;
		}
		
		/// <summary>
		/// Einstellungen HW
		/// </summary>
		public static void ApplySetting(MAISettings AISettings)
		{
			if(AISettings == null)
				return;
			foreach(MAISettingsDevice DeviceSetting in AISettings.Devices)
			{
				if(DeviceSetting==null) continue;
				MAIDevice device = GetDeviceBySerialNumber(DeviceSetting.SerialNumber);
				if(device!=null) device.ApplySetting(DeviceSetting);
			}
		}

		/// <summary>
		/// wandelt einen bool-Wert in einen Bitzustand um
		/// </summary>
		public static IOBitState IOBitState(bool AIBoolState)
		{
			if(AIBoolState) return Calnoren.IOBitState.High;
			return Calnoren.IOBitState.Low;
		}
		#endregion
	
		#region properties
		/// <summary>
		/// gibt die die aktuell verfügbaren Geräte zurück
		/// </summary>
		public static MAIDeviceList Devices
		{
			get 
			{
				if( m_Devicelist == null )
				{
					m_Devicelist = new MAIDeviceList();
					MAIDeviceList.GetDevices();
				}
				return m_Devicelist;
			} 
		}

		/// <summary>
		/// gibt die Anzahl der verfügbaren Geräte zurück
		/// </summary>
		public static UInt32 NumberOfDevices
		{ 
			get 
			{
				if( m_Devicelist == null )
				{
					m_Devicelist = new MAIDeviceList();
					MAIDeviceList.GetDevices();
				}
				return (UInt32)m_Devicelist.Count;
			} 
		}
		/// <summary>
		/// gets the ressource search path
		/// </summary>
		public static string ResourceSearchPath
		{
			set { s_GPCISearchPath = value; } 
			get { return s_GPCISearchPath; }
		}

		
		/// <summary>
		/// create pci devices mem mapped?
		/// </summary>
		public static System.Boolean CreatePCIAsMemoryMapped
		{
			set { m_bCreatePCIAsMemoryMapped = value; } 
			get { return m_bCreatePCIAsMemoryMapped; }
		}
		/// <summary>
		/// create pci devices?
		/// </summary>
		public static System.Boolean CreateDevicesOfTypePCI
		{
			set
			{
				getDevicePool(false).SetCreatePCIDevices(value);
			} 
			get
			{
				return getDevicePool(false).GetCreatePCIDevices()!=0;
			}

		}
	
		/// <summary>
		/// create usb devices ( mega series)?
		/// </summary>
		public static System.Boolean CreateDevicesOfTypeUSBMC4
		{
			set
			{
				getDevicePool(false).SetCreateUSBDSPDevices(value);
			} 
			get
			{
				return getDevicePool(false).GetCreateUSBDSPDevices() != 0;
			}

		}
	
		/// <summary>
		/// create usb devices ( basic series) ?
		/// </summary>
		public static System.Boolean CreateDevicesOfTypeUSBBasic
		{
			set
			{
				getDevicePool(false).SetCreateUSBBASICDevices(value);
			} 
			get
			{
				return getDevicePool(false).GetCreateUSBBASICDevices() != 0;
			}

		}
	
		/// <summary>
		/// create eth devices?
		/// </summary>
		public static System.Boolean CreateDevicesOfTypeETH
		{
			set
			{
				getDevicePool(false).SetCreateETHDevices(value);
			} 
			get
			{
				return getDevicePool(false).GetCreateETHDevices() != 0;
			}
		}
	
		/// <summary>
		/// show msgbox on Error while creating devices?
		/// </summary>
		public static System.Boolean ShowMessageBoxOnDeviceCreationError
		{
			set
			{
				getDevicePool(false).SetShowMsgBoxOnCreateError(value);
			} 
			get
			{
				return getDevicePool(false).GetShowMsgBoxOnCreateError() != 0;
			}
		}

		/// <summary>
		/// gibt die Property-Klasse zurück ( Liste der verfügbaren Geräte mit ihren Eigenschaften )
		/// </summary>
		public static MAIProperties Properties
		{
			get
			{
				MAIProperties ReturnValue = new MAIProperties();
				ReturnValue.AvailableDevices = new System.Collections.Generic.List<MAIPropertiesDevice>();
                for (int i = 0; i < Devices.Count; i++)
					ReturnValue.AvailableDevices.Add(Devices[i].Properties);
				return ReturnValue;
			}
		}
		#endregion


		#region IDisposable Mitglieder

		/// <summary>
		/// gibt die Ressourcen frei
		/// </summary>
		protected virtual void Dispose(bool AIDispose)
		{
			if(AIDispose) KeepNativeLibraryAlive();
		}

		/// <summary>
		/// MUß BEI FREIGABE AUFGERUFEN WERDEN
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

	#endregion
	}
}
