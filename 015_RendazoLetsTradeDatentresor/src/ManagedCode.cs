using System;
using System.Runtime.InteropServices;
using System.Runtime;
using System.Security;
using System.Security.Permissions;
using Rendazo.LetsTrade.Datentresor;


namespace Rendazo.LetsTrade.Datentresor
{
  /// <summary>
  /// Arten einer Dateneingabe
  /// </summary>
  public enum InputType : int
  {
    /// <summary>
    /// Es dürfen alphanumerische Werte eingegeben werden
    /// </summary>
    Alphanumerisch,
    /// <summary>
    /// Es dürfen nur numerische Werte eingegeben werden
    /// </summary>
    Numerisch,
  }
  /// <summary>
  /// Methoden, nach denen nach TANs gesucht werden kann.
  /// </summary>
  public enum TanFindMode : int
  {
    /// <summary>
    /// Rückgabe der Werte: 0 - kein Tan ist verfügbar, 1 - Tan ist verfügbar
    /// </summary>
    Simple = 0,
    /// <summary>
    /// Rückgabe der Werte: 0 - kein Tan ist verfügbar, positive Zahl - ID des ersten gefundenen Tan
    /// </summary>
    ID,
    /// <summary>
    /// Rückgabe der Werte: 0 - kein Tan ist verfügbar, positive Zahl - Anzahl der geschlossenen TanLists, die verfügbar sind
    /// </summary>
    List,
    /// <summary>
    /// Rückgabe der Werte: 
    /// 0 - kein Tan ist verfügbar, 
    /// positive Zahl - in FindTanListIds wird die Anzahl verfügbarer TanListen eingetragen, wenn die übergebene TAN-Liste verfügbar ist.
    /// Sonst wird -1 eingetragen.
    /// positive oder gleich 0 Anzahl verfügbarer TAN-Listen, falls die übergebene TAN-Liste verfügbar ist. Falls sie nicht verfügbar ist, wird 0 eingetragen.
    /// </summary>
    ID_List,
  }
  /// <summary>
  /// Die über HBCI oder nicht-über HBCI zu benutztenden Datentresore.
  /// </summary>
  /// <remarks>
  /// Diese Übergabe bwirkt, dassim Dialogfenster zum Erfassen der Transaktionsangaben die Auswahl wählbar oder nicht gewählt werden kann.
  /// </remarks>
  public enum Zugriffart : int
  {
    /// <summary>
    /// Datentresor wird über HBCI benutzt.
    /// </summary>
    HBCI,
    /// <summary>
    /// Datentresor wird NICHT über HBCI benutzt.
    /// </summary>
    Non_HBCI,
    BonusCard,
    LetsTrade02,
    PINTAN,
  }
  /// <summary>
  /// Result of a function invocation.
  /// </summary>
  public enum DTResult : int
  {
    /// <summary>
    /// Function invocation succeeded.
    /// </summary>
    OK,
    /// <summary>
    /// Function invocation cancelled.
    /// </summary>
    Cancel,
    /// <summary>
    /// Function invocation failed, property LastError of ITresorManager can be used to get a descriptive error message.
    /// </summary>
    Error,
    ok = OK,
  }
  /// <summary>
  /// Data of a data entry.
  /// </summary>
  public class DTTresorEntry
  {
    // Key of the data
    private string name;
    /// <summary>
    /// Key of the data.
    /// </summary>
    public string Name
    {
      // The name is kept apart from TresorKey. Only the key is described as identifying the data
      // completely, so the name alone is not meant to find the entry.
      get { return name; }
      // No check is made here. An empty name or a null name is stored as given.
      set { name = value; }
    }
    // Entry key of the data
    private DTTresorEntryKey tresorKey = new DTTresorEntryKey();
    /// <summary>
    /// Entry key of the data. identifies the data completely
    /// </summary>
    public DTTresorEntryKey TresorKey
    {
      // Returns the stored instance itself, not a copy, so changing its members through this
      // getter changes the entry that holds it.
      get { return tresorKey; }
      // Accepts null. A caller that replaces the key must not rely on the non-null default that
      // the field starts with.
      set { tresorKey = value; }
    }
  }
  /// <summary>
  /// Interface with management functions to create datentresor files.
  /// </summary>
  /// <remarks>
  /// See Methods for description.
  /// </remarks>
  public interface ITresorManager : IDisposable
  {
    /// <summary>
    /// Default dialog data.
    /// </summary>
    DTDialogData DefaultDialogData
    {
      // Implementations hold one shared value that applies to later dialog calls. Setting it
      // affects every call that does not bring its own dialog data.
      get;
      // Replaces the default for all later calls on this manager, not only for the next one.
      set;
    }
    /// <summary>
    /// Get the information message connected to the result of the last method.
    /// </summary>
    DTError LastError
    {
      // Has no setter, because every method refreshes this value as a side effect. Read it
      // straight after a call returns DTResult.Error, before another call can overwrite it. For
      // example, call OpenTresor, get Error, then read LastError before you call Close.
      get;
    }
    /// <summary>
    /// Get array with registered Datentresore.
    /// </summary>
    /// <returns>Array with registered Datentresore.</returns>
    DTTresorInfo[] GetRegisteredTresors();
    /// <summary>
    /// Check whether the Datentresor is open.
    /// </summary>
    /// <param name="isOpen">true if the Datentresor is open, nocth false.</param>
    /// <returns>DTResult structure which contains a descriptive error message, if not OK.</returns>
    DTResult IsOpen(out bool isOpen);
    /// <summary>
    /// Close the Datentresor.
    /// </summary>
    /// <returns>DTResult structure which contains a descriptive error message, if not OK.</returns>
    DTResult Close();
    /// <summary>
    /// Create a Datentresor file.
    /// </summary>
    /// <param name="tresorData">Tresordaten.</param>
    /// <returns>DTResult structure which contains a descriptive error message, if not OK.</returns>
    /// <remarks>
    /// Existing Datentresor files will be replaced without user interaction.
    /// </remarks>
    DTResult CreateTresor( DTTresorInfo tresorData );

