/*
 * Implements the device-level ICard calls: opening, closing and remote connection of devices,
 * measurement control, device information, flash storage, audio options and multi-channel analog
 * output. Most methods resolve the device by CardID through CommonFunctions.GetDevice, which
 * throws when no device has that index, so a CardID call that returns normally has found its
 * device. Remote connection obtains an address and UDP port from one of several settings forms,
 * connects, and then maps the device back to an index by serial number so later CardID calls can
 * reach it. The channel-list getters flatten the library's channel objects into uint arrays.
 */
using System;
using System.Collections.Generic;

namespace WRAP_MAI_Plugin
{
    public class Card : ICard
    {
        /// <summary>
        /// All six outputs start false and are set from single bits of the flags value the device
        /// returns, so several can be true at once. For example, a state with ADRunning and
        /// ADConfigured set gives ADMeasure and ADMeasureConfigured true and the other four false.
        /// </summary>
        public void GetMeasurementState(uint CardID, out bool ADMeasure, out bool CTMeasure, out bool DAOutput, out bool ADMeasureConfigured, out bool CTMeasureConfigured, out bool DAOutputConfigured)
        {
            ADMeasure = false;
            CTMeasure = false;
            DAOutput = false;
            ADMeasureConfigured = false;
            CTMeasureConfigured = false;
            DAOutputConfigured = false;
            Calnoren.MAIDeviceMeasurementState measurementState = CommonFunctions.GetDevice(CardID).GetMeasurementState();
            if ((measurementState & Calnoren.MAIDeviceMeasurementState.ADRunning) != 0)
                ADMeasure = true;
            if ((measurementState & Calnoren.MAIDeviceMeasurementState.CTRunning) != 0)
                CTMeasure = true;
            if ((measurementState & Calnoren.MAIDeviceMeasurementState.DARunning) != 0)
                DAOutput = true;
            if ((measurementState & Calnoren.MAIDeviceMeasurementState.ADConfigured) != 0)
                ADMeasureConfigured = true;
            if ((measurementState & Calnoren.MAIDeviceMeasurementState.CTConfigured) != 0)
                CTMeasureConfigured = true;
            if ((measurementState & Calnoren.MAIDeviceMeasurementState.DAConfigured) != 0)
                DAOutputConfigured = true;
        }

        public void ClearAllChannelLists(uint CardID)
        {
            CommonFunctions.GetDevice(CardID).ClearAllChannelLists();
            CommonFunctions.GetDevice(CardID).GetMeasurementState();
        }

        /// <summary>
        /// Opening only resolves the device: it throws if the index has no device and otherwise
        /// does nothing more.
        /// </summary>
        public void OpenDevice(uint CardID)
        {
            CommonFunctions.GetDevice(CardID);
        }

        public void CloseDevice(uint CardID)
        {
            CommonFunctions.GetDevice(CardID).Dispose();
        }

        /// <summary>
        /// IPAddr must be a literal IP address because IPAddress.Parse is used, and CommonFunctions
        /// throws if no device answers at that address. The returned DeviceID is the index the
        /// library gives to the connected device's serial number, for use as CardID afterwards.
        /// </summary>
        public void ConnectRemoteDevice(string IPAddr, int UDPPort, out int DeviceID)
        {
            Calnoren.MAI.GetDeviceList();
            Calnoren.MAIDevice device = CommonFunctions.ConnectRemoteDevice(IPAddr, UDPPort);
            DeviceID = Calnoren.MAI.GetIndexOfDevice(device.Info.SerialNumber);
        }

        public void ConnectRemoteDevices(out uint DevicesAdded)
        {
            DevicesAdded = CommonFunctions.ConnectRemoteDevices();
        }

