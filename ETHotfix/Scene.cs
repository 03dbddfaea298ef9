/*
 * Entity used as the hotfix scene, carrying a Name. Dispose returns at once when already disposed,
 * so repeated calls reach the base Dispose only once.
 */
using ETModel;

namespace ETHotfix
{
	public sealed class Scene : Entity
    {
        public string Name { get; set; }

		public Scene()
		{
			
		}
	    
		public Scene(long id) : base(id)
	    {
            
	    }

        public override void Dispose()
        {
            if (this.IsDisposed)
            {
                return;
            }

            base.Dispose();
        }
    }
}
