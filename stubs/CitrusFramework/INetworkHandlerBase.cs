// Stand-in for CitrusFramework's INetworkHandlerBase: handles one kind of server reply.

namespace CitrusFramework
{
    public interface INetworkHandlerBase
    {
        void Execute(SimpleJson.JsonObject param);

        IProtocolMessageBase GetProtocolMessage();
    }
}
