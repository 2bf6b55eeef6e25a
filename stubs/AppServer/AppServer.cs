// Stand-in for the application server, a separate program that is not in this repo: it serves the
// library's own IAppServiceContract, and every reply is computed from what the call receives and
// from the session's state. It runs no SQL and keeps its rows in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using KactusDiscovery;
using KAcRpuetBD.ServiceReference;

namespace AppServer
{
    /// <summary>
    /// One instance per session; a session must log in with ProgramLogin before any other call.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class AppService : IAppServiceContract
    {
        /// <summary>
        /// Rows by provider name, shared by all sessions of the process.
        /// </summary>
        static readonly Dictionary<string, List<object>> filas = new Dictionary<string, List<object>>();

        string usuario;
        object empresa;

        /// <summary>
        /// Opens the service at net.tcp://localhost:{puerto}/KAcRpuetWCF and returns its host.
        /// </summary>
        public static ServiceHost Iniciar(int puerto)
        {
            var host = new ServiceHost(typeof(AppService));
            var endpoint = host.AddServiceEndpoint(typeof(IAppServiceContract), new NetTcpBinding(SecurityMode.None),
                "net.tcp://localhost:" + puerto + "/KAcRpuetWCF");
            KnownTypesBehavior.Apply(endpoint.Contract);
            host.Open();
            return host;
        }

        static void Main(string[] args)
        {
            int puerto = args.Length > 0 ? int.Parse(args[0]) : 8090;
            Iniciar(puerto);
            Console.WriteLine("AppServer escuchando en net.tcp://localhost:" + puerto + "/KAcRpuetWCF");
            Thread.Sleep(Timeout.Infinite);
        }

        void ExigirLogin()
        {
            if (usuario == null)
            {
                throw new FaultException("Debe ingresar primero con ProgramLogin");
            }
        }

        /// <summary>
        /// The provider's rows; the caller holds the lock on filas.
        /// </summary>
        static List<object> FilasDe(string ProviderName)
        {
            List<object> lista;
            if (!filas.TryGetValue(ProviderName, out lista))
            {
                lista = new List<object>();
                filas[ProviderName] = lista;
            }
            return lista;
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            string usuarioIn = Convert.ToString(pDataIN.ElementAtOrDefault(0));
            if (usuarioIn == "" || Convert.ToString(pDataIN.ElementAtOrDefault(1)) == "")
            {
                pDataOUT = new object[0];
                pStError = "Usuario y contraseña son obligatorios";
                return 1;
            }
            usuario = usuarioIn;
            pDataOUT = new object[] { usuario };
            pStError = "";
            return 0;
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            ExigirLogin();
            lock (filas)
            {
                FilasDe(ProviderName).AddRange((object[])Delta);
            }
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            ExigirLogin();
            object[] r;
            lock (filas)
            {
                var lista = FilasDe(ProviderName);
                r = (Count == -1 ? lista : lista.Take(Count)).ToArray();
            }
            RecsOut = r.Length;
            return r;
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            ExigirLogin();
            return Data;
        }

        public object AS_GetProviderNames()
        {
            ExigirLogin();
            lock (filas)
            {
                return string.Join(",", filas.Where(p => p.Value.Count > 0).Select(p => p.Key));
            }
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            ExigirLogin();
            lock (filas)
            {
                return FilasDe(ProviderName).Count;
            }
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            ExigirLogin();
            return Row;
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            ExigirLogin();
            if (string.IsNullOrEmpty(CommandText))
            {
                throw new FaultException("CommandText está vacío");
            }
            lock (filas)
            {
                filas.Remove(ProviderName);
            }
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            ExigirLogin();
            pDataOUT = pDataIN;
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            ExigirLogin();
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            ExigirLogin();
            Console.WriteLine(usuario + ": ActualizarSalidas " + pStCodProg);
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            ExigirLogin();
            pDataOUT = pArrPrograma.Select(codigo => (object)(codigo + " " + pStParams + " " + pStTipUsua + " " + pStCodUsua)).ToArray();
        }

        public int GenerarRMT(object[] pDataIN)
        {
            ExigirLogin();
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            ExigirLogin();
            empresa = pDataIN[0];
            Console.WriteLine(usuario + ": AsignaEmpresa " + empresa);
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            ExigirLogin();
            if (Convert.ToString(pDataIN.ElementAtOrDefault(0)) == "")
            {
                pDataOUT = new object[0];
                pStError = "El texto SQL está vacío";
                return 1;
            }
            pDataOUT = pDataIN;
            pStError = "";
            return 0;
        }
    }
}
