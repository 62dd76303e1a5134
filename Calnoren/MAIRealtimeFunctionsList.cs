/*
 * Keeps the list of realtime functions (trigger, PID controller, FFT analyzer, FIR and IIR
 * filters) attached to one AD measurement channel, and converts them to and from XML. The static
 * AppendChildNode methods write one element per function type under a given parent. ConfigByXML
 * and the internal XML overloads of the Add methods read those elements back, fill in defaults for
 * missing attributes, and forward to the public Add overloads. Those overloads build the function
 * object with the list's device and channel and append it; AddFunctionBySetting takes the same
 * route from a settings object. Numbers are written and read with en-US rules so the '.' decimal
 * separator round-trips, and trigger additions share a flag on the device that allows only one
 * measurement-starting start trigger.
 */
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;
using Microsoft.Win32;
using Calnoren.MAITransportClasses;
namespace Calnoren 
{
    /// <summary>
    /// A List / Collection that holds the Realtime Functions of the Channel.
    /// </summary>
    public class MAIRealtimeFunctionsList
    {
        /// <summary>
        /// Holds every realtime function added through this list, in insertion order; the indexer
        /// and Count read it, and each Add method appends one entry only after the function object
        /// has been built (and, for filters, applied).
        /// </summary>
        private List<MAIRealtimeFunctionBase> m_FunctionList;
        /// <summary>
        /// The channel handed to every function constructor together with the device below.
        /// </summary>
        private MAIMeasurementChannelAD m_Channel;
        /// <summary>
        /// Passed to every function constructor; AddTrigger also reads and sets the start-trigger
        /// flag through m_Device.ADChannels, so that flag lives on the device rather than on this
        /// list.
        /// </summary>
        private MAIDevice m_Device;


        /// <summary>
        /// Used to XML configure the Device.
        /// </summary>
        internal static XmlElement AppendChildNodeIIRFilter(XmlDocument AIDocument, ref XmlElement ARControllerNode,
                         double[] AICoefficients, double AIOutputGainFactor, uint AIOrder)
        {
            // Writes an IIRFilter element with OutputGain and Order attributes under the given
            // parent, then one IIRFilterCoefficient child per coefficient, numbered from 0 in
            // array order. Returns the new element, or null without touching the document when the
            // parent or the document is null. The ref parameter is only appended to, never
            // reassigned.
            XmlElement functionNode = null;
            XmlAttribute gainFactorAttr = null;
            XmlAttribute orderAttr = null;

            if (ARControllerNode == null) return null;
            if (AIDocument == null) return null;

            functionNode = AIDocument.CreateElement("IIRFilter");

            gainFactorAttr = AIDocument.CreateAttribute("OutputGain");
            orderAttr = AIDocument.CreateAttribute("Order");

            // en-US forces '.' as the decimal separator, e.g. a gain of 0.5 is written "0.5"
            // whatever the machine culture is, matching the en-US parse in
            // AddIIRFilter(XmlElement).
            gainFactorAttr.Value = Convert.ToString(AIOutputGainFactor, new CultureInfo("en-US"));
            // Order is an unsigned integer, so it needs no culture to be written unambiguously.
            orderAttr.Value = Convert.ToString(AIOrder);

            functionNode.Attributes.Append(gainFactorAttr);
            functionNode.Attributes.Append(orderAttr);

            ARControllerNode.AppendChild(functionNode);

            uint coeffNr = 0;
            XmlElement coeffNode = null;
            XmlAttribute numAttr = null;
            XmlText coeffVal = null;
            // Example: coefficients {0.25, -1.5} give two children with Number "0" and "1" and
            // texts "0.25" and "-1.5"; GetChildrenAsDoubleArray later reads them by document order
            // and ignores Number.
            foreach (double coeff in AICoefficients)
            {
                coeffNode = AIDocument.CreateElement("IIRFilterCoefficient");

                coeffVal = AIDocument.CreateTextNode(Convert.ToString(coeff, new CultureInfo("en-US")));

                numAttr = AIDocument.CreateAttribute("Number");
                numAttr.Value = Convert.ToString(coeffNr);


                coeffNode.Attributes.Append(numAttr);
                coeffNode.AppendChild(coeffVal);

                functionNode.AppendChild(coeffNode);

                coeffNr++;
            }

            return functionNode;
        }


        /// <summary>
        /// Used to XML configure the Device.
        /// </summary>
        internal static XmlElement AppendChildNodeFIRFilter(XmlDocument AIDocument, ref XmlElement ARControllerNode,
                 double[] AICoefficients, double AIOutputGainFactor, uint AIOrder)
        {
            // Same layout as AppendChildNodeIIRFilter but with FIRFilter and FIRFilterCoefficient
            // element names; AddFIRFilter(XmlElement) is the matching reader.
            XmlElement functionNode = null;
            XmlAttribute gainFactorAttr = null;
            XmlAttribute orderAttr = null;

            if (ARControllerNode == null) return null;
            if (AIDocument == null) return null;

            functionNode = AIDocument.CreateElement("FIRFilter");

            gainFactorAttr = AIDocument.CreateAttribute("OutputGain");
            orderAttr = AIDocument.CreateAttribute("Order");

            gainFactorAttr.Value = Convert.ToString(AIOutputGainFactor, new CultureInfo("en-US"));
            orderAttr.Value = Convert.ToString(AIOrder);

            functionNode.Attributes.Append(gainFactorAttr);
            functionNode.Attributes.Append(orderAttr);

            ARControllerNode.AppendChild(functionNode);

            uint coeffNr = 0;
            XmlElement coeffNode = null;
            XmlAttribute numAttr = null;
            XmlText coeffVal = null;
            foreach (double coeff in AICoefficients)
            {
                coeffNode = AIDocument.CreateElement("FIRFilterCoefficient");

                coeffVal = AIDocument.CreateTextNode(Convert.ToString(coeff, new CultureInfo("en-US")));

                numAttr = AIDocument.CreateAttribute("Number");
                numAttr.Value = Convert.ToString(coeffNr);


                coeffNode.Attributes.Append(numAttr);
                coeffNode.AppendChild(coeffVal);

                functionNode.AppendChild(coeffNode);

                coeffNr++;
            }

            return functionNode; 
        }


