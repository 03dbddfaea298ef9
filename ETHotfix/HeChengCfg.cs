/*
 * Registers a ClientH config category whose rows hold only a name and a quality, looked up by Id.
 */
using ETModel;

namespace ETHotfix
{
    [ConfigAttribute(AppType.ClientH)]
    public class HeChengCfgCategory : ACategory<HeChengCfg>
    {
    }

    public class HeChengCfg : IConfig
    {
        public string Name;
        public int Quality;
        public int Id { get; set; }
    }
}
