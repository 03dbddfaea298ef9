/*
 * Registers a ClientH config category whose rows hold a type, goods id, time, count and
 * description, each looked up by Id.
 */
using ETModel;

namespace ETHotfix
{
    [ConfigAttribute(AppType.ClientH)]
    public class AdsCfgCategory : ACategory<AdsCfg>
    {
    }

    public class AdsCfg : IConfig
    {
        public int Type;
        public int GoodsId;
        public int Time;
        public int Count;
        public string Dec;
        public int Id { get; set; }
    }
}
