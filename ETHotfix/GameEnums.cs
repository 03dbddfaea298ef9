namespace ETHotfix
{
    /// <summary>
    /// Kind of a bag entry, saved as its int value.
    /// </summary>
    public enum Local_BagType
    {
        Eq = 1,
        Gift = 2,
        Goods = 3,
    }

    /// <summary>
    /// Equipment slot; the values equal RoleEqCfg.EqType.
    /// </summary>
    public enum EqType
    {
        TouBu = 1,
        XiangLian = 2,
        HuShou = 3,
        Wuqi = 4,
        XiongBu = 5,
        ZuBu = 6,
    }

    /// <summary>
    /// Equipment attribute; the values equal RoleEqCfg.AttType.
    /// </summary>
    public enum AttType
    {
        Atk = 1,
        BJ = 2,
        CD = 3,
    }

    public enum GoodsType
    {
        Glod = 1,
        Eq = 2,
        Gift = 3,
        Goods = 4,
    }

    /// <summary>
    /// UITip buttons: One shows confirm only, Two shows cancel and confirm.
    /// </summary>
    public enum BtnType
    {
        One = 0,
        Two = 1,
    }

    /// <summary>
    /// Reward ads. The values are the goods ids (AdsCfg.GoodsId) they grant, and the boost ids kept
    /// in DoubleComponent.
    /// </summary>
    public enum AdsType
    {
        ZiDong = 18001001,
        JinBi = 18001002,
        ShangHai = 18001003,
        XiuXian = 18001004,
        LiXian = 18001005,
        ZhaoMu = 18002001,
        XianShi = 18002002,
    }

    /// <summary>
    /// Boost item kinds; the values equal AdsCfg.Type.
    /// </summary>
    public enum AdsItemType
    {
        Automatic = 1,
        Gold = 2,
        Fight = 3,
        Xianxiu = 4,
        Lixian = 5,
    }

    public enum ActivityType
    {
        Day7,
        OnLine,
    }
}
