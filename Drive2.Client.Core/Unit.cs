namespace Drive2.Client.Core
{
    /// <summary>
    /// Result of a request whose answer carries nothing.
    /// </summary>
    public sealed class Unit
    {
        public static readonly Unit Instance = new Unit();

        private Unit()
        {
        }
    }
}
