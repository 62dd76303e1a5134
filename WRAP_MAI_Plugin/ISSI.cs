/*
 * Declares SSI setup for a card: clocking, edges, mode and bit width.
 */
namespace WRAP_MAI_Plugin
{
    public interface ISSI
    {
        void ConfigSSI(uint CardID, bool Reset, uint ResetEdge, uint ActivePassiveMode, uint ClockFrequency, uint Edge);
        void SetBitWidth(uint CardID, uint BitWidth);
    }
}