        /// <summary>
        /// Used to XML configure the Device.
        /// </summary>
        internal static XmlElement AppendChildNodePIDController(XmlDocument AIDocument, ref XmlElement ARControllerNode,
             double AIPAnteil, double AIIAnteil, double AIDAnteil, PIDControllerType AIReglerArt, double AIGain,
            double AISollwert, double AIMinValue, double AIMaxValue, uint AIDAKanalNummer, double AISampleFreq)
        {
            // Writes a PIDController element holding every PID parameter as an attribute: doubles
            // in en-US format, the channel number as a plain integer, and ReglerArt as the enum
            // member name. Returns null when the parent or the document is null.
            XmlElement functionNode = null;
            XmlAttribute functionAtt = null;

            if (ARControllerNode == null) return null;
            if (AIDocument == null) return null;

            functionNode = AIDocument.CreateElement("PIDController");

            functionAtt = AIDocument.CreateAttribute("PAnteil");
            functionAtt.Value = Convert.ToString(AIPAnteil, new CultureInfo("en-US"));
            functionNode.Attributes.Append(functionAtt);

            functionAtt = AIDocument.CreateAttribute("IAnteil");
            functionAtt.Value = Convert.ToString(AIIAnteil, new CultureInfo("en-US"));
            functionNode.Attributes.Append(functionAtt);

            functionAtt = AIDocument.CreateAttribute("DAnteil");
            functionAtt.Value = Convert.ToString(AIDAnteil, new CultureInfo("en-US"));
            functionNode.Attributes.Append(functionAtt);

            functionAtt = AIDocument.CreateAttribute("Gain");
            functionAtt.Value = Convert.ToString(AIGain, new CultureInfo("en-US"));
            functionNode.Attributes.Append(functionAtt);

            functionAtt = AIDocument.CreateAttribute("Sollwert");
            functionAtt.Value = Convert.ToString(AISollwert, new CultureInfo("en-US"));
            functionNode.Attributes.Append(functionAtt);

            functionAtt = AIDocument.CreateAttribute("MinValue");
            functionAtt.Value = Convert.ToString(AIMinValue, new CultureInfo("en-US"));
            functionNode.Attributes.Append(functionAtt);

            functionAtt = AIDocument.CreateAttribute("MaxValue");
            functionAtt.Value = Convert.ToString(AIMaxValue, new CultureInfo("en-US"));
            functionNode.Attributes.Append(functionAtt);

            functionAtt = AIDocument.CreateAttribute("DAKanalNummer");
            // The channel number is a uint, so it is written without a culture and read back the
            // same way with Convert.ToUInt32.
            functionAtt.Value = Convert.ToString(AIDAKanalNummer);
            functionNode.Attributes.Append(functionAtt);

            functionAtt = AIDocument.CreateAttribute("SampleFreq");
            functionAtt.Value = Convert.ToString(AISampleFreq, new CultureInfo("en-US"));
            functionNode.Attributes.Append(functionAtt);

            // Written as the enum member name; on reading, only "PID2" and "PID3" (any case) are
            // recognised, and any other text falls back to PID1.
            functionAtt = AIDocument.CreateAttribute("ReglerArt");
            functionAtt.Value = AIReglerArt.ToString();
            functionNode.Attributes.Append(functionAtt);

            ARControllerNode.AppendChild(functionNode);
            return functionNode;  
        }


        /// <summary>
        /// Used to XML configure the Device.
        /// </summary>
        internal static XmlElement AppendChildNodeFFTAnalyzer(XmlDocument AIDocument, ref XmlElement ARControllerNode,
            FFTPoints AIAnzahlFFTPunkte, FFTSpektrum AIErgebnisSpektrum, double AIGain,
            FIRWindow AIFIRFensterFunktion, double AIKaiserWindowParameterBeta)
        {
            // Writes an FFTAnalyzer element with gain and Kaiser beta as en-US numbers and the
            // window, point count and spectrum as enum names. Returns null when the parent or the
            // document is null.
            XmlElement functionNode = null;
            XmlAttribute gainAttr;
            XmlAttribute firWindowAttr;
            XmlAttribute fftPointsAttr;
            XmlAttribute fftSpectrumAttr;
            XmlAttribute kaiserBetaAttr;
            
            if (ARControllerNode == null) return null;
            if (AIDocument == null) return null;

            functionNode = AIDocument.CreateElement("FFTAnalyzer");
            gainAttr = AIDocument.CreateAttribute("Gain");
            firWindowAttr = AIDocument.CreateAttribute("FIRFensterFunktion");
            fftPointsAttr = AIDocument.CreateAttribute("AnzahlFFTPunkte");
            fftSpectrumAttr = AIDocument.CreateAttribute("ErgebnisSpektrum");
            kaiserBetaAttr = AIDocument.CreateAttribute("KaiserWindowParameterBeta");

            gainAttr.Value = Convert.ToString(AIGain, new CultureInfo("en-US"));
            kaiserBetaAttr.Value = Convert.ToString(AIKaiserWindowParameterBeta, new CultureInfo("en-US"));
            
            // The reader parses the window and the point count with case-sensitive Enum.Parse, so
            // these ToString names must stay exact enum member names; the spectrum is instead
            // matched case-insensitively against a fixed set.
            firWindowAttr.Value = AIFIRFensterFunktion.ToString();
            fftPointsAttr.Value = AIAnzahlFFTPunkte.ToString() ;
            fftSpectrumAttr.Value = AIErgebnisSpektrum.ToString();

            functionNode.Attributes.Append(gainAttr);
            functionNode.Attributes.Append(firWindowAttr);
            functionNode.Attributes.Append(fftPointsAttr);
            functionNode.Attributes.Append(fftSpectrumAttr);
            functionNode.Attributes.Append(kaiserBetaAttr);

            ARControllerNode.AppendChild(functionNode);

            return functionNode; 
        }


