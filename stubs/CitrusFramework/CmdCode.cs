// Stand-in for CitrusFramework's CmdCode: the result code of a server reply.

namespace CitrusFramework
{
    public enum CmdCode
    {
        RespondSuccess = 0,
        RespondError = 1
    }
}
