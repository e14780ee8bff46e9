/*
 * Two plane kinds: PLANE is zero and so the default value, BRIDGE is one.
 */
namespace Telretor.Application.Entities
{
    public enum PlaneType
    {
        PLANE,
        BRIDGE
    }
}