        /// <summary>
        /// Settings may be a settings object, a properties object or an XML string, tried in that
        /// order. A non-matching type becomes null through as, which GetRemoteProperties rejects. A
        /// form also fails when its address is empty or either port is negative.
        /// </summary>
        public void ConnectRemoteDevice(object Settings, out int DeviceID)
        {
            string IPAddr;
            int TCPPort, UDPPort;
            if (!CommonFunctions.GetRemoteProperties(Settings as Calnoren.MAITransportClasses.MAISettingsDevice, out IPAddr, out TCPPort, out UDPPort))
            {
                if (!CommonFunctions.GetRemoteProperties(Settings as Calnoren.MAITransportClasses.MAIPropertiesDevice, out IPAddr, out TCPPort, out UDPPort))
                {
                    if (!CommonFunctions.GetRemoteProperties(Settings as string, out IPAddr, out TCPPort, out UDPPort))
                    {
                        // None of the forms gave usable values, so -1 is returned and no
                        // connection is attempted.
                        DeviceID = -1;
                        return;
                    }
                }
            }
            Calnoren.MAI.GetDeviceList();
            // Only the address and the UDP port are used for the connection. The TCP port read
            // from the settings is not passed on.
            Calnoren.MAIDevice device = CommonFunctions.ConnectRemoteDevice(IPAddr, UDPPort);
            DeviceID = Calnoren.MAI.GetIndexOfDevice(device.Info.SerialNumber);
        }

        public void DisconnectRemoteDevice(uint CardID)
        {
            CommonFunctions.GetDevice(CardID).DisconnectRemoteDevice();
        }

        public void IsDeviceOpen(uint CardID, out bool IsOpen)
        {
            // IsOpen can only come back true, because a missing device makes GetDevice throw
            // before the assignment.
            CommonFunctions.GetDevice(CardID);
            IsOpen = true;
        }

        public void StartMeasure(uint CardID)
        {
            CommonFunctions.GetDevice(CardID).StartMeasure();
        }

        public void StopMeasure(uint CardID)
        {
            CommonFunctions.GetDevice(CardID).StopMeasure();
        }

        /// <summary>
        /// MasterSlave, like the other numeric codes in this class, is cast straight to a library
        /// enum with no range check.
        /// </summary>
        public void SetRunningMode(uint CardID, uint MasterSlave)
        {
            CommonFunctions.GetDevice(CardID).SetRunningMode((Calnoren.RunningMode)MasterSlave);
        }

        public void SetStreamingMode(uint CardID, bool StreamingModeON)
        {
            CommonFunctions.GetDevice(CardID).SetStreamingMode(StreamingModeON);
        }

        /// <summary>
        /// FlashDataContent is passed by ref, so the library can replace the caller's array.
        /// </summary>
        public void PrivateFlashDataRead(uint CardID, ref byte[] FlashDataContent)
        {
            CommonFunctions.GetDevice(CardID).PrivateFlashDataRead(ref FlashDataContent);
        }

        public void PrivateFlashDataWrite(uint CardID, byte[] FlashDataContent)
        {
            CommonFunctions.GetDevice(CardID).PrivateFlashDataWrite(FlashDataContent);
        }

        public void PrivateFlashDataClear(uint CardID)
        {
            CommonFunctions.GetDevice(CardID).PrivateFlashDataClear();
        }

        public void ConfigCard(uint CardID, uint TriggerExtern, uint ExternEdge, bool DifferentialMeasurement)
        {
            CommonFunctions.GetDevice(CardID).ConfigCard((Calnoren.ExternTriggerMode)TriggerExtern, (Calnoren.SignalEdge)ExternEdge, DifferentialMeasurement);            
        }

        public void ConfigMeasure(uint CardID)
        {
            CommonFunctions.GetDevice(CardID).ConfigMeasure();
        }

