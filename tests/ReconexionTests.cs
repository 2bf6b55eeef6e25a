using System;
using System.Runtime.InteropServices;
using Xunit;

namespace KAcRpuetBD.Tests
{
    /// <summary>
    /// The application server goes away and comes back on the same port between two calls.
    /// </summary>
    public class ReconexionTests : ConServidor
    {
        void Reiniciar()
        {
            // Abort drops the host's sessions, so the new host's sessions have no user, but the
            // static row table lives on in this process and keeps the rows written before.
            host.Abort();
            host = AppServer.AppService.Iniciar(puerto);
        }

        [Fact]
        public void ConsultasIngresanDeNuevoYReintentan()
        {
            Login();
            int errorCount, recsOut;
            object ownerData = null, parametros = DBNull.Value;
            servidor.AS_ApplyUpdates("Reconexion", new object[] { "f1" }, 0, out errorCount, ref ownerData);
            Reiniciar();

            var filas = (object[])servidor.AS_GetRecords("Reconexion", -1, out recsOut, 0, "", ref parametros, ref ownerData);
            Assert.Equal(new object[] { "f1" }, filas);

            Reiniciar();
            object dataOut;
            string error;
            Assert.Equal(0, servidor.EjecutarSQL(new object[] { "select 1" }, out dataOut, out error));
            Assert.Equal(new object[] { "select 1" }, dataOut);
        }

        /// <summary>
        /// Logs in on the channel that Set_Appserver made; then its server goes away.
        /// </summary>
        void PerderConexion()
        {
            Login();
            Reiniciar();
        }

        [Fact]
        public void LlamadasSinReintentoPidenIngresarDeNuevo()
        {
            object dataOut, parametros = null, ownerData = null;
            PerderConexion();
            // This call is not retried: its message must contain the inactivity text, and
            // Set_Appserver is called again before the next loss.
            Assert.Contains("El tiempo de inactividad", Assert.Throws<COMException>(() => servidor.Generic(new object[] { "a" }, out dataOut)).Message);
            servidor.Set_Appserver("localhost:" + puerto, "KAcRpuetWCF");
            PerderConexion();
            Assert.Contains("El tiempo de inactividad", Assert.Throws<COMException>(() => servidor.BuscarFechaServidor()).Message);
            servidor.Set_Appserver("localhost:" + puerto, "KAcRpuetWCF");
            PerderConexion();
            Assert.Throws<COMException>(() => servidor.AS_Execute("Reconexion", "delete", ref parametros, ref ownerData));
        }
    }
}
