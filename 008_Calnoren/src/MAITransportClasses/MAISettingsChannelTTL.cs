using System;
using System.Xml.Serialization;

namespace Calnoren.MAITransportClasses
{
    [Serializable()]
    public class MAISettingsChannelTTL
    {
        public int HardwareChannelNumber; /* Kanalnummer der Hardware */
        public bool Active; /* Kanal an oder aus*/
        public int Width; /* Breite */
        public bool SetDirection; /* Richtung explizit setzen*/
        public int Direction; /* Richtung */
        public String Name = "";
        public String Unit = ""; 
    }
}
