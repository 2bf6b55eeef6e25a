using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Description;

namespace KactusDiscovery
{
    /// <summary>
    /// Builds the channel to the application server that every call of KAcRpuet goes through. It
    /// connects over net.tcp, which gives the session the contract requires, with no transport
    /// security, since Mono has no Windows transport security.
    /// </summary>
    public class ServiceWrapper<T>
    {
        /// <summary>
        /// valueA is the server's host and port (localhost:8090), valueB the service's path on it
        /// (KAcRpuetWCF); the channel is made at net.tcp://{valueA}/{valueB}.
        /// </summary>
        public ServiceWrapper(string valueA, string valueB)
        {
            var factory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None),
                new EndpointAddress("net.tcp://" + valueA + "/" + valueB));
            KnownTypesBehavior.Apply(factory.Endpoint.Contract);
            Channel = factory.CreateChannel();
        }

        public T Channel { get; private set; }
    }

    /// <summary>
    /// Mono builds the serializer of a synchronous operation without the operation's known types
    /// (ServiceKnownType), so an object parameter or reply holding an object[] can't cross. This
    /// behavior hands them in; on .NET Framework they are there already and nothing changes.
    /// </summary>
    public class KnownTypesBehavior : DataContractSerializerOperationBehavior
    {
        readonly OperationDescription operation;

        KnownTypesBehavior(OperationDescription operation) : base(operation)
        {
            this.operation = operation;
        }

        public override XmlObjectSerializer CreateSerializer(Type type, string name, string ns, IList<Type> knownTypes)
        {
            return base.CreateSerializer(type, name, ns, knownTypes.Union(operation.KnownTypes).ToList());
        }

        /// <summary>
        /// Puts this behavior in place of the serializer behavior of every operation of the
        /// contract; used by the client channel and by the server's endpoint alike.
        /// </summary>
        public static void Apply(ContractDescription contract)
        {
            foreach (var op in contract.Operations)
            {
                op.Behaviors.Remove<DataContractSerializerOperationBehavior>();
                op.Behaviors.Add(new KnownTypesBehavior(op));
            }
        }
    }
}
