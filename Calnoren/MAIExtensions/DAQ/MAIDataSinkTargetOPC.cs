/*
 * Pushes each acquired burst into one or more channel maps that forward values over a connection,
 * either as raw integers or as scaled doubles. The constructor opens every map's connection.
 * ConfigMeasure must supply the data sink before AppendData runs, and Init stores the conversion
 * settings and attaches each map. Deinit detaches the maps and Dispose closes the connections.
 * AppendData walks the raw block burst by burst: the sink points its channel infos at the current
 * burst, then every non-virtual channel's value goes to every map that lists it.
 */
using System;




using System.Resources;

namespace Calnoren.MAIExtensions.DAQ
{
    internal class MAIDataSinkTargetOPC : IDataSinkTarget, IDisposable
    {
        /// <summary>
        /// Passed to every ConvertToRAW call, for AD and CT channels as well as TTL.
        /// </summary>
        internal UInt32 m_uiNumberOfTTLChannelsTOMerge = 0;
        internal bool m_bIsDSPCard = false;
        internal int m_iADCScalingType = 0;

        internal MAIDataSink m_DataSink = null;
        internal MAIDataSinkChannelMapOPCBase[] m_ChannelMaps = null;

        public MAIDataSinkTargetOPC(MAIDataSinkChannelMapOPCBase[] AIChannelMaps) 
        {
            m_ChannelMaps = AIChannelMaps;

            // Declared outside the try so the catch knows how many connections were opened. If map
            // 2 throws, only maps 0 and 1 are closed, not the failing map itself.
            int i = 0;
            try
            {
                for (; i < AIChannelMaps.Length; i++)
                {
                    AIChannelMaps[i].OpenConnection();
                }
            }
            catch
            {
                for (int k = 0; k < i; k++)
                {
                    AIChannelMaps[k].CloseConnection();
                }
                // Rethrowing keeps the original exception and stack, so construction fails and the
                // caller never gets an object to dispose.
                throw;
            }
        }

        private void CloseConnections()
        {
            for (int i = 0; i < m_ChannelMaps.Length; i++)
            {
                m_ChannelMaps[i].CloseConnection();
            }
        }

        public override void ConfigMeasure(MAIDataSink AIDataSink)
        {
            m_DataSink = AIDataSink;
        }

