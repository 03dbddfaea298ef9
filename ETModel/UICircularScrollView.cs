using System;
using System.Collections.Generic;
using UnityEngine;

namespace ETModel
{
    /// <summary>
    /// A list view: one clone of the inactive cell template per item, under m_Content, named
    /// "1".."count". The callback fills a cell and gets the 1-based item index.
    /// </summary>
    public class UICircularScrollView : MonoBehaviour
    {
        /// <summary>
        /// Parent of the cells.
        /// </summary>
        public GameObject m_Content;

        /// <summary>
        /// Inactive template that every cell is cloned from.
        /// </summary>
        public GameObject m_CellGameObject;

        private readonly List<GameObject> cells = new List<GameObject>();
        private Action<GameObject, int> callback;

        public void Init(Action<GameObject, int> callBack)
        {
            this.callback = callBack;
        }

        /// <summary>
        /// Keeps, creates or destroys cells so that there are exactly count, and fills each.
        /// </summary>
        public void ShowList(int count)
        {
            this.cells.RemoveAll(cell => cell == null);
            while (this.cells.Count > count)
            {
                GameObject last = this.cells[this.cells.Count - 1];
                this.cells.RemoveAt(this.cells.Count - 1);
                DestroyImmediate(last);
            }
            while (this.cells.Count < count)
            {
                GameObject cell = Instantiate(this.m_CellGameObject, this.m_Content.transform);
                cell.name = (this.cells.Count + 1).ToString();
                this.cells.Add(cell);
            }
            for (int i = 0; i < this.cells.Count; i++)
            {
                this.cells[i].SetActive(true);
            }
            this.UpdateList();
        }

        /// <summary>
        /// Fills the cell of 1-based index idx again; an index without a cell is ignored.
        /// </summary>
        public void UpdateCell(int idx)
        {
            if (idx < 1 || idx > this.cells.Count)
            {
                return;
            }
            this.callback?.Invoke(this.cells[idx - 1], idx);
        }

        /// <summary>
        /// Fills every cell again.
        /// </summary>
        public void UpdateList()
        {
            for (int i = 1; i <= this.cells.Count; i++)
            {
                this.UpdateCell(i);
            }
        }
    }
}
