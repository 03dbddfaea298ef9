/*
 * Persists a Local_XiuWei record through BinaryComponent under that type's full name. Awake loads
 * the record or starts an empty one, and Add, Remove and ClearTuPo each save the whole record
 * after changing counts. GetTupo parses a TuPoCfg Ids string into required item counts, which
 * CheckTuPo compares with the stored counts. ClearTuPo turns every stored unit into 15 XiuWei.
 */
using ETModel;
using System.Collections.Generic;

namespace ETHotfix
{
    /// <summary>
    /// Keeps locally saved item counts in goods and writes the whole record back after every change.
    /// </summary>
    public class LocalXXComponent : Component
    {
        private BinaryComponent component;
        private Local_XiuWei LocalInfo;

        public void Awake()
        {
            this.component = Game.Scene.GetComponent<BinaryComponent>();
            string content = this.component.Load(typeof(Local_XiuWei).FullName);
            // A null or empty save gives a fresh record; anything else goes to the string
            // constructor for parsing.
            if (string.IsNullOrEmpty(content))
                this.LocalInfo = new Local_XiuWei();
            else
                this.LocalInfo = new Local_XiuWei(content);
        }

        public Local_XiuWei Get()
        {
            return this.LocalInfo;
        }

        public void Add(int id, int count)
        {
            // A new id starts at 0 before the count is added, so Add(5, 3) on an empty record
            // stores 3 under 5.
            if (!this.LocalInfo.goods.ContainsKey(id))
                this.LocalInfo.goods.Add(id, 0);
            this.LocalInfo.goods[id] += count;
            this.component.Save(typeof(Local_XiuWei).FullName, this.LocalInfo.ToString());
        }

        public void Remove(int id, int count)
        {
            // When the id is missing or holds fewer than count, nothing changes and nothing is
            // saved.
            if (!this.Check(id, count))
                return;
            this.LocalInfo.goods[id] -= count;
            // An entry that drops below 1 is deleted, so holding 3 and removing 3 leaves no key
            // rather than a zero.
            if (this.LocalInfo.goods[id] < 1)
                this.LocalInfo.goods.Remove(id);
            this.component.Save(typeof(Local_XiuWei).FullName, this.LocalInfo.ToString());
        }

        public bool Check(int id, int count)
        {
            return this.LocalInfo.goods.ContainsKey(id) && this.LocalInfo.goods[id] >= count;
        }

        public Dictionary<int, int> GetTupo(int id)
        {
            Dictionary<int, int> dictionary = new Dictionary<int, int>();
            // Ids holds ';'-separated id-count pairs, e.g. "101-2;102-5" gives 101→2 and 102→5; a
            // repeated id throws from Dictionary.Add, and a malformed pair throws from indexing or
            // int.Parse.
            string[] pairs = ((Game.Scene.GetComponent<ConfigComponent>().Get(typeof(TuPoCfg), id) as TuPoCfg).Ids).Split(';');
            for (int index = 0; index < pairs.Length; ++index)
            {
                string[] pairParts = pairs[index].Split('-');
                dictionary.Add(int.Parse(pairParts[0]), int.Parse(pairParts[1]));
            }
            return dictionary;
        }

        public bool CheckTuPo(int id)
        {
            foreach (KeyValuePair<int, int> keyValuePair in this.GetTupo(id))
            {
                // Fails on the first requirement that is missing or short; true means every pair
                // was met.
                if (!this.LocalInfo.goods.ContainsKey(keyValuePair.Key) || this.LocalInfo.goods[keyValuePair.Key] < keyValuePair.Value)
                    return false;
            }
            return true;
        }

        public void ClearTuPo()
        {
            // Sums all stored counts, e.g. counts 2 and 3 give 5 units and 75 XiuWei; the goods
            // are cleared and saved before the value is granted and shown.
            int itemCount = 0;
            foreach (KeyValuePair<int, int> pair in this.LocalInfo.goods)
                itemCount += pair.Value;
            this.LocalInfo.goods.Clear();
            this.component.Save(typeof(Local_XiuWei).FullName, this.LocalInfo.ToString());
            Game.Scene.GetComponent<LocalPlayerComponent>().ChangePlay_XiuWei(itemCount * 15);
            Game.EventSystem.Run<string>("ShowDig", "获得修为值 * " + itemCount * 15);
        }
    }
}
