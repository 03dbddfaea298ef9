/*
 * Registers a ClientH config category whose rows hold count, act, crit and CD values, looked up by
 * Id.
 */
using ETModel;

namespace ETHotfix
{
    [ConfigAttribute(AppType.ClientH)]
    public class RoleEqExpCfgCategory : ACategory<RoleEqExpCfg>
    {
    }

    public class RoleEqExpCfg : IConfig
    {
        public int Count;
        public int Act;
        public int Baoji;
        public int CD;
        public int Id { get; set; }
    }
}
