using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// Receives the non-RPC messages a Session gets. No hotfix message has a handler, so each one
    /// is logged.
    /// </summary>
    public class MessageDispatcherComponent : Component
    {
        public void Handle(Session session, ushort opcode, object message)
        {
            Log.Error($"unhandled message {opcode} {message.GetType().Name}");
        }
    }
}
