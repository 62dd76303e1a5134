namespace DeviceReferences
{
    // Values as MAISettingsDevice.RunningMode holds them (Calnoren.RunningMode).
    public enum MAINetWorkMode
    {
        MASTER = 1,
        SLAVE = 2
    }

    // Values as MAISettingsDevice.ExternTrigger holds them (Calnoren.ExternTriggerMode).
    public enum MAIExternTrigger
    {
        START_TRIGGER = 1,
        CLOCK = 2
    }
}
