using System;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using Xunit;

namespace KAcRpuetBD.Tests
{
    /// <summary>
    /// Hosts the stand-in application server in this process on a free localhost port, and holds a
    /// KAcRpuet connected to it as a COM client connects it.
    /// </summary>
    public abstract class ConServidor : IDisposable
    {
        protected readonly int puerto;
        protected ServiceHost host;
        protected readonly KAcRpuet servidor = new KAcRpuet();

        protected ConServidor()
        {
            var libre = new TcpListener(IPAddress.Loopback, 0);
            libre.Start();
            puerto = ((IPEndPoint)libre.LocalEndpoint).Port;
            libre.Stop();
            host = AppServer.AppService.Iniciar(puerto);
            servidor.Set_Appserver("localhost:" + puerto, "KAcRpuetWCF");
        }

        protected int Login(string usuario, string clave, out object dataOut, out string txtError)
        {
            return servidor.ProgramLogin(new object[] { usuario, clave }, out dataOut, out txtError);
        }

        protected void Login()
        {
            object dataOut;
            string txtError;
            Assert.Equal(0, Login("ana", "secreto", out dataOut, out txtError));
        }

        public void Dispose()
        {
            host.Abort();
        }
    }
}
