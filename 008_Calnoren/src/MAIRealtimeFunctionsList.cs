/*
 * Keeps the ordered list of realtime analysis functions attached to one AD measurement channel of
 * a device, and moves their settings to and from XML. These functions are triggers, PID
 * controllers, FFT analyzers, and FIR and IIR filters. The static AppendChildNode helpers write
 * one element per function under a parent node, formatting doubles with en-US culture so the
 * readers can parse them back with the same culture. On load, ConfigByXML picks a reader by
 * element name; each reader fills in defaults for missing attributes and calls the public Add
 * overload, which builds the function with the stored device and channel and appends it to the
 * list. A start-trigger flag kept on the device's AD channel collection ties trigger creation
 * together, so only one measurement-starting trigger can be added per device.
 */
using System;
using System.Xml;
using System.Globalization;
using System.Windows.Forms;
using System.Collections.Generic;

using MAI.PInvoke;
using Calnoren;
using Calnoren.MAITransportClasses;

namespace Calnoren
    {
    /// <summary>
    /// Holds the functions of a single channel; the one constructor binds it to the device and
    /// channel that every added function receives.
    /// </summary>
    public class MAIRealtimeFunctionsList
        {
        // Realtime Functions for analyzing incoming ADData realtime
        #region realtime functions
        List<MAIRealtimeFunctionBase> m_FunctionList;
        
        /// <summary>
        /// Channel and device are handed to each function's constructor; the device also carries
        /// the start-trigger flag that AddTrigger reads and sets.
        /// </summary>
        MAIMeasurementChannelAD m_Channel;
        MAIDevice m_Device;

        #region Generate XML-Nodes for saving

        /// <summary>
        /// Writes an IIRFilter element with OutputGain and Order attributes and one
        /// IIRFilterCoefficient child per coefficient, numbered from 0 in array order. If the
        /// parent or the document is null it returns null and writes nothing. Example: coefficients
        /// {0.5, 0.25} with gain 1 and order 1 give OutputGain="1", Order="1" and children
        /// Number="0" with text 0.5 and Number="1" with text 0.25. AICoefficients must be non-null,
        /// since the loop enumerates it directly.
        /// </summary>
        internal static XmlElement AppendChildNodeIIRFilter(XmlDocument AIDocument, ref XmlElement ARControllerNode, double[] AICoefficients, double AIOutputGainFactor, uint AIOrder)
            {
            if (ARControllerNode == null)
                return null;
            if (AIDocument == null)
                return null;

            // The element is created from the document that will own it, so it can be appended to
            // the parent node from the same document.
            XmlElement lFilterNode = AIDocument.CreateElement("IIRFilter");

            XmlAttribute lAttr;
            XmlAttribute lAttr2;
            lAttr = AIDocument.CreateAttribute("OutputGain");
            lAttr2 = AIDocument.CreateAttribute("Order");
            // en-US fixes the decimal point, so 0.5 is written as "0.5" on any machine culture;
            // AddIIRFilter(XmlElement) parses with the same culture.
            lAttr.Value = Convert.ToString(AIOutputGainFactor,new CultureInfo("en-US"));
            lAttr2.Value = Convert.ToString(AIOrder);
            lFilterNode.Attributes.Append(lAttr);
            lFilterNode.Attributes.Append(lAttr2);
            
            // The element is attached to the parent before its coefficients are added; the ref
            // parameter is never reassigned, only appended to.
            ARControllerNode.AppendChild(lFilterNode);
            
            // Counter for the Number attribute. The reader takes coefficients in document order
            // and never consults this number.
            uint i = 0;
            foreach (double lCoefficient in AICoefficients)
                {

                XmlElement lFilterCoefficientNode = AIDocument.CreateElement("IIRFilterCoefficient");
                XmlText lFilterCoefficientValue = AIDocument.CreateTextNode(Convert.ToString(lCoefficient, new CultureInfo("en-US")));
                lAttr = AIDocument.CreateAttribute("Number");
                lAttr.Value = Convert.ToString(i);
                lFilterCoefficientNode.Attributes.Append(lAttr);
                lFilterCoefficientNode.AppendChild(lFilterCoefficientValue);

                lFilterNode.AppendChild(lFilterCoefficientNode);
                i++;
                }
            return lFilterNode;
            
            }

        /// <summary>
        /// Same layout as the IIR writer but with FIRFilter and FIRFilterCoefficient element names;
        /// AddFIRFilter(XmlElement) reads it back. Returns null without writing when the parent or
        /// the document is null.
        /// </summary>
        internal static XmlElement AppendChildNodeFIRFilter(XmlDocument AIDocument, ref XmlElement ARControllerNode, double[] AICoefficients, double AIOutputGainFactor, uint AIOrder)
            {
            if (ARControllerNode == null)
                return null;
            if (AIDocument == null)
                return null;

            XmlElement lFilterNode = AIDocument.CreateElement("FIRFilter");

            XmlAttribute lAttr;
            XmlAttribute lAttr2;
            lAttr = AIDocument.CreateAttribute("OutputGain");
            lAttr2 = AIDocument.CreateAttribute("Order");
            lAttr.Value= Convert.ToString(AIOutputGainFactor, new  CultureInfo("en-US"));
            lAttr2.Value= Convert.ToString(AIOrder);
            lFilterNode.Attributes.Append(lAttr);
            lFilterNode.Attributes.Append(lAttr2);
            
            ARControllerNode.AppendChild(lFilterNode);
            
            uint i = 0;
            foreach (double lCoefficient in AICoefficients)
            {

                XmlElement lFilterCoefficientNode = AIDocument.CreateElement("FIRFilterCoefficient");
                XmlText lFilterCoefficientValue = AIDocument.CreateTextNode(Convert.ToString(lCoefficient, new  CultureInfo("en-US")));
                lAttr = AIDocument.CreateAttribute("Number");
                lAttr.Value= Convert.ToString(i);
                lFilterCoefficientNode.Attributes.Append(lAttr);
                lFilterCoefficientNode.AppendChild(lFilterCoefficientValue);

                lFilterNode.AppendChild(lFilterCoefficientNode);
                i++;
            }

            return lFilterNode;

            }


        /// <summary>
        /// Stores every PID setting as an attribute of a PIDController element. Doubles use en-US,
        /// the DA channel number is written as a plain integer, and ReglerArt is written as the
        /// enum name. AddPIDController(XmlElement) maps that name back to PID2 or PID3 and treats
        /// anything else as PID1.
        /// </summary>
        internal static XmlElement AppendChildNodePIDController(XmlDocument AIDocument, ref XmlElement ARControllerNode, double AIPAnteil, double AIIAnteil, double AIDAnteil, PIDControllerType AIReglerArt, double AIGain, double AISollwert, double AIMinValue, double AIMaxValue, uint AIDAKanalNummer, double AISampleFreq)
            {
            if (ARControllerNode == null)
                return null;
            if (AIDocument == null)
                return null;

            XmlElement lFilterNode = AIDocument.CreateElement("PIDController");

            XmlAttribute lAttr;

            lAttr = AIDocument.CreateAttribute("PAnteil");
            lAttr.Value = System.Convert.ToString(AIPAnteil, new  CultureInfo("en-US"));
            lFilterNode.Attributes.Append(lAttr);

            lAttr = AIDocument.CreateAttribute("IAnteil");
            lAttr.Value = System.Convert.ToString(AIIAnteil, new  CultureInfo("en-US"));
            lFilterNode.Attributes.Append(lAttr);

            lAttr = AIDocument.CreateAttribute("DAnteil");
            lAttr.Value = Convert.ToString(AIDAnteil, new  CultureInfo("en-US"));
            lFilterNode.Attributes.Append(lAttr);
            
            lAttr = AIDocument.CreateAttribute("Gain");
            lAttr.Value = System.Convert.ToString(AIGain, new  CultureInfo("en-US"));
            lFilterNode.Attributes.Append(lAttr);
            
            lAttr = AIDocument.CreateAttribute("Sollwert");
            lAttr.Value = System.Convert.ToString(AISollwert, new  CultureInfo("en-US"));
            lFilterNode.Attributes.Append(lAttr);
            
            lAttr = AIDocument.CreateAttribute("MinValue");
            lAttr.Value = System.Convert.ToString(AIMinValue, new  CultureInfo("en-US"));
            lFilterNode.Attributes.Append(lAttr);
            
            lAttr = AIDocument.CreateAttribute("MaxValue");
            lAttr.Value = System.Convert.ToString(AIMaxValue, new  CultureInfo("en-US"));
            lFilterNode.Attributes.Append(lAttr);

            lAttr = AIDocument.CreateAttribute("DAKanalNummer");
            // An unsigned integer has no decimal separator, so no culture is passed; the reader
            // uses Convert.ToUInt32 without a culture as well.
            lAttr.Value = System.Convert.ToString(AIDAKanalNummer);
            lFilterNode.Attributes.Append(lAttr);

            lAttr = AIDocument.CreateAttribute("SampleFreq");
            lAttr.Value = System.Convert.ToString(AISampleFreq, new  CultureInfo("en-US"));
            lFilterNode.Attributes.Append(lAttr);

            lAttr = AIDocument.CreateAttribute("ReglerArt");
            lAttr.Value = AIReglerArt.ToString();
            lFilterNode.Attributes.Append(lAttr);
            

            ARControllerNode.AppendChild(lFilterNode);
            return lFilterNode;
            }

        /// <summary>
        /// Writes an FFTAnalyzer element with Gain and Kaiser beta as en-US numbers, and with the
        /// window, point count and spectrum as enum names. The reader parses FIRFensterFunktion and
        /// AnzahlFFTPunkte with Enum.Parse, so those texts must stay identical to the enum member
        /// names. ErgebnisSpektrum, by contrast, is matched by upper-cased text.
        /// </summary>
        internal static XmlElement AppendChildNodeFFTAnalyzer(XmlDocument AIDocument, ref XmlElement ARControllerNode, FFTPoints AIAnzahlFFTPunkte, FFTSpektrum AIErgebnisSpektrum, double AIGain, FIRWindow AIFIRFensterFunktion, double AIKaiserWindowParameterBeta)
            {
            if (ARControllerNode == null)
                return null;
            if (AIDocument == null)
                return null;

            XmlElement lFilterNode = AIDocument.CreateElement("FFTAnalyzer");

            XmlAttribute lAttr;

            lAttr = AIDocument.CreateAttribute("Gain");
            lAttr.Value = Convert.ToString(AIGain, new  CultureInfo("en-US"));
            lFilterNode.Attributes.Append(lAttr);
            
            XmlAttribute lAttr2;
            
            lAttr = AIDocument.CreateAttribute("FIRFensterFunktion");
            lAttr.Value=  AIFIRFensterFunktion.ToString();
            lFilterNode.Attributes.Append(lAttr);

            lAttr2 = AIDocument.CreateAttribute("AnzahlFFTPunkte");
            // For example, FFTPoints._4096 is written as "_4096", which Enum.Parse turns back into
            // the same member.
            lAttr2.Value = AIAnzahlFFTPunkte.ToString();
            lFilterNode.Attributes.Append(lAttr2);
            

            XmlAttribute lAttr3;
            
            lAttr3 = AIDocument.CreateAttribute("ErgebnisSpektrum");
            lAttr3.Value =  AIErgebnisSpektrum.ToString();
            lFilterNode.Attributes.Append(lAttr3);
            

            XmlAttribute lAttr4;
            lAttr4 = AIDocument.CreateAttribute("KaiserWindowParameterBeta");
            lAttr4.Value = Convert.ToString(AIKaiserWindowParameterBeta,new CultureInfo("en-US"));
            lFilterNode.Attributes.Append(lAttr4);
            
            ARControllerNode.AppendChild(lFilterNode);
            return lFilterNode;
            }

        /// <summary>
        /// Writes a Trigger element holding the ReTrigger flag and two children,
        /// StartTriggerParameter then StopTriggerParameter; these are the names
        /// AddTrigger(XmlElement) looks for. Returns null before writing anything when the parent
        /// or the document is null.
        /// </summary>
        internal static XmlElement AppendChildNodeTrigger(XmlDocument AIDocument, ref XmlElement ARControllerNode, RealtimeSetupTrigger AIStartTriggerParameter, RealtimeSetupTrigger AIStopTriggerParameter, bool AIReTrigger)
            {
            if (ARControllerNode == null)
                return null;
            if (AIDocument == null)
                return null;

            XmlElement lFilterNode = AIDocument.CreateElement("Trigger");

            XmlAttribute lRetriggerAttr;
            lRetriggerAttr = AIDocument.CreateAttribute("ReTrigger");
            // Convert.ToString(bool) yields "True" or "False"; the reader upper-cases the value
            // and compares it with "TRUE", so the value round-trips.
            lRetriggerAttr.Value = Convert.ToString(AIReTrigger);
            lFilterNode.Attributes.Append(lRetriggerAttr);

            ARControllerNode.AppendChild(lFilterNode);
            // The new Trigger element is passed as the parent; the helper appends the named child
            // under it and does not replace the reference.
            AppendChildNodeTriggerParam(AIDocument, ref lFilterNode, AIStartTriggerParameter, "StartTriggerParameter");
            AppendChildNodeTriggerParam(AIDocument, ref lFilterNode, AIStopTriggerParameter, "StopTriggerParameter");
            
            return lFilterNode;
            }


        /// <summary>
        /// Writes one trigger parameter set as an element named AINodeName with ten attributes, and
        /// serves both the start and the stop set. Booleans become "True"/"False", thresholds
        /// become en-US numbers, the TTL terminal becomes an integer, and the TTL states and
        /// trigger type become their enum names. GetTriggerParamNode matches those names without
        /// regard to letter case.
        /// </summary>
        internal static XmlElement AppendChildNodeTriggerParam(XmlDocument AIDocument, ref XmlElement ARControllerNode, RealtimeSetupTrigger AIStartTriggerParameter, string AINodeName)
            {
            if (ARControllerNode == null)
                return null;
            if (AIDocument == null)
                return null;

            XmlElement lFilterNode = AIDocument.CreateElement(AINodeName);

            XmlAttribute lAktivAttr;
            XmlAttribute lTriggerAtStartAttr;
            XmlAttribute lTriggerStartMesAttr;
            XmlAttribute lTriggerSetTTLAttr;
            XmlAttribute lTriggerThresh1Attr;
            XmlAttribute lTriggerThresh2Attr;
            XmlAttribute lTriggerTTLAttr;
            XmlAttribute lTriggerTTLStartAttr;
            XmlAttribute lTriggeredTTLAttr;
            XmlAttribute lTriggerTypAttr;


            lAktivAttr = AIDocument.CreateAttribute("Aktiv");
            lTriggerAtStartAttr = AIDocument.CreateAttribute("EnabledAtStart");
            lTriggerStartMesAttr = AIDocument.CreateAttribute("TriggerStartetMessung");
            lTriggerSetTTLAttr = AIDocument.CreateAttribute("TriggerSetztTTL");
            lTriggerThresh1Attr = AIDocument.CreateAttribute("Schwellwert1");
            lTriggerThresh2Attr = AIDocument.CreateAttribute("Schwellwert2");
            lTriggerTTLAttr = AIDocument.CreateAttribute("TTLKlemme");
            lTriggerTTLStartAttr = AIDocument.CreateAttribute("TTLStartZustand");
            lTriggeredTTLAttr = AIDocument.CreateAttribute("TTLTriggeredZustand");
            lTriggerTypAttr = AIDocument.CreateAttribute("Typ");

            lAktivAttr.Value = Convert.ToString( AIStartTriggerParameter.Aktiv);
            lTriggerAtStartAttr.Value = Convert.ToString( AIStartTriggerParameter.EnabledAtStart);
            lTriggerStartMesAttr.Value = Convert.ToString( AIStartTriggerParameter.TriggerStartetMessung);
            lTriggerSetTTLAttr.Value = Convert.ToString( AIStartTriggerParameter.TriggerSetztTTL);
            // Writer and reader both use en-US, so a threshold such as 2.5 survives a round trip
            // even where the local culture uses a comma.
            lTriggerThresh1Attr.Value = Convert.ToString(AIStartTriggerParameter.Schwellwert1, new CultureInfo("en-US"));
            lTriggerThresh2Attr.Value = Convert.ToString(AIStartTriggerParameter.Schwellwert2, new CultureInfo("en-US"));
            lTriggerTTLAttr.Value = Convert.ToString( AIStartTriggerParameter.TTLKlemme);
            lTriggerTTLStartAttr.Value = AIStartTriggerParameter.TTLStartZustand.ToString();
            lTriggeredTTLAttr.Value = AIStartTriggerParameter.TTLTriggeredZustand.ToString();
            lTriggerTypAttr.Value = AIStartTriggerParameter.Typ.ToString();

            lFilterNode.Attributes.Append(lAktivAttr);
            lFilterNode.Attributes.Append(lTriggerAtStartAttr);
            lFilterNode.Attributes.Append(lTriggerStartMesAttr);
            lFilterNode.Attributes.Append(lTriggerSetTTLAttr);
            lFilterNode.Attributes.Append(lTriggerThresh1Attr);
            lFilterNode.Attributes.Append(lTriggerThresh2Attr);
            lFilterNode.Attributes.Append(lTriggerTTLAttr);
            lFilterNode.Attributes.Append(lTriggerTTLStartAttr);
            lFilterNode.Attributes.Append(lTriggeredTTLAttr);
            lFilterNode.Attributes.Append(lTriggerTypAttr);

            ARControllerNode.AppendChild(lFilterNode);
            return lFilterNode;
            }

            
        /// <summary>
        /// Dispatches one saved function element to its reader by the trimmed, upper-cased element
        /// name, so "fftAnalyzer" and "FFTAnalyzer" both match. A null node or any other name adds
        /// nothing. The five names are distinct, so at most one branch runs per call.
        /// </summary>
        internal void ConfigByXML(XmlElement AIDeviceNode)
            {
            if (AIDeviceNode == null)
                return;

            if (AIDeviceNode.Name.ToUpper().Trim() == "FFTANALYZER")
                {
                AddFFTAnalyzer(AIDeviceNode);
                }

            if (AIDeviceNode.Name.ToUpper().Trim() == "PIDCONTROLLER")
                {
                AddPIDController(AIDeviceNode);
                }

            if (AIDeviceNode.Name.ToUpper().Trim() == "FIRFILTER")
                {
                AddFIRFilter(AIDeviceNode);
                }

            if (AIDeviceNode.Name.ToUpper().Trim() == "IIRFILTER")
                {
                AddIIRFilter(AIDeviceNode);
                }

            if (AIDeviceNode.Name.ToUpper().Trim() == "TRIGGER")
                {
                AddTrigger(AIDeviceNode);
                }
            }
            
            
        #endregion

        #region CreateRealtimeFunction
            
        /// <summary>
        /// Packs the flat start and stop arguments into two RealtimeSetupTrigger values and passes
        /// them to the three-argument overload, which enforces the single start-trigger rule.
        /// AddFunctionBySetting uses this form.
        /// </summary>
        public MAIRealtimeFunctionTrigger AddTrigger
             ( bool AIStartTriggerAktiv
             , double AIStartTriggerSchwellwert1
             , double AIStartTriggerSchwellwert2 
             , TriggerType AIStartTriggerTyp
             , bool AIStartTriggerEnabledAtStart
             , bool AIStartTriggerStartetMessung
             , bool AIStartTriggerSetztTTL
             , uint AIStartTriggerTTLKlemme
             , IOBitState AIStartTriggerTTLStartZustand
             , IOBitState AIStartTriggerTTLTriggeredZustand
             , bool AIStopTriggerAktiv
             , double AIStopTriggerSchwellwert1
             , double AIStopTriggerSchwellwert2
             , TriggerType AIStopTriggerTyp
             , bool AIStopTriggerEnabledAtStart
             , bool AIStopTriggerStartetMessung
             , bool AIStopTriggerSetztTTL
             , uint AIStopTriggerTTLKlemme
             , IOBitState AIStopTriggerTTLStartZustand
             , IOBitState AIStopTriggerTTLTriggeredZustand
             , bool AIReTrigger
             )
            {

            RealtimeSetupTrigger lStartParameter = new RealtimeSetupTrigger();
            lStartParameter.Aktiv = AIStartTriggerAktiv;             
            lStartParameter.Schwellwert1 = AIStartTriggerSchwellwert1;
            lStartParameter.Schwellwert2 = AIStartTriggerSchwellwert2;
            lStartParameter.Typ = AIStartTriggerTyp;
            lStartParameter.EnabledAtStart = AIStartTriggerEnabledAtStart;
            lStartParameter.TriggerStartetMessung = AIStartTriggerStartetMessung;
            lStartParameter.TriggerSetztTTL = AIStartTriggerSetztTTL;
            lStartParameter.TTLKlemme = AIStartTriggerTTLKlemme;
            lStartParameter.TTLStartZustand = AIStartTriggerTTLStartZustand;
            lStartParameter.TTLTriggeredZustand = AIStartTriggerTTLTriggeredZustand;

            RealtimeSetupTrigger lStopParameter = new RealtimeSetupTrigger();
            lStopParameter.Aktiv = AIStopTriggerAktiv;             
            lStopParameter.Schwellwert1 = AIStopTriggerSchwellwert1;
            lStopParameter.Schwellwert2 = AIStopTriggerSchwellwert2;
            lStopParameter.Typ = AIStopTriggerTyp;
            lStopParameter.EnabledAtStart = AIStopTriggerEnabledAtStart;
            lStopParameter.TriggerStartetMessung = AIStopTriggerStartetMessung;
            lStopParameter.TriggerSetztTTL = AIStopTriggerSetztTTL;
            lStopParameter.TTLKlemme = AIStopTriggerTTLKlemme;
            lStopParameter.TTLStartZustand = AIStopTriggerTTLStartZustand;
            lStopParameter.TTLTriggeredZustand = AIStopTriggerTTLTriggeredZustand;
            return AddTrigger(lStartParameter,lStopParameter,AIReTrigger);
            }
            
        /// <summary>
        /// Builds a trigger from one parameter set. The stop set is taken from the same values with
        /// Aktiv set to false, retriggering is off, and the three-argument overload then adds the
        /// trigger.
        /// </summary>
        public MAIRealtimeFunctionTrigger AddTrigger
             ( bool AIAktiv
             , double AISchwellwert1
             , double AISchwellwert2 
             , TriggerType AITyp
             , bool AIEnabledAtStart
             , bool AITriggerStartetMessung
             , bool AITriggerSetztTTL
             , uint AITTLKlemme
             , IOBitState AITTLStartZustand
             , IOBitState AITTLTriggeredZustand
             )
            {

            RealtimeSetupTrigger lTempParameter = new RealtimeSetupTrigger();
            lTempParameter.Aktiv = AIAktiv;             
            lTempParameter.Schwellwert1 = AISchwellwert1;
            lTempParameter.Schwellwert2 = AISchwellwert2;
            lTempParameter.Typ = AITyp;
            lTempParameter.EnabledAtStart = AIEnabledAtStart;
            lTempParameter.TriggerStartetMessung = AITriggerStartetMessung;
            lTempParameter.TriggerSetztTTL = AITriggerSetztTTL;
            lTempParameter.TTLKlemme = AITTLKlemme;
            lTempParameter.TTLStartZustand = AITTLStartZustand;
            lTempParameter.TTLTriggeredZustand = AITTLTriggeredZustand;
            
            RealtimeSetupTrigger lTempParameter2 = lTempParameter;
            lTempParameter2.Aktiv = false;
            
            return AddTrigger(lTempParameter,lTempParameter2,false);
            }

        /// <summary>
        /// Adds a trigger while allowing at most one measurement-starting trigger per device. A
        /// start set counts only when both Aktiv and TriggerStartetMessung are true. If the device
        /// flag is already set, such a trigger is rejected with an exception before anything is
        /// created or listed. Triggers that do not start the measurement pass this check whatever
        /// the flag says. Example: a first trigger with both values true sets the flag; a second
        /// one on any list sharing the same device then throws.
        /// </summary>
        public MAIRealtimeFunctionTrigger AddTrigger(RealtimeSetupTrigger AIStartTriggerParameter, RealtimeSetupTrigger AIStopTriggerParameter, bool AIReTrigger)
            {
            // Start-TRigger is aktiv
            bool lStartTiggerAktiv = (AIStartTriggerParameter.Aktiv == true) && (AIStartTriggerParameter.TriggerStartetMessung == true);
            // The flag lives on the device's AD channel collection rather than on this list, so
            // the check covers lists of other channels bound to the same device.
            if (m_Device.ADChannels.m_StartTriggerDefined == true)
                {
                if (lStartTiggerAktiv)
                    {
                    throw new Exception("Mutiple Measurement Start Triggers not allowed !");
                    }
                }
            MAIRealtimeFunctionTrigger lTemp = new MAIRealtimeFunctionTrigger(m_Device, m_Channel, AIStartTriggerParameter, AIStopTriggerParameter, AIReTrigger);
            // The trigger is listed only after its constructor returns, and the flag is set
            // afterwards, so a constructor exception leaves both the list and the flag unchanged.
            m_FunctionList.Add(lTemp);
            if (lStartTiggerAktiv)
                {
                // if Starttrigger ist aktiv 
                m_Device.ADChannels.m_StartTriggerDefined = true;
                }
            return lTemp;
            }

        /// <summary>
        /// Reads a Trigger element. Children named StartTriggerParameter and StopTriggerParameter,
        /// matched in any letter case, are parsed with GetTriggerParamNode; a missing child leaves
        /// a default-constructed parameter set. If a name appears twice, the later child wins. The
        /// loop casts every child to XmlElement, so the node is expected to hold elements only.
        /// </summary>
        internal void AddTrigger(XmlElement AIDeviceNode)
            {
            XmlElement lTempXMLNode;
            
            RealtimeSetupTrigger lStartParameter = new RealtimeSetupTrigger();
            RealtimeSetupTrigger lStopParameter = new RealtimeSetupTrigger();
            foreach (XmlElement lTempXMLNode_loopVariable in AIDeviceNode.ChildNodes)
                {
                lTempXMLNode = lTempXMLNode_loopVariable;
                if (lTempXMLNode.Name.ToUpper().Trim() == "STARTTRIGGERPARAMETER")
                    {
                    lStartParameter = GetTriggerParamNode(lTempXMLNode);
                    }
                if (lTempXMLNode.Name.ToUpper().Trim() == "STOPTRIGGERPARAMETER")
                    {
                    lStopParameter = GetTriggerParamNode(lTempXMLNode);
                    }
                }

            // ReTrigger defaults to false, and any value other than "true" in some letter case
            // also gives false.
            bool lReTrigger = false;
            if ( AIDeviceNode.Attributes["ReTrigger"] != null)
                lReTrigger = AIDeviceNode.Attributes["ReTrigger"].Value.ToUpper().Trim() == "TRUE" ;
            AddTrigger(lStartParameter, lStopParameter, lReTrigger);
            }
            
            /// <summary>
            /// Creates the PID function with the list's device and channel and appends it. The
            /// values go unchanged to the MAIRealtimeFunctionPID constructor.
            /// </summary>
            public MAIRealtimeFunctionPID AddPIDController(double AIPAnteil, double AIIAnteil, double AIDAnteil, PIDControllerType AIReglerArt, double AIGain, double AISollwert, double AIMinValue, double AIMaxValue,uint AIDAKanalNummer, double AISampleFreq)
            {
            
            MAIRealtimeFunctionPID lTemp = new MAIRealtimeFunctionPID(m_Device, m_Channel, AIPAnteil, AIIAnteil, AIDAnteil, AIReglerArt, AIGain, AISollwert, AIMinValue, AIMaxValue, AIDAKanalNummer, AISampleFreq);
            m_FunctionList.Add(lTemp);
            return lTemp;
            }

        /// <summary>
        /// Reads a PIDController element. Each missing numeric attribute defaults to 0, and each
        /// present one must parse as an en-US double, or DAKanalNummer as an unsigned integer,
        /// otherwise Convert throws and nothing is added. ReglerArt defaults to PID1; only the
        /// texts PID2 and PID3, in any letter case, select the other types.
        /// </summary>
        internal void AddPIDController(XmlElement AIDeviceNode)
            {

            double lPSollValue = 0;
            if (AIDeviceNode.Attributes["PAnteil"] != null)
                lPSollValue = Convert.ToDouble(AIDeviceNode.Attributes["PAnteil"].Value, new CultureInfo("en-US"));

            double lISollValue = 0;
            if (AIDeviceNode.Attributes["IAnteil"] != null)
                lISollValue = Convert.ToDouble(AIDeviceNode.Attributes["IAnteil"].Value, new CultureInfo("en-US"));

            double lDSollValue = 0;
            if (AIDeviceNode.Attributes["DAnteil"] != null)
                lDSollValue = Convert.ToDouble(AIDeviceNode.Attributes["DAnteil"].Value, new CultureInfo("en-US"));
            
            double lGain = 0;
            if (AIDeviceNode.Attributes["Gain"] != null)
                lGain = Convert.ToDouble(AIDeviceNode.Attributes["Gain"].Value, new CultureInfo("en-US"));
            
            double lSollWert = 0;
            if (AIDeviceNode.Attributes["Sollwert"] != null)
                lSollWert = Convert.ToDouble(AIDeviceNode.Attributes["Sollwert"].Value, new CultureInfo("en-US"));
            
            double lMinValue = 0;
            if (AIDeviceNode.Attributes["MinValue"] != null)
                lMinValue = Convert.ToDouble(AIDeviceNode.Attributes["MinValue"].Value, new CultureInfo("en-US"));
            
            double lMaxValue = 0;
            if (AIDeviceNode.Attributes["MaxValue"] != null)
                lMaxValue = Convert.ToDouble(AIDeviceNode.Attributes["MaxValue"].Value, new CultureInfo("en-US"));
            
            uint lDAKanalNummer = 0;
            if (AIDeviceNode.Attributes["DAKanalNummer"] != null)
                lDAKanalNummer = Convert.ToUInt32(AIDeviceNode.Attributes["DAKanalNummer"].Value);
            
            double lSampleFreq = 0;
            if (AIDeviceNode.Attributes["SampleFreq"] != null)
                lSampleFreq = Convert.ToDouble(AIDeviceNode.Attributes["SampleFreq"].Value, new CultureInfo("en-US"));

            // Example: ReglerArt="pid3" becomes "PID3" and selects PIDControllerType.PID3, while
            // "PID4" or an empty value stays PID1.
            PIDControllerType lReglerArt = PIDControllerType.PID1;
            if (AIDeviceNode.Attributes["ReglerArt"] != null ) 
                {
                string lTempString = AIDeviceNode.Attributes["ReglerArt"].Value.ToUpper().Trim();
                if (lTempString == "PID2")
                    lReglerArt = PIDControllerType.PID2;
                if (lTempString == "PID3")
                    lReglerArt = PIDControllerType.PID3;
                }
            AddPIDController(lPSollValue, lISollValue, lDSollValue, lReglerArt, lGain, lSollWert, lMinValue, lMaxValue, lDAKanalNummer, lSampleFreq);
            }
            
            /// <summary>
            /// Creates the FFT analyzer with the list's device and channel and appends it; the
            /// values go unchanged to the constructor.
            /// </summary>
            public MAIRealtimeFunctionFFT AddFFTAnalyzer(FFTPoints AIAnzahlFFTPunkte, FFTSpektrum AIErgebnisSpektrum, double AIGain, FIRWindow AIFIRFensterFunktion, double AIKaiserWindowParameterBeta)
            {

            MAIRealtimeFunctionFFT lTemp = new MAIRealtimeFunctionFFT(m_Device, m_Channel, AIAnzahlFFTPunkte, AIErgebnisSpektrum, AIGain, AIFIRFensterFunktion, AIKaiserWindowParameterBeta);
            m_FunctionList.Add(lTemp);
            return lTemp;
            }

        /// <summary>
        /// Reads an FFTAnalyzer element. Missing attributes default to gain 0, Kaiser beta 0, the
        /// Rectangular window, FFTPoints._4096 and the Betrag spectrum.
        /// </summary>
        internal void AddFFTAnalyzer(XmlElement AIDeviceNode)
            {

            double lGain = 0;
            if (AIDeviceNode.Attributes["Gain"] != null)
                lGain = System.Convert.ToDouble(AIDeviceNode.Attributes["Gain"].Value, new CultureInfo("en-US"));
            double lKaiserWindowParameterBeta = 0;
            if (AIDeviceNode.Attributes["KaiserWindowParameterBeta"] != null)
                lKaiserWindowParameterBeta = Convert.ToDouble( AIDeviceNode.Attributes["KaiserWindowParameterBeta"].Value,new  CultureInfo("en-US"));

            FIRWindow lFIRFensterFunktion = FIRWindow.Rectangular;
            if (AIDeviceNode.Attributes["FIRFensterFunktion"] != null)
                lFIRFensterFunktion = (FIRWindow)Enum.Parse(typeof(FIRWindow), AIDeviceNode.Attributes["FIRFensterFunktion"].Value);

            FFTPoints lAnzahlFFTPunkte = FFTPoints._4096;
            // Same rule for the point count: the text must be a member name such as "_4096", as
            // written by AppendChildNodeFFTAnalyzer.
            if (AIDeviceNode.Attributes["AnzahlFFTPunkte"] != null)
                lAnzahlFFTPunkte = (FFTPoints)Enum.Parse(typeof(FFTPoints), AIDeviceNode.Attributes["AnzahlFFTPunkte"].Value);
    
            FFTSpektrum lErgebnisSpektrum = FFTSpektrum.Betrag;
            string lTempString;
            if (AIDeviceNode.Attributes["ErgebnisSpektrum"] != null)
                {
                // The spectrum is matched by text instead: PHASE, POWER and RMS in any letter
                // case, with anything else staying Betrag.
                lTempString = AIDeviceNode.Attributes["ErgebnisSpektrum"].Value.ToUpper().Trim();
                if (lTempString == "PHASE")
                    lErgebnisSpektrum = FFTSpektrum.Phase;
                if (lTempString == "POWER")
                    lErgebnisSpektrum = FFTSpektrum.Power;
                if (lTempString == "RMS")
                    lErgebnisSpektrum = FFTSpektrum.RMS;
                }

            AddFFTAnalyzer(lAnzahlFFTPunkte, lErgebnisSpektrum, lGain, lFIRFensterFunktion, lKaiserWindowParameterBeta);
            }
            
            /// <summary>
            /// Creates a FIR filter from design parameters and calls Apply before listing it, so a
            /// filter whose Apply throws is never added.
            /// </summary>
            public MAIRealtimeFunctionFilter AddFIRFilter(FilterType AIFilterTyp, double AISampleRate, double AICutoffFreqLow, double AICutoffFreqHigh, bool AINormalizedFrequencies, uint AIOrder, FIRWindow AIFilterWindow, double AIWindowParameter, bool AIScalePassband)
            {
            MAIRealtimeFunctionFilter lTemp;

            lTemp = new MAIRealtimeFunctionFilter(m_Device, m_Channel, AIFilterTyp, AISampleRate, AICutoffFreqLow, AICutoffFreqHigh, AINormalizedFrequencies, AIOrder, AIFilterWindow, AIWindowParameter, AIScalePassband);
            lTemp.Apply();
            m_FunctionList.Add(lTemp);
            return lTemp;
            }

            /// <summary>
            /// Creates a FIR filter from ready coefficients in FilterMode.FIR; Apply runs before
            /// the filter joins the list.
            /// </summary>
            public MAIRealtimeFunctionFilter AddFIRFilter(double[] AICoefficients, double AIOutputGainFactor, uint AIOrder)
            {
            MAIRealtimeFunctionFilter lTemp;

            lTemp = new MAIRealtimeFunctionFilter(m_Device, m_Channel, FilterMode.FIR, AICoefficients, AIOutputGainFactor, AIOrder);
            lTemp.Apply();
            m_FunctionList.Add(lTemp);
            return lTemp;
            }

        /// <summary>
        /// Reads a FIRFilter element: coefficients come from all children in document order, while
        /// OutputGain and Order each default to 0 when absent.
        /// </summary>
        internal void AddFIRFilter(XmlElement AIDeviceNode)
            {
            uint lOrder = 0;
            double lGain = 0;
            double[] lCoefficients;
            // Every child is read as a coefficient whatever its element name, so the filter
            // element must hold coefficient children only.
            lCoefficients = GetChildrenAsDoubleArray(AIDeviceNode);
            if (AIDeviceNode.Attributes["OutputGain"] != null)
                lGain = System.Convert.ToDouble(AIDeviceNode.Attributes["OutputGain"].Value, new CultureInfo("en-US"));
            if (AIDeviceNode.Attributes["Order"] != null)
                lOrder = System.Convert.ToUInt32(AIDeviceNode.Attributes["Order"].Value);
            AddFIRFilter(lCoefficients, lGain, lOrder);
            }


            /// <summary>
            /// Creates an IIR filter from design parameters; as with FIR, Apply runs first and the
            /// filter is listed only if it returns.
            /// </summary>
            public MAIRealtimeFunctionFilter AddIIRFilter(FilterType AIFilterTyp, double AISampleRate, double AICutoffFreqLow, double AICutoffFreqHigh, bool AINormalizedFrequencies, double AIPassabsorbtion, double AIStopbandattenuation, IIRFilterDesign AIDesignMethod, uint AIOrder)
            {
            MAIRealtimeFunctionFilter lTemp;

            lTemp = new MAIRealtimeFunctionFilter(m_Device, m_Channel, AIFilterTyp, AISampleRate, AICutoffFreqLow, AICutoffFreqHigh, AINormalizedFrequencies, AIPassabsorbtion, AIStopbandattenuation, AIDesignMethod, AIOrder);
            lTemp.Apply();
            m_FunctionList.Add(lTemp);

            return lTemp;
            }

            /// <summary>
            /// Creates an IIR filter from ready coefficients in FilterMode.IIR; Apply runs before
            /// the filter joins the list.
            /// </summary>
            public MAIRealtimeFunctionFilter AddIIRFilter(double[] AICoefficients, double AIOutputGainFactor, uint AIOrder)
            {
            MAIRealtimeFunctionFilter lTemp;

            lTemp = new MAIRealtimeFunctionFilter(m_Device, m_Channel, FilterMode.IIR, AICoefficients, AIOutputGainFactor, AIOrder);
            lTemp.Apply();
            m_FunctionList.Add(lTemp);
            return lTemp;
            }

        /// <summary>
        /// Reads an IIRFilter element the same way as the FIR reader: children in document order as
        /// coefficients, and OutputGain and Order each defaulting to 0.
        /// </summary>
        internal void AddIIRFilter(XmlElement AIDeviceNode)
            {
            uint lOrder =0;
            double lGain = 0;
            double[] lCoefficients;
            lCoefficients = GetChildrenAsDoubleArray(AIDeviceNode);

            if (AIDeviceNode.Attributes["OutputGain"] != null)
                lGain = System.Convert.ToDouble(AIDeviceNode.Attributes["OutputGain"].Value, new CultureInfo("en-US"));
            if (AIDeviceNode.Attributes["Order"] != null)
                lOrder = System.Convert.ToUInt32(AIDeviceNode.Attributes["Order"].Value);
            AddIIRFilter(lCoefficients, lGain, lOrder);
            }

            /// <summary>
            /// Turns each child of the node into one double, parsed from its inner text with en-US
            /// culture and kept in document order; child names and the Number attribute are
            /// ignored. Example: children with texts "0.5" and "-1.25" give {0.5, -1.25}, and a
            /// node without children gives an empty array. Each child must be an element with
            /// parsable text, or the cast or Convert throws.
            /// </summary>
            internal double[] GetChildrenAsDoubleArray(XmlElement AIDeviceNode)
            {
            // The array is sized from the child count up front, so it matches one slot per child
            // visited by the loop.
            double[] lvalues = new double[AIDeviceNode.ChildNodes.Count];

            uint i = 0;
            foreach (XmlElement lTempNode in AIDeviceNode.ChildNodes)
                {
                lvalues[i] = System.Convert.ToDouble(lTempNode.InnerText, new CultureInfo("en-US"));
                i++;
                }
            return lvalues;
            }
            #endregion
            
        #region Constructors
        /// <summary>
        /// Binds the list to its device and channel and starts it empty; both references are stored
        /// as given and passed to every function the Add methods create.
        /// </summary>
        internal MAIRealtimeFunctionsList(MAIDevice AIDevice, MAIMeasurementChannelAD AIChannel)
            {
            m_Channel = AIChannel;
            m_Device = AIDevice;
            m_FunctionList = new List<MAIRealtimeFunctionBase>(); 
            
            }
           
        #endregion

 
        
        #endregion

        #region Functions

        #region New Settings

        /// <summary>
        /// Creates one function from a settings object according to its Type, casting the stored
        /// values to the types the Add overloads expect. Filters are built only from stored
        /// coefficients, gain and order, not from design parameters. A null setting, or a Type
        /// other than the five handled here, adds nothing.
        /// </summary>
        internal void AddFunctionBySetting(MAISettingsChannelADRealtimeFunction AISetting) 
            {
            if (AISetting == null)
                return;

            // Triggers take the 21-argument AddTrigger, so the single start-trigger rule applies
            // here too and may throw.
            if (AISetting.Type == RTFunctionType.Trigger)
                {
                AddTrigger(AISetting.StartTrigger.Aktiv,AISetting.StartTrigger.Schwellwert1, AISetting.StartTrigger.Schwellwert2, (TriggerType)AISetting.StartTrigger.Typ, AISetting.StartTrigger.EnabledAtStart, AISetting.StartTrigger.TriggerStartetMessung,AISetting.StartTrigger.TriggerSetztTTL, AISetting.StartTrigger.TTLKlemme, AISetting.StartTrigger.TTLStartZustand, AISetting.StartTrigger.TTLTriggeredZustand
                      , AISetting.StopTrigger.Aktiv, AISetting.StopTrigger.Schwellwert1,AISetting.StopTrigger.Schwellwert2, (TriggerType) AISetting.StopTrigger.Typ, AISetting.StopTrigger.EnabledAtStart, AISetting.StopTrigger.TriggerStartetMessung, AISetting.StopTrigger.TriggerSetztTTL, AISetting.StopTrigger.TTLKlemme, AISetting.StopTrigger.TTLStartZustand, AISetting.StopTrigger.TTLTriggeredZustand
                      , AISetting.Retrigger
                      );
                }


            if (AISetting.Type == RTFunctionType.FFTAnalyzer)
                {

                AddFFTAnalyzer((FFTPoints)AISetting.AnzahlFFTPunkte, (FFTSpektrum)AISetting.ErgebnisSpektrum,AISetting.Gain,(FIRWindow) AISetting.FIRFensterFunktion, AISetting.KaiserWindowParameterBeta);
                }

            if (AISetting.Type == RTFunctionType.PIDController)
                {
                AddPIDController(AISetting.PAnteil, AISetting.IAnteil, AISetting.DAnteil, (PIDControllerType) AISetting.ReglerArt, AISetting.Gain, AISetting.Sollwert, AISetting.MinValue, AISetting.MaxValue, AISetting.DAKanalNummer, AISetting.SampleFreq);
                }

            if (AISetting.Type == RTFunctionType.FIRFilter)
                {
                AddFIRFilter(AISetting.Coefficients, AISetting.Gain, (uint) AISetting.Order);
                }

            if (AISetting.Type == RTFunctionType.IIRFilter)
                {
                AddIIRFilter(AISetting.Coefficients, AISetting.Gain, (uint)AISetting.Order);
                }

            }
            
            #endregion

        /// <summary>
        /// Parses one saved trigger parameter set. Missing boolean, threshold and terminal
        /// attributes keep the values of a new RealtimeSetupTrigger, and booleans are true only for
        /// "true" in some letter case. Typ defaults to Max and is matched on the lower-cased text,
        /// so an unknown name also gives Max. Both TTL states default to Low and become High only
        /// for "high" in some letter case.
        /// </summary>
        public static RealtimeSetupTrigger GetTriggerParamNode(XmlElement AIDeviceNode)
            {
            RealtimeSetupTrigger lStartParameter = new RealtimeSetupTrigger();
            
            if (AIDeviceNode.Attributes["Aktiv"] != null)
                lStartParameter.Aktiv = AIDeviceNode.Attributes["Aktiv"].Value.ToUpper().Trim() == "TRUE";
            if (AIDeviceNode.Attributes["EnabledAtStart"] != null)
                lStartParameter.EnabledAtStart = AIDeviceNode.Attributes["EnabledAtStart"].Value.ToUpper().Trim() == "TRUE";
            if (AIDeviceNode.Attributes["TriggerStartetMessung"] != null)
                lStartParameter.TriggerStartetMessung = AIDeviceNode.Attributes["TriggerStartetMessung"].Value.ToUpper().Trim() == "TRUE";
            if (AIDeviceNode.Attributes["TriggerSetztTTL"] != null)
                lStartParameter.TriggerSetztTTL = AIDeviceNode.Attributes["TriggerSetztTTL"].Value.ToUpper().Trim() == "TRUE";
            
            if (AIDeviceNode.Attributes["Schwellwert1"] != null)
                    lStartParameter.Schwellwert1 = Convert.ToDouble(AIDeviceNode.Attributes["Schwellwert1"].Value, new CultureInfo("en-US"));
            if (AIDeviceNode.Attributes["Schwellwert2"] != null)
                lStartParameter.Schwellwert2 = Convert.ToDouble(AIDeviceNode.Attributes["Schwellwert2"].Value, new CultureInfo("en-US"));

            if (AIDeviceNode.Attributes["TTLKlemme"] != null)
                    lStartParameter.TTLKlemme = Convert.ToUInt32(AIDeviceNode.Attributes["TTLKlemme"].Value);
            
            String lTempString;
            // Example: Typ="UeberSchwelle", written from the enum name, becomes "ueberschwelle"
            // and selects TriggerType.UeberSchwelle. Max needs no branch because it is already the
            // default.
            lStartParameter.Typ = TriggerType.Max;
            if (AIDeviceNode.Attributes["Typ"] != null)
                {
                lTempString = AIDeviceNode.Attributes["Typ"].Value.ToLower().Trim();
                if (lTempString == "min")
                    lStartParameter.Typ = TriggerType.Min;
                if (lTempString == "fenster")
                    lStartParameter.Typ =  TriggerType.Fenster;
                if (lTempString == "gradientenfenster")
                    lStartParameter.Typ = TriggerType.Gradientenfenster;
                if (lTempString == "uebergradientensteigung")
                    lStartParameter.Typ = TriggerType.UeberGradientensteigung;
                if (lTempString == "untergradientensteigung")
                    lStartParameter.Typ = TriggerType.UnterGradientensteigung;
                if (lTempString == "ueberschwelle")
                    lStartParameter.Typ = TriggerType.UeberSchwelle;
                if (lTempString == "unterschwelle")
                    lStartParameter.Typ = TriggerType.UnterSchwelle;
                }
                
            lStartParameter.TTLStartZustand = IOBitState.Low;
            if (AIDeviceNode.Attributes["TTLStartZustand"] != null &&  AIDeviceNode.Attributes["TTLStartZustand"].Value.ToUpper().Trim()=="HIGH" )
                lStartParameter.TTLStartZustand = IOBitState.High;
            
            lStartParameter.TTLTriggeredZustand = IOBitState.Low;
            if (AIDeviceNode.Attributes["TTLTriggeredZustand"] != null &&  AIDeviceNode.Attributes["TTLTriggeredZustand"].Value.ToUpper().Trim()=="HIGH" )
                lStartParameter.TTLTriggeredZustand = IOBitState.High;

            return lStartParameter;
            }



        #endregion

        #region Properties
        /// <summary>
        /// Zero when the list is missing; the constructor creates the list, so this normally equals
        /// the number of functions added.
        /// </summary>
        public int Count
            {
            get
                {
                return (m_FunctionList == null) ? 0 : m_FunctionList.Count;
                }
            }

        /// <summary>
        /// Returns functions in the order they were added; an index outside 0..Count-1 makes
        /// List&lt;T&gt; throw ArgumentOutOfRangeException.
        /// </summary>
        public MAIRealtimeFunctionBase this[int n]
            {
            get
                {
                return m_FunctionList[n];
                }
            }
            #endregion
        
        }
    }
