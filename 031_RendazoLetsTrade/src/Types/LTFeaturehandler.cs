/*
 * Answers feature-support questions from a string-keyed option dictionary that callers fill
 * through Options, usually on the shared instance returned by LTFeaturhandlerFactory. Each HK
 * property looks up its own key, converts the stored value with ToString and bool.TryParse, and
 * returns false when the dictionary, key or value is missing or unparsable; all of them except
 * HKEKATyp1Supported also return true whenever the SEPA_ALL key parses as true. ClientVersion
 * reads the ClientYear key as an integer, and TransactionsSupported gives a three-way answer for
 * keys holding a boxed bool. Queries made before any options are stored return false or 0, because
 * the getters read the backing field without creating it.
 */
using System;
using System.Collections.Generic;

namespace Rendazo.LetsTrade.Types
{
  public class LTFeaturehandler
  {
    /// <summary>
    /// Shared instance handed out by the factory; both the factory and every constructor call write
    /// it, so the most recently constructed object is the one the factory returns.
    /// </summary>
    private static LTFeaturehandler _Instance;

    /// <summary>
    /// Calling new directly replaces the shared instance, so options stored on an earlier instance
    /// are no longer reachable through LTFeaturhandlerFactory.
    /// </summary>
    public LTFeaturehandler()
    {
      _Instance = this;
    }

    /// <summary>
    /// Creates an empty dictionary on first read, so callers can add entries without assigning one
    /// first.
    /// </summary>
    public Dictionary<string, object> Options{
      get
      {
        if (_Options == null)
          _Options = new Dictionary<string, object>();
        return _Options;
      }
      // Replaces the whole dictionary; assigning null makes the next read of Options create a
      // fresh empty one.
      set
      {
        _Options = value;
      }
    }

    /// <summary>
    /// Returns the shared instance, constructing one only when none exists yet, so every factory
    /// caller sees the same options until something constructs another instance.
    /// </summary>
    public static LTFeaturehandler LTFeaturhandlerFactory()
    {
      if (_Instance == null)
        _Instance = new LTFeaturehandler();
      return _Instance;
    }
      
    public bool SEPA_ALL_Supported
    {
      get
      {
        try
        {
          // Reads the backing field rather than Options so that a query never creates the
          // dictionary as a side effect.
          if ((_Options == null) || !_Options.ContainsKey("SEPA_ALL"))
            return false;

          bool result;

          // A failed parse leaves result false; only text that bool.TryParse accepts, such as a
          // stored true or "True", gives true. A null stored value makes ToString throw, which the
          // catch turns into false.
          bool.TryParse(_Options["SEPA_ALL"].ToString(), out result);
          return result;
        }
        catch (Exception)
        {
          return false;
        }
      }
    }

