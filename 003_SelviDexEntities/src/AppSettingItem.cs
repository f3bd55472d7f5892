/*
 * Holds one optional SettingItem, reached through the QuayVeSettings property.
 */
namespace SelviDex.Entities
{
    public class AppSettingItem
    {
        public SettingItem? QuayVeSettings { get; set; }
    }
}
