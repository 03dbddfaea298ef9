/*
 * Registers a ClientH config category whose rows give a shop entry's goods type, goods id and
 * price, looked up by Id.
 */
using ETModel;

namespace ETHotfix
{
    [ConfigAttribute(AppType.ClientH)]
    public class ShopCfgCategory : ACategory<ShopCfg>
    {
    }

    public class ShopCfg : IConfig
    {
        public int Gtype;
        public int Gid;
        public int Gprice;
        public int Id { get; set; }
    }
}
