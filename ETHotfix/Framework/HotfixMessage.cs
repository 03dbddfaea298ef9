namespace ETHotfix
{
    /// <summary>
    /// Redeems a gift code.
    /// </summary>
    [Message(HotfixOpcode.C2G_DuiH)]
    public class C2G_DuiH : IRequest
    {
        public int RpcId { get; set; }

        public string Cdk { get; set; }
    }

    /// <summary>
    /// Type "1" unknown code, "2" already used; otherwise the rewards ("0" or 0 for none).
    /// </summary>
    [Message(HotfixOpcode.G2C_DuiH)]
    public class G2C_DuiH : IResponse
    {
        public int RpcId { get; set; }

        public int Error { get; set; }

        public string Message { get; set; }

        public string Type { get; set; }

        public long GetGold { get; set; }

        public int GetDos { get; set; }

        public string GetGoods { get; set; }

        public string GetEqs { get; set; }

        public string GetYaoshi { get; set; }
    }

    /// <summary>
    /// Redeems an ad-free code.
    /// </summary>
    [Message(HotfixOpcode.C2G_VipDuiH)]
    public class C2G_VipDuiH : IRequest
    {
        public int RpcId { get; set; }

        public string Cdk { get; set; }
    }

    [Message(HotfixOpcode.G2C_VipDuiH)]
    public class G2C_VipDuiH : IResponse
    {
        public int RpcId { get; set; }

        public int Error { get; set; }

        public string Message { get; set; }

        public string Type { get; set; }
    }

    /// <summary>
    /// Admin: stores one gift code with its rewards.
    /// </summary>
    [Message(HotfixOpcode.C2G_SetNewCDK)]
    public class C2G_SetNewCDK : IMessage
    {
        public string Pass { get; set; }

        public string Dec { get; set; }

        public long GetGold { get; set; }

        public int GetDos { get; set; }

        public string GetEqs { get; set; }

        public string GetGoods { get; set; }

        public string GetYaoshi { get; set; }

        public string Cdk { get; set; }
    }

    /// <summary>
    /// Admin: stores one ad-free code, carried in State.
    /// </summary>
    [Message(HotfixOpcode.C2G_SetVipCDK)]
    public class C2G_SetVipCDK : IMessage
    {
        public string Pass { get; set; }

        public string State { get; set; }
    }
}
