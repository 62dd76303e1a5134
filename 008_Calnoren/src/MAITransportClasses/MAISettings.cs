/*
 * Holds a list of device settings and stores it either as binary, through BinaryFormatter, or as
 * XML, through XmlSerializer, to a file or a string. Binary loading goes through a binder that
 * admits only primitives, enums, strings, a few value types, arrays and generic lists of admitted
 * types, and types from this assembly. XML loading turns off DTD processing and external
 * resolution. Create builds settings from a properties snapshot, with one device entry per
 * available device.
 */
using System;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using Calnoren;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Calnoren.MAITransportClasses
{
	/// <summary>
	/// Klasse, die die Grundeinstellungen der Karten aufnimmt
	/// ... wird verwendet um die Karten zu initialisieren
	/// </summary>
	[Serializable]
	[System.Xml.Serialization.XmlRootAttribute( "MAISetting" , Namespace="", IsNullable = false )]
	public class MAISettings
	{

		/// <summary>
		/// In XML the list is written as a Devices element, with each entry as a MAISettingsDevice
		/// element.
		/// </summary>
		[System.Xml.Serialization.XmlArrayItemAttribute("MAISettingsDevice", typeof(MAISettingsDevice))]
		[System.Xml.Serialization.XmlArray( "Devices" )]
		public System.Collections.Generic.List<MAISettingsDevice> Devices;

		/// <summary>
		/// lässt beim binären Laden nur Typen der Einstellungen und Eigenschaften zu
		/// </summary>
		internal sealed class SettingsBinder : SerializationBinder
		{
			public override Type BindToType(string assemblyName, string typeName)
			{
				// With throwOnError false, an unresolvable name gives null, so unknown types and
				// disallowed types both end in the SerializationException below.
				Type RequestedType = Type.GetType(typeName + ", " + assemblyName, false);
				if(RequestedType == null || !IsAllowed(RequestedType))
					throw new SerializationException("type not allowed: " + typeName);
				return RequestedType;
			}

			private static bool IsAllowed(Type AIType)
			{
				// Arrays are judged by their element type, recursively; for int[][] the check goes
				// to int[] and then to int.
				if(AIType.IsArray) return IsAllowed(AIType.GetElementType());
				if(AIType.IsPrimitive || AIType.IsEnum || AIType == typeof(string) || AIType == typeof(decimal)
					|| AIType == typeof(DateTime) || AIType == typeof(TimeSpan) || AIType == typeof(Guid)) return true;
				// A List<T> is admitted only when T is admitted. Any other generic type falls
				// through to the assembly check, so Dictionary<string,int> is refused.
				if(AIType.IsGenericType && AIType.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>))
					return IsAllowed(AIType.GetGenericArguments()[0]);
				// Every remaining type must be declared in the same assembly as MAISettings.
				return AIType.Assembly == typeof(MAISettings).Assembly;
			}
		}
		
		/// <summary>
		/// binär speichern
		/// </summary>
		public static void Save(string AIFilename , MAISettings AISettingToSave)
		{
			BinaryFormatter FormatierterSchreiber = new BinaryFormatter();
			// FileMode.Create replaces an existing file. The finally block closes the stream even
			// when Serialize throws.
			FileStream DateiStrom = new FileStream( AIFilename , FileMode.Create );
			try
			{
				FormatierterSchreiber.Serialize( DateiStrom , AISettingToSave );
				DateiStrom.Flush();
			}
			finally
			{
				DateiStrom.Close();
			}
		}

		/// <summary>
		/// XML speichern
		/// </summary>
		public static void SaveAsXML(string AIFilename , MAISettings AISettingToSave)
		{
			// The concrete settings classes are listed so XmlSerializer can write and read them.
			// The same array appears in all four XML methods and has to be kept identical in each.
			Type[] extraTypes = new Type[]{
				 typeof(MAISettingsDevice),
				 typeof(MAISettingsChannelAD),
				 typeof(MAISettingsChannelCT),
				 typeof(MAISettingsChannelDA),
				 typeof(MAISettingsChannelPWM),
				 typeof(MAISettingsChannelTTL),
				 typeof(MAISettingsChannelADRealtimeFunction)
			};
			XmlSerializer Serialisierer = new XmlSerializer( typeof(MAISettings), extraTypes );
			FileStream DateiStrom = new FileStream( AIFilename , FileMode.Create );
			try
			{
				Serialisierer.Serialize( DateiStrom , AISettingToSave );
				DateiStrom.Flush();
			}
			finally
			{
				DateiStrom.Close();
			}
		}
		
		/// <summary>
		/// binär laden
		/// </summary>
		public static MAISettings Load(string AIFilename)
		{
			BinaryFormatter FormatierterLeser = new BinaryFormatter();
			// The binder is set before Deserialize, so every type named in the stream is checked
			// by SettingsBinder.BindToType.
			FormatierterLeser.Binder = new SettingsBinder();
			FileStream DateiStrom =new FileStream( AIFilename , FileMode.Open );
			MAISettings ReturnValue;
			try
			{
				ReturnValue = (MAISettings)FormatierterLeser.Deserialize(DateiStrom);
			}
			finally
			{
				DateiStrom.Close();
			}
			return ReturnValue;
		}

		/// <summary>
		/// aus XML laden
		/// </summary>
		public static MAISettings LoadFromXML(string AIFilename)
		{
			Type[] extraTypes = new Type[]{
				 typeof(MAISettingsDevice),
				 typeof(MAISettingsChannelAD),
				 typeof(MAISettingsChannelCT),
				 typeof(MAISettingsChannelDA),
				 typeof(MAISettingsChannelPWM),
				 typeof(MAISettingsChannelTTL),
				 typeof(MAISettingsChannelADRealtimeFunction)
			};
			XmlSerializer Serialisierer = new XmlSerializer( typeof(MAISettings), extraTypes );
			FileStream DateiStrom = new FileStream( AIFilename , FileMode.Open );
			MAISettings ReturnValue;
			
			try
			{
				XmlTextReader Leser = new XmlTextReader( DateiStrom );
				// With DTDs prohibited, a document that contains a DOCTYPE throws XmlException.
				// With a null resolver, no external resource is fetched.
				Leser.DtdProcessing = DtdProcessing.Prohibit;
				Leser.XmlResolver = null;
				ReturnValue = (MAISettings)Serialisierer.Deserialize(Leser);
			}
			finally
			{
				DateiStrom.Close();
			}
			return ReturnValue;
		}

		/// <summary>
		/// in einen string umwandeln in XML
		/// </summary>
		public string ToXML()
		{
			Type[] extraTypes = new Type[]{
				 typeof(MAISettingsDevice),
				 typeof(MAISettingsChannelAD),
				 typeof(MAISettingsChannelCT),
				 typeof(MAISettingsChannelDA),
				 typeof(MAISettingsChannelPWM),
				 typeof(MAISettingsChannelTTL),
				 typeof(MAISettingsChannelADRealtimeFunction)
			};
			XmlSerializer Serialisierer = new XmlSerializer( typeof(MAISettings), extraTypes );
			MemoryStream DateiStrom = new MemoryStream();
			Serialisierer.Serialize( DateiStrom , this );
			// GetBuffer returns the whole internal buffer, which can be longer than the data
			// written, so Length limits the bytes that are decoded.
			string XMLTEXT = Encoding.UTF8.GetString( DateiStrom.GetBuffer(), 0, (int)DateiStrom.Length );
			return XMLTEXT;
		}

		/// <summary>
		/// aus einem String einlesen in XML
		/// </summary>
		public static MAISettings FromXML(string AIXMLText)
		{
			Type[] extraTypes = new Type[]{
				 typeof(MAISettingsDevice),
				 typeof(MAISettingsChannelAD),
				 typeof(MAISettingsChannelCT),
				 typeof(MAISettingsChannelDA),
				 typeof(MAISettingsChannelPWM),
				 typeof(MAISettingsChannelTTL),
				 typeof(MAISettingsChannelADRealtimeFunction)
			};
			XmlSerializer Serialisierer = new XmlSerializer( typeof(MAISettings), extraTypes );
			UTF8Encoding Encoder = new UTF8Encoding();
			MemoryStream MemStream = new MemoryStream(Encoder.GetBytes(AIXMLText));
			MAISettings ReturnValue;
			try
			{
				XmlTextReader Leser = new XmlTextReader( MemStream );
				Leser.DtdProcessing = DtdProcessing.Prohibit;
				Leser.XmlResolver = null;
				ReturnValue = (MAISettings) Serialisierer.Deserialize(Leser);
			}
			finally
			{
				MemStream.Close();
			}
			return ReturnValue;
		}

		/// <summary>
		/// erstellt von einem MAIProperties-Objekt aus ein einstellungen-objekt
		/// </summary>
		public static MAISettings Create(MAIProperties AIProperties)
		{
			// A null argument returns null rather than empty settings. A null AvailableDevices
			// list gives settings with an empty Devices list.
			if(AIProperties==null) return null;
			MAISettings ReturnValue = new MAISettings();
			ReturnValue.Devices = new System.Collections.Generic.List<MAISettingsDevice>();
			if(AIProperties.AvailableDevices!=null)
			{
			foreach(MAIPropertiesDevice Device in AIProperties.AvailableDevices)
				ReturnValue.Devices.Add( MAISettingsDevice.Create( Device ) );
			}
			return ReturnValue;
		}
		
		
	}
}
