using System.Collections.Generic;

namespace Calnoren.MAIExtensions.DAQ
{
  /// <summary>
  /// Base class of all Channel Maps used to define and configure the meaning of data sninks targeted by the
  /// given Channel Map.
  /// </summary>
  /// <TypeOfChannelTargetContainer>
  /// The type of a target container that handles the pre-measurement configuration and the post-measurement
  /// un-doing work related to the targeted data sink.
  /// </TypeOfChannelTargetContainer>
  /// <TypeOfChannelTarget>
  /// The type of a target informations packed in a data structure being stored in the given data sink list
  /// along with its data value and unique ID. The type must contain both the type of data and the unique key
  /// identifyieng the target at its destination (e.g. NODE = the node type and node index in OPC, CHANNEL = the class
  /// and list number of the channel in MAI).
  /// </TypeOfChannelTarget>
  /// <TypeOfMetaDataTargetContainer>
  /// The type of a target container that handles the pre-measurement configuration and the post-measurement
  /// un-doing work related to the targeted meta data sink, but no data processing.
  /// </TypeOfMetaDataTargetContainer>
  /// <TypeOfMetaDataTarget>
  /// The type of a target informations packed in a data structure being stored in the given data sink list
  /// along with its data value and unique ID. The type must contain both the type of data and the unique key
  /// identifyieng the target at its destination (e.g. NODE = the node type and node index in OPC, CHANNEL = the class
  /// and list number of the channel in MAI).
  /// </TypeOfMetaDataTarget>
  public class MAIDataSinkChannelMap<TypeOfChannelTargetContainer, TypeOfChannelTarget, TypeOfMetaDataTargetContainer, TypeOfMetaDataTarget>
  {
    #region Attributes
    #region Applications Targets
    internal readonly Dictionary<int, TypeOfChannelTarget> m_AD_Raw    = new Dictionary<int, TypeOfChannelTarget>();
    internal readonly Dictionary<int, TypeOfChannelTarget> m_AD_Scaled = new Dictionary<int, TypeOfChannelTarget>();
    internal readonly Dictionary<int, TypeOfChannelTarget> m_CT_Raw    = new Dictionary<int, TypeOfChannelTarget>();
    internal readonly Dictionary<int, TypeOfChannelTarget> m_CT_Scaled = new Dictionary<int, TypeOfChannelTarget>();
    #endregion Applications Targets

    #region Processing Targets Containers
    internal readonly List<TypeOfChannelTargetContainer>  m_InsertDataTargetsContainerList  = new List<TypeOfChannelTargetContainer>();
    internal readonly List<TypeOfMetaDataTargetContainer> m_BeforeMeasureTargetsContainerList = new List<TypeOfMetaDataTargetContainer>();
    internal readonly List<TypeOfMetaDataTargetContainer> m_AfterMeasureTargetsContainerList = new List<TypeOfMetaDataTargetContainer>();
    #endregion Processing Targets Containers

    #region Dedicated Targets
    internal TypeOfChannelTarget m_TTLChannelTarget;
    internal TypeOfMetaDataTarget m_StartTimeChannelTarget;
    internal TypeOfMetaDataTarget m_SampleRateChannelTarget;
    internal TypeOfMetaDataTarget m_NumberOfBurstsChannelTarget;
    #endregion Dedicated Targets
    #endregion Attributes


    #region Methods
    #region Add Sample Targets (Channels)
    #region AD
    /// <summary>
    /// Maps one analog channel list number to a scaled and/or raw target; calling again with the
    /// same number replaces the earlier target instead of throwing.
    /// </summary>
    internal void AddAD(int AIChannelListNumber,
                        TypeOfChannelTargetContainer AIChannelTargetContainer,
                        TypeOfChannelTarget AIScaledDataTarget,
                        TypeOfChannelTarget AIRawDataTarget)
    {
      if (AIChannelTargetContainer == null)
      {
        throw new System.ArgumentNullException("AIChannelTargetContainer");
      }
      // At least one of the two targets must be given, otherwise the call would register a
      // container with nothing to write.
      if (AIScaledDataTarget == null && AIRawDataTarget == null)
      {
        throw new System.ArgumentNullException("(AIScaledDataTarget Parameter, AIRawDataTarget Parameter");
      }

      if (AIScaledDataTarget != null)
      {
        if (this.m_AD_Scaled.ContainsKey(AIChannelListNumber))
        {
          this.m_AD_Scaled[AIChannelListNumber] = AIScaledDataTarget;
        }
        else
        {
          this.m_AD_Scaled.Add(AIChannelListNumber, AIScaledDataTarget);
        }

        // The container is listed once however many channels use it, so per-container work runs
        // once per measurement.
        if (!this.m_InsertDataTargetsContainerList.Contains(AIChannelTargetContainer))
        {
          this.m_InsertDataTargetsContainerList.Add(AIChannelTargetContainer);
        }
      }

      // Raw and scaled are independent: passing only raw leaves any scaled target already stored
      // for this number untouched.
      if (AIRawDataTarget != null)
      {
        if (this.m_AD_Raw.ContainsKey(AIChannelListNumber))
        {
          this.m_AD_Raw[AIChannelListNumber] = AIRawDataTarget;
        }
        else
        {
          this.m_AD_Raw.Add(AIChannelListNumber, AIRawDataTarget);
        }

        if (!this.m_InsertDataTargetsContainerList.Contains(AIChannelTargetContainer))
        {
          this.m_InsertDataTargetsContainerList.Add(AIChannelTargetContainer);
        }
      }
    }
    #endregion AD

