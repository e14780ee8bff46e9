using Telretor.Application.Entities;

/// <summary>
/// An ink drop on the level; its ink node shows the ink colour.
/// </summary>
public class Drop : Element
{
    public Telretor.Node inkNode;
}