        /// <summary>
        /// Used to XML configure the Device.
        /// </summary>
        internal static XmlElement AppendChildNodeTrigger(XmlDocument AIDocument, ref XmlElement ARControllerNode,
            RealtimeSetupTrigger AIStartTriggerParameter, RealtimeSetupTrigger AIStopTriggerParameter, bool AIReTrigger)
        {
            // Writes a Trigger element with a ReTrigger attribute, followed by two children,
            // StartTriggerParameter then StopTriggerParameter, built by
            // AppendChildNodeTriggerParam. These are the child names AddTrigger(XmlElement) looks
            // for.
            XmlElement functionNode = null;
            XmlElement triggerParameterNode;
            XmlAttribute reTrigger = null;

            if (ARControllerNode == null) return null;
            if (AIDocument == null) return null;

            functionNode = AIDocument.CreateElement("Trigger");

            reTrigger = AIDocument.CreateAttribute("ReTrigger");
            // Convert.ToString(bool) gives "True" or "False"; the reader upper-cases and compares
            // with "TRUE", so the value round-trips.
            reTrigger.Value = Convert.ToString(AIReTrigger);

            functionNode.Attributes.Append(reTrigger);

            ARControllerNode.AppendChild(functionNode);

            // The returned child elements are not used further; each call appends its child to
            // functionNode, which is passed by ref but not replaced.
            triggerParameterNode = AppendChildNodeTriggerParam(AIDocument, ref functionNode,
                AIStartTriggerParameter, "StartTriggerParameter");
            triggerParameterNode = AppendChildNodeTriggerParam(AIDocument, ref functionNode,
                AIStopTriggerParameter, "StopTriggerParameter");
            return functionNode; 
        }


        /// <summary>
        /// Used to XML configure the Device.
        /// </summary>
        internal static XmlElement AppendChildNodeTriggerParam(XmlDocument AIDocument, ref XmlElement ARControllerNode,
            RealtimeSetupTrigger AIStartTriggerParameter, string AINodeName)
        {
            // Writes one trigger parameter set as an element named by AINodeName, one attribute
            // per field. Booleans become "True"/"False", thresholds become en-US numbers, and Typ
            // and the TTL states become enum names. GetTriggerParamNode is the matching reader.
            // Returns null when the parent or the document is null.
            XmlElement functionNode = null;
            XmlAttribute functionAtt = null;

            if (ARControllerNode == null) return null;
            if (AIDocument == null) return null;

            functionNode = AIDocument.CreateElement(AINodeName);

            functionAtt = AIDocument.CreateAttribute("Aktiv");
            functionAtt.Value = Convert.ToString(AIStartTriggerParameter.Aktiv);
            functionNode.Attributes.Append(functionAtt);

            functionAtt = AIDocument.CreateAttribute("EnabledAtStart");
            functionAtt.Value = Convert.ToString(AIStartTriggerParameter.EnabledAtStart);
            functionNode.Attributes.Append(functionAtt);

            functionAtt = AIDocument.CreateAttribute("TriggerStartetMessung");
            functionAtt.Value = Convert.ToString(AIStartTriggerParameter.TriggerStartetMessung);
            functionNode.Attributes.Append(functionAtt);

            functionAtt = AIDocument.CreateAttribute("TriggerSetztTTL");
            functionAtt.Value = Convert.ToString(AIStartTriggerParameter.TriggerSetztTTL);
            functionNode.Attributes.Append(functionAtt);

            functionAtt = AIDocument.CreateAttribute("Schwellwert1");
            // Thresholds are doubles and use en-US formatting so GetTriggerParamNode can parse
            // them with the same culture.
            functionAtt.Value = Convert.ToString(AIStartTriggerParameter.Schwellwert1, new CultureInfo("en-US"));
            functionNode.Attributes.Append(functionAtt);

            functionAtt = AIDocument.CreateAttribute("Schwellwert2");
            functionAtt.Value = Convert.ToString(AIStartTriggerParameter.Schwellwert2, new CultureInfo("en-US"));
            functionNode.Attributes.Append(functionAtt);

            functionAtt = AIDocument.CreateAttribute("TTLKlemme");
            functionAtt.Value = Convert.ToString(AIStartTriggerParameter.TTLKlemme);
            functionNode.Attributes.Append(functionAtt);

            functionAtt = AIDocument.CreateAttribute("TTLStartZustand");
            functionAtt.Value = AIStartTriggerParameter.TTLStartZustand.ToString();
            functionNode.Attributes.Append(functionAtt);

            functionAtt = AIDocument.CreateAttribute("TTLTriggeredZustand");
            functionAtt.Value = AIStartTriggerParameter.TTLTriggeredZustand.ToString();
            functionNode.Attributes.Append(functionAtt);

            // The enum name must lower-case to one of the strings GetTriggerParamNode tests, e.g.
            // UeberSchwelle becomes "ueberschwelle"; a name with no matching string reads back as
            // Max.
            functionAtt = AIDocument.CreateAttribute("Typ");
            functionAtt.Value = AIStartTriggerParameter.Typ.ToString();
            functionNode.Attributes.Append(functionAtt);

            ARControllerNode.AppendChild(functionNode);

            return functionNode; 
        }






