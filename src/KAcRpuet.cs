/*
 * Exposes to COM clients a proxy that forwards each call to a WCF service channel, converting COM
 * variants into the object[] arguments the service contract takes and turning every handled
 * exception into a COMException. Set_Appserver has to run first: it saves the two connection
 * values and opens the channel that all other members use. ProgramLogin saves its input, so
 * InicializaServer can rebuild the channel from the saved values and replay that login.
 * AS_ApplyUpdates, AS_GetRecords and EjecutarSQL reconnect and retry once after a lost connection
 * or a timeout; AS_DataRequest, AS_GetProviderNames, AS_GetParams and AS_RowRequest do so only
 * after a lost connection; the remaining calls never retry.
 */
using System;
using System.ServiceModel;
using System.Runtime.InteropServices;
using KAcRpuetBD.ServiceReference;

namespace KAcRpuetBD
{
    /// <summary>
    /// Exposed to COM under a fixed ProgId and class GUID; AutoDual also generates a dual class
    /// interface holding every public member.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual),
    ComVisible(true), ProgId("KAcRpuetBD.KAcRpuet"), Guid("F054BCBA-3123-4CC4-811C-D9AEE47CF8DD")]
    public class KAcRpuet : IKAcRpuet, Midas.IAppServer, IDisposable
    {
        /// <summary>
        /// Text appended after the exception type name when a lost connection or a timeout is
        /// reported instead of retried; it tells the user the idle time was exceeded and to log in
        /// again.
        /// </summary>
        string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";

        /// <summary>
        /// The single channel that every call goes through. It is null until Set_Appserver runs, so
        /// an earlier call fails with a NullReferenceException, which the general handlers wrap in
        /// a COMException.
        /// </summary>
        private IAppServiceContract com;

        /// <summary>
        /// g_data_in keeps the last login input so InicializaServer can replay it; g_data_out only
        /// receives the replayed login's output and is overwritten each time.
        /// </summary>
        object g_data_in, g_data_out;
        string g_Txterror = "";
        /// <summary>
        /// Connection values saved by Set_Appserver, so InicializaServer can reconnect with the
        /// same values.
        /// </summary>
        string g_valueA = "";
        string g_valueB = "";

        public KAcRpuet()
        {
        }

        /// <summary>
        /// Runs before each retry. It builds a fresh channel from the saved values, then replays
        /// ProgramLogin with the saved input. A login result of 1 is raised as a COMException
        /// holding the error text; any other result lets the caller go on to its retry.
        /// </summary>
        void InicializaServer()
        {
            Set_Appserver(g_valueA, g_valueB);
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
            {
                throw new COMException(g_Txterror);
            }
        }

        #region "Conexion WCF"

        /// <summary>
        /// Saves the values first so a later reconnect reuses them, then takes the channel from the
        /// discovery wrapper built from those values. Calling it again replaces the channel.
        /// </summary>
        public void Set_Appserver(string valueA, string valueB)
        {
            g_valueA = valueA;
            g_valueB = valueB;

            // Each call creates a new channel and aborts the old one, which may be broken and so
            // can't always be closed.
            var factory = new KactusDiscovery.ServiceWrapper<IAppServiceContract>(valueA, valueB);
            if (com != null)
            {
                ((IClientChannel)com).Abort();
            }
            com = factory.Channel;
        }

        private void OnChannelFaulted(object sender, EventArgs e)
        {
        }

        #endregion

        #region "Implementacion de Interface (AppServer)"

        /// <summary>
        /// A null result is returned as DBNull.Value, which COM interop marshals as a Null variant
        /// rather than an empty one. Each retry path repeats this mapping.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            try
            {
                var r = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (r == null)
                {
                    return DBNull.Value;
                }
                else
                {
                    return r;
                }
            }
            catch (FaultException fe)
            {
                // FaultException derives from CommunicationException, so this handler must stay
                // ahead of the next one; otherwise an error reported by the service would trigger
                // a reconnect and a repeated update.
                throw new COMException(fe.Message);
            }
            catch (CommunicationException)
            {
                // A lost connection gets one reconnect and one retry. The retry sits outside any
                // handler, so if it fails, its exception reaches the caller as is, not wrapped in
                // a COMException.
                InicializaServer();
                var r = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (r == null)
                {
                    return DBNull.Value;
                }
                else
                {
                    return r;
                }
            }
            catch (TimeoutException)
            {
                // A timeout is retried the same way here, unlike most other calls, which only
                // report it.
                InicializaServer();
                var r = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (r == null)
                {
                    return DBNull.Value;
                }
                else
                {
                    return r;
                }
            }
            catch (Exception ex)
            {
                // The full type name is joined to the message with no separator. For example, an
                // InvalidCastException gives "System.InvalidCastExceptionSpecified cast is not
                // valid."
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Normalizes the COM arguments before the call: a null CommandText becomes "", and Params
        /// always reaches the service as an object[].
        /// </summary>
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            if (CommandText == null)
            {
                CommandText = "";
            }
            // DBNull is first turned into "", so the wrapping below sends it as the one-element
            // array {""}.
            if (Params is DBNull)
            {
                Params = "";
            }

            object[] ParamsArr;
            // An object[] passes through as is; any other single value is wrapped, so 5 becomes
            // {5}.
            if (Params is object[])
            {
                ParamsArr = (object[])Params;
            }
            else
            {
                ParamsArr = new object[1];
                ParamsArr[0] = Params;
            }
            try
            {
                // ParamsArr is a local, so whatever the service hands back through its ref
                // parameter never reaches the caller; Params is reset to "" after every call that
                // returns.
                var r = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref ParamsArr, ref OwnerData);
                Params = "";
                return r;
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                var r = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref ParamsArr, ref OwnerData);
                Params = "";
                return r;
            }
            catch (TimeoutException)
            {
                InicializaServer();
                var r = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref ParamsArr, ref OwnerData);
                Params = "";
                return r;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Data must be DBNull or an object[]. The cast runs before the try, so any other type
        /// escapes as an InvalidCastException instead of a COMException.
        /// </summary>
        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] DataArr;
            if (!(Data is DBNull))
            {
                DataArr = (object[])Data;
            }
            else
            {
                // DBNull is sent as the one-element array {""}.
                DataArr = new object[1];
                DataArr[0] = "";
            }
            try
            {
                return com.AS_DataRequest(ProviderName, DataArr);
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException)
            {
                // Only a lost connection is retried here, once after reconnecting; a timeout is
                // reported to the user instead.
                InicializaServer();
                return com.AS_DataRequest(ProviderName, DataArr);
            }
            catch (TimeoutException te)
            {
                // Reported as the type name plus Message with no separator; the call is not
                // repeated.
                throw new COMException(te.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (TimeoutException te)
            {
                throw new COMException(te.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Handled like AS_DataRequest: one retry after a lost connection, and timeouts are
        /// reported. OwnerData passes straight through by ref.
        /// </summary>
        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);           
            }
            catch (TimeoutException te)
            {
                throw new COMException(te.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (TimeoutException te)
            {
                throw new COMException(te.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Never retried: a lost connection is raised with the channel's own message and a timeout
        /// with Message. Params and OwnerData pass by ref without the conversion AS_GetRecords
        /// applies.
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                throw new COMException(ce.Message);
            }
            catch (TimeoutException te)
            {
                throw new COMException(te.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        #endregion

        #region "Implementacion de Interface (KRpuet)"

        /// <summary>
        /// The input is saved before the service call, even if that call then fails, so
        /// InicializaServer replays the latest attempt. p_data_in must be an object[]; any other
        /// type fails the cast inside the try and surfaces as a COMException.
        /// </summary>
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                g_data_in = p_data_in;
                object[] p_data_input = (object[])p_data_in;
                object[] p_data_outputs;
                int a = com.ProgramLogin(p_data_input, out p_data_outputs, out p_txtError);
                p_data_out = p_data_outputs;
                return a;
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                // On a lost connection or timeout this returns 1 with the error text and does not
                // throw, so InicializaServer raises the text instead of retrying without a login.
                p_data_out = 0;
                p_txtError = ce.Message;
                return 1;
            }
            catch (TimeoutException te)
            {
                p_data_out = 0;
                p_txtError = te.Message;
                return 1;
            }
            catch (Exception ex)
            {
                // Unlike the other members, only the message is kept here, without the type name.
                throw new COMException(ex.Message);
            }
        }

        /// <summary>
        /// DBNull input is sent as {""}. Any other input must be an object[], and because that cast
        /// runs before the try, a wrong type escapes as an InvalidCastException. Neither a lost
        /// connection nor a timeout is retried.
        /// </summary>
        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] p_data_input;
            if (pDataIN is DBNull)
            {
                p_data_input = new object[1];
                p_data_input[0] = "";
            }
            else
            {
                p_data_input = (object[])pDataIN;
            }
            try
            {
                object[] p_data_outputs;
                int a = com.Generic(p_data_input, out p_data_outputs);
                pDataOUT = p_data_outputs;
                return a;
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                // A lost connection is reported with the inactivity Message, after the type name
                // and with no separator.
                throw new COMException(ce.GetType().FullName + Message);
            }
            catch (TimeoutException te)
            {
                throw new COMException(te.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// In this call and the ones after it, two spaces separate the type name from the text, and
        /// no failure is retried.
        /// </summary>
        public DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                throw new COMException(ce.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException te)
            {
                throw new COMException(te.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                throw new COMException(ce.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException te)
            {
                throw new COMException(te.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// pArrPrograma must be an object[]. The cast is inside the try, so a wrong type comes back
        /// as a COMException naming InvalidCastException. The service's array is returned through
        /// pDataOUT.
        /// </summary>
        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                object[] p_data_outputs, p_data_input = (object[])pArrPrograma;
                com.BuscarPathProgramaArreglo(p_data_input, pStParams, pStTipUsua, pStCodUsua, out p_data_outputs);
                pDataOUT = p_data_outputs;
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                throw new COMException(ce.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException te)
            {
                throw new COMException(te.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Returns the service's integer result unchanged; pDataIN must be an object[].
        /// </summary>
        public int GenerarRMT(object pDataIN)
        {
            try
            {
                object[] p_data_input = (object[])pDataIN;
                return com.GenerarRMT(p_data_input);
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                throw new COMException(ce.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException te)
            {
                throw new COMException(te.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// pDataIN must be an object[]. Nothing is returned, so success shows only as the absence
        /// of a COMException.
        /// </summary>
        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                object[] p_data_input = (object[])pDataIN;
                com.AsignaEmpresa(p_data_input);
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                throw new COMException(ce.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException te)
            {
                throw new COMException(te.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Returns the service's status code, output array and error text. After a lost connection
        /// or a timeout it reconnects and retries once. Each handler casts pDataIN again because
        /// the try block's locals are out of scope there.
        /// </summary>
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                object[] p_data_input = (object[])pDataIN;
                object[] p_data_output;                

                int a = com.EjecutarSQL(p_data_input, out p_data_output, out pStError);
                pDataOUT = p_data_output;
                return a;
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException)
            {
                // If the replayed login returns 1, InicializaServer throws a COMException from
                // here and no retry happens.
                InicializaServer();
                object[] p_data_input = (object[])pDataIN;
                object[] p_data_output;

                int a = com.EjecutarSQL(p_data_input, out p_data_output, out pStError);
                pDataOUT = p_data_output;
                return a;
            }
            catch (TimeoutException)
            {
                InicializaServer();
                object[] p_data_input = (object[])pDataIN;
                object[] p_data_output;

                int a = com.EjecutarSQL(p_data_input, out p_data_output, out pStError);
                pDataOUT = p_data_output;
                return a;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Close on a faulted channel throws, so a faulted channel is aborted instead. com keeps
        /// its reference afterwards.
        /// </summary>
        public void Dispose()
        {
            if (com != null)
            {
                if (((IClientChannel)com).State == CommunicationState.Faulted)
                {
                    ((IClientChannel)com).Abort();
                }                
                else
                {
                    ((IClientChannel)com).Close();
                }                
            }
        }
        #endregion
    }
}
