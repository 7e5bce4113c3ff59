namespace PKGMETA
{
    // A packet from the server to the client.
    public class SCPkg : TdrPkg<SCPkgHead, SCPkgBody>
    {
    }
}
