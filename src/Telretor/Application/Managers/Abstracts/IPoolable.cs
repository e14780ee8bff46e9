namespace Telretor.Application.Managers.Abstracts
{
    /// <summary>
    /// Marks the Node types that PoolsManager keeps a pool for.
    /// </summary>
    public interface IPoolable
    {
    }
}
