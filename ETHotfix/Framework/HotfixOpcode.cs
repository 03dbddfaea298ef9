/*
 * Opcodes for the hotfix messages, given to [Message] on each class; each response takes the
 * number after its request.
 */
namespace ETHotfix
{
    public static class HotfixOpcode
    {
        public const ushort C2G_DuiH = 10001;
        public const ushort G2C_DuiH = 10002;
        public const ushort C2G_VipDuiH = 10003;
        public const ushort G2C_VipDuiH = 10004;
        public const ushort C2G_SetNewCDK = 10005;
        public const ushort C2G_SetVipCDK = 10006;
    }
}
