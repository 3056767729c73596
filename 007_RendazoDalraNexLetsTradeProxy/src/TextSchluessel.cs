/*
 * Looks up text keys for a business transaction through the global adapter and returns them in a
 * TextSchluesselResponse.
 */
using Rendazo.DalraNex.LetsTrade.Contracts;
using Rendazo.DalraNex.LetsTrade.Proxy.Helper;
using Rendazo.DalraNex.LetsTrade.Constanten.ResponseTypes;


namespace Rendazo.DalraNex.LetsTrade.Proxy
{
    public class TextSchluessel : ProxyBase, ITextSchluessel
    {
        public TextSchluesselResponse GetKey(string businessTransaction)
        {
            var response = new TextSchluesselResponse();


            // Pairs are copied in enumeration order into a collection that the response must
            // already have created.
            foreach (var keyValuePair in GlobalAdapter.Instance.LtAdapter.GetTextschluessel(businessTransaction))
            {
                response.TextSchluesselCollection.Add(keyValuePair.Key, keyValuePair.Value);
            }

            return response;
        }
    }
}
