/*
 * Keeps one process-wide static flag, RequestPayPalAPIDetails, which is false until set.
 */
namespace Rendazo.LetsTrade.Types
{
  public static class LTOptions
  {
    private static bool _requestPayPalAPIDetails;

    public static bool RequestPayPalAPIDetails
    {
      get { return _requestPayPalAPIDetails; }
      set { _requestPayPalAPIDetails = value; }
    }
  }
}
