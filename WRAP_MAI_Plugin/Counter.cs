/*
 * Exposes counter operations of a device through ICounter. Every method takes a CardID, resolves
 * the device through CommonFunctions.GetDevice on each call, and forwards the work to the device's
 * CTChannels collection or to one of its measurement channels. The class keeps no state of its
 * own. Counter channels are set up through the creation methods, which hand back an opaque object
 * reference. After that, data and parameters are addressed either by channel-list entry or by that
 * reference. Integer arguments are cast straight to library enums, and no range checking happens
 * here.
 */
using System;
using Calnoren;
using Calnoren.MAITransportClasses;
using DeviceReferences;
namespace WRAP_MAI_Plugin
{
    public class Counter : ICounter
    {
        /// <summary>
        /// Start and stop act on the card's CTChannels collection as a whole, not on a single
        /// measurement channel.
        /// </summary>
        public void StartMeasure(uint CardID)
        {
            MAIDevice device = CommonFunctions.GetDevice(CardID);
            device.CTChannels.StartMeasurement();
        }
        public void StopMeasure(uint CardID)
        {
            MAIDevice device = CommonFunctions.GetDevice(CardID);
            device.CTChannels.StopMeasurement();
        }
        /// <summary>
        /// Frequency here is the sample rate of the CTChannels collection. The getter and setter
        /// read and write that one collection-wide value, not a per-channel rate.
        /// </summary>
        public void GetFrequency(uint CardID, out double SampleRate)
        {
            MAIDevice device = CommonFunctions.GetDevice(CardID);
            SampleRate = device.CTChannels.GetSampleRate();
        }
        public void SetFrequency(uint CardID, double SampleRate)
        {
            MAIDevice device = CommonFunctions.GetDevice(CardID);
            device.CTChannels.SetSampleRate(SampleRate);
        }
        /// <summary>
        /// ChannelListEntry is a position in the list of created measurement channels, not a
        /// hardware channel number. GetMeasurementChannel maps it to the channel object.
        /// </summary>
        public void ReadSingleValue(uint CardID, uint ChannelListEntry, out uint SingleValue)
        {
            MAIDevice device = CommonFunctions.GetDevice(CardID);
            MAIMeasurementChannelCT channel = device.CTChannels.GetMeasurementChannel(ChannelListEntry);
            SingleValue = channel.ReadSingleValue();
        }
        public void GetMeasurementChannelMode(uint CardID, uint MeasurementChannelIndex, out int CounterType)
        {
            MAIDevice device = CommonFunctions.GetDevice(CardID);
            MAIMeasurementChannelCT measurechan = device.CTChannels.GetMeasurementChannel(MeasurementChannelIndex);
            // Two lookups are needed because the mode is read from the hardware channel. The list
            // index gives the measurement channel, whose HardwareChannelNumber then selects the
            // hardware channel whose Mode is returned as its integer enum value.
            uint Hardwarechannel = measurechan.HardwareChannelNumber;
            CounterType = (int)(device.CTChannels.GetChannel(Hardwarechannel).Mode);
        }
        /// <summary>
        /// Uses the same two-step lookup as GetMeasurementChannelMode, but through the int indexer
        /// get_Item, so the hardware number is cast to int first. Name and unit come from the
        /// measurement channel itself.
        /// </summary>
        public void GetMeasurementChannelInfos(uint CardID, uint MeasurementChannelIndex, out int HardwareChannelNumber, out int CounterType, out string Name, out string Unit)
        {
            MAIDevice device = CommonFunctions.GetDevice(CardID);
            MAIMeasurementChannelCT measurechan = device.CTChannels.GetMeasurementChannel(MeasurementChannelIndex);
            HardwareChannelNumber = (int)measurechan.HardwareChannelNumber;
            CounterType = (int)(device.CTChannels.get_Item(HardwareChannelNumber).Mode);
            Name = measurechan.Name;
            Unit = measurechan.Unit;
        }
        public void ReadData(uint CardID, uint ChannelListEntry, uint NumberOfValuesToRead, out uint[] Data, out uint NumberOfValuesRead)
        {
            // Starts at zero so that a null result on the per-channel path reports 0 values.
            NumberOfValuesRead = 0;
            MAIDevice device = CommonFunctions.GetDevice(CardID);
            // In streaming mode ChannelListEntry is ignored. The collection-level ReadData fills
            // one buffer sized to the request. The count is preset to the requested number and
            // passed by ref together with the array, so the call can report a different count or
            // replace the buffer.
            if (device.IsInStreamingMode())
            {
                Data = new uint[NumberOfValuesToRead];
                NumberOfValuesRead = NumberOfValuesToRead;
                device.CTChannels.ReadData(ref Data, ref NumberOfValuesRead, false);
            }
            else
            {
                // Otherwise the chosen channel returns its own array. A null result leaves Data
                // null and the count at 0; any other result's length becomes NumberOfValuesRead.
                MAIMeasurementChannelCT channel = device.CTChannels.GetMeasurementChannel(ChannelListEntry);
                Data = channel.ReadData(NumberOfValuesToRead);
                if (Data != null)
                {
                    NumberOfValuesRead = (uint)Data.Length;
                }
            }
        }
        public void PlusewidthCounter(uint CardID, uint Channel, uint Edge, bool SyncToAD, uint Resolution, out object MeasurementChannelReference)
        {
            MAIDevice device = CommonFunctions.GetDevice(CardID);
            // When IsUSBBasicDevice is true, the sync flag passed on is always true, whatever
            // SyncToAD says. Otherwise it follows SyncToAD. For example, a basic USB device with
            // SyncToAD false still creates a synced counter.
            bool UseSoftwareSync = device.IsUSBBasicDevice;
            MAIChannelCT ctchannel = device.CTChannels.GetChannel(Channel);
            // Edge and Resolution are cast unchecked to SignalEdge and CounterResolution, so any
            // uint reaches the library as is.
            MeasurementChannelReference = ctchannel.CreatePulswidthCounter((SignalEdge)Edge, (CounterResolution)Resolution, UseSoftwareSync || SyncToAD);
        }
        public void PeriodCounter(uint CardID, uint Channel, uint Edge, bool SyncToAD, uint Resolution, out object MeasurementChannelReference)
        {
            MAIDevice device = CommonFunctions.GetDevice(CardID);
            bool UseSoftwareSync = device.IsUSBBasicDevice;
            MAIChannelCT ctchannel = device.CTChannels.GetChannel(Channel);
            // Applies the same sync rule and enum casts as the pulse-width counter; only the
            // library creation call differs.
            MeasurementChannelReference = ctchannel.CreatePeriodCounter((SignalEdge)Edge, (CounterResolution)Resolution, UseSoftwareSync || SyncToAD);
        }
        public void IncrementCounter(uint CardID, uint Channel, uint Edge, bool SoftwareReset, uint HWResetMode, uint HWResetEdge, uint InterpolationMode, bool SyncToAD, out object MeasurementChannelReference)
        {
            MAIDevice device = CommonFunctions.GetDevice(CardID);
            bool UseSoftwareSync = device.IsUSBBasicDevice;
            MAIChannelCT ctchannel = device.CTChannels.GetChannel(Channel);
            // Three of the uint arguments become separate enums: HWResetMode, HWResetEdge and
            // InterpolationMode. SoftwareReset passes through as a bool, and sync follows the
            // IsUSBBasicDevice-or-SyncToAD rule.
            MeasurementChannelReference = ctchannel.CreateIncrementalCounter((SignalEdge)Edge, SoftwareReset,
                (HardwareResetMode)HWResetMode, (IncrementalCounterHardwareResetEdge)HWResetEdge,
                (IncrementalCounterInterpolationMode)InterpolationMode, UseSoftwareSync || SyncToAD);
        }
        public void ImpulsConter(uint CardID, uint Channel, uint PresetValue, uint UpDown, uint Edge, bool SyncToAD, out object MeasurementChannelReference)
        {
            MAIDevice device = CommonFunctions.GetDevice(CardID);
            bool UseSoftwareSync = device.IsUSBBasicDevice;
            MAIChannelCT ctchannel = device.CTChannels.GetChannel(Channel);
            // PresetValue passes through unchanged and UpDown is cast to ImpulseDirection. The
            // library call takes the preset first, ahead of the direction and edge.
            MeasurementChannelReference = ctchannel.CreateImpulseCounter(PresetValue, (ImpulseDirection)UpDown, (SignalEdge)Edge, UseSoftwareSync || SyncToAD);
        }
        public void GetStreamPipeLevel(uint CardID, out double StreamPipeLevel)
        {
            MAIDevice device = CommonFunctions.GetDevice(CardID);
            StreamPipeLevel = device.CTChannels.GetStreamPipeLevel();
        }
        public void GetNumberOfValues(uint CardID, out uint NumberOfValues)
        {
            MAIDevice device = CommonFunctions.GetDevice(CardID);
            // Gives one device-wide count from GetNumberOfBursts, unlike
            // GetNumberOfValuesForChannel, which reads a single measurement channel's
            // NumberOfValues.
            NumberOfValues = device.CTChannels.GetNumberOfBursts();
        }
        public void GetNumberOfValuesForChannel(uint CardID, uint MeasurementChannelIndex, out uint NumberOfValues)
        {
            MAIDevice device = CommonFunctions.GetDevice(CardID);
            NumberOfValues = device.CTChannels.GetMeasurementChannel(MeasurementChannelIndex).NumberOfValues;
        }
        public void GetChannelListSize(uint CardID, out uint ChannelListSize)
        {
            // Counts only the active channel list, as GetActiveChannelListSize reports it.
            ChannelListSize = CommonFunctions.GetDevice(CardID).CTChannels.GetActiveChannelListSize();
        }
        public void FrequencyCounter(uint CardID, uint Channel, uint Edge, uint Resolution, bool SyncToAD, out object MeasurementChannelReference)
        {
            MAIDevice device = CommonFunctions.GetDevice(CardID);
            bool UseSoftwareSync = device.IsUSBBasicDevice;
            MAIChannelCT ctchannel = device.CTChannels.GetChannel(Channel);
            // Resolution is cast to FrequencyCounterResolution, a different enum from the one the
            // pulse-width and period counters use. The Resolution and SyncToAD parameters also
            // come in the reverse order compared with those methods.
            MeasurementChannelReference = ctchannel.CreateFrequencyCounter((SignalEdge)Edge, (FrequencyCounterResolution)Resolution, UseSoftwareSync || SyncToAD);
        }
        public void ClearChannelList(uint CardID)
        {
            MAIDevice device = CommonFunctions.GetDevice(CardID);
            // Deletes the measurement channels created on this card's counter collection.
            device.CTChannels.DeleteMeasurementChannels();
        }
        public void ReadData_Wave(uint CardID, uint ChannelListEntry, uint NumberOfValuesToRead, out double[] Data, out DateTime T0, out double dT, out uint NumberOfValuesRead)
        {
            NumberOfValuesRead = 0;
            // The requested count is copied into a local because the library takes it by ref and
            // may change it. The value left afterwards becomes NumberOfValuesRead, while T0 and dT
            // come from the same call alongside the double data.
            uint NumberOfValues = NumberOfValuesToRead;
            MAIDevice device = CommonFunctions.GetDevice(CardID);
            MAIMeasurementChannelCT channel = device.CTChannels.GetMeasurementChannel(ChannelListEntry);
            channel.ReadData(out Data, ref NumberOfValues, out T0, out dT);
            NumberOfValuesRead = NumberOfValues;
        }
        public void SetBounceSuppression(uint CardID, uint BounceSuppression)
        {
            MAIDevice device = CommonFunctions.GetDevice(CardID);
            // Bounce suppression is set on the whole counter collection. The uint is cast to
            // CounterBounceSuppression without checks, and GetBounceSuppression casts the enum
            // back to uint.
            device.CTChannels.SetBounceSuppression((CounterBounceSuppression)BounceSuppression);
        }
        public void GetBounceSuppression(uint CardID, out uint BounceSuppression)
        {
            MAIDevice device = CommonFunctions.GetDevice(CardID);
            CounterBounceSuppression suppress = device.CTChannels.GetBounceSuppression();
            BounceSuppression = (uint)suppress;
        }
        public void SetParameter(uint CardID, uint ChannelListEntry, uint ParameterIndex, uint ParameterValue, out bool Success)
        {
            MAIDevice device = CommonFunctions.GetDevice(CardID);
            MAIMeasurementChannelCT channel = device.CTChannels.GetMeasurementChannel(ChannelListEntry);
            // Parameter access by card: the channel is found by list entry, and Success carries
            // the boolean that TrySetCounterProperty returns.
            Success = channel.TrySetCounterProperty((CounterParameter)ParameterIndex, ParameterValue);
        }
        public void GetParameter(uint CardID, uint ChannelListEntry, uint ParameterIndex, out uint ParameterValue)
        {
            MAIDevice device = CommonFunctions.GetDevice(CardID);
            MAIMeasurementChannelCT channel = device.CTChannels.GetMeasurementChannel(ChannelListEntry);
            ParameterValue = (uint)channel.GetCounterProperty((CounterParameter)ParameterIndex);
        }

