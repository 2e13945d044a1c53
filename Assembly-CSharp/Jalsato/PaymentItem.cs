/*
 * Holds one line item for a card payment and mirrors it in a Java PaymentItem object created by
 * the constructor. Id, name, price and quantity are fixed at construction and passed to the Java
 * constructor. Image URL and description are optional, and each assignment to them is forwarded to
 * the Java object through its setters. The jo property exposes that Java object to other code, and
 * the finalizer disposes it.
 */
using UnityEngine;
using System.Text;

namespace Jalsato
{
    /// <summary>
    /// クレジットカード決済でのアイテム情報を保持するクラスです。
    /// </summary>
    public class PaymentItem
    {
        private string _itemId;
        private string _itemName;
        private int _unitPrice;
        private int _quantity;
        private string _imageUrl;
        private string _description;

        /// <summary>
        /// This is the Java counterpart of the item. It is set once in either constructor and is
        /// read by the property setters, the jo property and the finalizer.
        /// </summary>
        private AndroidJavaObject _jo;

        /// <summary>
        /// 決済アイテムクラスのコンストラクタです。
        /// </summary>
        /// <param name="itemId">アイテムID</param>
        /// <param name="itemName">アイテム名称</param>
        /// <param name="unitPrice">単価</param>
        /// <param name="quantity">購入個数</param>
        public PaymentItem(string itemId, string itemName, int unitPrice, int quantity)
        {
            this._itemId = itemId;
            this._itemName = itemName;
            this._unitPrice = unitPrice;
            this._quantity = quantity;
            // This constructor records null locally and never calls the Java setters, so the Java
            // object keeps its own defaults for image and description.
            this._imageUrl = null;
            this._description = null;

            // The Java constructor takes the unit price as a double, so the int is widened; 120 is
            // sent as 120.0.
            this._jo = new AndroidJavaObject("net.jalsato.asdk.api.wallet.PaymentItem", itemId, itemName, (double)unitPrice, quantity);
        }

        /// <summary>
        /// 決済アイテムクラスのコンストラクタです。
        /// </summary>
        /// <param name="itemId">アイテムID</param>
        /// <param name="itemName">アイテム名称</param>
        /// <param name="unitPrice">単価</param>
        /// <param name="quantity">購入個数</param>
        /// <param name="imageUrl">画像URL</param>
        /// <param name="description">説明文</param>
        public PaymentItem(string itemId, string itemName, int unitPrice, int quantity, string imageUrl, string description)
        {
            this._itemId = itemId;
            this._itemName = itemName;
            this._unitPrice = unitPrice;
            this._quantity = quantity;

            this._jo = new AndroidJavaObject("net.jalsato.asdk.api.wallet.PaymentItem", itemId, itemName, (double)unitPrice, quantity);
            // Assigning through the properties rather than the fields pushes both values to Java.
            // The Java object is created on the line above, so the setters find it non-null.
            this.imageUrl = imageUrl;
            this.description = description;
        }

        /// <summary>
        /// アイテムIDを取得します。
        /// </summary>
        public string itemId
        {
            get { return this._itemId; }
        }
        /// <summary>
        /// アイテム名称を取得します。
        /// </summary>
        public string itemName
        {
            get { return this._itemName; }
        }
        /// <summary>
        /// 単価を取得します。
        /// </summary>
        public int unitPrice
        {
            get { return this._unitPrice; }
        }
        /// <summary>
        /// 購入数を取得します。
        /// </summary>
        public int quantity
        {
            get { return this._quantity; }
        }
        /// <summary>
        /// イメージURLを設定または取得します。
        /// </summary>
        public string imageUrl
        {
            get { return this._imageUrl; }
            set {
                this._imageUrl = value;
                // A null value stays null on the C# side but is sent to Java as an empty string.
                // The Java call is skipped when no Java object exists.
                if (this._jo != null) {
                    if (this._imageUrl != null) {
                        this._jo.Call("setImageUrl", this._imageUrl);
                    } else {
                        this._jo.Call("setImageUrl", string.Empty);
                    }
                }
            }
        }
        /// <summary>
        /// 説明文を設定または取得します。
        /// </summary>
        public string description
        {
            get { return this._description; }
            set {
                this._description = value;
                if (this._jo != null) {
                    // This follows the same rule as imageUrl: null stays null locally and reaches
                    // setDescription as an empty string.
                    if (this._description != null) {
                        this._jo.Call("setDescription", this._description);
                    } else {
                        this._jo.Call("setDescription", string.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// 決済アイテムクラスのデストラクタです。
        /// </summary>
        ~PaymentItem()
        {
            // Disposes the Java object when the garbage collector finalizes this item. After that,
            // the handle that jo returned must not be used.
            if (this._jo != null) {
                this._jo.Dispose();
            }
        }

        /// <summary>
        /// オブジェクトの状態を表す文字列を返します。
        /// </summary>
        /// <returns>オブジェクトの状態を表す文字列</returns>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder(256);
            // Null fields are formatted as empty text, so an unset image URL prints as "imageUrl="
            // followed by a newline.
            builder.AppendFormat("itemId={0}\n", this._itemId);
            builder.AppendFormat("itemName={0}\n", this._itemName);
            builder.AppendFormat("unitPrice={0}\n", this._unitPrice);
            builder.AppendFormat("quantity={0}\n", this._quantity);
            builder.AppendFormat("imageUrl={0}\n", this._imageUrl);
            builder.AppendFormat("description={0}\n", this._description);

            return builder.ToString();
        }

        /// <summary>
        /// AndroidJavaObjectとして取得します。
        /// </summary>
        public AndroidJavaObject jo
        {
            // Returns the Java object created in the constructor, not a new one, so changes made
            // through it affect the same Java item the setters update.
            get { return this._jo; }
        }
    }
}
