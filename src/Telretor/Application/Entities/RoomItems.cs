/*
 * Names seven room furnishings; SHELF_1 through SHELF_5 take implicit values two to six.
 */
namespace Telretor.Application.Entities
{
    public enum RoomItems
    {
        CHAIR,
        LAMP,
        SHELF_1,
        SHELF_2,
        SHELF_3,
        SHELF_4,
        SHELF_5
    }
}
