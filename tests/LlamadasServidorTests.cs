using System;
using System.IO;
using System.Runtime.InteropServices;
using Xunit;

namespace KAcRpuetBD.Tests
{
    /// <summary>
    /// The server calls of IKAcRpuet, and the faults that reach the client as COMException.
    /// </summary>
    public class LlamadasServidorTests : ConServidor
    {
        [Fact]
        public void GenericEjecutarSQLYGenerarRMT()
        {
            Login();
            object dataOut;
            string error;
            // Generic returns the length of its input, so two items give 2, and hands the same
            // items back in dataOut.
            Assert.Equal(2, servidor.Generic(new object[] { "a", "b" }, out dataOut));
            Assert.Equal(new object[] { "a", "b" }, dataOut);
            Assert.Equal(0, servidor.EjecutarSQL(new object[] { "select 1" }, out dataOut, out error));
            Assert.Equal(new object[] { "select 1" }, dataOut);
            Assert.Equal("", error);
            Assert.Equal(1, servidor.EjecutarSQL(new object[] { "" }, out dataOut, out error));
            Assert.Equal("El texto SQL está vacío", error);
            Assert.Equal(3, servidor.GenerarRMT(new object[] { 1, 2, 3 }));
        }

        [Fact]
        public void BuscarPathProgramaArregloYFecha()
        {
            Login();
            object dataOut;
            servidor.BuscarPathProgramaArreglo(new object[] { "P1", "P2" }, "par", "tipo", "codigo", out dataOut);
            Assert.Equal(new object[] { "P1 par tipo codigo", "P2 par tipo codigo" }, dataOut);

            // The host runs in this process, so the server's clock is this one and its date must
            // fall between the two reads of DateTime.Now.
            var antes = DateTime.Now;
            var fecha = servidor.BuscarFechaServidor();
            Assert.InRange(fecha, antes, DateTime.Now);
        }

        [Fact]
        public void AsignaEmpresaYActualizarSalidasLleganAlServidor()
        {
            Login();
            var salida = new StringWriter();
            var anterior = Console.Out;
            // Console.SetOut is process-wide, so the in-process server's writes land in this
            // writer; the finally restores the old writer for later tests.
            Console.SetOut(salida);
            try
            {
                servidor.AsignaEmpresa(new object[] { "E01" });
                servidor.ActualizarSalidas("PRG7");
            }
            finally
            {
                Console.SetOut(anterior);
            }
            Assert.Contains("ana: AsignaEmpresa E01", salida.ToString());
            Assert.Contains("ana: ActualizarSalidas PRG7", salida.ToString());
        }

        [Fact]
        public void FallasDelServidorLleganComoCOMException()
        {
            object dataOut, parametros = null, ownerData = null;
            Assert.Equal("Debe ingresar primero con ProgramLogin",
                Assert.Throws<COMException>(() => servidor.Generic(new object[] { "a" }, out dataOut)).Message);
            Login();
            Assert.Equal("CommandText está vacío",
                Assert.Throws<COMException>(() => servidor.AS_Execute("Clientes", "", ref parametros, ref ownerData)).Message);
        }
    }
}
