/*
 * Declares a remote service contract, tagged with a request-provider identifier, whose four
 * methods each take a list of CoreDSO objects and a forceRefresh flag and report the outcome as a
 * ServerResult.
 */
using System.Collections.Generic;
using LanneDex.CrossFire.Common.DataServiceLayer;
using LanneDex.CrossFire.Common.Core;
using LanneDex.CrossFire.Common.ClientInterfaceLayer;
using Fenlemex.Common.Definitions;

namespace BRAVEBEX.Enterprise.Fenlemex.Common.Objects
{
    /// <summary>
    /// Client Proxy Server interface for communicating with the Fenlemex Application Service.
    /// </summary>
    [RemoteServiceRequestProvider("8ab190c0-0cc0-451c-8719-632b51b2c65f")]
    public interface IProxyFenlemex
    {
        ServerResult FillCCureFenlemexELCs(IList<CoreDSO> objects, bool forceRefresh);

        ServerResult FillCCureFenlemexIRReceivers(IList<CoreDSO> objects, bool forceRefresh);

        ServerResult FillCCureFenlemexLFExciters(IList<CoreDSO> objects, bool forceRefresh);

        ServerResult FillCCureFenlemexTags(IList<CoreDSO> objects, bool forceRefresh);
    }
}
