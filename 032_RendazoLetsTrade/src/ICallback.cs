namespace Rendazo.LetsTrade
{
    /// <summary>
    /// The host's callback object, handed to the engine through CallbackObject; the engine keeps it
    /// and calls none of its members.
    /// </summary>
    public interface ICallback
    {
    }
}
