namespace PKGMETA
{
    // A packet from the client to the server.
    public class CSPkg : TdrPkg<CSPkgHead, CSPkgBody>
    {
    }
}
