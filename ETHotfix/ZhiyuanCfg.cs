/*
 * Registers a ClientH config category whose rows hold a name and a count, looked up by Id.
 */
using ETModel;

namespace ETHotfix
{
    [ConfigAttribute(AppType.ClientH)]
    public class ZhiyuanCfgCategory : ACategory<ZhiyuanCfg>
    {
    }

    public class ZhiyuanCfg : IConfig
    {
        public string Name;
        public int Count;
        public int Id { get; set; }
    }
}