        /// <summary>
        /// Returns the Value of each created channel as uint, grouped by kind: AD measurement
        /// channels, DA output channels, and counter channels split by IsADSync into those with it
        /// set and those without. TTL_isConfigured is true when at least one TTL measurement
        /// channel exists.
        /// </summary>
        public void GetMeasurementChannels_All(uint CardID, out uint[] ADChannels, out uint[] DAChannels, out uint[] CTChannelsADSyncronized, out uint[] CTChannelsInCounterChannelList, out bool TTL_isConfigured)
        {
            List<uint> list = new List<uint>();
            List<uint> list2 = new List<uint>();
            List<uint> list3 = new List<uint>();
            List<uint> list4 = new List<uint>();
            Calnoren.MAIDevice device = CommonFunctions.GetDevice(CardID);
            TTL_isConfigured = device.TTLChannels.MeasurementChannelsCount > 0;
            foreach (Calnoren.MAIMeasurementChannelAD mc in device.ADChannels.GetMeasurementChannels())
            {
                list.Add((uint)mc.Value);
            }
            foreach (Calnoren.MAIMeasurementChannelCT mc in device.CTChannels.GetMeasurementChannels())
            {
                if (mc.IsADSync)
                    list2.Add((uint)mc.Value);
                else
                    list3.Add((uint)mc.Value);
            }
            foreach (Calnoren.MAIMeasurementChannelDA mc in device.DAChannels.GetOutputChannels())
            {
                list4.Add((uint)mc.Value);
            }
            ADChannels = list.ToArray();
            DAChannels = list4.ToArray();
            CTChannelsInCounterChannelList = list3.ToArray();
            CTChannelsADSyncronized = list2.ToArray();
        }

        /// <summary>
        /// Collects the same data as GetMeasurementChannels_All, limited to AD channels and the
        /// counter channels that have IsADSync set.
        /// </summary>
        public void GetMeasurementChannels_WithAdFrequency(uint CardID, out uint[] ADChannels, out uint[] CTChannelsADSyncronized, out bool TTL_isConfigured)
        {
            List<uint> list = new List<uint>();
            List<uint> list2 = new List<uint>();
            Calnoren.MAIDevice device = CommonFunctions.GetDevice(CardID);
            TTL_isConfigured = device.TTLChannels.MeasurementChannelsCount > 0;
            foreach (Calnoren.MAIMeasurementChannelAD mc in device.ADChannels.GetMeasurementChannels())
            {
                list.Add((uint)mc.Value);
            }
            foreach (Calnoren.MAIMeasurementChannelCT mc in device.CTChannels.GetMeasurementChannels())
            {
                if (mc.IsADSync)
                    list2.Add((uint)mc.Value);
            }
            ADChannels = list.ToArray();
            CTChannelsADSyncronized = list2.ToArray();
        }

        /// <summary>
        /// Returns only the counter channels without IsADSync, which is the complement of
        /// CTChannelsADSyncronized.
        /// </summary>
        public void GetMeasurementChannels_WithCtFrequency(uint CardID, out uint[] CTChannels)
        {
            List<uint> list = new List<uint>();
            Calnoren.MAIDevice device = CommonFunctions.GetDevice(CardID);
            foreach (Calnoren.MAIMeasurementChannelCT mc in device.CTChannels.GetMeasurementChannels())
            {
                if (!mc.IsADSync)
                    list.Add((uint)mc.Value);
            }
            CTChannels = list.ToArray();
        }

        public void GetOutputChannels(uint CardID, out uint[] DAChannels)
        {
            List<uint> list = new List<uint>();
            Calnoren.MAIDevice device = CommonFunctions.GetDevice(CardID);
            foreach (Calnoren.MAIMeasurementChannelDA mc in device.DAChannels.GetOutputChannels())
            {
                list.Add((uint)mc.Value);
            }
            DAChannels = list.ToArray();
        }