        public void CreateMaesurementChannel(uint CardID, uint Channel, uint CounterModeValue, bool SyncToAD, out object MeasurementChannelReference)
        {
            MAIDevice device = CommonFunctions.GetDevice(CardID);
            bool UseSoftwareSync = device.IsUSBBasicDevice;
            MAIChannelCT ctchannel = device.CTChannels.GetChannel(Channel);
            Calnoren.CounterMode ct_mode = (Calnoren.CounterMode)CounterModeValue;
            // Uses the same IsUSBBasicDevice-or-SyncToAD rule as the specific creators, passed
            // here as use_ad_entprellung. CounterModeValue is cast to Calnoren.CounterMode to
            // choose the counter kind.
            bool use_ad_entprellung = UseSoftwareSync || SyncToAD;
            MeasurementChannelReference = ctchannel.CreateMeasurementChannel(ct_mode, use_ad_entprellung);
        }

        public void SetParameter(object MeasurementChannelReference, uint ParameterIndex, uint ParameterValue, out bool Success)
        {
            // Reference-based overload: MeasurementChannelReference is the object handed out by
            // the creation methods, so no card or list lookup is needed. ParameterIndex passes
            // through int before the enum cast.
            MAIMeasurementChannelCT measchannel = MeasurementChannelReference as MAIMeasurementChannelCT;
            Success = measchannel.TrySetCounterProperty((CounterParameter)(int)ParameterIndex, ParameterValue);
        }

