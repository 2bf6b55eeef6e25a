using System.Runtime.InteropServices;
using Xunit;

namespace KAcRpuetBD.Tests
{
    /// <summary>
    /// Login and servidor come from ConServidor. These tests check the reply of ProgramLogin and
    /// that the client stops working once it is disposed.
    /// </summary>
    public class ConexionTests : ConServidor
    {
        [Fact]
        public void ProgramLoginDevuelveElUsuario()
        {
            object dataOut;
            string txtError;
            Assert.Equal(0, Login("ana", "secreto", out dataOut, out txtError));
            Assert.Equal(new object[] { "ana" }, dataOut);
            Assert.Equal("", txtError);
        }

        [Fact]
        public void ProgramLoginSinClaveDevuelveUnoYElTexto()
        {
            object dataOut;
            string txtError;
            // An empty password gives 1 and the server's own text, not an exception.
            Assert.Equal(1, Login("ana", "", out dataOut, out txtError));
            Assert.Equal("Usuario y contraseña son obligatorios", txtError);
        }

        [Fact]
        public void TrasDisposeLasLlamadasFallan()
        {
            Login();
            servidor.Dispose();
            object dataOut;
            // After Dispose, any call fails as COMException.
            Assert.Throws<COMException>(() => servidor.Generic(new object[] { "a" }, out dataOut));
        }
    }
}
