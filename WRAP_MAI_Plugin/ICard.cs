/*
 * Declares the card-level operations a plugin offers: opening, closing and connecting devices,
 * configuring and starting measurements, and querying state, channel sets, attributes and version
 * data. It also covers flash data access, audio filter and mode switches, and multi-channel
 * output. Nearly every member takes a uint CardID, while the lookups that produce an ID
 * (GetCardIDBySerial, GetFirstDevice, ConnectRemoteDevice) give it out as an int. GetLastError is
 * the only member that returns a value; all others are void.
 */
namespace WRAP_MAI_Plugin
{
    public interface ICard
    {
        /// <summary>
        /// Reports a running flag and a configured flag for each of the AD, CT and DA parts, six
        /// flags in all.
        /// </summary>
        void GetMeasurementState(uint CardID, out bool ADMeasure, out bool CTMeasure, out bool DAOutput, out bool ADMeasureConfigured, out bool CTMeasureConfigured, out bool DAOutputConfigured);
        void ClearAllChannelLists(uint CardID);
        void OpenDevice(uint CardID);
        void CloseDevice(uint CardID);
        /// <summary>
        /// A remote device is reached either by IP address and UDP port or, in the overload below,
        /// through a settings object; both give out the new ID as an int.
        /// </summary>
        void ConnectRemoteDevice(string IPAddr, int UDPPort, out int DeviceID);
        /// <summary>
        /// Reports only how many devices were added, not their IDs.
        /// </summary>
        void ConnectRemoteDevices(out uint DevicesAdded);
        void ConnectRemoteDevice(object Settings, out int DeviceID);
        void DisconnectRemoteDevice(uint CardID);
        void IsDeviceOpen(uint CardID, out bool IsOpen);
        void StartMeasure(uint CardID);
        void StopMeasure(uint CardID);
        void SetRunningMode(uint CardID, uint MasterSlave);
        void SetStreamingMode(uint CardID, bool StreamingModeON);
        /// <summary>
        /// FlashDataContent is passed by ref, so an implementation may replace the caller's array
        /// rather than fill it; the write takes the array by value.
        /// </summary>
        void PrivateFlashDataRead(uint CardID, ref byte[] FlashDataContent);
        void PrivateFlashDataWrite(uint CardID, byte[] FlashDataContent);
        void PrivateFlashDataClear(uint CardID);
        void ConfigCard(uint CardID, uint TriggerExtern, uint ExternEdge, bool DifferentialMeasurement);
        void ConfigMeasure(uint CardID);
        /// <summary>
        /// The three channel queries differ in grouping: all channels, those running at the AD
        /// rate, and those at the CT rate.
        /// </summary>
        void GetMeasurementChannels_All(uint CardID, out uint[] ADChannels, out uint[] DAChannels, out uint[] CTChannelsADSyncronized, out uint[] CTChannelsInCounterChannelList, out bool TTL_isConfigured);
        void GetMeasurementChannels_WithAdFrequency(uint CardID, out uint[] ADChannels, out uint[] CTChannelsADSyncronized, out bool TTL_isConfigured);
        void GetMeasurementChannels_WithCtFrequency(uint CardID, out uint[] CTChannels);
        void GetOutputChannels(uint CardID, out uint[] DAChannels);
        void GetCardAttributeInfos(uint CardID, out int ADSampleWidth, out int ADSampleRate, out int ADChannels, out int DASampleWidth, out int DASampleRate, out int DAChannels, out int CTSampleWidth, out int CTSampleRate, out int CTChannels, out int TTLSampleWidth, out int TTLSampleRate, out int TTLChannels);
        void GetCardIDBySerial(string SerialNumber, out int CardID);
        void GetCardVersionInfos(uint CardID, out int MeasurementProcessorVersion, out int Controller, out string SerialNumber, out string CardName, out string CustomerName, out string Customer_DateOfPurchase, out string CustomerNumber, out string CardProducer, out string CardSeller, out string ManufactureName, out string MAILibVersion, out string WDMDriverVersion, out string MAIv2NETVersionInfo);
        void GetFirstDevice(out int CardID);
        void GetHW_SW_Extensions(uint CardID, out uint HardwareExtension, out uint SoftwareExtension);
        void GetInstalledDevicesSerialNumbers(out string[] SerialNumbersOfInstalledDevices);
        void IsUSBHighSpeed(uint CardID, out bool IsUSBHighSpeed);
        void Audio_ADToggleHPFilter(uint CardID, uint AudioChannelIndex, bool HPFilterIsOn);
        void Audio_ADToggleHPFilterResponse(uint CardID, uint AudioControllerIndex, uint FilterResponseType);
        void Audio_DAToggleLoopbackMode(uint CardID, bool LoopbackModeIsOn);
        void Audio_DAToggleMonauralMode(uint CardID, bool MonauralModeIsOn);
        /// <summary>
        /// Data is a two-dimensional array, and the minimum count per channel together with the
        /// Timeout limits the write, with the count actually written reported in ValuesWritten.
        /// </summary>
        void PutMultipleDAChannels(uint CardID, double[,] Data, uint MinimumNumberOfValuesPerChannel, double Timeout, out uint ValuesWritten);
        int GetLastError();
    }
}
