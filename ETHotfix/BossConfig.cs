/*
 * Registers a ClientH config category whose rows describe a boss: a type, a long hit-point value,
 * map and image names, money, gift, goods and equipment reward fields, and a description, each row
 * looked up by Id.
 */
using ETModel;

namespace ETHotfix
{
    [ConfigAttribute(AppType.ClientH)]
    public class BossCfgCategory : ACategory<BossCfg>
    {
    }

    public class BossCfg : IConfig
    {
        public int Type;
        public long Hp;
        public string MapName;
        public string BgImage;
        public string BossName;
        public string BossImage;
        public string Alats;
        public string BossIco;
        //奖励金额区域
        public long GetMoeny;
        //奖励礼包
        public int GetGift;
        //奖励材料
        public string GetGoods;
        //奖励装备
        public string GetEqs;
        public string BossDescribe;

        public int Id { get; set; }
    }
}
