using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using ETModel;

namespace ETHotfix
{
    [ObjectSystem]
    public class SessionAwakeSystem : AwakeSystem<Session, ETModel.Session>
    {
        public override void Awake(Session self, ETModel.Session session)
        {
            self.Awake(session);
        }
    }

    /// <summary>
    /// Hotfix messages over a model session: the body is the UTF-8 JSON of the message. A response
    /// completes the Call whose RpcId it carries; other messages go to MessageDispatcherComponent.
    /// </summary>
    public sealed class Session : Entity
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        private static int rpcId;

        private readonly Dictionary<int, Action<IResponse>> requestCallbacks = new Dictionary<int, Action<IResponse>>();

        private ETModel.Session model;

        public void Awake(ETModel.Session session)
        {
            this.model = session;
            this.requestCallbacks.Clear();
            session.ReceiveCallback = this.OnReceive;
        }

        private void OnReceive(ushort opcode, byte[] bytes)
        {
            Type type = Game.Scene.GetComponent<OpcodeTypeComponent>().GetType(opcode);
            if (type == null)
            {
                Log.Error($"Session: unknown opcode {opcode}");
                return;
            }
            object message;
            try
            {
                message = JsonSerializer.Deserialize(bytes, type, options);
            }
            catch (Exception e)
            {
                Log.Error($"Session: cannot read {type.Name}: {e}");
                return;
            }
            if (message is IResponse response)
            {
                if (this.requestCallbacks.TryGetValue(response.RpcId, out Action<IResponse> action))
                {
                    this.requestCallbacks.Remove(response.RpcId);
                    action(response);
                }
                else
                {
                    Log.Error($"Session: no call waits for {type.Name} rpc {response.RpcId}");
                }
                return;
            }
            Game.Scene.GetComponent<MessageDispatcherComponent>().Handle(this, opcode, message);
        }

        /// <summary>
        /// Sends the request with a new RpcId; the task ends with the matching response, or fails
        /// when the response carries an Error or the session is disposed first.
        /// </summary>
        public ETTask<IResponse> Call(IRequest request)
        {
            int id = ++rpcId;
            ETTaskCompletionSource<IResponse> tcs = new ETTaskCompletionSource<IResponse>();
            this.requestCallbacks[id] = response =>
            {
                if (response == null)
                {
                    tcs.SetException(new Exception($"session disposed before {request.GetType().Name} was answered"));
                    return;
                }
                if (response.Error != 0)
                {
                    tcs.SetException(new Exception($"{request.GetType().Name} failed: {response.Error} {response.Message}"));
                    return;
                }
                tcs.SetResult(response);
            };
            request.RpcId = id;
            this.Send(request);
            return tcs.Task;
        }

        /// <summary>
        /// Serialises at once, so the caller may change and resend the same message.
        /// </summary>
        public void Send(IMessage message)
        {
            Type type = message.GetType();
            ushort opcode = Game.Scene.GetComponent<OpcodeTypeComponent>().GetOpcode(type);
            byte[] bytes = JsonSerializer.SerializeToUtf8Bytes(message, type, options);
            if (this.model == null)
            {
                throw new Exception($"Session: {type.Name} sent after Dispose");
            }
            this.model.Send(opcode, bytes);
        }

        /// <summary>
        /// Also disposes the model session; calls still waiting fail.
        /// </summary>
        public override void Dispose()
        {
            if (this.IsDisposed)
            {
                return;
            }
            base.Dispose();
            Action<IResponse>[] waiting = this.requestCallbacks.Values.ToArray();
            this.requestCallbacks.Clear();
            ETModel.Session model = this.model;
            this.model = null;
            if (model != null)
            {
                model.ReceiveCallback = null;
                model.Dispose();
            }
            foreach (Action<IResponse> action in waiting)
            {
                action(null);
            }
        }
    }
}
