using System;

using Calnoren.MAITransportClasses;

namespace Calnoren
{
	/// <summary>
	/// Base class for A/D-channels.
	/// </summary>
	public class MAIChannelAD : MAIChannelBase
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="AIDevice">MAIDevice object.</param>
		/// <param name="AIChannelnumber">Hardware channelnumber.</param>
		internal MAIChannelAD(MAIDevice AIDevice, int AIChannelnumber) : base(AIDevice, AIChannelnumber)
		{
		}

		internal int GetIEPEMode()
		{
			int ResultGetIEPEMode;
			ResultGetIEPEMode = m_Device.m_UnmanagedDevice.GetIEPEDevType();
			return ResultGetIEPEMode;
		}

		internal Boolean OnlineFN()
		{
			int Ypsilon;
			Boolean ResultOnlineFN;
			if (m_Device.DeviceType == MeasurementDeviceType.MULTICHOICE_USB || m_Device.DeviceType == MeasurementDeviceType.MULTICHOICE_PCI)
				Ypsilon = 1;
			else
				Ypsilon = 0;
			ResultOnlineFN=Ypsilon!= 0;
			return ResultOnlineFN;
		}

		#region Device Setup Transport Properties

		internal MAIPropertiesChannelAD Properties
		{
			get
			{
				MAIPropertiesChannelAD ResultProperties=null;
				ResultProperties=new MAIPropertiesChannelAD();
				ResultProperties.IEPEMode=GetIEPEMode();
				ResultProperties.ChannelNumber=m_ChannelNumber;
				ResultProperties.OnlineFunctionsPossible=OnlineFN();
				ResultProperties.BipolarOnly=false;
				return ResultProperties;
			}
		}

		#endregion

		#region Setup Functions (ICP, AAF, HP) and single Read-functions.

		public void SetIEPEMode(Boolean AI_IEPE_On, Boolean AI_DC, Boolean AI_SingleEnded, Boolean AI20dBGain)
		{
			m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.ICP_Set_Bool((UInt32)m_ChannelNumber, AI_IEPE_On, AI_DC, AI_SingleEnded, AI20dBGain));
		}

		public void SetIEPEMode(IEPEMode AIMode, Boolean AI20dBGain)
		{
			m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.ICP_Set((UInt32)m_ChannelNumber, (tICP_TYPE)AIMode, AI20dBGain));
		}

		public void SetAudioHighPassFilter(Boolean AI_HighPassFilter_On)
		{
			m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.Audio_SetHPFilter((UInt32)this.m_ChannelNumber, AI_HighPassFilter_On));
		}

		public unsafe int ReadSingleValue(OversamplingMode AIOversampling, GainFactor AIGain, Boolean AIBipolarConnected)
		{
			int ValueRaw = 0;
			m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.AD_GetSingleValue((UInt32)m_ChannelNumber, (UInt32)AIOversampling, (UInt32)AIGain, AIBipolarConnected ? 1u : 0u, &ValueRaw));
			return ValueRaw;
		}

		public unsafe double ReadSingleVoltage(OversamplingMode AIOversampling, GainFactor AIGain, Boolean AIBipolarConnected)
		{
			double VoltageRaw = 0;
			int bip = AIBipolarConnected ? 1 : 0;
			int ErrorCode = m_Device.m_UnmanagedDevice.AD_GetSingleVoltage((UInt32)m_ChannelNumber, (UInt32)AIOversampling, (UInt32)AIGain, (UInt32)bip, &VoltageRaw, null);
			if (ErrorCode != 0)
			{
				m_Device.CheckErrorCode(ErrorCode);
			}
			return VoltageRaw;
		}

		#endregion

		#region Get ChannelProperties

		/// <summary>
		/// Creates a measurement channel for this channel with the given parameters.
		/// </summary>
		/// <param name="AIOversampling">Oversampling factor.</param>
		/// <param name="AIGain">Gain factor.</param>
		/// <param name="AIBipolarConnected">Indicates Bipolar offsetted input.</param>
		/// <param name="AIUSerScalingMode">User scaling mode for the new measurement channel.</param>
		/// <param name="AIUserScalingFactorA">User scaling factor A for the new measurement channel.</param>
		/// <param name="AIUserScalingFactorB">User scaling factor B for the new measurement channel.</param>
		/// <returns>the new MAIMeasurementChannelAD object</returns>
		public MAIMeasurementChannelAD CreateMeasurementChannel(OversamplingMode AIOversampling, GainFactor AIGain, Boolean AIBipolarConnected, AD_UserScalingMode AIUSerScalingMode, Double AIUserScalingFactorA, Double AIUserScalingFactorB)
		{
			MAIMeasurementChannelAD ResultCreateMeasurementChannel = m_Device.ADChannels.CreateMeasurementChannel((UInt32)m_ChannelNumber, AIOversampling, AIGain, AIBipolarConnected, AIUSerScalingMode, AIUserScalingFactorA, AIUserScalingFactorB);
			return ResultCreateMeasurementChannel;
		}
		/// <summary>
		/// Creates a measurement channel for this channel with the given parameters.
		/// </summary>
		/// <param name="AIOversampling">Oversampling factor.</param>
		/// <param name="AIGain">Gain factor.</param>
		/// <param name="AIBipolarConnected">Indicates Bipolar offsetted input.</param>
		/// <returns>the new MAIMeasurementChannelAD object</returns>
		public MAIMeasurementChannelAD CreateMeasurementChannel(OversamplingMode AIOversampling, GainFactor AIGain, Boolean AIBipolarConnected)
		{
			MAIMeasurementChannelAD ResultCreateMeasurementChannel = m_Device.ADChannels.CreateMeasurementChannel((UInt32)m_ChannelNumber, AIOversampling, AIGain, AIBipolarConnected);
			return ResultCreateMeasurementChannel;
		}

		#endregion
	}
}
