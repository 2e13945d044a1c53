// Stand-in for the SDK's Android plugin (stubs/Android): the wallet's Java item class, holding what the
// SDK's PaymentItem sets on it.
namespace net.jalsato.asdk.api.wallet
{
    public class PaymentItem
    {
        private readonly string itemId, itemName;
        private readonly double unitPrice;
        private readonly int quantity;
        private string imageUrl = "", description = "";

        public PaymentItem(string itemId, string itemName, double unitPrice, int quantity)
        {
            this.itemId = itemId;
            this.itemName = itemName;
            this.unitPrice = unitPrice;
            this.quantity = quantity;
        }

        public void setImageUrl(string imageUrl) => this.imageUrl = imageUrl;

        public void setDescription(string description) => this.description = description;

        public string toString() => $"PaymentItem[{itemId} {itemName} {unitPrice} x {quantity} imageUrl={imageUrl} description={description}]";
    }
}
