/*
 * Registers a ClientH config category whose rows give equipment art, name, attribute type,
 * quality, slot type and a long sell price, looked up by Id.
 */
using ETModel;

namespace ETHotfix
{
    [ConfigAttribute(AppType.ClientH)]
    public class RoleEqCfgCategory : ACategory<RoleEqCfg>
    {
    }

    public class RoleEqCfg : IConfig
    {
        public string Alats;
        public string EqImage;
        public string EqName;
        public int AttType;
        public int Quality;
        public int EqType;
        public long SellPrice;
        public int Id { get; set; }
    }
}