        public unsafe override void AppendData(byte* AIData, int AILength)
        {
            UInt32 LICounter = 0;

            bool LICalibrated;
            Double LIScaled;

            int LIMaping;

            MAIDataSinkChannelMapOPCBase LICurrentChannelMap;
            DataSinkChannelInfo LIChannelInfo;

            bool LIFirstBurst = true;

            // The loop ends only when SetChannelPointers, which takes LICounter by reference,
            // moves it to or past AILength. Only the first pass of each block passes true as the
            // first-burst flag.
            while (LICounter < (UInt32)AILength)
            {
                m_DataSink.SetChannelPointers(AIData, (UInt32)AILength, ref LICounter, LIFirstBurst);
                m_DataSink.IncreaseNumberOfProcessedBursts(1);

                LIFirstBurst = false;

                for (int i = 0; i < m_DataSink.ChannelInfos.Length; i++)
                {
                    LIChannelInfo = m_DataSink.ChannelInfos[i];
                    if (LIChannelInfo.VirtualChannel > 0)
                    {
                        //virtual channel do not have any values
                        continue;
                    }

                    // Every map sees every channel, so one value can reach several connections.
                    // For AD and CT channels, a map with no entry for the list number gets
                    // nothing.
                    foreach (MAIDataSinkChannelMapOPCBase j in m_ChannelMaps)
                    {
                        LICurrentChannelMap = j;
                        switch (LIChannelInfo.Type)
                        {
                            case (int)MAIeMultiFunctionIOChannelType.dMAI_MFIO_TYPE_TTL:
                                // TTL values go to the map's single TTL target with no list-number
                                // lookup.
                                LIMaping = (int)MAIDataSink.ConvertToRAW(LIChannelInfo, m_uiNumberOfTTLChannelsTOMerge);
                                LICurrentChannelMap.SetValue(LICurrentChannelMap.m_TTLChannelTarget, LIMaping);
                                break;

                            case (int)MAIeMultiFunctionIOChannelType.dMAI_MFIO_TYPE_AD:

                                //ignoring the channel list number, adressing the channels directly
                                //changes will be needed when doing basemap of the channels
                                int LIListNumber = LIChannelInfo.MeasurementChannelListNumber;
                                if (LICurrentChannelMap.m_AD_Raw.ContainsKey(LIListNumber))
                                {
                                    LIMaping = (int)MAIDataSink.ConvertToRAW(LIChannelInfo, m_uiNumberOfTTLChannelsTOMerge);

                                    LICurrentChannelMap.SetValue(LICurrentChannelMap.m_AD_Raw[LIListNumber], LIMaping);
                                }

                                if (LICurrentChannelMap.m_AD_Scaled.ContainsKey(LIListNumber))
                                {
                                    LICalibrated = false;
                                    // The result depends on the scaling type and DSP flag stored
                                    // by Init, so Init has to run before the first AppendData.
                                    LIScaled = MAIDataSink.ConvertToDouble(LIChannelInfo, m_iADCScalingType, m_bIsDSPCard, out LICalibrated);

                                    LICurrentChannelMap.SetValue(LICurrentChannelMap.m_AD_Scaled[LIListNumber], LIScaled);
                                }
                                break;
                            // CT and CT64 take the same path, and the raw value of both is cast to
                            // int before it is set.
                            case (int)MAIeMultiFunctionIOChannelType.dMAI_MFIO_TYPE_CT:
                            case (int)MAIeMultiFunctionIOChannelType.dMAI_MFIO_TYPE_CT64:

                                //ignoring the channel list number, adressing the channels directly
                                //changes will be needed when doing basemap of the channels
                                LIListNumber = LIChannelInfo.MeasurementChannelListNumber;
                                if (LICurrentChannelMap.m_CT_Raw.ContainsKey(LIListNumber))
                                {
                                    LIMaping = (int)MAIDataSink.ConvertToRAW(LIChannelInfo, m_uiNumberOfTTLChannelsTOMerge);

                                    LICurrentChannelMap.SetValue(LICurrentChannelMap.m_CT_Raw[LIListNumber], LIMaping);
                                }

                                if (LICurrentChannelMap.m_CT_Scaled.ContainsKey(LIListNumber))
                                {
                                    LICalibrated = false;
                                    LIScaled = MAIDataSink.ConvertToDouble(LIChannelInfo, m_iADCScalingType, m_bIsDSPCard, out LICalibrated);

                                    LICurrentChannelMap.SetValue(LICurrentChannelMap.m_CT_Scaled[LIListNumber], LIScaled);
                                }
                                break;
                        }
                    }
                }
            }
        }

        public override void Init(DateTime AIStarttime, Double AISamplerate, UInt32 AINumberOfTTLChannelsTOMerge, bool AIIsDSPCard, int AIADCScalingType)
        {
            m_uiNumberOfTTLChannelsTOMerge = AINumberOfTTLChannelsTOMerge;
            m_bIsDSPCard = AIIsDSPCard;
            m_iADCScalingType = AIADCScalingType;
        
            foreach (MAIDataSinkChannelMapOPCBase LIMap in m_ChannelMaps)
            {
                LIMap.Attach();
            }
        }

        public override void Deinit(UInt64 AIBurstsRecorded)
        {
            foreach (MAIDataSinkChannelMapOPCBase LIMap in m_ChannelMaps)
            {
                LIMap.Detach();
            }
        }

        /// <summary>
        /// Only the disposing path closes connections; a call with false does nothing.
        /// </summary>
        protected virtual void Dispose(bool AIDisposing)
        {
            if (AIDisposing)
            {
                CloseConnections();
            }
        }

        /// <summary>
        /// Sealed, so subclasses can change cleanup only through Dispose(bool).
        /// </summary>
        public sealed override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
