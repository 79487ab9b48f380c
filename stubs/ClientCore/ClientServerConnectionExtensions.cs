// Stand-in for the platform connection's FindCoreDSO (LanneDex.CrossFire.Common.ClientInterfaceLayer),
// written as an extension of the data layer stand-in's ClientServerConnection. Not the platform's
// code; written from its callers here.
using LanneDex.CrossFire.Common.DataServiceLayer;

namespace LanneDex.CrossFire.Common.ClientInterfaceLayer
{
    public static class ClientServerConnectionExtensions
    {
        /// <summary>The stored object with this identity, wrapped, or null. The store always loads containers.</summary>
        public static object FindCoreDSO(this ClientServerConnection connection, ObjectIdentifier objectIdentifier, bool loadContainer)
        {
            DataServiceObject found = connection.FindObject(new ObjectKey(objectIdentifier.ClassType, objectIdentifier.Values)) as DataServiceObject;
            return found == null ? null : new CoreDSO(found);
        }
    }
}
