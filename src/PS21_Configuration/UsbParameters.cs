/*
 * Holds a vendor and product id pair as plain settable properties; the parameterless constructor
 * fills in a fixed default pair.
 */
namespace PS21_Configuration
{
    // Describes the USB vendor and product ids of the device
    public class UsbParameters
    {
        private uint m_nVendorId;
        private uint m_nProductId;

        /// <summary>
        /// Chains to the two-argument constructor, so both property setters run.
        /// </summary>
        public UsbParameters()
            : this(3240u, 4224u)
        {
        }

        public UsbParameters(uint VendorId, uint ProductId)
        {
            this.VendorId = VendorId;
            this.ProductId = ProductId;
        }

        public uint VendorId { get { return m_nVendorId; } set { m_nVendorId = value;} }

        public uint ProductId { get { return m_nProductId; } set { m_nProductId = value; } }

    }
}
