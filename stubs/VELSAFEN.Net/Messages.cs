// Stand-in for VELSAFEN.Net's message model (outside banking library, not on NuGet): a message is
// a list of transactions (order segment, response segments, acknowledgement) plus its own
// acknowledgement, as the scrapers hand it back to the library.
using System;
using System.Collections.Generic;

namespace VELSAFEN.Net
{
    public partial class BACTransaction
    {
        public BACTransaction(BACSegment orderSegment)
        {
            OrderSegment = orderSegment;
            ResponseSegments = new List<BACSegment>();
        }

        public BACSegment OrderSegment { get; private set; }
        public List<BACSegment> ResponseSegments { get; private set; }
        public BACSegment Acknowledgement { get; set; }
    }

    public partial class BACMessage
    {
        public BACMessage() { Transactions = new List<BACTransaction>(); }

        public List<BACTransaction> Transactions { get; private set; }
        public BACSegment Acknowledgement { get; set; }

        public BACTransaction AddTransaction(BACSegment orderSegment)
        {
            BACTransaction transaction = new BACTransaction(orderSegment);
            Transactions.Add(transaction);
            return transaction;
        }

        /// <summary>Numbers the segments in message order: message acknowledgement, then each
        /// transaction's order, acknowledgement and responses.</summary>
        public void RenumberSegments()
        {
            int number = 1;
            if (Acknowledgement != null)
                Acknowledgement.Number = number++;
            foreach (BACTransaction t in Transactions)
            {
                t.OrderSegment.Number = number++;
                if (t.Acknowledgement != null)
                    t.Acknowledgement.Number = number++;
                foreach (BACSegment s in t.ResponseSegments)
                    s.Number = number++;
            }
        }

        /// <summary>The highest return code of the transactions' acknowledgements.</summary>
        public BACEvaluateResult Evaluate()
        {
            int highest = 0;
            foreach (BACTransaction t in Transactions)
                if (t.Acknowledgement != null)
                    foreach (int code in new BACStatusSegment(t.Acknowledgement).StatusCodes)
                        highest = Math.Max(highest, code);
            return new BACEvaluateResult(highest);
        }
    }

    public partial class BACEvaluateResult
    {
        private readonly int statusCode;
        public BACEvaluateResult(int statusCode) { this.statusCode = statusCode; }
        public int GetStatusCode() { return statusCode; }
    }
}