        public void GetCardAttributeInfos(uint CardID, out int ADSampleWidth, out int ADSampleRate, out int ADChannels, out int DASampleWidth, out int DASampleRate, out int DAChannels, out int CTSampleWidth, out int CTSampleRate, out int CTChannels, out int TTLSampleWidth, out int TTLSampleRate, out int TTLChannels)
        {
            Calnoren.DeviceInfo info = CommonFunctions.GetDevice(CardID).Info;
            ADSampleWidth = info.ADSampleWidth;
            ADSampleRate = info.ADSampleRate;
            ADChannels = info.ADChannels;
            DASampleWidth = info.DASampleWidth;
            DASampleRate = info.DASampleRate;
            DAChannels = info.DAChannels;
            CTSampleWidth = info.CTSampleWidth;
            CTSampleRate = info.CTSampleRate;
            CTChannels = info.CTChannels;
            TTLSampleWidth = info.TTLSampleWidth;
            TTLSampleRate = info.TTLSampleRate;
            TTLChannels = info.TTLChannels;
        }

        /// <summary>
        /// Returns the index the library associates with this serial number, the same lookup used
        /// after a remote connection.
        /// </summary>
        public void GetCardIDBySerial(string SerialNumber, out int CardID)
        {
            CardID = Calnoren.MAI.GetIndexOfDevice(SerialNumber);
        }

        /// <summary>
        /// MAIv2NETVersionInfo combines the library assembly version, the process bitness and the
        /// runtime version this assembly was built against. For example, in a 64-bit process it
        /// reads "&lt;assembly version&gt; ( 64Bit, .Net Framework &lt;runtime version&gt; )".
        /// </summary>
        public void GetCardVersionInfos(uint CardID, out int MeasurementProcessorVersion, out int Controller, out string SerialNumber, out string CardName, out string CustomerName, out string Customer_DateOfPurchase, out string CustomerNumber, out string CardProducer, out string CardSeller, out string ManufactureName, out string MAILibVersion, out string WDMDriverVersion, out string MAIv2NETVersionInfo)
        {
            Calnoren.DeviceInfo info = CommonFunctions.GetDevice(CardID).Info;
            MeasurementProcessorVersion = info.MeasureProcessorVersion;
            Controller = info.ControllerVersion;
            SerialNumber = info.SerialNumber;
            CardName = info.CardName;
            CustomerName = info.CustomerName;
            Customer_DateOfPurchase = info.DateOfPurchase;
            CustomerNumber = info.CustomerNumber;
            CardProducer = info.CardProducer;
            CardSeller = info.CardSeller;
            ManufactureName = info.ManufactureName;
            MAILibVersion = Calnoren.MAI.MAILibVersion;
            WDMDriverVersion = CommonFunctions.GetDevice(CardID).GetWDMDriverVersion();
            string BitMode = "64Bit";
            // IntPtr.Size is 4 in a 32-bit process and 8 in a 64-bit one, so any size other than 4
            // is labelled 64Bit.
            if (IntPtr.Size == 4)
                BitMode = "32Bit";            
            string[] VersionFramework =
            {
                System.Reflection.Assembly.GetAssembly(this.GetType()).ImageRuntimeVersion                
             };
            MAIv2NETVersionInfo = Calnoren.MAI.GetAssemblyVersion() + " ( " + BitMode + ", .Net Framework " + VersionFramework[0] + " )";
        }

        /// <summary>
        /// Returns 0 when at least one device is known and -1 otherwise. No device is opened.
        /// </summary>
        public void GetFirstDevice(out int CardID)
        {
            CardID = -1;
            if (Calnoren.MAI.NumberOfDevices > 0)
                CardID = 0;
        }

        public void GetHW_SW_Extensions(uint CardID, out uint HardwareExtension, out uint SoftwareExtension)
        {
            HardwareExtension = CommonFunctions.GetDevice(CardID).GetHardwareExtensions();
            SoftwareExtension = CommonFunctions.GetDevice(CardID).GetSoftwareExtensions();
        }

        public void GetInstalledDevicesSerialNumbers(out string[] SerialNumbersOfInstalledDevices)
        {
            SerialNumbersOfInstalledDevices = Calnoren.MAI.GetSerialNumbersOfAllInstalledDevices().ToArray();
        }