    #region CT
    /// <summary>
    /// Same rules as AddAD, but for counter channels held in separate dictionaries, so AD and CT
    /// list numbers never collide.
    /// </summary>
    internal void AddCT(int AIChannelListNumber,
                        TypeOfChannelTargetContainer AIChannelTargetContainer,
                        TypeOfChannelTarget AIScaledDataTarget,
                        TypeOfChannelTarget AIRawDataTarget)
    {
      if (AIChannelTargetContainer == null)
      {
        throw new System.ArgumentNullException("AIChannelTargetContainer");
      }
      // With value-type targets such as int this comparison is never true, so the check only has
      // effect for reference-type targets.
      if (AIScaledDataTarget == null && AIRawDataTarget == null)
      {
        throw new System.ArgumentNullException("AIScaledDataTarget Parameter, AIRawDataTarget Parameter");
      }

      if (AIScaledDataTarget != null)
      {
        if (this.m_CT_Scaled.ContainsKey(AIChannelListNumber))
        {
          this.m_CT_Scaled[AIChannelListNumber] = AIScaledDataTarget;
        }
        else
        {
          this.m_CT_Scaled.Add(AIChannelListNumber, AIScaledDataTarget);
        }

        if (!this.m_InsertDataTargetsContainerList.Contains(AIChannelTargetContainer))
        {
          this.m_InsertDataTargetsContainerList.Add(AIChannelTargetContainer);
        }
      }

      if (AIRawDataTarget != null)
      {
        if (this.m_CT_Raw.ContainsKey(AIChannelListNumber))
        {
          this.m_CT_Raw[AIChannelListNumber] = AIRawDataTarget;
        }
        else
        {
          this.m_CT_Raw.Add(AIChannelListNumber, AIRawDataTarget);
        }

        if (!this.m_InsertDataTargetsContainerList.Contains(AIChannelTargetContainer))
        {
          this.m_InsertDataTargetsContainerList.Add(AIChannelTargetContainer);
        }
      }
    }
    #endregion CT

    /// <summary>
    /// The channel supplies only its list number; the target itself is keyed by that number, not by
    /// the channel object.
    /// </summary>
    internal void AddMeasurementChannelTarget(MAIMeasurementChannelAD AIChannel,
                                              TypeOfChannelTargetContainer AIChannelTargetContainer,
                                              TypeOfChannelTarget AIScaledDataTarget,
                                              TypeOfChannelTarget AIRawDataTarget)
    {
      if (AIChannel == null)
      {
        throw new System.ArgumentNullException("AIChannel");
      }

      this.AddAD(AIChannel.MeasurementChannelListNumber, AIChannelTargetContainer, AIScaledDataTarget, AIRawDataTarget);
    }

    internal void AddMeasurementChannelTarget(MAIMeasurementChannelCT AIChannel,
                                              TypeOfChannelTargetContainer AIChannelTargetContainer,
                                              TypeOfChannelTarget AIScaledDataTarget,
                                              TypeOfChannelTarget AIRawDataTarget)
    {
      if (AIChannel == null)
      {
        throw new System.ArgumentNullException("AIChannel");
      }

      this.AddCT(AIChannel.MeasurementChannelListNumber, AIChannelTargetContainer, AIScaledDataTarget, AIRawDataTarget);
    }
    #endregion Add Sample Targets (Channels)

    #region Set Target for TTL Signal
    /// <summary>
    /// Unlike the channel methods there is no null check, and a later call overwrites the single
    /// TTL target while the earlier container stays listed.
    /// </summary>
    internal void SetTTLTarget(TypeOfChannelTargetContainer AIChannelTargetContainer,
                               TypeOfChannelTarget AITarget)
    {
      if (!this.m_InsertDataTargetsContainerList.Contains(AIChannelTargetContainer))
      {
        this.m_InsertDataTargetsContainerList.Add(AIChannelTargetContainer);
      }

      this.m_TTLChannelTarget = AITarget;
    }
    #endregion Set Target for TTL Signal

    #region Set Target for Measurement Parameters
    /// <summary>
    /// Sample rate and start time containers go to the before-measure list, so they are configured
    /// ahead of the measurement.
    /// </summary>
    internal void SetSampleRateTarget(TypeOfMetaDataTargetContainer AIChannelTargetContainer,
                                      TypeOfMetaDataTarget AITargetParameterSampleRate)
    {
      this.m_SampleRateChannelTarget = AITargetParameterSampleRate;

      // Duplicate-free list; several meta data targets that share a container add it only once.
      if (!this.m_BeforeMeasureTargetsContainerList.Contains(AIChannelTargetContainer))
      {
        this.m_BeforeMeasureTargetsContainerList.Add(AIChannelTargetContainer);
      }
    }

    internal void SetStartTimeTarget(TypeOfMetaDataTargetContainer AITargetCommand,
                                     TypeOfMetaDataTarget AITargetParameterStartTime)
    {
      this.m_StartTimeChannelTarget = AITargetParameterStartTime;

      if (!this.m_BeforeMeasureTargetsContainerList.Contains(AITargetCommand))
      {
        this.m_BeforeMeasureTargetsContainerList.Add(AITargetCommand);
      }
    }

    /// <summary>
    /// Burst count is only known after recording, hence the after-measure list rather than the
    /// before-measure one.
    /// </summary>
    internal void SetNumberOfBurstsRecordedTarget(TypeOfMetaDataTargetContainer AITargetCommand,
                                                  TypeOfMetaDataTarget AITargetParameterNumberOfBurstsRecorded)
    {
      this.m_NumberOfBurstsChannelTarget = AITargetParameterNumberOfBurstsRecorded;

      if (!this.m_AfterMeasureTargetsContainerList.Contains(AITargetCommand))
      {
        this.m_AfterMeasureTargetsContainerList.Add(AITargetCommand);
      }
    }
    #endregion Set Target for Measurement Parameters
    #endregion Methods
  }
}//End of Namespace Calnoren.MAIExtensions.DAQ
