/*
 * Shipper account, billing account and payment type for a shipment's billing section.
 */
namespace Models
{
    public class DHLShipBilling
    {
        public string ShipperAccountNumber { get; set; }
        public string ShippingPaymentType { get; set; }
        public string BillingAccountNumber { get; set; }
    }
}
