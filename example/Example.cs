using System;
using System.Linq;
using KAcRpuetBD;

namespace Example
{
    /// <summary>
    /// Does what a COM client does with KAcRpuet: connects, logs in, writes rows to one provider,
    /// reads them back and asks the server's date.
    /// Usage: Example.exe HOST:PORT SERVICE USER PASSWORD ROW...
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            var servidor = new KAcRpuet();
            servidor.Set_Appserver(args[0], args[1]);
            object dataOut;
            string txtError;
            if (servidor.ProgramLogin(new object[] { args[2], args[3] }, out dataOut, out txtError) == 1)
            {
                Console.WriteLine(txtError);
                return 1;
            }

            int errorCount, recsOut;
            object ownerData = null, parametros = DBNull.Value;
            servidor.AS_ApplyUpdates("Ejemplo", args.Skip(4).ToArray<object>(), 0, out errorCount, ref ownerData);
            var filas = (object[])servidor.AS_GetRecords("Ejemplo", -1, out recsOut, 0, "", ref parametros, ref ownerData);
            Console.WriteLine("RecsOut " + recsOut + ": " + string.Join(", ", filas));
            Console.WriteLine("BuscarFechaServidor: " + servidor.BuscarFechaServidor());
            servidor.Dispose();
            return 0;
        }
    }
}
