/*
 * Registers a ClientH config category whose rows give a skill's quality, image, float cooldown,
 * effect name, attack, weight, sell price and name, looked up by Id.
 */
using ETModel;

namespace ETHotfix
{
    [ConfigAttribute(AppType.ClientH)]
    public class SkillCfgCategory : ACategory<SkillCfg>
    {
    }

    public class SkillCfg : IConfig
    {
        public int Quality;
        public string SkillImg;
        public float CDTime;
        public string EffectName;
        public int Attack;
        public int Weight;
        public int SellPrice;
        public string Name;
        public int Id { get; set; }
    }
}
