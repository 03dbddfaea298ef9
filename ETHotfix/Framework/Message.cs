using System;

namespace ETHotfix
{
    /// <summary>
    /// A hotfix network message; its opcode comes from [Message].
    /// </summary>
    public interface IMessage
    {
    }

    public interface IRequest : IMessage
    {
        int RpcId { get; set; }
    }

    /// <summary>
    /// Matched to its request by RpcId; Error 0 means success.
    /// </summary>
    public interface IResponse : IMessage
    {
        int Error { get; set; }

        string Message { get; set; }

        int RpcId { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class MessageAttribute : Attribute
    {
        public ushort Opcode { get; }

        public MessageAttribute(ushort opcode)
        {
            this.Opcode = opcode;
        }
    }
}
