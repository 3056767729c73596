/*
 * Holds one module's full path, its file name, its version info and its type, with three flags
 * that mirror the type. Instances order by type and then by full path: Unknown first, then Bdmsc,
 * then Plugin.
 */
namespace Rendazo.LorleVan
{
  using System;
  using System.IO;
	using System.Diagnostics;

  using Rendazo.LansaLin;

	/// <summary>
	/// Simple fileinfo for dlls
	/// </summary>
	public struct BdmscModuleInfo : IComparable
	{
    public enum BdmscModuleType
    {
      Unknown = 0,
      Bdmsc,
      Plugin
    }

		public BdmscModuleType ModuleType;
		public string ModuleName;
		public string FullModuleName;
		public FileVersionInfo ModuleVersion;
	  public bool IsPlugin;
	  public bool IsBdmsc;
	  public bool IsUnknown;

		public BdmscModuleInfo(string moduleName, FileVersionInfo moduleInfo, 
                                  BdmscModuleType moduleType)
		{
		  ModuleType = moduleType;
		  FullModuleName = moduleName;
			// Keeps only the last path part, so "C:\x\a.dll" becomes "a.dll", while FullModuleName
			// keeps the whole path.
			ModuleName = Path.GetFileName(moduleName);
		  IsPlugin = (moduleType == BdmscModuleType.Plugin);
		  IsBdmsc = (moduleType == BdmscModuleType.Bdmsc);
		  IsUnknown = (moduleType == BdmscModuleType.Unknown);
			ModuleVersion = moduleInfo;
		}

    public override string ToString()
    {
      return string.Format("{0} [{1}]", ModuleName, ModuleType.ToString());
    }

    public int CompareTo(Object obj)
    {
      if (obj is BdmscModuleInfo)
      {
        BdmscModuleInfo other = (BdmscModuleInfo)obj;

        // Entries of the same type order by their full path string.
        if (ModuleType == other.ModuleType)
        {
          return this.FullModuleName.CompareTo(other.FullModuleName);
        }
        else if (other.ModuleType == BdmscModuleType.Unknown)
        {
          return 1;
        }

        // Bdmsc (1) sorts before Plugin (2), and Unknown (0) sorts before both.
        return ((int)ModuleType).CompareTo((int)other.ModuleType);
      }
      return 1;
    }

	}

}
