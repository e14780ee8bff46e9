/*
 * Names eight item kinds, numbered implicitly from zero (COIN) to seven (RULER).
 */
namespace Telretor.Application.Entities
{
    public enum ItemType
    {
        COIN,
        COLA,
        CUP,
        LEGO_BIG,
        LEGO_SMALL,
        PENCIL,
        DICE,
        RULER
    }
}
