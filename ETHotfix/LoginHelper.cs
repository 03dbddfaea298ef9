/*
 * Redeems gift codes typed by the player and, separately, generates new codes. OnLoginAsync opens
 * one gate session on first use and keeps it in the static session field. It then picks a request
 * by the code's four-character prefix and applies the reply's rewards through
 * LocalPlayerComponent, LocalUIBagComponent and JLAdsComponent, reporting each reward through
 * ShowDig. SetCdk and SetVipCdk each open their own session and send batches of random prefixed
 * codes, and the shared generatedCodes set stops any code being sent twice. The characters come
 * from a cryptographic generator through rejection sampling, so each character is equally likely.
 */
using System;
using ETModel;
using UnityEngine;
using System.Text;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace ETHotfix
{
    public static class LoginHelper
    {
        /// <summary>
        /// Both prefixes are four characters long, matching the Substring(0, 4) comparison in
        /// OnLoginAsync.
        /// </summary>
        private const string NewGift = "NgeU";
        private const string VIP = "TeTh";
        public static async ETVoid OnLoginAsync(string account)
        {
            try
            {
                // The gate session is created once and reused by later redemptions. It is also
                // registered in the model layer's SessionComponent.
                if (session == null)
                {

                    ETModel.Session gateSession = ETModel.Game.Scene.GetComponent<NetOuterComponent>().Create(GlobalConfigComponent.Instance.GlobalProto.Address);
                    ETModel.Game.Scene.AddComponent<ETModel.SessionComponent>().Session = gateSession;
                    session = ComponentFactory.Create<Session, ETModel.Session>(gateSession);
                }

                //new gift
                string pre = account.Substring(0, 4);
                // Input shorter than four characters throws at Substring; the catch below logs it
                // and tells the player.
                switch (pre)
                {
                    case NewGift:
                        // The whole code, prefix included, is sent as Cdk. A reply Type of "1" or
                        // "2" ends redemption with a message and grants nothing.
                        var giftResponse = (G2C_DuiH)await session.Call(new C2G_DuiH() { Cdk = account });
                        if (string.Equals(giftResponse.Type, "1"))
                        {
                            Game.EventSystem.Run("ShowDig", "CDK 错误");
                            return;
                        }
                        if (string.Equals(giftResponse.Type, "2"))
                        {
                            Game.EventSystem.Run("ShowDig", "CDK 已使用");
                            return;
                        }
                        if (giftResponse.GetGold > 0)
                        {
                            Game.Scene.GetComponent<LocalPlayerComponent>().ChangePlay_Gold(giftResponse.GetGold);
                            Game.EventSystem.Run("ShowDig", string.Format("获得 <color=red>金币 * {0}</color>", giftResponse.GetGold));
                        }
                        if (giftResponse.GetDos > 0)
                        {
                            Game.Scene.GetComponent<LocalPlayerComponent>().ChangePlay_Dis(giftResponse.GetDos);
                            Game.EventSystem.Run("ShowDig", string.Format("获得 <color=red>钻石 * {0}</color>", giftResponse.GetDos));
                        }
                        // GetGoods holds one "id-count" pair, or "0" for none. The id is looked up
                        // in GoodsCfg and the count is added to the bag.
                        if (!string.Equals(giftResponse.GetGoods, "0"))
                        {
                            string[] pair = giftResponse.GetGoods.Split('-');

                            GoodsCfg goodsCfg = Game.Scene.GetComponent<ConfigComponent>()
                                .Get(typeof(GoodsCfg), int.Parse(pair[0])) as GoodsCfg;

                            Game.EventSystem.Run("ShowDig", string.Format("获得 <color=red>{0} * {1}</color>", goodsCfg.Name, pair[1]));
                            Game.Scene.GetComponent<LocalUIBagComponent>().Add(Local_BagType.Goods, goodsCfg.Id, int.Parse(pair[1]), false);
                        }
                        // GetEqs is a '-'-separated list of RoleEqCfg ids, each granting one item.
                        // For example, "5-7" grants id 5 and id 7 once each.
                        if (!string.Equals(giftResponse.GetEqs, "0"))
                        {
                            string[] eqs = giftResponse.GetEqs.Split('-');
                            for (int i = 0; i < eqs.Length; i++)
                            {

                                RoleEqCfg roleEqCfg = Game.Scene.GetComponent<ConfigComponent>()
                                        .Get(typeof(RoleEqCfg), int.Parse(eqs[i])) as RoleEqCfg;

                                Game.EventSystem.Run("ShowDig", string.Format("获得 <color=red>{0} * 1</color>", roleEqCfg.EqName));

                                Game.Scene.GetComponent<LocalUIBagComponent>().Add(Local_BagType.Eq, roleEqCfg.Id, 1, false);
                            }
                        }

                        // GetYaoshi holds ';'-separated "id-count" pairs, credited through
                        // JLAdsComponent instead of the bag. For example, "18001001-2;18001002-1"
                        // adds 2 of id 18001001 and 1 of id 18001002.
                        if (!string.Equals(giftResponse.GetYaoshi, "0"))
                        {
                            string[] yaoshi = giftResponse.GetYaoshi.Split(';');
                            for (int i = 0; i < yaoshi.Length; i++)
                            {
                                string[] pair = yaoshi[i].Split('-');
                                GoodsCfg goodsCfg = Game.Scene.GetComponent<ConfigComponent>()
                                       .Get(typeof(GoodsCfg), int.Parse(pair[0])) as GoodsCfg;

                                Game.EventSystem.Run("ShowDig", string.Format("获得 <color=red>{0} * {1}</color>", goodsCfg.Name, pair[1]));
                                Game.Scene.GetComponent<JLAdsComponent>().Add(int.Parse(pair[0]), int.Parse(pair[1]));
                            }
                        }
                        // Raised once, after all grants, so bag views refresh a single time.
                        Game.EventSystem.Run("UpdateBagGoods");

                        break;
                    case VIP:
                        var vip = (G2C_VipDuiH)await session.Call(new C2G_VipDuiH() { Cdk = account });
                        if (string.Equals(vip.Type, "1"))
                        {
                            Game.EventSystem.Run("ShowDig", "CDK 错误");
                            return;
                        }
                        if (string.Equals(vip.Type, "2"))
                        {
                            Game.EventSystem.Run("ShowDig", "CDK 已使用");
                            return;
                        }
                        // The VIP branch grants nothing except what VipAdsComponent.Set records.
                        Game.Scene.GetComponent<VipAdsComponent>().Set();
                        Game.EventSystem.Run("ShowDig", "<color=red>获得免广告权限</color>");
                        break;
                    // Any other prefix is rejected without contacting the server.
                    default:
                        Game.EventSystem.Run("ShowDig", "CDK 错误");
                        break;

                }
            }
            catch (Exception e)
            {
                // Network errors, malformed reply fields and config ids that are missing all end
                // here and show the same generic CDK error.
                UnityEngine.Debug.LogError(e);
                Game.EventSystem.Run("ShowDig", "CDK 错误");
            }
        }

        /// <summary>
        /// 服务器
        /// </summary>
        public static async ETVoid SetCdk()
        {
            // Admin generator. It opens its own session and sends up to 5000 gift codes sharing
            // the reward fields set below. The session is closed when it ends, also on an error.
            Session session = null;
            try
            {
                ETModel.Session gateSession = ETModel.Game.Scene.GetComponent<NetOuterComponent>()
                    .Create(GlobalConfigComponent.Instance.GlobalProto.Address);
                ETModel.Game.Scene.AddComponent<ETModel.SessionComponent>().Session = gateSession;
                session = ComponentFactory.Create<Session, ETModel.Session>(gateSession);
                // One request object is reused for the whole batch; only its Cdk field is
                // overwritten before each send.
                C2G_SetNewCDK cdk = new C2G_SetNewCDK();
                cdk.Pass = "<CDK_ADMIN_PASSWORD>";
                cdk.Dec = "新手礼包";
                cdk.GetGold = 1000000;
                cdk.GetDos = 400;
                cdk.GetEqs = "0";
                cdk.GetGoods = "0";
                // This uses the same ';'-separated "id-count" layout that OnLoginAsync reads back
                // from GetYaoshi.
                cdk.GetYaoshi = "18001001-2;18001002-1;18001003-1;18001004-1;18001005-1";
                // Codes already in generatedCodes are skipped, so fewer than 5000 may be sent. The 30 ms
                // gap makes a full run take at least 150 s.
                for (int i = 0; i < 5000; i++)
                {
                    string newCode = NewGift + generateRandomString(12);
                    if (!generatedCodes.ContainsKey(newCode))
                    {
                        cdk.Cdk = newCode;
                        session.Send(cdk);

                        await TimerComponent.Instance.WaitAsync(30);

                        // generatedCodes is static, so codes stay deduplicated across repeated runs in one
                        // process.
                        generatedCodes.Add(newCode, 0);
                    }


                }

                UnityEngine.Debug.Log("CDK   ok");
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError(e);
            }
            finally
            {
                session?.Dispose();
            }
        }

        /// <summary>
        /// 服务器
        /// </summary>
        public static async ETVoid SetVipCdk()
        {
            Session session = null;
            try
            {
                ETModel.Session gateSession = ETModel.Game.Scene.GetComponent<NetOuterComponent>()
                    .Create(GlobalConfigComponent.Instance.GlobalProto.Address);
                ETModel.Game.Scene.AddComponent<ETModel.SessionComponent>().Session = gateSession;
                session = ComponentFactory.Create<Session, ETModel.Session>(gateSession);
                C2G_SetVipCDK cdk = new C2G_SetVipCDK();
                cdk.Pass = "<CDK_ADMIN_PASSWORD>";
                // Sends up to 1000 VIP codes, each in the State field. With the 30 ms gap, a full
                // run takes at least 30 s. The distinct prefix keeps these codes apart from
                // SetCdk's codes in the shared generatedCodes set.
                for (int i = 0; i < 1000; i++)
                {
                    string newCode = VIP + generateRandomString(12);
                    if (!generatedCodes.ContainsKey(newCode))
                    {
                        cdk.State = newCode;
                        session.Send(cdk);

                        await TimerComponent.Instance.WaitAsync(30);

                        generatedCodes.Add(newCode, 0);
                    }


                }

                UnityEngine.Debug.Log("CDK   ok");
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError(e);
            }
            finally
            {
                session?.Dispose();
            }
        }




        /// <summary>
        /// Builds a string of the requested length from a 60-character alphabet. Both generators
        /// ask for 12 characters, so each full code is 16 characters including its prefix.
        /// </summary>
        private static string generateRandomString(int length)
        {
            const string chars =
                "qwertyuioplkjhgfdsazxcvbnmABCDEFGHIJKLMNPQRSTUVWXYZ123456789";
            var sb = new StringBuilder();
            for (var i = 0; i < length; i++)
            {
                var index = NextIndex(chars.Length);
                sb.Append(chars[index]);
            }

            return sb.ToString();
        }

        private static int NextIndex(int max)
        {
            byte[] buffer = new byte[4];
            // Rejection sampling: limit is the largest multiple of max that does not exceed
            // uint.MaxValue, so keeping only values below it makes value % max uniform. For max
            // 60, uint.MaxValue % 60 is 15, so limit is 4294967280, and the 16 values from limit
            // upward are redrawn. max must be positive.
            uint limit = uint.MaxValue - uint.MaxValue % (uint)max;
            uint value;
            do
            {
                random.GetBytes(buffer);
                value = BitConverter.ToUInt32(buffer, 0);
            } while (value >= limit);
            return (int)(value % (uint)max);
        }

        /// <summary>
        /// Acts as a set of codes already sent, shared by SetCdk and SetVipCdk.
        /// </summary>
        static Dictionary<string, int> generatedCodes = new Dictionary<string, int>();
        static RandomNumberGenerator random = RandomNumberGenerator.Create();

        /// <summary>
        /// The shared gate session used for redemption. OnLoginAsync creates it lazily and
        /// Init.OnApplicationQuit disposes it.
        /// </summary>
        public static Session session;
    }

}