    /// <summary>
    /// Delete a Datentresor file.
    /// </summary>
    /// <param name="tresorData">Tresordaten.</param>
    /// <returns>DTResult structure which contains a descriptive error message, if not OK.</returns>
    DTResult DeleteTresor( DTTresorInfo tresorData );
    /// <summary>
    /// Delete a Datentresor file.
    /// </summary>
    /// <param name="tresorData">Tresordaten.</param>
    /// <param name="doAsk">Ask before deleting an existing Tresor file.</param>
    /// <returns>DTResult structure which contains a descriptive error message, if not OK.</returns>
    DTResult DeleteTresorEx( DTTresorInfo tresorData, bool doAsk );
    /// <summary>
    /// Open a Datentresor.
    /// </summary>
    /// <param name="tresorData">Tresordaten.</param>
    /// <returns>DTResult structure which contains a descriptive error message, if not OK.</returns>
    DTResult OpenTresor( DTTresorInfo tresorData );

    /// <summary>
    /// Change the Datentresor password.
    /// </summary>
    /// <param name="tresorData">Tresordaten.</param>
    /// <param name="newPassword">Neues Passwort.</param>
    /// <returns>DTResult structure which contains a descriptive error message, if not OK.</returns>
    DTResult ChangeTresorPassword( DTTresorInfo tresorData, string newPassword );
    /// <summary>
    /// Register an existing Datentresor.
    /// </summary>
    /// <param name="tresorName">TresorName.
    /// Der Name des Tresors muß eindeutig sein, darf nur gültige Dateinamenzeichen enthalten und muß auf '.dts' enden.
    /// Wenn dieser Parameter Null oder Empty ist, wird nur das Tresorverzeichnis gesetzt, ohne einen Tresor explizit zu registrieren.
    /// </param>
    /// <param name="tresorLocation">Verzeichnis auf dem lokalen Rechner auf dem der Tresor registriert wird, das Verzeichnis muß existieren.</param>
    /// <param name="forceRegistration">true force registration even if Tresor doesn't exists</param>
    /// <returns>DTResult structure, containing information about the result of the function invocation.</returns>
    DTResult RegisterTresor( string tresorName, string tresorLocation, bool forceRegistration );

    /// <summary>
    /// Deregister a Datentresor.
    /// </summary>
    /// <param name="tresorName">TresorName. Der Name des Tresors muß eindeutig sein, darf nur gültige Dateinamenzeichen enthalten und muß auf '.dts' enden.</param>
    /// <returns>DTResult structure, containing information about the result of the function invocation.</returns>
    DTResult DeregisterTresor( string tresorName );

