namespace Telretor.Application.Entities
{
    public static class ItemGenerator
    {
        /// <summary>
        /// Level building is not part of the managers layer.
        /// </summary>
        public static void Initialize()
        {
        }
    }
}
