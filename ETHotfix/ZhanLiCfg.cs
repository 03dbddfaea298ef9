/*
 * Registers a ClientH config category whose rows hold a long next-XiuWei value and an attack
 * value, looked up by Id.
 */
using ETModel;

namespace ETHotfix
{
    [ConfigAttribute(AppType.ClientH)]
    public class ZhanLiCfgCategory : ACategory<ZhanLiCfg>
    {
    }

    public class ZhanLiCfg : IConfig
    {
        public long NxtXiuWei;
        public int Atk;
        public int Id { get; set; }
    }
}
