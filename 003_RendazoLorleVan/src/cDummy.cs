namespace Rendazo.LorleVan
{
    /// <summary>
    /// Empty action result: for answers whose action part is not read (result and text only).
    /// </summary>
    [System.Serializable]
    public struct cDummy
    {
    }
}
