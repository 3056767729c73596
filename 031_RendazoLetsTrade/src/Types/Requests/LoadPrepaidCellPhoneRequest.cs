/*
 * Holds the mobile number, the provider code and the amount for a prepaid phone top-up request, as
 * get/set properties over private fields.
 */
using Rendazo.LetsTrade.Types.BaseTypes;
using Rendazo.LetsTrade.Types.PropertyTypes;
using Rendazo.LetsTrade.Utils;

namespace Rendazo.LetsTrade.Types.Requests
{
    public class LoadPrepaidCellPhoneRequest
    {
        /// <summary>
        /// No constructor runs, so Betrag starts null and Mobilfunkprovider starts at 0 until a
        /// caller sets them.
        /// </summary>
        private string _mobilePhoneNumber;
        private int _mobileProvider;
        private Amount _amount;

        /// <summary>
        /// Delegates to the ToNameValueString extension from Rendazo.LetsTrade.Utils, passing
        /// false.
        /// </summary>
        public override string ToString()
        {
            return this.ToNameValueString(false);
        }

        /// <summary>
        /// Betrag.
        /// </summary>
        public Amount Betrag
        {
            get { return _amount; }
            set { _amount = value; }
        }

        /// <summary>
        /// Kennung für Mobilfunkprovider
        /// </summary>
        public int Mobilfunkprovider
        {
            get { return _mobileProvider; }
            set { _mobileProvider = value; }
        }

        /// <summary>
        /// Handynummer
        /// </summary>
        public string Mobilfunknummer
        {
            get { return _mobilePhoneNumber; }
            set { _mobilePhoneNumber = value; }
        }
    }
}
