/*
 * Holds one prepaid top-up provider's settings as plain get/set properties over private fields.
 * Values come only from the constructor or from later assignment, and nothing here checks or
 * converts them.
 */
namespace Rendazo.LetsTrade.Types.Parameter {
    public class LoadPrepaidCellPhoneProvider {
        private bool? _amountSelectionAllowed;
        private string _availableAmounts;
        private string _cardname;

        /// <summary>
        /// Maximum and minimum amounts are stored as given, null included, and no ordering between
        /// them is enforced.
        /// </summary>
        private int? _maxPrepaidAmount;
        private int? _minPrepaidAmount;
        private int? _provider;
        private string _providername;

        /// <summary>
        /// The three int? arguments arrive as maximum amount, minimum amount, then provider. The
        /// strings and the bool? also sit at fixed positions. A caller using positional arguments
        /// must keep this exact order, because a mismatch compiles silently.
        /// </summary>
        public LoadPrepaidCellPhoneProvider(bool? _AmountSelectionAllowed, string _AvailableAmounts, string _Cardname,
                                            int? _MaxPrepaidAmount, int? _MinPrepaidAmount, int? _Provider, string _ProviderName) {
            _amountSelectionAllowed = _AmountSelectionAllowed;
            this._availableAmounts = _AvailableAmounts;
            this._cardname = _Cardname;
            this._maxPrepaidAmount = _MaxPrepaidAmount;
            this._minPrepaidAmount = _MinPrepaidAmount;
            this._provider = _Provider;
            this._providername = _ProviderName;
        }

        public bool? AmountSelectionAllowed {
            get { return _amountSelectionAllowed; }

            set { _amountSelectionAllowed = value; }
        }

        public string AvailableAmounts {
            get { return _availableAmounts; }

            set { _availableAmounts = value; }
        }

        public string CardName {
            get { return _cardname; }

            set { _cardname = value; }
        }

        public int? MaxPrepaidAmount {
            get { return _maxPrepaidAmount; }

            set { _maxPrepaidAmount = value; }
        }

        public int? MinPrepaidAmount {
            get { return _minPrepaidAmount; }

            set { _minPrepaidAmount = value; }
        }

        public int? Provider {
            get { return _provider; }

            set { _provider = value; }
        }

        public string ProviderName {
            get { return _providername; }

            set { _providername = value; }
        }
    }
}