    /// <summary>
    /// Uses the key HKEKA1 and, unlike the other HK properties, is not switched on by SEPA_ALL.
    /// </summary>
    public bool HKEKATyp1Supported
    {
        get
        {
            try
            {
                if ((_Options == null) || !_Options.ContainsKey("HKEKA1"))
                    return false;

                bool result;

                bool.TryParse(_Options["HKEKA1"].ToString(), out result);
                return result;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

    public bool HKDSESupported
    {
      get
      {
        // SEPA_ALL set to true short-circuits the per-key check; here the test sits outside the
        // try, which is harmless because SEPA_ALL_Supported catches its own exceptions.
        if (SEPA_ALL_Supported)
          return true;

        try
        {
          if ((_Options == null) || !_Options.ContainsKey("HKDSE"))
            return false;

          bool result;

          bool.TryParse(_Options["HKDSE"].ToString(), out result);
          return result;
        }
        catch (Exception)
        {
          return false;
        }
      }
    }

    public bool HKCDBSupported
    {
      get
      {
        if (SEPA_ALL_Supported)
          return true;

        try
        {
          if ((_Options == null) || !_Options.ContainsKey("HKCDB"))
            return false;

          bool result;

          bool.TryParse(_Options["HKCDB"].ToString(), out result);
          return result;
        }
        catch (Exception)
        {
          return false;
        }
      }
    }

    public bool HKCDESupported
    {
      get
      {
        if (SEPA_ALL_Supported)
          return true;

        try
        {
          if ((_Options == null) || !_Options.ContainsKey("HKCDE"))
            return false;

          bool result;

          bool.TryParse(_Options["HKCDE"].ToString(), out result);
          return result;
        }
        catch (Exception)
        {
          return false;
        }
      }
    }

    public bool HKCSESupported
    {
      get
      {
        try
        {
          // From here on each property repeats one pattern inside the try: SEPA_ALL true wins,
          // otherwise its own key is parsed as in SEPA_ALL_Supported.
          if (SEPA_ALL_Supported)
            return true;

          if ((_Options == null) || !_Options.ContainsKey("HKCSE"))
            return false;

          bool result;

          bool.TryParse(_Options["HKCSE"].ToString(), out result);
          return result;
        }
        catch (Exception)
        {
          return false;
        }
      }
    }

    public bool HKCSLSupported
    {
      get
      {
        try
        {
          if (SEPA_ALL_Supported)
            return true;

          if ((_Options == null) || !_Options.ContainsKey("HKCSL"))
            return false;

          bool result;

          bool.TryParse(_Options["HKCSL"].ToString(), out result);
          return result;
        }
        catch (Exception)
        {
          return false;
        }
      }
    }

    public bool HKBSESupported
    {
      get
      {
        try
        {
          if (SEPA_ALL_Supported)
            return true;

          if ((_Options == null) || !_Options.ContainsKey("HKBSE"))
            return false;

          bool result;

          bool.TryParse(_Options["HKBSE"].ToString(), out result);
          return result;
        }
        catch (Exception)
        {
          return false;
        }
      }
    }

    public int ClientVersion
    {
      get
      {
        try
        {
            // A missing key gives 0, which ClientVersionSupported treats as an unknown version.
            if ((_Options == null) || !_Options.ContainsKey("ClientYear"))
                return 0;

            int result;

            // Non-integer text such as "abc" gives 0; "2014" gives 2014.
            if (int.TryParse(_Options["ClientYear"].ToString(), out result))
                return result;
            else
                return 0;
        }
        catch (Exception)
        {
          return 0;
        }
      }
    }

    /// <summary>
    /// Requires a known positive version at least MinVersion: ClientYear "2014" with MinVersion
    /// 2013 gives true, while a missing key gives false even for MinVersion 0.
    /// </summary>
    public bool ClientVersionSupported(int MinVersion)
    {
        return (ClientVersion > 0) && (ClientVersion >= MinVersion);
    }

    /// <summary>
    /// Returns -1 when the answer is unknown (no dictionary, null code, absent key or null value),
    /// 0 for false and 1 for true, so callers can tell an unconfigured transaction from a disabled
    /// one.
    /// </summary>
    public int TransactionsSupported(string TransactionCode)
    {
        bool tmp = (_Options != null) && (TransactionCode != null) && _Options.ContainsKey(TransactionCode) && (_Options[TransactionCode] != null);

        if (tmp)
        {
            // Unboxes directly instead of parsing text, so the stored value must be a bool; a
            // string such as "true" throws InvalidCastException, and nothing in this method
            // catches it.
            if (!(bool)_Options[TransactionCode])
                return 0;
            return 1;
        }

        return -1;
    }

    public bool HKCSBSupported
    {
      get
      {
        try
        {
          if (SEPA_ALL_Supported)
            return true;

          if ((_Options == null) || !_Options.ContainsKey("HKCSB"))
            return false;

          bool result;

          bool.TryParse(_Options["HKCSB"].ToString(), out result);
          return result;
        }
        catch (Exception)
        {
          return false;
        }
      }
    }

    public bool HKCSASupported
    {
      get
      {
        try
        {
          if (SEPA_ALL_Supported)
            return true;

          if ((_Options == null) || !_Options.ContainsKey("HKCSA"))
            return false;

          bool result;

          bool.TryParse(_Options["HKCSA"].ToString(), out result);
          return result;
        }
        catch (Exception)
        {
          return false;
        }
      }
    }

    public bool HKCDLSupported
    {
      get
      {
        try
        {
          if (SEPA_ALL_Supported)
            return true;

          if ((_Options == null) || !_Options.ContainsKey("HKCDL"))
            return false;

          bool result;

          bool.TryParse(_Options["HKCDL"].ToString(), out result);
          return result;
        }
        catch (Exception)
        {
          return false;
        }
      }
    }

    public bool HKCDNSupported
    {
      get
      {
        try
        {
          if (SEPA_ALL_Supported)
            return true;

          if ((_Options == null) || !_Options.ContainsKey("HKCDN"))
            return false;

          bool result;

          bool.TryParse(_Options["HKCDN"].ToString(), out result);
          return result;
        }
        catch (Exception)
        {
          return false;
        }
      }
    }


    public bool HKCCMSupported
    {
      get
      {
        try
        {
          if (SEPA_ALL_Supported)
            return true;

          if ((_Options == null) || !_Options.ContainsKey("HKCCM"))
            return false;

          bool result;

          bool.TryParse(_Options["HKCCM"].ToString(), out result);
          return result;
        }
        catch (Exception)
        {
          return false;
        }
      }
    }

    public bool HKCUMSupported
    {
      get
      {
        try
        {
          if (SEPA_ALL_Supported)
            return true;

          if ((_Options == null) || !_Options.ContainsKey("HKCUM"))
            return false;

          bool result;

          bool.TryParse(_Options["HKCUM"].ToString(), out result);
          return result;
        }
        catch (Exception)
        {
          return false;
        }
      }
    }

    public bool HKCUBSupported
    {
      get
      {
        try
        {
          if (SEPA_ALL_Supported)
            return true;

          if ((_Options == null) || !_Options.ContainsKey("HKCUB"))
            return false;

          bool result;

          bool.TryParse(_Options["HKCUB"].ToString(), out result);
          return result;
        }
        catch (Exception)
        {
          return false;
        }
      }
    }

    public bool HKDMESupported
    {
      get
      {
        try
        {
          if (SEPA_ALL_Supported)
            return true;

          if ((_Options == null) || !_Options.ContainsKey("HKDME"))
            return false;

          bool result;

          bool.TryParse(_Options["HKDME"].ToString(), out result);
          return result;
        }
        catch (Exception)
        {
          return false;
        }
      }
    }

    public bool HKBMESupported
    {
      get
      {
        try
        {
          if (SEPA_ALL_Supported)
            return true;

          if ((_Options == null) || !_Options.ContainsKey("HKBME"))
            return false;

          bool result;

          bool.TryParse(_Options["HKBME"].ToString(), out result);
          return result;
        }
        catch (Exception)
        {
          return false;
        }
      }
    }

    public bool HKDSWSupported
    {
      get
      {
        try
        {
          if (SEPA_ALL_Supported)
            return true;

          if ((_Options == null) || !_Options.ContainsKey("HKDSW"))
            return false;

          bool result;

          bool.TryParse(_Options["HKDSW"].ToString(), out result);
          return result;
        }
        catch (Exception)
        {
          return false;
        }
      }
    }

    /// <summary>
    /// Same shape as the other per-key checks: a feature covered by SEPA_ALL tests that first, then
    /// parses its own key, here HKDSB.
    /// </summary>
    public bool HKDSBSupported
    {
      get
      {
        try
        {
          if (SEPA_ALL_Supported)
            return true;

          if ((_Options == null) || !_Options.ContainsKey("HKDSB"))
            return false;

          bool result;

          bool.TryParse(_Options["HKDSB"].ToString(), out result);
          return result;
        }
        catch (Exception)
        {
          return false;
        }
      }
    }

//-----------------------------------< Options >--------------------------------------
    private Dictionary<string, object> _Options;
  }
}