    /// <summary>
    /// Display Datentresor Admin dialog.
    /// </summary>
    /// <returns>DTResult structure, containing information about the result of the function invocation.</returns>
    DTResult Admin();

    /// <summary>
    /// Display Datentresor Admin dialog.
    /// </summary>
    /// <param name="doClose">Close the Datentresor after displaying the Admin dialog.</param>
    DTResult AdminEx( bool doClose );

    /// <summary>
    /// Insert a data entry into the Datentresor.
    /// </summary>
    /// <param name="tresorEntryKey">Entry key data.</param>
    /// <param name="doOverride">Ask whether to overwrite if an entry already exists and override if so.</param>
    /// <returns>DTResult structure, containing information about the result of the function invocation.</returns>
    DTResult InsertEntry( DTTresorEntry tresorEntryKey, bool doOverride );
    /// <summary>
    /// Insert a data entry into the Datentresor.
    /// </summary>
    /// <param name="tresorEntryKey">Entry key data.</param>
    /// <param name="Pin">Input Pin or null.</param>
    /// <param name="doOverride">Inhalt überschreiben, wenn Eintrag der Eingabeliste bereits im Datentresor vorhanden ist. Achtung, die Pin's im Datentresor müssen verschieden sein!</param>
    DTResult InsertEntry( DTTresorEntry tresorEntryKey, string Pin, bool doOverride );

    /// <summary>
    /// Delete a data entry.
    /// </summary>
    /// <param name="tresorEntryKey">Entry key data.</param>
    /// <param name="doAsk">Ask before deleting the entry.</param>
    /// <returns>DTResult structure, containing information about the result of the function invocation.</returns>
    DTResult DeleteEntry( DTTresorEntryKey tresorEntryKey, bool doAsk );
    /// <summary>
    /// Check whether a data entry exists.
    /// </summary>
    /// <param name="tresorEntryKey">Entry key data.</param>
    /// <param name="exists">Returns true if the data entry exists, nocth false.</param>
    /// <returns>DTResult structure, containing information about the result of the function invocation.</returns>
    DTResult ExistsEntry( DTTresorEntryKey tresorEntryKey, out bool exists );

    /// <summary>
    /// Change pin in tresor.
    /// </summary>
    /// <param name="tresorEntryKey">Entry key data.</param>
    /// <param name="newPin">New pin.</param>
    /// <returns>DTResult structure, containing information about the result of the function invocation.</returns>
    DTResult ChangePin( DTTresorEntryKey tresorEntryKey, string newPin );

    /// <summary>
    /// Request Pin and Tan data.
    /// </summary>
    /// <param name="tresorEntryKey">Entry key data.</param>
    /// <param name="tanFindInfo">Tan find info.</param>
    /// <param name="pinTanResult">Returns the Pin and/or Tan info.</param>
    /// <returns>DTResult structure, containing information about the result of the function invocation.</returns>
    DTResult GetPinTan( DTTresorEntryKey tresorEntryKey, DTTanFindInfo tanFindInfo, out DTPinTanResult pinTanResult );
    /// <summary>
    /// Request Pin and Tan data.
    /// </summary>
    /// <param name="tresorEntryKey">Entry key data.</param>
    /// <param name="tanFindInfo">Tan find info.</param>
    /// <param name="pinTanResult">Returns the Pin and/or Tan info.</param>
    /// <param name="dialogText">Dialog text.</param>
    DTResult GetPinTan( DTTresorEntryKey tresorEntryKey, DTTanFindInfo tanFindInfo, out DTPinTanResult pinTanResult, string dialogText );

    /// <summary>
    /// Request Pin data.
    /// </summary>
    /// <param name="tresorEntryKey">Entry key data.</param>
    /// <param name="pinTanResult">Returns the Pin and/or Tan info.</param>
    /// <returns>DTResult structure, containing information about the result of the function invocation.</returns>
    DTResult GetPin( DTTresorEntryKey tresorEntryKey, out DTPinTanResult pinTanResult );
    /// <summary>
    /// Request Pin data.
    /// </summary>
    /// <param name="tresorEntryKey">Entry key data.</param>
    /// <param name="pinTanResult">Returns the Pin and/or Tan info.</param>
    /// <param name="dialogText">Dialog text.</param>
    DTResult GetPin( DTTresorEntryKey tresorEntryKey, out DTPinTanResult pinTanResult, string dialogText );

