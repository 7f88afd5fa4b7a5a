// Stand-in for WCF Discovery (System.ServiceModel.Discovery, .NET Framework only), which no package serves
// for .NET: only the client members that the connection settings windows of MiteNia.WPF.Gestion and
// MiteNia.WPF.Paie call. UDP discovery is not available, so a search finds nothing: FindAsync completes at
// once, raising FindCompleted with an empty list of endpoints, and the address stays as the user typed it.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace System.ServiceModel.Discovery
{
    /// <summary>The UDP multicast endpoint a discovery client would search through.</summary>
    public class UdpDiscoveryEndpoint
    {
    }

    /// <summary>What to search for: services implementing a contract.</summary>
    public class FindCriteria
    {
        private readonly Type _contractType;

        public FindCriteria(Type contractType)
        {
            _contractType = contractType;
        }
    }

    /// <summary>An endpoint that answered a search.</summary>
    public class EndpointDiscoveryMetadata
    {
        public EndpointAddress Address { get; set; }
    }

    public class FindResponse
    {
        private readonly Collection<EndpointDiscoveryMetadata> _endpoints = new Collection<EndpointDiscoveryMetadata>();

        public Collection<EndpointDiscoveryMetadata> Endpoints
        {
            get { return _endpoints; }
        }
    }

    public class FindCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly FindResponse _result;

        public FindCompletedEventArgs(FindResponse result, Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
            _result = result;
        }

        public FindResponse Result
        {
            get
            {
                RaiseExceptionIfNecessary();
                return _result;
            }
        }
    }

    public class DiscoveryClient
    {
        private readonly UdpDiscoveryEndpoint _endpoint;

        public DiscoveryClient(UdpDiscoveryEndpoint discoveryEndpoint)
        {
            _endpoint = discoveryEndpoint;
        }

        public event EventHandler<FindCompletedEventArgs> FindCompleted;

        /// <summary>Searches for services matching the criteria; here nothing answers.</summary>
        public void FindAsync(FindCriteria criteria)
        {
            FindCompleted?.Invoke(this, new FindCompletedEventArgs(new FindResponse(), null, false, null));
        }

        public void Close()
        {
        }
    }
}
