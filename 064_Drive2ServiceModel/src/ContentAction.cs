namespace Drive2.ServiceModel
{
    /// <summary>
    /// What a patch does with the document content; only the instances below exist.
    /// </summary>
    public sealed class ContentAction
    {
        public readonly string Name;

        private ContentAction(string name)
        {
            Name = name;
        }

        public static readonly ContentAction Keep = new ContentAction("keep");
        public static readonly ContentAction Delete = new ContentAction("delete");
    }
}