    /// <summary>
    /// Request a free Tan.
    /// </summary>
    /// <param name="tresorEntryKey">Entry key data.</param>
    /// <param name="tanFindInfo">Tan data limiting the Tans to search, null if all Tans are requested.</param>
    /// <param name="pinTanResult">Returns the Tan info.</param>
    /// <returns>DTResult structure, containing information about the result of the function invocation.</returns>
    DTResult GetTan( DTTresorEntryKey tresorEntryKey, DTTanFindInfo tanFindInfo, out DTPinTanResult pinTanResult );
    /// <summary>
    /// Request Tan data that was previously stored in an TAN list.
    /// </summary>
    /// <param name="tresorEntryKey">Key to the Tresor data, by which tan list member was previously stored.</param>
    /// <param name="tanFindInfo">Tan data limiting the Tans to search, null if all Tans are requested.</param>
    /// <param name="pinTanResult">Returns the Tan info.</param>
    /// <param name="dialogText">Dialog text.</param>
    DTResult GetTan( DTTresorEntryKey tresorEntryKey, DTTanFindInfo tanFindInfo, out DTPinTanResult pinTanResult, string dialogText );

    /// <summary>
    /// Request new Pin data.
    /// </summary>
    /// <param name="tresorEntryKey">Key to the Tresor data that is the source for the Pin's.</param>
    /// <param name="pinTanResult">Returns the Pin info.</param>
    /// <returns>DTResult structure, containing information about the result of the function invocation.</returns>
    /// <remarks>
    /// Next available Pin.
    /// If last requested Pin has been used successfully, call RestoreLastPin to get the previous Pin with GetPin or GetPinTan.
    ///</remarks>
    DTResult GetNewPin( DTTresorEntryKey tresorEntryKey, out DTPinTanResult pinTanResult );

    /// <summary>
    /// Request new Pin data.
    /// </summary>
    /// <param name="tresorEntryKey">Key to the Tresor data that is the source for the Pin's.</param>
    /// <param name="pinTanResult">Returns the Pin info.</param>
    /// <param name="dialogText">Dialog text.</param>
    DTResult GetNewPin( DTTresorEntryKey tresorEntryKey, out DTPinTanResult pinTanResult, string dialogText );

    /// <summary>
    /// Request next Tan data.
    /// </summary>
    /// <param name="tresorEntryKey">Key to the Tresor data that is the source for the Tan's that were previously inserted into the tan list.</param>
    /// <param name="tanFindInfo">Tan data limiting the Tans to search, null if all Tans are requested.</param>
    /// <param name="pinTanResult">Returns the Tan info.</param>
    /// <returns>DTResult structure, containing information about the result of the function invocation.</returns>
    DTResult GetNewTan( DTTresorEntryKey tresorEntryKey, DTTanFindInfo tanFindInfo, out DTPinTanResult pinTanResult );
    /// <summary>
    /// Request next Tan data.
    /// </summary>
    /// <param name="tresorEntryKey">Key to the Tresor data that is the source for the Tan's that were previously inserted into the tan list.</param>
    /// <param name="tanFindInfo">Tan data limiting the Tans to search, null if all Tans are requested.</param>
    /// <param name="pinTanResult">Returns the Tan info.</param>
    /// <param name="dialogText">Dialog text.</param>
    DTResult GetNewTan( DTTresorEntryKey tresorEntryKey, DTTanFindInfo tanFindInfo, out DTPinTanResult pinTanResult, string dialogText );

    /// <summary>
    /// Restore the last requested Tan data.
    /// </summary>
    /// <remarks>Tan becomes applicable again as GetTan returns this tan with next invocation.</remarks>
    DTResult RestoreLastTan();

    /// <summary>
    /// Restore the last requested Pin data.
    /// </summary>
    /// <remarks>Pin becomes applicable again as GetPin or GetPinTan returns this pin with next invocation.</remarks>
    DTResult RestoreLastPin();

