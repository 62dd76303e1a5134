/*
 * Supplies product pictures for devices by serial number from three image packs embedded in the
 * assembly, and builds those packs offline from an XML picture index. The internal generator reads
 * each card of the index, re-encodes the pictures it references as PNG bytes and writes them into
 * three .resources files keyed by serial. At run time Init opens the embedded packs once into
 * static ResourceSets, which GetCYLETIXDeviceImagesBySerial and GetKnownSerialnumbers share. Both
 * call Init first, so the sets are loaded before any lookup, and a lookup reduces the serial to a
 * pack key and turns the stored bytes back into Image objects on a new instance.
 */
namespace Calnoren.Controls {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Resources;
    using System.Reflection;
    using System.Xml;
    using Calnoren.Controls.Properties;

    /// <summary>
    /// Holds the pictures for one device; its image properties are set only inside this class, by
    /// GetCYLETIXDeviceImagesBySerial.
    /// </summary>
    public class CYLETIXDeviceImage
    {
        private string m_sLargeImgName;
        private string m_sLargeImgNameOld;
        private string m_sSmallImgName;

        // 
        // GenerateResourcesFilesFromCloudZoomXML()
        // 
        // this method generate the index of product-images
        // input from the xml files 
        // and output the resources files fot the images
        // 
        internal static void GenerateResourcesFilesFromCloudZoomXML()
        {
            var xml = new XmlDocument();
            xml.Load(@"D:\xampp\htdocs\wwwcalnorende\data\czProductPictures.xml");

            // Each writer collects its entries in memory and writes its pack file, named relative
            // to the working directory, only when it is closed at the end of the run.
            var sp = new ResourceWriter("CYLETIX.Controls.ProductImages.small.resources");
            var m2 = new ResourceWriter("CYLETIX.Controls.ProductImages.medium00.resources");
            var m3 = new ResourceWriter("CYLETIX.Controls.ProductImages.medium45.resources");


            // Every card element at any depth is one device, and its serial attribute becomes the
            // key in all three packs.
            XmlNodeList Cards = xml.SelectNodes("//card");
            for (Int32 i = 0; i < Cards.Count; i++)
            {
                Console.Write("processing " + i.ToString() + "/" + Cards.Count.ToString());

                XmlAttribute serial = Cards[i].Attributes["serial"];
                if (serial != null)
                {
                    Console.Write("  SN: " + serial.Value);
                    // The card's first child holds the picture entries; a card without that child
                    // or without a first entry is skipped silently.
                    XmlNode enlarges = Cards[i].FirstChild;
                    if (enlarges != null)
                    {
                        XmlNode One = enlarges.FirstChild;
                        if (One != null)
                        {
                            XmlAttribute largeimg = One.Attributes["mediumimg"];
                            XmlAttribute largesmall = One.Attributes["smallimg"];

                            #region Prepare Small Image
                            // Index paths use forward slashes and are turned into Windows
                            // separators under the pictures root; a missing file throws and ends
                            // the whole run before the writers are closed.
                            Image smj = Image.FromFile(@"D:\xampp\htdocs\wwwcalnorende\pictures\" + largesmall.Value.Replace("/", "\\"));
                            Console.Write("; small OK,");
                            MemoryStream sms = new MemoryStream();
                            // Re-encoding as PNG stores one format in every pack, so the reader
                            // can rebuild an Image from the raw bytes without knowing the source
                            // format.
                            smj.Save(sms, System.Drawing.Imaging.ImageFormat.Png);
                            smj.Dispose();
                            sp.AddResource(serial.Value, sms.ToArray());
                            #endregion

                            #region Prepare Large Image
                            Image lrj = Image.FromFile(@"D:\xampp\htdocs\wwwcalnorende\pictures\" + largeimg.Value.Replace("/", "\\"));
                            Console.Write(" medium OK,");
                            MemoryStream lrs = new MemoryStream();
                            lrj.Save(lrs, System.Drawing.Imaging.ImageFormat.Png);
                            lrj.Dispose();
                            // The first entry's smallimg goes to the small pack and its mediumimg
                            // to the medium45 pack.
                            m3.AddResource(serial.Value, lrs.ToArray());
                            #endregion

                            // The second entry supplies the medium00 picture; a card without it
                            // gets no medium00 entry, and its progress line is not ended with
                            // DONE.
                            XmlNode Two = One.NextSibling;
                            if (Two != null)
                            {
                                XmlAttribute md0img = Two.Attributes["mediumimg"];

                                #region Prepare Medium0 Image
                                Image m0j = Image.FromFile(@"D:\xampp\htdocs\wwwcalnorende\pictures\" + md0img.Value.Replace("/", "\\"));
                                Console.Write(" m00p OK,");
                                MemoryStream m0s = new MemoryStream();
                                m0j.Save(m0s, System.Drawing.Imaging.ImageFormat.Png);
                                m0j.Dispose();
                                m2.AddResource(serial.Value, m0s.ToArray());
                                Console.WriteLine(" ; DONE.");
                                #endregion
                            }


                        }
                    }
                }
            }

            sp.Close();
            m3.Close();
            m2.Close();
            Console.WriteLine();
            Console.WriteLine(" ALL DONE.");
        }

        // this is a complete list of device depending icons
        private static string[] ResourceNames = GetResourceNames();
        private static string m_prefix = "Calnoren.Controls.Resources.";

        // this part contains the srialnumber - pictures identification block
        private static string[] GetResourceNames()
        {
            Assembly myAssembly = Assembly.GetExecutingAssembly();
            return myAssembly.GetManifestResourceNames();
        }

        /// <summary>
        /// Filled by Init; each stays null if no embedded resource name contains its marker.
        /// </summary>
        private static ResourceSet rsSmallImages = null;
        private static ResourceSet rsMeduim00Images = null;
        private static ResourceSet rsMeduim45Images = null;

        private static Boolean InitDone = false;
        /// <summary>
        /// Scans the manifest resource names once and opens each pack by substring match; if
        /// several names match the same marker, the last one in the list wins. InitDone is set even
        /// when no pack is found, so the scan is not repeated.
        /// </summary>
        private static void Init()
        {
            if (!InitDone)
            {
                Assembly myAssembly = Assembly.GetExecutingAssembly();
                string[] launchSet = myAssembly.GetManifestResourceNames();
                foreach (String str in launchSet)
                {
                    if (str.Contains(".ProductImages.small"))
                    {
                        rsSmallImages = new ResourceSet(myAssembly.GetManifestResourceStream(str));
                    }
                    else if (str.Contains(".ProductImages.medium00"))
                    {
                        rsMeduim00Images = new ResourceSet(myAssembly.GetManifestResourceStream(str));
                    }
                    else if (str.Contains(".ProductImages.medium45"))
                    {
                        rsMeduim45Images = new ResourceSet(myAssembly.GetManifestResourceStream(str));
                    }
                }
                InitDone = true;
            }
        }

        // This part of code provide the knowledge about the images from the picturespacks
        // this method check the picture by the device-serialnumber and return the matcing record
        public static CYLETIXDeviceImage GetCYLETIXDeviceImagesBySerial(String AISerialNumber)
        {
            // initialise pack-arrays
            Init();

            // Upper-casing makes the key independent of the caller's letter case; a null serial
            // throws NullReferenceException here.
            String parsesn = AISerialNumber.ToUpper();

            String[] parts3sn = parsesn.Split(new Char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
            // Count=3 RT-G0A-1024-i
            // Count=4 G0B-SE-1034-i
            // Count=5 G0S-SE-2016-Aux-2-i

            string s1 = "", s2 = "", s32 = "";
            // With four or more parts the first is treated as a prefix and the next three form the
            // key: RT-G0A-1024-I gives s32 G0A-1024-I, s2 G0A and s1 1024, while
            // G0S-SE-2016-AUX-2-I gives SE-2016-AUX. Three parts are used whole, and fewer than
            // three throw.
            if (parts3sn.Length > 3)
            {
                s32 = parts3sn[1] + "-" + parts3sn[2] + "-" + parts3sn[3];
                s2 = parts3sn[1];
                s1 = parts3sn[2];
            }
            else if (parts3sn.Length == 3)
            {
                s32 = parts3sn[0] + "-" + parts3sn[1] + "-" + parts3sn[2];
                s2 = parts3sn[0];
                s1 = parts3sn[1];
            }
            else
            {
                throw new Exception("Unknown Device");
            }
            // Every G0B device is shown with the fixed G0A-1024-i key; only s2 is compared, so
            // this holds in the three-part and the longer forms.
            if (s2 == "G0B") s32 = "G0A-1024-i";

            CYLETIXDeviceImage m = new CYLETIXDeviceImage();

            // Large comes from the medium45 pack, LargeOld from the medium00 pack and Small from
            // the small pack; a key missing from a pack makes GetObject return null, which leaves
            // that property null.
            m.Large = ObiToImg(rsMeduim45Images.GetObject(s32));
            m.LargeOld = ObiToImg(rsMeduim00Images.GetObject(s32));
            m.Small = ObiToImg(rsSmallImages.GetObject(s32));

            return m;
        }

        /// <summary>
        /// Turns the PNG bytes stored by the generator back into an Image and passes null through
        /// for a missing entry.
        /// </summary>
        private static Image ObiToImg(Object AIResObiekt)
        {
            if (AIResObiekt == null) return null;
            else
            {
                // The stream stays open because GDI+ keeps reading from it for the lifetime of the
                // Image.
                MemoryStream ms = new MemoryStream(AIResObiekt as Byte[]);
                return Image.FromStream(ms);
            }
        }

        /// <summary>
        /// Compares lower-case parts, so it matches only serial parts that were not upper-cased;
        /// with four or more parts, a g0a or g0b second part maps to mc4usb16bnc and anything else
        /// to Unbenannt.
        /// </summary>
        private static string GetDefaultLargeName(string[] part)
        {
            if (part.Length > 3)
            {
                if (part[1].Equals("g0a") || part[1].Equals("g0b"))
                {
                    return "mc4usb16bnc";
                }
            }
            return "Unbenannt";
        }
        /// <summary>
        /// Maps a lower-case type code to a picture name; for g0c and gec a second ID of 1034
        /// selects the plain variant and any other value the counter variant, while unknown codes
        /// fall back to usb_light.
        /// </summary>
        private static string GetSmallname(string firstID, string SecondID)
        {
            // im gegensatz zu den produktbildern wird hier auf die kamelnotation verzichtet
            // das gleiche gilt für die '-' an den übergängen
            switch (firstID)
            {
                case "g0s":
                    { return "usb_basic_simultan"; }
                case "ges":
                    { return "ethernet_simultan"; }
                case "g0m":
                    { return "usb_basic_3m"; }
                case "g0v":
                    { return "usb_basic_audio"; }
                case "g0c":
                    {
                        if (SecondID == "1034") { return "usb_basic"; }
                        else
                        { return "usb_basic_counter"; }
                    }
                case "gec":
                    {
                        if (SecondID == "1034") { return "ethernet"; }
                        else
                        { return "ethernet_counter"; }
                    }
                case "g0d":
                    { return "usb_basic_da"; }
                case "g0a":
                    { return "usb_light"; }
                case "g0e":
                    { return "pcie_light"; }
                case "g09":
                    { return "pci_quattro"; }
                case "g06":
                    { return "pci_light"; }
                case "g08":
                    { return "pci_da"; }
                case "g07":
                    { return "pci_counter"; }
                default:
                    { return "usb_light"; }
            }
        }

        // public method can be used by other resources searching algorithm
        public static string[] GetKnownSerialnumbers()
        {
            Init();
            List<string> lst = new List<string>();

            // Enumerating the ResourceSet yields its key/value pairs, and the keys are the serials
            // written by the generator; the list check keeps each key once, in the order it is
            // first met.
            foreach (DictionaryEntry de in rsSmallImages)
            {
                if (!lst.Contains(de.Key.ToString()))
                {
                    lst.Add(de.Key.ToString());
                }
            }

            return lst.ToArray();

        }

        /// <summary>
        /// Loads a manifest resource by its full name; a missing name, or any exception while
        /// decoding, gives null instead of throwing.
        /// </summary>
        private Image GetResourceImage(String AIName)
        {
            Image img = null;
            try
            {
                Assembly myAssembly = Assembly.GetExecutingAssembly();
                Stream myStream;
                myStream = myAssembly.GetManifestResourceStream(AIName);
                if (myStream != null) img = Image.FromStream(myStream);
            }
            catch { }
            return img;
        }

        public Image Large { get; private set; }

        public Image LargeOld { get; private set; }

        public Image Small { get; private set; }
    }
}
