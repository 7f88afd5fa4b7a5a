// Stand-in for the WCF server attribute System.ServiceModel.ServiceBehaviorAttribute of the .NET
// Framework's System.ServiceModel assembly, which .NET 10 and the served System.ServiceModel
// packages do not hold. It only carries the settings the services declare; nothing here hosts a
// service.
namespace System.ServiceModel
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public sealed class ServiceBehaviorAttribute : Attribute
    {
        public InstanceContextMode InstanceContextMode { get; set; } = InstanceContextMode.PerSession;

        public ConcurrencyMode ConcurrencyMode { get; set; } = ConcurrencyMode.Single;
    }
}
