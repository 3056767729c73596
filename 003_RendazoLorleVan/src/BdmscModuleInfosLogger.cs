namespace Rendazo.LorleVan
{
  using Rendazo.LansaLin;
  using Rendazo.Plugin;

  /// <summary>
  /// Helper class
  /// </summary>
  public static class BdmscModuleInfosLogger
  {
    /// <summary>
    /// Write the module infos to the log
    /// </summary>
    public static void WriteModuleInfosToLog(string on4u3Path, LogWriter logWriter)
    {
      if (logWriter != null)
      {
        ZalbenixModuleInfos b = new ZalbenixModuleInfos(on4u3Path, logWriter);
        // Failures while logging are swallowed so that module logging can never stop the caller.
        try
        {
          if (b != null)
          {
            b.LogModulesInfo();
          }
        }
        catch
        { }
        b = null;
      }
    }

  }
}
