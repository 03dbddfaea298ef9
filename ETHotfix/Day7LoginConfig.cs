/*
 * Registers a ClientH config category whose rows list goods and equipment strings, a gold amount
 * and a count, each looked up by Id.
 */
using ETModel;

namespace ETHotfix
{
    [ConfigAttribute(AppType.ClientH)]
    public class Day7LoginCategory : ACategory<Day7Login>
    {
    }

    public class Day7Login : IConfig
    {
        public string GetGoods;
        public string GetEqs;
        public long GetGlod;
        public int GetDos;
        public int Id { get; set; }
    }
}
