namespace LastLine.Core
{
    /// <summary>
    /// Prerequisite entry; a JSON object without "level" keeps the initializer's 1.
    /// </summary>
    public sealed class RequireDef
    {
        public string id;
        public int level = 1; // level 1 by default
    }
}
