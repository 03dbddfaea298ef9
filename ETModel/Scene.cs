namespace ETModel
{
    /// <summary>
    /// The root entity of the model layer (Game.Scene).
    /// </summary>
    public sealed class Scene : Entity
    {
    }
}
