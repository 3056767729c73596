// The rest of the generated WebStamp v4 reference that the client names: request and result
// classes with the members the facade uses, the enums it sets, and the async event types.
namespace Webstamp.wsws {
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://ws.sso.post.ch/business/soap_v4/literal/user/")]
    public class get_categories_request { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://ws.sso.post.ch/business/soap_v4/literal/user/")]
    public class wsws_category { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://ws.sso.post.ch/business/soap_v4/literal/user/")]
    public class get_products_request { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://ws.sso.post.ch/business/soap_v4/literal/user/")]
    public class wsws_product { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://ws.sso.post.ch/business/soap_v4/literal/user/")]
    public class get_media_types_request { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://ws.sso.post.ch/business/soap_v4/literal/user/")]
    public class wsws_media_type { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://ws.sso.post.ch/business/soap_v4/literal/user/")]
    public class get_medias_request { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://ws.sso.post.ch/business/soap_v4/literal/user/")]
    public class wsws_media { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://ws.sso.post.ch/business/soap_v4/literal/user/")]
    public class get_zones_request { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://ws.sso.post.ch/business/soap_v4/literal/user/")]
    public class wsws_zone { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://ws.sso.post.ch/business/soap_v4/literal/user/")]
    public class get_countries_request { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://ws.sso.post.ch/business/soap_v4/literal/user/")]
    public class wsws_country { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://ws.sso.post.ch/business/soap_v4/literal/user/")]
    public class get_pickup_places_request { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://ws.sso.post.ch/business/soap_v4/literal/user/")]
    public class wsws_pickup_place { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://ws.sso.post.ch/business/soap_v4/literal/user/")]
    public class get_pickup_sizes_request { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://ws.sso.post.ch/business/soap_v4/literal/user/")]
    public class wsws_pickup_size { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://ws.sso.post.ch/business/soap_v4/literal/user/")]
    public class get_pickup_dates_request { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://ws.sso.post.ch/business/soap_v4/literal/user/")]
    public class wsws_pickup_date { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://ws.sso.post.ch/business/soap_v4/literal/user/")]
    public class get_product_lists_request { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://ws.sso.post.ch/business/soap_v4/literal/user/")]
    public class wsws_product_list { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://ws.sso.post.ch/business/soap_v4/literal/user/")]
    public class register_user_request { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://ws.sso.post.ch/business/soap_v4/literal/user/")]
    public class wsws_register_user { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://ws.sso.post.ch/business/soap_v4/literal/user/")]
    public class order_request {
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public wsws_identification identification { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int product { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool single { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public order_request_file_type file_type { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public order_request_print_zone print_zone { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string reference { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int quantity { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool quantitySpecified { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool post_product { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool post_productSpecified { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://ws.sso.post.ch/business/soap_v4/literal/user/")]
    public class wsws_order {
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public wsws_stamp[] stamps { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://ws.sso.post.ch/business/soap_v4/literal/user/")]
    public class wsws_stamp {
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="base64Binary")]
        public byte[] print_data { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://ws.sso.post.ch/business/soap_v4/literal/user/")]
    public class copy_order_request { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://ws.sso.post.ch/business/soap_v4/literal/user/")]
    public class previous_order_request { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://ws.sso.post.ch/business/soap_v4/literal/user/")]
    public class get_queue_request { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://ws.sso.post.ch/business/soap_v4/literal/user/")]
    public class get_info_journal_request { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://ws.sso.post.ch/business/soap_v4/literal/user/")]
    public class wsws_information { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://ws.sso.post.ch/business/soap_v4/literal/user/")]
    public class get_info_receipt_request { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://ws.sso.post.ch/business/soap_v4/literal/user/")]
    public class get_info_delivery_receipt_request { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://ws.sso.post.ch/business/soap_v4/literal/user/")]
    public class get_info_billing_request {
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public wsws_identification identification { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://ws.sso.post.ch/business/soap_v4/literal/user/")]
    public class wsws_billing {
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double balance { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://ws.sso.post.ch/business/soap_v4/literal/user/")]
    public class get_licenses_request { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://ws.sso.post.ch/business/soap_v4/literal/user/")]
    public class wsws_license { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://ws.sso.post.ch/business/soap_v4/literal/user/")]
    public class get_error_codes_request { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://ws.sso.post.ch/business/soap_v4/literal/user/")]
    public class wsws_error { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://ws.sso.post.ch/business/soap_v4/literal/user/")]
    public class get_customer_data_request {
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public wsws_identification identification { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://ws.sso.post.ch/business/soap_v4/literal/user/")]
    public class wsws_customer_data {
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string license_state { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public wsws_customer_data_payment_type payment_type { get; set; }

        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public int[] product_lists { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://ws.sso.post.ch/business/soap_v4/literal/user/")]
    public enum wsws_identification_language {
        de
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://ws.sso.post.ch/business/soap_v4/literal/user/")]
    public enum wsws_identification_encryption_type {
        md5
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://ws.sso.post.ch/business/soap_v4/literal/user/")]
    public enum wsws_customer_data_payment_type {
        invoice,
        prepaid
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://ws.sso.post.ch/business/soap_v4/literal/user/")]
    public enum order_request_file_type {
        png
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://ws.sso.post.ch/business/soap_v4/literal/user/")]
    public enum order_request_print_zone {
        [System.Xml.Serialization.XmlEnumAttribute("2")]
        Item2
    }

    public delegate void get_categoriesCompletedEventHandler(object sender, get_categoriesCompletedEventArgs e);

    public class get_categoriesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        internal get_categoriesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public wsws_category[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((wsws_category[])(this.results[0]));
            }
        }
    }

    public delegate void get_productsCompletedEventHandler(object sender, get_productsCompletedEventArgs e);

    public class get_productsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        internal get_productsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public wsws_product[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((wsws_product[])(this.results[0]));
            }
        }
    }

    public delegate void get_media_typesCompletedEventHandler(object sender, get_media_typesCompletedEventArgs e);

    public class get_media_typesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        internal get_media_typesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public wsws_media_type[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((wsws_media_type[])(this.results[0]));
            }
        }
    }

    public delegate void get_mediasCompletedEventHandler(object sender, get_mediasCompletedEventArgs e);

    public class get_mediasCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        internal get_mediasCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public wsws_media[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((wsws_media[])(this.results[0]));
            }
        }
    }

    public delegate void get_zonesCompletedEventHandler(object sender, get_zonesCompletedEventArgs e);

    public class get_zonesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        internal get_zonesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public wsws_zone[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((wsws_zone[])(this.results[0]));
            }
        }
    }

    public delegate void get_countriesCompletedEventHandler(object sender, get_countriesCompletedEventArgs e);

    public class get_countriesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        internal get_countriesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public wsws_country[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((wsws_country[])(this.results[0]));
            }
        }
    }

    public delegate void get_pickup_placesCompletedEventHandler(object sender, get_pickup_placesCompletedEventArgs e);

    public class get_pickup_placesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        internal get_pickup_placesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public wsws_pickup_place[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((wsws_pickup_place[])(this.results[0]));
            }
        }
    }

    public delegate void get_pickup_sizesCompletedEventHandler(object sender, get_pickup_sizesCompletedEventArgs e);

    public class get_pickup_sizesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        internal get_pickup_sizesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public wsws_pickup_size[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((wsws_pickup_size[])(this.results[0]));
            }
        }
    }

    public delegate void get_pickup_datesCompletedEventHandler(object sender, get_pickup_datesCompletedEventArgs e);

    public class get_pickup_datesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        internal get_pickup_datesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public wsws_pickup_date[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((wsws_pickup_date[])(this.results[0]));
            }
        }
    }

    public delegate void get_product_listsCompletedEventHandler(object sender, get_product_listsCompletedEventArgs e);

    public class get_product_listsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        internal get_product_listsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public wsws_product_list[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((wsws_product_list[])(this.results[0]));
            }
        }
    }

    public delegate void register_userCompletedEventHandler(object sender, register_userCompletedEventArgs e);

    public class register_userCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        internal register_userCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public wsws_register_user Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((wsws_register_user)(this.results[0]));
            }
        }
    }

    public delegate void new_order_previewCompletedEventHandler(object sender, new_order_previewCompletedEventArgs e);

    public class new_order_previewCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        internal new_order_previewCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public wsws_order Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((wsws_order)(this.results[0]));
            }
        }
    }

    public delegate void new_orderCompletedEventHandler(object sender, new_orderCompletedEventArgs e);

    public class new_orderCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        internal new_orderCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public wsws_order Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((wsws_order)(this.results[0]));
            }
        }
    }

    public delegate void copy_order_by_id_previewCompletedEventHandler(object sender, copy_order_by_id_previewCompletedEventArgs e);

    public class copy_order_by_id_previewCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        internal copy_order_by_id_previewCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public wsws_order Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((wsws_order)(this.results[0]));
            }
        }
    }

    public delegate void copy_order_by_idCompletedEventHandler(object sender, copy_order_by_idCompletedEventArgs e);

    public class copy_order_by_idCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        internal copy_order_by_idCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public wsws_order Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((wsws_order)(this.results[0]));
            }
        }
    }

    public delegate void previous_orderCompletedEventHandler(object sender, previous_orderCompletedEventArgs e);

    public class previous_orderCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        internal previous_orderCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public wsws_order Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((wsws_order)(this.results[0]));
            }
        }
    }

