/*
 * Drives the ads panel through a GameHost started by BootTests.Start and checks both the counts
 * granted and the player fields. Row 1 pays 10 of item 18001001 and then shows a five-minute wait,
 * during which a second tap grants nothing. After VipAdsComponent.Set, row 2 pays without raising
 * AdsCount.
 */
using static Tests.BootTests;

namespace Tests
{
    /// <summary>The ads panel.</summary>
    public class AdsTests
    {
        private const string Row = "UIAds(Clone)/Content/Item";

        [Fact]
        public void AdsPanelRowsGrantAfterAnAdThenWait()
        {
            using GameHost host = Start();
            Local_PlayInfo player = Get<LocalPlayerComponent>().Get();
            JLAdsComponent items = Get<JLAdsComponent>();
            host.Tap("UIHome(Clone)/Btns/AdsBtn");
            Assert.Equal("获得自动令 * 1。  作用：自动攻击15分钟", host.Text(Row + "1/Dectex"));
            Assert.Equal("作用：获得仙石 * 2000", host.Text(Row + "6/Dectex"));

            host.Tap(Row + "1/adsBtn");
            host.Frames(1);
            Assert.Equal(10, items.GetCount(18001001));
            Assert.Equal("10", host.Text("UIHome(Clone)/Content/Row1/Prop/CountTex"));
            // The countdown may already have ticked once by this frame, so either text is
            // accepted.
            Assert.Contains(host.Text(Row + "1/adsBtn/AdsTex"), new[] { "00:05:00", "00:04:59" });
            host.Tap(Row + "1/adsBtn");
            host.Frames(1);
            Assert.Equal(10, items.GetCount(18001001));

            host.Tap(Row + "6/adsBtn");
            Assert.Equal(2000, player.DiamondsCount);
            Assert.Equal(2, player.AdsCount);

            // Ad-free: the row grants at once, no ad is played.
            Get<VipAdsComponent>().Set();
            // AdsCount stays at 2, the value from the two ad rows above.
            host.Tap(Row + "2/adsBtn");
            Assert.Equal(10, items.GetCount(18001002));
            Assert.Equal(2, player.AdsCount);

            host.Tap("UIAds(Clone)/Close");
            Assert.Null(host.Find("UIAds(Clone)"));
            host.NoErrors();
        }
    }
}
