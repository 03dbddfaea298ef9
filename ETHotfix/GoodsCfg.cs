/*
 * Registers a ClientH config category whose rows give an item's atlas, icon, type, name, quality,
 * description and sell price, looked up by Id.
 */
using ETModel;

namespace ETHotfix
{
    [ConfigAttribute(AppType.ClientH)]
    public class GoodsCfgCategory : ACategory<GoodsCfg>
    {
    }

    public class GoodsCfg : IConfig
    {
        public string Atlas;
        public string IconImg;
        public int Type;
        public string Name;
        public int Quality;
        public string Des;
        public int SellPrice;
        public int Id { get; set; }
    }
}