        /// <summary>
        /// Use to create Configure/Device by the XML Structure.
        /// </summary>
        /// <param name="AIDeviceNode">The XML AIDeviceNode.</param>
        internal void ConfigByXML(XmlElement AIDeviceNode)
        {
            // Sends one XML element to the matching reader by its name, compared upper-cased and
            // trimmed, so "iirFilter" and "IIRFilter" both reach AddIIRFilter. An element with any
            // other name adds nothing, and because the names differ at most one branch runs.
            if (AIDeviceNode == null) return;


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

        /// <summary>
        /// Add a Trigger Realtime Function.
        /// </summary>
        public MAIRealtimeFunctionTrigger AddTrigger(bool AIStartTriggerAktiv, double AIStartTriggerSchwellwert1,
            double AIStartTriggerSchwellwert2, TriggerType AIStartTriggerTyp, bool AIStartTriggerEnabledAtStart,
            bool AIStartTriggerStartetMessung, bool AIStartTriggerSetztTTL, uint AIStartTriggerTTLKlemme,
            IOBitState AIStartTriggerTTLStartZustand, IOBitState AIStartTriggerTTLTriggeredZustand,
            bool AIStopTriggerAktiv, double AIStopTriggerSchwellwert1, double AIStopTriggerSchwellwert2,
            TriggerType AIStopTriggerTyp, bool AIStopTriggerEnabledAtStart, bool AIStopTriggerStartetMessung,
            bool AIStopTriggerSetztTTL, uint AIStopTriggerTTLKlemme, IOBitState AIStopTriggerTTLStartZustand,
            IOBitState AIStopTriggerTTLTriggeredZustand, bool AIReTrigger)
        {
            // Packs the ten start and ten stop arguments into two RealtimeSetupTrigger values and
            // hands them to the core AddTrigger overload, which enforces the start-trigger rule.
            MAIRealtimeFunctionTrigger realtimeTrigger;

            RealtimeSetupTrigger startTriggerParameter = new RealtimeSetupTrigger();
            startTriggerParameter.Aktiv = AIStartTriggerAktiv;
            startTriggerParameter.Schwellwert1 = AIStartTriggerSchwellwert1;
            startTriggerParameter.Schwellwert2 = AIStartTriggerSchwellwert2;
            startTriggerParameter.Typ = AIStartTriggerTyp;
            startTriggerParameter.EnabledAtStart = AIStartTriggerEnabledAtStart;
            startTriggerParameter.TriggerStartetMessung = AIStartTriggerStartetMessung;
            startTriggerParameter.TriggerSetztTTL = AIStartTriggerSetztTTL;
            startTriggerParameter.TTLKlemme = AIStartTriggerTTLKlemme;
            startTriggerParameter.TTLStartZustand = AIStartTriggerTTLStartZustand;
            startTriggerParameter.TTLTriggeredZustand = AIStartTriggerTTLTriggeredZustand;
            
            RealtimeSetupTrigger stopTriggerParameter = new RealtimeSetupTrigger();
            stopTriggerParameter.Aktiv = AIStopTriggerAktiv;
            stopTriggerParameter.Schwellwert1 = AIStopTriggerSchwellwert1;
            stopTriggerParameter.Schwellwert2 = AIStopTriggerSchwellwert2;
            stopTriggerParameter.Typ = AIStopTriggerTyp;
            stopTriggerParameter.EnabledAtStart = AIStopTriggerEnabledAtStart;
            stopTriggerParameter.TriggerStartetMessung = AIStopTriggerStartetMessung;
            stopTriggerParameter.TriggerSetztTTL = AIStopTriggerSetztTTL;
            stopTriggerParameter.TTLKlemme = AIStopTriggerTTLKlemme;
            stopTriggerParameter.TTLStartZustand = AIStopTriggerTTLStartZustand;
            stopTriggerParameter.TTLTriggeredZustand = AIStopTriggerTTLTriggeredZustand;

            realtimeTrigger = AddTrigger(startTriggerParameter, stopTriggerParameter, AIReTrigger);
            return realtimeTrigger;
        }


        /// <summary>
        /// Add a Trigger Realtime Function.
        /// </summary>
        public MAIRealtimeFunctionTrigger AddTrigger(bool AIAktiv, double AISchwellwert1, double AISchwellwert2,
            TriggerType AITyp, bool AIEnabledAtStart, bool AITriggerStartetMessung, bool AITriggerSetztTTL,
            uint AITTLKlemme, IOBitState AITTLStartZustand, IOBitState AITTLTriggeredZustand)
        {
            // Single-trigger form: the stop parameter variable is assigned from the start
            // parameters and its Aktiv is set to false, and retrigger is passed as false.
            MAIRealtimeFunctionTrigger realtimeTrigger;

            RealtimeSetupTrigger startTriggerParameter = new RealtimeSetupTrigger();
            startTriggerParameter.Aktiv = AIAktiv;
            startTriggerParameter.Schwellwert1 = AISchwellwert1;
            startTriggerParameter.Schwellwert2 = AISchwellwert2;
            startTriggerParameter.Typ = AITyp;
            startTriggerParameter.EnabledAtStart = AIEnabledAtStart;
            startTriggerParameter.TriggerStartetMessung = AITriggerStartetMessung;
            startTriggerParameter.TriggerSetztTTL = AITriggerSetztTTL;
            startTriggerParameter.TTLKlemme = AITTLKlemme;
            startTriggerParameter.TTLStartZustand = AITTLStartZustand;
            startTriggerParameter.TTLTriggeredZustand = AITTLTriggeredZustand;

            RealtimeSetupTrigger stopTriggerParameter = startTriggerParameter;
            stopTriggerParameter.Aktiv = false;

            realtimeTrigger = AddTrigger(startTriggerParameter, stopTriggerParameter, false);
            return realtimeTrigger;
        }


        /// <summary>
        /// Add a Trigger Realtime Function.
        /// </summary>
        public MAIRealtimeFunctionTrigger AddTrigger(RealtimeSetupTrigger AIStartTriggerParameter,
            RealtimeSetupTrigger AIStopTriggerParameter, bool AIReTrigger)
        {
            // Core trigger add. A trigger counts as starting the measurement only when its start
            // parameters have both Aktiv and TriggerStartetMessung set. Only one such trigger is
            // allowed per device: if the device flag is already set, an exception is thrown before
            // anything is built or added.
            MAIRealtimeFunctionTrigger realtimeTrigger = null;

            bool triggerStartedMeasurement;

            if (AIStartTriggerParameter.Aktiv && AIStartTriggerParameter.TriggerStartetMessung) triggerStartedMeasurement = true;
            else triggerStartedMeasurement = false;

            if ((m_Device.ADChannels.m_StartTriggerDefined == true) && (triggerStartedMeasurement == true))
            {
                throw new Exception("Mutiple Measurement Start Triggers not allowed !");
            }

            // If this constructor throws, the list and the device flag both stay unchanged,
            // because they are updated only afterwards.
            realtimeTrigger = new MAIRealtimeFunctionTrigger(m_Device, m_Channel, AIStartTriggerParameter,
                AIStopTriggerParameter, AIReTrigger);

            m_FunctionList.Add(realtimeTrigger);

            // The flag is set only after a successful add and this class never clears it. For
            // example, adding two measurement-starting triggers on the same device makes the
            // second call throw.
            if (triggerStartedMeasurement == true)
            {
                m_Device.ADChannels.m_StartTriggerDefined = true;
            }

            return realtimeTrigger;
        }


        internal void AddTrigger(XmlElement AIDeviceNode)
        {
            // Reads a Trigger element as written by AppendChildNodeTrigger. Both parameter sets
            // start as new default objects, so a missing StartTriggerParameter or
            // StopTriggerParameter child leaves that set at its defaults; if a child name appears
            // twice, the later one wins.
            RealtimeSetupTrigger startTriggerParameter = new RealtimeSetupTrigger();
            RealtimeSetupTrigger stopTriggerParameter = new RealtimeSetupTrigger();
            XmlElement currentNode = null;
            foreach (XmlElement currentNode_loopVariable in AIDeviceNode.ChildNodes)
            {
                currentNode = currentNode_loopVariable;
                if (currentNode.Name.ToUpper().Trim() == "STARTTRIGGERPARAMETER")
                {
                    startTriggerParameter = GetTriggerParamNode(currentNode);
                }
                if (currentNode.Name.ToUpper().Trim() == "STOPTRIGGERPARAMETER")
                {
                    stopTriggerParameter = GetTriggerParamNode(currentNode);
                }
            }

            bool retriggerEinstellung = false;
            // A missing attribute means no retrigger; any text other than "true" in any case also
            // gives false.
            if (AIDeviceNode.Attributes["ReTrigger"] != null)
            {
                retriggerEinstellung = (AIDeviceNode.Attributes["ReTrigger"].Value.ToUpper().Trim() == "TRUE");
            }

            // Goes through the core overload, so the single start-trigger rule also applies to
            // triggers loaded from XML.
            AddTrigger(startTriggerParameter, stopTriggerParameter, retriggerEinstellung);
        }


        /// <summary>
        /// Add a PID Controller Realtime Function.
        /// </summary>
        public MAIRealtimeFunctionPID AddPIDController(double AIPAnteil, double AIIAnteil, double AIDAnteil, 
            PIDControllerType AIReglerArt, double AIGain, double AISollwert, double AIMinValue,
            double AIMaxValue, uint AIDAKanalNummer, double AISampleFreq)
        {
            // Builds the PID function with this list's device and channel and appends it; unlike
            // the filter methods, it makes no Apply call.
            MAIRealtimeFunctionPID realtimePID = null;
            
            realtimePID = new MAIRealtimeFunctionPID(m_Device, m_Channel, AIPAnteil,
                AIIAnteil, AIDAnteil, AIReglerArt, AIGain, AISollwert, AIMinValue,
                AIMaxValue, AIDAKanalNummer, AISampleFreq);

            m_FunctionList.Add(realtimePID);

            return realtimePID;
        }


        internal void AddPIDController(XmlElement AIDeviceNode)
        {
            // Reads a PIDController element as written by AppendChildNodePIDController. Each
            // absent numeric attribute defaults to 0, and each present one is parsed with en-US
            // rules, so a comma is not taken as the decimal separator.
            double pAnteil = 0;
            if (AIDeviceNode.Attributes["PAnteil"] != null) 
            {
                pAnteil = Convert.ToDouble(AIDeviceNode.Attributes["PAnteil"].Value, new CultureInfo("en-US"));
            }
            
            double iAnteil = 0;
            if (AIDeviceNode.Attributes["IAnteil"] != null) 
            {
                iAnteil = Convert.ToDouble(AIDeviceNode.Attributes["IAnteil"].Value, new CultureInfo("en-US"));
            }   

            double dAnteil = 0;
            if (AIDeviceNode.Attributes["DAnteil"] != null) 
            {
                dAnteil = Convert.ToDouble(AIDeviceNode.Attributes["DAnteil"].Value, new CultureInfo("en-US"));
            }    

            double gain = 0;
            if (AIDeviceNode.Attributes["Gain"] != null) 
            {
                gain = Convert.ToDouble(AIDeviceNode.Attributes["Gain"].Value, new CultureInfo("en-US"));
            }    

            double sollwert = 0;
            if (AIDeviceNode.Attributes["Sollwert"] != null) 
            {
                sollwert = Convert.ToDouble(AIDeviceNode.Attributes["Sollwert"].Value, new CultureInfo("en-US"));
            }    

            double minValue = 0;
            if (AIDeviceNode.Attributes["MinValue"] != null) 
            {
                minValue = Convert.ToDouble(AIDeviceNode.Attributes["MinValue"].Value, new CultureInfo("en-US"));
            }    

            double maxValue = 0;
            if (AIDeviceNode.Attributes["MaxValue"] != null) 
            {
                maxValue = Convert.ToDouble(AIDeviceNode.Attributes["MaxValue"].Value, new CultureInfo("en-US"));
            }   
 
            uint dAKanalNummer = 0;
            if (AIDeviceNode.Attributes["DAKanalNummer"] != null) 
            {
                // Parsed without a culture argument; text that is not a non-negative integer
                // within uint range makes Convert.ToUInt32 throw, and nothing is added.
                dAKanalNummer = Convert.ToUInt32(AIDeviceNode.Attributes["DAKanalNummer"].Value);
            }

            double sampleFreq = 0;
            if (AIDeviceNode.Attributes["SampleFreq"] != null) 
            {
                sampleFreq = Convert.ToDouble(AIDeviceNode.Attributes["SampleFreq"].Value, new CultureInfo("en-US"));
            }

            // Defaults to PID1. The text is compared upper-cased and trimmed, so "pid2" selects
            // PID2, and any unrecognised value keeps PID1.
            PIDControllerType reglerArt = PIDControllerType.PID1;
            if (AIDeviceNode.Attributes["ReglerArt"] != null)
            {
                string reglerArtString = AIDeviceNode.Attributes["ReglerArt"].Value.ToUpper().Trim();
                if (reglerArtString == "PID2") reglerArt = PIDControllerType.PID2;
                if (reglerArtString == "PID3") reglerArt = PIDControllerType.PID3;
            }

            AddPIDController(pAnteil, iAnteil, dAnteil, reglerArt, gain, sollwert, minValue, maxValue, dAKanalNummer, sampleFreq);
        }


        /// <summary>
        /// Add a FFT Realtime Function.
        /// </summary>
        public MAIRealtimeFunctionFFT AddFFTAnalyzer(FFTPoints AIAnzahlFFTPunkte, FFTSpektrum AIErgebnisSpektrum,
                double AIGain, FIRWindow AIFIRFensterFunktion, double AIKaiserWindowParameterBeta)
        {
            // Builds the FFT function with this list's device and channel and appends it; no Apply
            // call is made.
            MAIRealtimeFunctionFFT theFFTAnalyzer = null;
            
            theFFTAnalyzer = new MAIRealtimeFunctionFFT(m_Device, m_Channel, AIAnzahlFFTPunkte, AIErgebnisSpektrum,
                AIGain, AIFIRFensterFunktion, AIKaiserWindowParameterBeta);

            m_FunctionList.Add(theFFTAnalyzer);

            return theFFTAnalyzer;
        }


        internal void AddFFTAnalyzer(XmlElement AIDeviceNode)
        {
            // Reads an FFTAnalyzer element. Absent attributes default to gain 0, beta 0, the
            // Rectangular window, 4096 points and the Betrag spectrum.
            double gain = 0;
            if (AIDeviceNode.Attributes["Gain"] != null)
            {
                gain = Convert.ToDouble(AIDeviceNode.Attributes["Gain"].Value, new CultureInfo("en-US"));
            }

            double kaiserWindowParameterBeta = 0;
            if (AIDeviceNode.Attributes["KaiserWindowParameterBeta"] != null)
            {
                kaiserWindowParameterBeta = Convert.ToDouble(AIDeviceNode.Attributes["KaiserWindowParameterBeta"].Value, new CultureInfo("en-US"));
            }

            FIRWindow firFensterFunktion = FIRWindow.Rectangular;
            if (AIDeviceNode.Attributes["FIRFensterFunktion"] != null)
            {
                // Enum.Parse is case-sensitive here and throws ArgumentException for a name that
                // is not a FIRWindow member, so hand-edited XML must use the exact member name.
                firFensterFunktion = (FIRWindow)Enum.Parse(typeof(FIRWindow), AIDeviceNode.Attributes["FIRFensterFunktion"].Value);
            }

            FFTPoints anzahlFFTPunkte = FFTPoints._4096;
            if (AIDeviceNode.Attributes["AnzahlFFTPunkte"] != null)
            {
                // Same exact-name rule: the value must be an FFTPoints member name as ToString
                // wrote it, such as _4096 for the default.
                anzahlFFTPunkte = (FFTPoints)Enum.Parse(typeof(FFTPoints), AIDeviceNode.Attributes["AnzahlFFTPunkte"].Value);
            }

            FFTSpektrum ergebnisSpektrum = FFTSpektrum.Betrag;
            if (AIDeviceNode.Attributes["ErgebnisSpektrum"] != null)
            {
                // Matched case-insensitively: "PHASE", "POWER" and "RMS" select those spectra, and
                // any other text keeps Betrag.
                string functionString = AIDeviceNode.Attributes["ErgebnisSpektrum"].Value.ToUpper().Trim();
                if (functionString == "PHASE") ergebnisSpektrum = FFTSpektrum.Phase;
                if (functionString == "POWER") ergebnisSpektrum = FFTSpektrum.Power;
                if (functionString == "RMS") ergebnisSpektrum = FFTSpektrum.RMS;
            }

            AddFFTAnalyzer(anzahlFFTPunkte, ergebnisSpektrum, gain, firFensterFunktion, kaiserWindowParameterBeta);
        }


        /// <summary>
        /// Add a FIRFilter Design Realtime Function.
        /// </summary>
        public MAIRealtimeFunctionFilter AddFIRFilter(FilterType AIFilterTyp, double AISampleRate,
            double AICutoffFreqLow, double AICutoffFreqHigh, bool AINormalizedFrequencies, uint AIOrder,
            FIRWindow AIFilterWindow, double AIWindowParameter, bool AIScalePassband)
        {
            // Design overload: the filter is built from type, rates, cutoffs, order and window,
            // and Apply runs before the filter is added, so a throwing Apply leaves the list
            // unchanged.
            MAIRealtimeFunctionFilter theFIRFilter = null;

            theFIRFilter = new MAIRealtimeFunctionFilter(m_Device, m_Channel, AIFilterTyp, AISampleRate,
                AICutoffFreqLow, AICutoffFreqHigh, AINormalizedFrequencies, AIOrder,
                AIFilterWindow, AIWindowParameter, AIScalePassband);
            theFIRFilter.Apply();

            m_FunctionList.Add(theFIRFilter);

            return theFIRFilter;
        }


        /// <summary>
        /// Add a FIRFilter Realtime Function with Coefficients.
        /// </summary>
        public MAIRealtimeFunctionFilter AddFIRFilter(double[] AICoefficients, double AIOutputGainFactor,
            uint AIOrder)
        {
            // Coefficient overload in FIR mode; Apply also runs before the filter is added to the
            // list.
            MAIRealtimeFunctionFilter theFIRFilter = null;

            theFIRFilter = new MAIRealtimeFunctionFilter(m_Device, m_Channel, FilterMode.FIR,
                 AICoefficients, AIOutputGainFactor, AIOrder);
            theFIRFilter.Apply();

            m_FunctionList.Add(theFIRFilter);

            return theFIRFilter;
        }


        internal void AddFIRFilter(XmlElement AIDeviceNode)
        {
            // Reads an FIRFilter element. The text of every child element becomes a coefficient in
            // document order, and OutputGain and Order default to 0 when absent.
            double[] coefficients = null;
            coefficients = GetChildrenAsDoubleArray(AIDeviceNode); 

            double gain = 0;
            if (AIDeviceNode.Attributes["OutputGain"] != null)
            {
                // Parsed with en-US rules to match the formatting used by
                // AppendChildNodeFIRFilter.
                gain = Convert.ToDouble(AIDeviceNode.Attributes["OutputGain"].Value, new CultureInfo("en-US"));
            }

            uint order = 0;
            if (AIDeviceNode.Attributes["Order"] != null)
            {
                order = Convert.ToUInt32(AIDeviceNode.Attributes["Order"].Value);
            }

            AddFIRFilter(coefficients, gain, order);
        }


        /// <summary>
        /// Add a IIRFilter Design Realtime Function.
        /// </summary>
        public MAIRealtimeFunctionFilter AddIIRFilter(FilterType AIFilterTyp, double AISampleRate,
            double AICutoffFreqLow, double AICutoffFreqHigh, bool AINormalizedFrequencies,
            double AIPassabsorbtion, double AIStopbandattenuation, IIRFilterDesign AIDesignMethod,
            uint AIOrder)
        {
            // IIR design overload built from type, rates, cutoffs, passband and stopband values,
            // design method and order; Apply runs before the filter is listed.
            MAIRealtimeFunctionFilter theIIRFilter = null;

            theIIRFilter = new MAIRealtimeFunctionFilter(m_Device, m_Channel, AIFilterTyp,
                AISampleRate, AICutoffFreqLow, AICutoffFreqHigh, AINormalizedFrequencies,
                AIPassabsorbtion, AIStopbandattenuation, AIDesignMethod, AIOrder);
            theIIRFilter.Apply();
            m_FunctionList.Add(theIIRFilter);

            return theIIRFilter;
        }


        /// <summary>
        /// Add a IIRFilter Realtime Function with Coefficients.
        /// </summary>
        public MAIRealtimeFunctionFilter AddIIRFilter(double[] AICoefficients, double AIOutputGainFactor,
            uint AIOrder)
        {
            // Coefficient overload in IIR mode; Apply runs before the filter is added to the list.
            MAIRealtimeFunctionFilter theIIRFilter = null;

            theIIRFilter = new MAIRealtimeFunctionFilter(m_Device, m_Channel, FilterMode.IIR, AICoefficients,
                AIOutputGainFactor, AIOrder);
            theIIRFilter.Apply();

            m_FunctionList.Add(theIIRFilter);

            return theIIRFilter;
        }


        internal void AddIIRFilter(XmlElement AIDeviceNode)
        {
            // Mirrors AddFIRFilter(XmlElement) for IIRFilter elements: coefficients come from the
            // child texts, and gain and order default to 0.
            double[] coefficients = null;
            coefficients = GetChildrenAsDoubleArray(AIDeviceNode);

            double gain = 0;
            if (AIDeviceNode.Attributes["OutputGain"] != null)
            {
                gain = Convert.ToDouble(AIDeviceNode.Attributes["OutputGain"].Value, new CultureInfo("en-US"));
            }

            uint order = 0;
            if (AIDeviceNode.Attributes["Order"] != null)
            {
                order = Convert.ToUInt32(AIDeviceNode.Attributes["Order"].Value);
            }

            AddIIRFilter(coefficients, gain, order);
        }


        internal double[] GetChildrenAsDoubleArray(XmlElement AIDeviceNode)
        {
            // Collects the text of every child element in document order, whatever the element
            // names or Number attributes are. For example, children "0.25" and "-1.5" give {0.25,
            // -1.5}, and an element with no children gives an empty array.
            double[] coefficients = null;
            coefficients = new double[AIDeviceNode.SelectNodes("*").Count];

            XmlElement currentElement = null;
            uint index = 0;
            
            foreach (XmlElement currentElement_loopVarible in AIDeviceNode.SelectNodes("*"))
            {
                currentElement = currentElement_loopVarible;
                coefficients[index] = Convert.ToDouble(currentElement.InnerText, new CultureInfo("en-US"));
                index = index + 1;
            }

            return coefficients;
        }


        internal MAIRealtimeFunctionsList(MAIDevice AIDevice, MAIMeasurementChannelAD AIChannel)
        {
            // Binds the list to one device and one channel; every function added later receives
            // these two references. The list starts empty.
            m_Channel = AIChannel;
            m_Device = AIDevice;
            m_FunctionList = new List<MAIRealtimeFunctionBase>();
        }


        /// <summary>
        /// Avoid Direct xml Access an use MAIRealtimeFunctionBase Class Instad.
        /// </summary>
        internal void AddFunctionBySetting(MAISettingsChannelADRealtimeFunction AISetting)
        {
            // Builds a function from a settings object instead of XML, choosing the Add overload
            // by AISetting.Type. A null setting, or a type not handled below, adds nothing.
            // Integer fields are cast to the enum types the Add methods expect.
            if (AISetting == null) return;

            if (AISetting.Type == RTFunctionType.Trigger)
            {
                // Uses the 21-argument overload, so both start and stop settings are used and the
                // core overload's start-trigger rule applies.
                AddTrigger(AISetting.StartTrigger.Aktiv,
                            AISetting.StartTrigger.Schwellwert1,
                            AISetting.StartTrigger.Schwellwert2,
                            (TriggerType)AISetting.StartTrigger.Typ,
                            AISetting.StartTrigger.EnabledAtStart,
                            AISetting.StartTrigger.TriggerStartetMessung,
                            AISetting.StartTrigger.TriggerSetztTTL,
                            AISetting.StartTrigger.TTLKlemme,
                            MAI.IOBitState(AISetting.StartTrigger.TTLStartZustand),
                            MAI.IOBitState(AISetting.StartTrigger.TTLTriggeredZustand),
                            AISetting.StopTrigger.Aktiv,
                            AISetting.StopTrigger.Schwellwert1,
                            AISetting.StopTrigger.Schwellwert2,
                            (TriggerType)AISetting.StopTrigger.Typ,
                            AISetting.StopTrigger.EnabledAtStart,
                            AISetting.StopTrigger.TriggerStartetMessung,
                            AISetting.StopTrigger.TriggerSetztTTL,
                            AISetting.StopTrigger.TTLKlemme,
                            MAI.IOBitState(AISetting.StopTrigger.TTLStartZustand),
                            MAI.IOBitState(AISetting.StopTrigger.TTLTriggeredZustand),
                            AISetting.Retrigger
                            );
            }

            if (AISetting.Type == RTFunctionType.FFTAnalyzer)
            {
                // The casts map the stored values straight onto the enum types without checking
                // whether they name a defined member.
                AddFFTAnalyzer((FFTPoints)AISetting.AnzahlFFTPunkte,
                               (FFTSpektrum)AISetting.ErgebnisSpektrum,
                               AISetting.Gain,
                               (FIRWindow)AISetting.FIRFensterFunktion,
                               AISetting.KaiserWindowParameterBeta);
            }

            if (AISetting.Type == RTFunctionType.PIDController)
            {
                AddPIDController(AISetting.PAnteil,
                                 AISetting.IAnteil,
                                 AISetting.DAnteil,
                                 (PIDControllerType)AISetting.ReglerArt,
                                 AISetting.Gain,
                                 AISetting.Sollwert,
                                 AISetting.MinValue,
                                 AISetting.MaxValue,
                                 AISetting.DAKanalNummer,
                                 AISetting.SampleFreq
                    );
            }

            if (AISetting.Type == RTFunctionType.FIRFilter)
            {
                // Order is cast to uint. Filters built from settings always use the coefficient
                // overloads, never the design ones.
                AddFIRFilter(AISetting.Coefficients, AISetting.Gain, (uint)AISetting.Order);
            }

            if (AISetting.Type == RTFunctionType.IIRFilter)
            {
                AddIIRFilter(AISetting.Coefficients, AISetting.Gain, (uint)AISetting.Order);
            }
        }


        /// <summary>
        /// Reverse of AppendChildNodeTriggerParam. Each boolean is true only for the text "true" in
        /// any case, and an absent one keeps the default of a new RealtimeSetupTrigger; numbers are
        /// parsed with en-US rules. Typ and both TTL states are always reset, to Max and Low,
        /// before their attributes are checked.
        /// </summary>
        public static RealtimeSetupTrigger GetTriggerParamNode(XmlElement AIDeviceNode)
        {
            RealtimeSetupTrigger result = new RealtimeSetupTrigger();
            if (AIDeviceNode.Attributes["Aktiv"] != null) result.Aktiv = AIDeviceNode.Attributes["Aktiv"].Value.ToUpper().Trim() == "TRUE";
            if (AIDeviceNode.Attributes["EnabledAtStart"] != null) result.EnabledAtStart = AIDeviceNode.Attributes["EnabledAtStart"].Value.ToUpper().Trim() == "TRUE";
            if (AIDeviceNode.Attributes["TriggerStartetMessung"] != null) result.TriggerStartetMessung = AIDeviceNode.Attributes["TriggerStartetMessung"].Value.ToUpper().Trim() == "TRUE";
            if (AIDeviceNode.Attributes["TriggerSetztTTL"] != null) result.TriggerSetztTTL = AIDeviceNode.Attributes["TriggerSetztTTL"].Value.ToUpper().Trim() == "TRUE";
            if (AIDeviceNode.Attributes["Schwellwert1"] != null) result.Schwellwert1 = Convert.ToDouble(AIDeviceNode.Attributes["Schwellwert1"].Value, new CultureInfo("en-US"));
            if (AIDeviceNode.Attributes["Schwellwert2"] != null) result.Schwellwert2 = Convert.ToDouble(AIDeviceNode.Attributes["Schwellwert2"].Value, new CultureInfo("en-US"));
            // Parsed without a culture; a negative or non-integer value makes Convert.ToUInt32
            // throw.
            if (AIDeviceNode.Attributes["TTLKlemme"] != null) result.TTLKlemme = Convert.ToUInt32(AIDeviceNode.Attributes["TTLKlemme"].Value);
            // Example: Typ="UnterSchwelle" lower-cases to "unterschwelle" and selects
            // UnterSchwelle, while "max" or any unknown text keeps Max.
            result.Typ = TriggerType.Max;
            if (AIDeviceNode.Attributes["Typ"] != null)
            {
                string triggerTyp = AIDeviceNode.Attributes["Typ"].Value.ToLower().Trim();
                if (triggerTyp == "min") result.Typ = TriggerType.Min;
                if (triggerTyp == "fenster") result.Typ = TriggerType.Fenster;
                if (triggerTyp == "gradientenfenster") result.Typ = TriggerType.Gradientenfenster;
                if (triggerTyp == "uebergradientensteigung") result.Typ = TriggerType.UeberGradientensteigung;
                if (triggerTyp == "untergradientensteigung") result.Typ = TriggerType.UnterGradientensteigung;
                if (triggerTyp == "ueberschwelle") result.Typ = TriggerType.UeberSchwelle;
                if (triggerTyp == "unterschwelle") result.Typ = TriggerType.UnterSchwelle;
            }
            // Only "HIGH" (any case) gives High; "low", any other text, or an absent attribute
            // gives Low.
            result.TTLStartZustand = IOBitState.Low;
            if (AIDeviceNode.Attributes["TTLStartZustand"] != null)
            {
                if (AIDeviceNode.Attributes["TTLStartZustand"].Value.ToUpper().Trim() == "HIGH")
                {
                    result.TTLStartZustand = IOBitState.High;
                }
            }
            // Same rule as the start state: Low unless the attribute reads "HIGH" in any case.
            result.TTLTriggeredZustand = IOBitState.Low;
            if (AIDeviceNode.Attributes["TTLTriggeredZustand"] != null)
            {
                if (AIDeviceNode.Attributes["TTLTriggeredZustand"].Value.ToUpper().Trim() == "HIGH")
                {
                    result.TTLTriggeredZustand = IOBitState.High;
                }
            }
            return result;
        }


        /// <summary>
        /// Gets the count of the list. 
        /// </summary>
        public int Count
        {
            get
            {
                // Returns 0 instead of throwing when the backing list is null; otherwise it gives
                // the number of functions added so far.
                if (m_FunctionList == null) return 0;
                return m_FunctionList.Count;
            }
        }


        /// <summary>
        /// Gets Realtime Function of the List by index.
        /// </summary>
        public MAIRealtimeFunctionBase this[int n]
        {
            get
            {
                // Indexes follow insertion order starting at 0; an index below 0, or at or beyond
                // Count, makes List throw ArgumentOutOfRangeException.
                MAIRealtimeFunctionBase value = m_FunctionList[n];
                return value;
            }
        }
    }
}
