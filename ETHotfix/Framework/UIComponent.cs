using System.Collections.Generic;
using System.Linq;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// Holds the open UIs by name, one per name.
    /// </summary>
    public class UIComponent : Component
    {
        private readonly Dictionary<string, UI> uis = new Dictionary<string, UI>();

        /// <summary>
        /// Registers ui by its Name and parents it here. A previous UI of the same name is disposed.
        /// </summary>
        public void Add(UI ui)
        {
            if (ui == null)
            {
                Log.Error("UIComponent.Add: ui is null");
                return;
            }
            if (this.uis.TryGetValue(ui.Name, out UI old) && old != ui)
            {
                this.uis.Remove(ui.Name);
                old.Dispose();
            }
            ui.Parent = this;
            this.uis[ui.Name] = ui;
        }

        /// <summary>
        /// Unregisters and disposes the UI; an unknown name does nothing.
        /// </summary>
        public void Remove(string name)
        {
            if (!this.uis.TryGetValue(name, out UI ui))
            {
                return;
            }
            this.uis.Remove(name);
            ui.Dispose();
        }

        /// <summary>
        /// Null when no UI has that name.
        /// </summary>
        public UI Get(string name)
        {
            this.uis.TryGetValue(name, out UI ui);
            return ui;
        }

        public override void Dispose()
        {
            if (this.IsDisposed)
            {
                return;
            }
            base.Dispose();
            foreach (UI ui in this.uis.Values.ToArray())
            {
                ui.Dispose();
            }
            this.uis.Clear();
        }
    }
}
