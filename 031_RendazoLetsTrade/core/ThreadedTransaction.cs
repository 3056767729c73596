using System.Threading;
using VELSAFEN.Net;

namespace Rendazo.LetsTrade
{
    public delegate void Alive(int counter);

    /// <summary>
    /// Runs a bank order on a worker thread and reports OnAlive once a second while it runs.
    /// </summary>
    public partial class ThreadedTransaction
    {
        public static bool ThreadedExec { get; set; }

        public event Alive OnAlive;

        public bool Execute(BACTransactionBase transaction, IBACSecurity security)
        {
            bool result = false;
            Thread worker = new Thread(() => result = transaction.Execute(security));
            worker.Start();
            int counter = 0;
            while (!worker.Join(1000))
            {
                counter++;
                Alive handler = OnAlive;
                if (handler != null)
                    handler(counter);
            }
            return result;
        }
    }
}
