/*
 * Requests security prices through the shared LetsTrade adapter. The contract's request list is
 * turned into one adapter request and sent with the caller's username and password. The adapter
 * reply is then mapped back item by item, including each item's optional exchange rate and its
 * series of dated rates.
 */
using System.Collections.Generic;
using Rendazo.LetsTrade.Types.Responses;
using Rendazo.DalraNex.LetsTrade.Constanten.ResponseTypes;
using Rendazo.DalraNex.LetsTrade.Constanten.Types;
using Rendazo.DalraNex.LetsTrade.Contracts;
using DateValuePair = Rendazo.DalraNex.LetsTrade.Constanten.Types.DateValuePair;
using GetSecurityPricesRequest = Rendazo.LetsTrade.Types.Requests.GetSecurityPricesRequest;
using SecurityPriceRequestItem = Rendazo.LetsTrade.Types.Requests.SecurityPriceRequestItem;

namespace Rendazo.DalraNex.LetsTrade.Proxy
{
	public class SecurityPrices : ProxyBase, ISecurityPrices
	{
		#region Public methods

		public SecurityPricesResponse GetSecurityPrices(List<Constanten.Types.SecurityPricesRequest> requestList,
														string username,
														string password)
		{
			// The request must be fully built before the adapter call, and mapping starts only
			// once the adapter has returned.
			var ltrequest = CreateSecurityPricesRequest(requestList);
			var ltresponse = GlobalAdapter.Instance.LtAdapter.GetSecurityPrices(ltrequest, username, password);
			var response = MapSecurityPricesResponse(ltresponse);
			return response;
		}

		#endregion

		#region Private methods

		private GetSecurityPricesRequest CreateSecurityPricesRequest(List<Constanten.Types.SecurityPricesRequest> requestList)
		{
			var request = new GetSecurityPricesRequest();
			// Creates one request item per input entry, in order, carrying WKN, ISIN and currency;
			// an empty list gives a request with no items.
			foreach (var item in requestList)
			{
				var requestitem = new SecurityPriceRequestItem
									  {
										  WKN = item.Wkn,
										  ISIN = item.Isin,
										  Currency = item.Currency
									  };
				request.Items.Add(requestitem);
			}
			return request;
		}

		private SecurityPricesResponse MapSecurityPricesResponse(GetSecurityPricesResponse ltResponse)
		{
			var response = new SecurityPricesResponse();
			// Error code and message are copied whatever their value, and the items are mapped
			// without looking at the code.
			response.ErrorCode = ltResponse.ErrorCode;
			response.Message = ltResponse.Message;
			foreach (var ltitem in ltResponse.Items)
			{
				var resItem = new SecurityPrice
								  {
									  Currency = ltitem.Currency,
									  WKN = ltitem.WKN,
									  ISIN = ltitem.ISIN,
									  Error = ltitem.Error
								  };
				// The exchange rate is optional per item; when the adapter gives none, it is not
				// set on the result item.
				if (ltitem.ExchangeRate != null)
				{
					resItem.ExchangeRate=new DalraNex.LetsTrade.Constanten.Types.DateValuePair
										 {
											 RateDate = ltitem.ExchangeRate.RateDate,
											 RateValue = ltitem.ExchangeRate.RateValue
										 };
				}
				// Each dated rate is copied as a new date/value pair, keeping the adapter's order.
				foreach (var rate in ltitem.Rates)
				{
					var newrate = new DateValuePair
					{
						RateDate = rate.RateDate,
						RateValue = rate.RateValue
					};
					resItem.Rates.Add(newrate);
				}
				response.Items.Add(resItem);
			}
			return response;
		}
		#endregion
	}
}
