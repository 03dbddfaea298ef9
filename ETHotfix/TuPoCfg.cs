/*
 * Registers a ClientH config category whose rows hold a name and the id-count string that
 * LocalXXComponent.GetTupo parses.
 */
using ETModel;

namespace ETHotfix
{
    [ConfigAttribute(AppType.ClientH)]
    public class TuPoCfgCategory : ACategory<TuPoCfg>
    {
    }

    public class TuPoCfg : IConfig
    {
        public string Name;
        public string Ids;
        public int Id { get; set; }
    }
}
