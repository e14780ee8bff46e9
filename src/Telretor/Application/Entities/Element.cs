namespace Telretor.Application.Entities
{
    /// <summary>
    /// Base of the level elements; ElementsManager pauses, resumes and resets their pools.
    /// </summary>
    public class Element : Node
    {
    }
}
