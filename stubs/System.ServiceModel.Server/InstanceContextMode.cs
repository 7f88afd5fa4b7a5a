// Stand-in for System.ServiceModel.InstanceContextMode of the .NET Framework's System.ServiceModel
// assembly (WCF server side), absent from .NET 10 and the served System.ServiceModel packages.
namespace System.ServiceModel
{
    public enum InstanceContextMode
    {
        PerSession = 0,
        PerCall = 1,
        Single = 2
    }
}
