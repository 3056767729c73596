/*
 * Adds a schema check flag and an execution date to the inherited SingRemitt data for a postdated
 * SEPA single remittance.
 */
using System;
using Rendazo.LetsTrade.Types.BaseTypes;
using Rendazo.LetsTrade.Utils;

namespace Rendazo.LetsTrade.Types.Requests
{
    public class SepaPostdatedSingleRemittRequest : SingRemitt
    {
        private bool _verifySchema;
        /// <summary>
        /// When unset, this holds DateTime.MinValue, because DateTime is a value type.
        /// </summary>
        private DateTime _executionDate;

        public override string ToString()
        {
            return this.ToNameValueString(false);
        }

        public bool VerifySchema
        {
            get { return _verifySchema; }
            set { _verifySchema = value; }
        }

        public DateTime ExecutionDate
        {
            get { return _executionDate; }
            set { _executionDate = value; }
        }
    }
}