        public void GetParameter(object MeasurementChannelReference, uint ParameterIndex, out uint ParameterValue)
        {
            MAIMeasurementChannelCT measchannel = MeasurementChannelReference as MAIMeasurementChannelCT;
            // Unlike the card-based GetParameter, the property value is assigned here without an
            // explicit uint cast.
            ParameterValue = measchannel.GetCounterProperty((CounterParameter)(int)ParameterIndex);
        }

        public void ReadData_ReturnLastValueOnly(uint CardID, uint ChannelListEntry, uint NumberOfValuesToRead, out uint LastValue, out uint NumberOfValuesRead)
        {
            NumberOfValuesRead = 0;
            LastValue = 0;
            MAIDevice device = CommonFunctions.GetDevice(CardID);
            MAIMeasurementChannelCT channel = device.CTChannels.GetMeasurementChannel(ChannelListEntry);
            // Reads from one measurement channel only; streaming mode is not checked here, unlike
            // in ReadData.
            uint[] Data = channel.ReadData(NumberOfValuesToRead);
            if (Data != null)
            {
                NumberOfValuesRead = (uint)Data.Length;
            }
            // For example, a read returning {5, 7, 9} gives LastValue 9 and NumberOfValuesRead 3.
            // An empty or null result leaves both at 0, so callers tell a real zero from no data
            // by the count.
            if(Data != null && Data.Length > 0 )
            {
                LastValue = Data[Data.Length -1];
            }
        }
    }
}
