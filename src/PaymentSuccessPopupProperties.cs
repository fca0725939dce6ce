namespace Briletec
{
    /// <summary>
    /// Opened for a bought product or for a single granted item; the other member stays null.
    /// </summary>
    public class PaymentSuccessPopupProperties : IPopupProperties
    {
        public readonly ProductDefinition ProductDefinition;
        public readonly ProductItem ProductItem;

        public PaymentSuccessPopupProperties(ProductDefinition productDefinition)
        {
            ProductDefinition = productDefinition;
        }

        public PaymentSuccessPopupProperties(ProductItem productItem)
        {
            ProductItem = productItem;
        }
    }
}
