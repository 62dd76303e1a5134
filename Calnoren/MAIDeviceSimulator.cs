using System;

namespace Calnoren
{
    #region device simulator

    /// <summary>
    /// Simulates a device that can be polled by its device information for testing purposes, but without any other functionality.
    /// </summary>
    /// <remarks>
    /// THIS OBJECT DOES NOT HAVE ANY OTHER FUNCTIONALITY.
    /// 
    /// For testing purposes it can be added to the list of fetched device instances.
    /// It can then be polled and the result will be a simulated instance of a device that actually does
    /// do completely nothing. If you desire more functionality, you may check the channel profile section
    /// of the SDK documentation, containing for sure examples for creating your own channel that has the same functionality
    /// as it has the mini scope device.
    /// </remarks>
    public class MAIDeviceSimulator : MAIDevice
    {
        /// <summary>
        /// Sets the simulated objects data for the testing purposes.
        /// </summary>
        private void SetInfoStrings()
        {
            m_DeviceInfo.m_CardName = "MAI Device Simulator";
            m_DeviceInfo.m_SerialNumber = "G0X-XXXX-XXXXXX-XXX";
            m_DeviceInfo.m_ManufactureName = "Calnoren GmbH";
            m_DeviceInfo.m_CardProducer = "Calnoren GmbH";
            m_DeviceInfo.m_CardSeller = "this device is not for sale";
            m_DeviceInfo.m_CustomerName = "you try to buy, but we deny";
            m_DeviceInfo.m_CustomerNumber = "0815";
            m_DeviceInfo.m_DateOfPurchase = "15.03.2012";

            m_DeviceType = MeasurementDeviceType.MULTICHOICE_ANY;
            m_bISHighSpeedUSB = true;
        }

        /// <summary>
        /// Constructs the Simulator Instance
        /// </summary>
        public MAIDeviceSimulator()
        {
            Boolean tmpDone = false;
            try {
                this.SetInfoStrings();
                tmpDone = true; 
            } finally {
                if (!tmpDone) {
                    this.Dispose(true);
                }
            }
        }
    }

    #endregion

    #region signal Extension

    namespace DSP
    {
        /// <summary>
        /// MAI Digital Filter Object (immediate extension to be used externally)
        /// </summary>
        public class MAIDigitalFilter
        {
            private MAIDigitalFilter() { }

            public FilterMode Type;

            public double Gain;
            public uint Order;
            public double[] Coefficients;
        }
    }
    #endregion
}
