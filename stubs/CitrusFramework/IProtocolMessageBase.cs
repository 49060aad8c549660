// Stand-in for CitrusFramework's IProtocolMessageBase: a network command with its protocol id.

namespace CitrusFramework
{
    public interface IProtocolMessageBase
    {
        int GetId();
    }
}