        public void IsUSBHighSpeed(uint CardID, out bool IsUSBHighSpeed)
        {
            IsUSBHighSpeed = CommonFunctions.GetDevice(CardID).IsHighSpeedUSB;
        }

        public void Audio_ADToggleHPFilter(uint CardID, uint AudioChannelIndex, bool HPFilterIsOn)
        {
            // The audio channel index addresses the AD controller's channels directly by position.
            CommonFunctions.GetDevice(CardID).ADChannels.get_Item((int)AudioChannelIndex).SetAudioHighPassFilter(HPFilterIsOn);
        }

        public void Audio_ADToggleHPFilterResponse(uint CardID, uint AudioControllerIndex, uint FilterResponseType)
        {
            CommonFunctions.GetDevice(CardID).ADChannels.SetDFFilterResponse(AudioControllerIndex, (Calnoren.DFFilterResponse)FilterResponseType);
        }

        public void Audio_DAToggleLoopbackMode(uint CardID, bool LoopbackModeIsOn)
        {
            CommonFunctions.GetDevice(CardID).DAChannels.SetADLoopBackMode(LoopbackModeIsOn);
        }

        public void Audio_DAToggleMonauralMode(uint CardID, bool MonauralModeIsOn)
        {
            CommonFunctions.GetDevice(CardID).DAChannels.SetMonauralAudio(MonauralModeIsOn);            
        }

        /// <summary>
        /// The second dimension of Data, GetLength(1), is taken as the number of values to write.
        /// Each pass waits until the first DA output channel's FIFO reports at least
        /// MinimumNumberOfValuesPerChannel free places, then writes that many values starting at
        /// ArrayRowIndex. Timeout is in seconds from the call; once it passes, the method returns
        /// with the count written so far.
        /// </summary>
        public void PutMultipleDAChannels(uint CardID, double[,] Data, uint MinimumNumberOfValuesPerChannel, double Timeout, out uint ValuesWritten)
        {
            ValuesWritten = 0;
            Calnoren.MAIDevice device = CommonFunctions.GetDevice(CardID);
            Calnoren.MAIChannelControllerDA DaController = device.DAChannels;
            Calnoren.MAIMeasurementChannelDA firstDAChannel = DaController.GetOutputChannel(0);
            // With no DA output channel, nothing is written and ValuesWritten stays 0.
            if (firstDAChannel == null)
                return;
            uint ArrayRowIndex = 0;
            uint ValuesToWrite = 0;
            int ArrayColmn1Size = Data.GetLength(1);
            DateTime StartTime = DateTime.Now.AddSeconds(Timeout);
            // Example: with 1000 columns, a minimum of 256 and a FIFO reporting 400 free places, a
            // pass writes 400 values from index 0, adds the count WriteScaledData returns, and
            // moves ArrayRowIndex to 400 for the next pass.
            while (ValuesWritten < ArrayColmn1Size)
            {
                if (DateTime.Now > StartTime)
                    return;
                ValuesToWrite = firstDAChannel.GetFifoSpace();
                while (ValuesToWrite < MinimumNumberOfValuesPerChannel)
                {
                    // Sleep(0) gives up the rest of the time slice so the poll does not hold the
                    // CPU while the FIFO drains. The deadline is checked after every poll.
                    System.Threading.Thread.Sleep(0);
                    ValuesToWrite = firstDAChannel.GetFifoSpace();
                    if (DateTime.Now > StartTime)
                        return;
                }
                ValuesWritten += DaController.WriteScaledData(Data, ArrayRowIndex, ValuesToWrite);
                ArrayRowIndex += ValuesToWrite;                
            }
        }

        /// <summary>
        /// Returns the library-wide last error code, which is not tied to any CardID.
        /// </summary>
        public int GetLastError()
        {
            return Calnoren.MAI.GetLastError();
        }
    }
}
