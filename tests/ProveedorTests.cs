/*
 * Exercises the Midas provider calls: rows written with AS_ApplyUpdates under a name come back
 * from AS_GetRecords, all of them or the first Count, AS_Execute clears them, and Params and
 * DBNull values are checked on the way back.
 */
using System;
using Xunit;

namespace KAcRpuetBD.Tests
{
    /// <summary>
    /// The Midas IAppServer members, with rows kept by the stand-in under a provider name.
    /// </summary>
    public class ProveedorTests : ConServidor
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so this starts null in each one, and the
        /// constructor logs that instance in.
        /// </summary>
        object ownerData;

        public ProveedorTests()
        {
            Login();
        }

        [Fact]
        public void FilasDelProveedor()
        {
            int errorCount, recsOut;
            object parametros = DBNull.Value;
            Assert.Equal(DBNull.Value, servidor.AS_ApplyUpdates("Clientes", new object[] { "f1", "f2" }, 0, out errorCount, ref ownerData));
            Assert.Equal(new object[] { "f1", "f2" }, servidor.AS_GetRecords("Clientes", -1, out recsOut, 0, "", ref parametros, ref ownerData));
            Assert.Equal(2, recsOut);
            Assert.Equal(new object[] { "f1" }, servidor.AS_GetRecords("Clientes", 1, out recsOut, 0, null, ref parametros, ref ownerData));
            Assert.Contains("Clientes", ((string)servidor.AS_GetProviderNames()).Split(','));
            Assert.Equal(2, servidor.AS_GetParams("Clientes", ref ownerData));

            servidor.AS_Execute("Clientes", "delete", ref parametros, ref ownerData);
            Assert.Equal(new object[0], servidor.AS_GetRecords("Clientes", -1, out recsOut, 0, "", ref parametros, ref ownerData));
        }

        [Fact]
        public void ParamsDeGetRecordsLleganAlServidor()
        {
            int recsOut;
            foreach (var valor in new object[] { DBNull.Value, 5, new object[] { "a", 1 } })
            {
                object parametros = valor;
                Assert.Equal(new object[0], servidor.AS_GetRecords("SinFilas", -1, out recsOut, 0, "", ref parametros, ref ownerData));
                // Whatever parametros held, DBNull, an int or an array, it must come back as an
                // empty string.
                Assert.Equal("", parametros);
            }
        }

        [Fact]
        public void DataRequestYRowRequest()
        {
            Assert.Equal(new object[] { "" }, servidor.AS_DataRequest("Clientes", DBNull.Value));
            Assert.Equal(new object[] { "a", 2 }, servidor.AS_DataRequest("Clientes", new object[] { "a", 2 }));
            Assert.Equal("fila", servidor.AS_RowRequest("Clientes", "fila", 0, ref ownerData));
        }
    }
}