    /// <summary>
    /// Request the number of Tan entries for a data entry.
    /// </summary>
    /// <param name="tresorEntryKey">Key to the Tresor data.</param>
    /// <param name="tanListID">Tan list ID.</param>
    /// <returns>DTResult structure, containing information about the result of the function invocation.</returns>
    DTResult TanAvailable( DTTresorEntryKey tresorEntryKey, int tanListID, out int numTANsAvailable );

    /// <summary>
    /// Request whether a Pin is available.
    /// </summary>
    /// <param name="tresorEntryKey">Key to the Tresor data.</param>
    DTResult PinAvailable( DTTresorEntryKey tresorEntryKey );

    /// <summary>
    /// Request whether a Tan is available.
    /// </summary>
    /// <param name="tresorEntryKey">Key to the Tresor data.</param>
    /// <param name="tanFindInfo">Tan info on the Tan to find</param>
    /// <param name="tanPresent">Returns true if a Tan is available, notch false.</param>
    /// <returns>DTResult structure, containing information about the result of the function invocation.</returns>
    DTResult TanPresent( DTTresorEntryKey tresorEntryKey, DTTanFindInfo tanFindInfo, out bool tanPresent );

    /// <summary>
    /// Request whether a Tan is available and request extended information.
    /// </summary>
    /// <param name="tresorEntryKey">Key to the Tresor data.</param>
    /// <param name="tanFindInfo">Tan info on the Tan to find</param>
    /// <param name="tanPresent">Returns true if a Tan is available, notch false.</param>
    /// <param name="output">Extended information such as TAN-List's available.
    /// In field DTPinTanResult.TanListIds one integer is returned for each available TAN-List.
    /// DTPinTanResult.FoundTanListId contains the count of available TAN-Lists, if the requested TAN-List is available.
    /// if the requested TAN-List is not available, DTPinTanResult.TanListIds would be the empty string.
    /// </param>
    DTResult TanPresentEx( DTTresorEntryKey tresorEntryKey, DTTanFindInfo tanFindInfo, out bool tanPresent,
      out DTPinTanResult output );

    /// <summary>
    /// Create service data in the Datentresor.
    /// </summary>
    /// <param name="serviceData">Service data.</param>
    /// <returns>DTResult structure, containing information about the result of the function invocation.</returns>
    DTResult CreateService( DTTresorService serviceData );

    /// <summary>
    /// Read service data from the Datentresor.
    /// </summary>
    /// <param name="serviceID">ID of the service data.</param>
    /// <param name="service">Service data.</param>
    /// <returns>DTResult structure, containing information about the result of the function invocation.</returns>
    DTResult GetService( int serviceID, out DTTresorService service );

    /// <summary>
    /// Check whether service data exists in datentresor.
    /// </summary>
    /// <param name="serviceID">ID of the service data.</param>
    /// <param name="exists">True if service data exists in datentresor, nocth false.</param>
    /// <returns>DTResult structure, containing information about the result of the function invocation.</returns>
    DTResult ExistsService( Int32 serviceID, out bool exists );

    /// <summary>
    /// Delete service data from the Datentresor.
    /// </summary>
    /// <param name="serviceData">Service data.</param>
    /// <returns>DTResult structure, containing information about the result of the function invocation.</returns>
    DTResult DeleteService( DTTresorService serviceData );

    /// <summary>
    /// Setze das Eigentümerfenster zur Anzeige des Datentresor-Administrationsfensters.
    /// </summary>
    /// <param name="parentHandle">Handle des Elternfensters.</param>
    /// <param name="stayOnTop">Gibt an, ob das Datentresor-Administrationsfenster am Vordergrund klebt.</param>
    /// <remarks>Dieser Aufruf ist unbedingt zu tätigen, wenn eine Anwendung diese DLL benutzt und ein schwebendes Fenster hat.
    /// Da dann auf ein eigenes Elternfenster verzichtet wird, muß dieser Aufruf anders reihenfolgeneutral das schwebende Fenster als Elternfenster registrieren.
    /// Zu Beginn sollte dieser Aufruf mit parentHandle=0 ("kein Elternfenster") getätigt werden.
    ///</remarks>
    DTResult SetParent( IntPtr parentHandle, bool stayOnTop );

    /// <summary>
    /// Takes the preferences as one XML string, so callers pass the whole configuration as text
    /// rather than as typed values. Its format is not fixed by this interface.
    /// </summary>
    DTResult SetPreferences( string configXML );
}
}
