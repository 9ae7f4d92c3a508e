namespace com.lordazo.DRAROLOR.CES.Components
{
    /// <summary>
    /// The description an entity was built from: every entity has one.
    /// </summary>
    public struct EntityComponent
    {
        public string entityName;
        public string entityType;
        public string templateName;
        public string guid;
    }
}