    public delegate void get_queueCompletedEventHandler(object sender, get_queueCompletedEventArgs e);

    public class get_queueCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        internal get_queueCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public wsws_order Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((wsws_order)(this.results[0]));
            }
        }
    }

    public delegate void get_info_journalCompletedEventHandler(object sender, get_info_journalCompletedEventArgs e);

    public class get_info_journalCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        internal get_info_journalCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public wsws_information Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((wsws_information)(this.results[0]));
            }
        }
    }

    public delegate void get_info_receiptCompletedEventHandler(object sender, get_info_receiptCompletedEventArgs e);

    public class get_info_receiptCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        internal get_info_receiptCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public wsws_information Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((wsws_information)(this.results[0]));
            }
        }
    }

    public delegate void get_info_delivery_receiptCompletedEventHandler(object sender, get_info_delivery_receiptCompletedEventArgs e);

    public class get_info_delivery_receiptCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        internal get_info_delivery_receiptCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public wsws_information Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((wsws_information)(this.results[0]));
            }
        }
    }

    public delegate void get_info_billingCompletedEventHandler(object sender, get_info_billingCompletedEventArgs e);

    public class get_info_billingCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        internal get_info_billingCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public wsws_billing Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((wsws_billing)(this.results[0]));
            }
        }
    }

    public delegate void get_licensesCompletedEventHandler(object sender, get_licensesCompletedEventArgs e);

    public class get_licensesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        internal get_licensesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public wsws_license[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((wsws_license[])(this.results[0]));
            }
        }
    }

    public delegate void get_error_codesCompletedEventHandler(object sender, get_error_codesCompletedEventArgs e);

    public class get_error_codesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        internal get_error_codesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public wsws_error[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((wsws_error[])(this.results[0]));
            }
        }
    }

    public delegate void get_customer_dataCompletedEventHandler(object sender, get_customer_dataCompletedEventArgs e);

    public class get_customer_dataCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        internal get_customer_dataCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public wsws_customer_data Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((wsws_customer_data)(this.results[0]));
            }
        }
    }
}
