/*
 * Registers a ClientH config category whose rows give a gift's atlas, icon, name, quality, count
 * and goods strings and a description, looked up by Id.
 */
using ETModel;

namespace ETHotfix
{
    [ConfigAttribute(AppType.ClientH)]
    public class GiftCfgCategory : ACategory<GiftCfg>
    {
    }

    public class GiftCfg : IConfig
    {
        public string Atlas;
        public string IconImg;
        public string Name;
        public int Quality;
        public string Count;
        public string GeGoods;
        public string Dec;
        public int Id { get; set; }
    }
}
