/*
 * Provides a simulated MAIDevice that fills its device info with fixed text, reports the type
 * MULTICHOICE_ANY and marks itself as high-speed USB.
 */
namespace Calnoren
{
    public class MAIDeviceSimulator : MAIDevice
    {
        void SetInfoStrings()
        {
            m_DeviceInfo.m_CardName = "MAI Device Simulator";
            m_DeviceInfo.m_SerialNumber ="G0X-XXXX-XXXXXX-XXX";
            m_DeviceInfo.m_ManufactureName="Calnoren GmbH";
            m_DeviceInfo.m_CardProducer ="Calnoren GmbH";
            m_DeviceInfo.m_CardSeller="this device is not for sale";
            m_DeviceInfo.m_CustomerName="you try to buy, but we deny";
            m_DeviceInfo.m_CustomerNumber="0815";
            m_DeviceInfo.m_DateOfPurchase="15.03.2012";
            m_DeviceType = MeasurementDeviceType.MULTICHOICE_ANY;
            m_bISHighSpeedUSB = true;
        }

        public MAIDeviceSimulator()
        {
            bool flag = false;
            try
            {
                SetInfoStrings();
                flag= true;
            }
            finally
            {
                // flag stays false only if SetInfoStrings threw. In that case the base device is
                // disposed before the exception leaves the constructor, because the caller never
                // receives an instance to dispose.
                if (!flag)
                {
                    base.Dispose(true);
                }
            }
        }

    }
}
