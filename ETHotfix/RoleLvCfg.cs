/*
 * Registers a ClientH config category whose rows give a level's tip name, next XiuWei and money
 * costs, attack, skill, next TuPo id and weight, looked up by Id.
 */
using ETModel;

namespace ETHotfix
{
    [ConfigAttribute(AppType.ClientH)]
    public class RoleLvCfgCategory : ACategory<RoleLvCfg>
    {
    }

    public class RoleLvCfg : IConfig
    {
        public string TipName;
        public long NxtXiuWei;
        public long NxtMoney;
        public int Atk;
        public int JiNeng;
        public int NxtTpID;
        public int Weight;
        public int Id { get; set; }
    }
}
