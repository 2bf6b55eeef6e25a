/*
 * Declares the contract, under a fixed interface GUID, through which COM clients reach the
 * service: Set_Appserver sets up the connection, ProgramLogin logs in, and the remaining calls
 * forward server requests with variant arguments and out results.
 */
using System;
using System.Runtime.InteropServices;

namespace KAcRpuetBD
{
    [Guid("356607D1-4A8D-42E6-A492-D51A8BAA05E6"),
    ComVisible(true)]
    public interface IKAcRpuet
    {
        void Set_Appserver(string valueA, string valueB);

        //SECCION DEL CLIENTE        
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);        

        //SECCION DEL SERVIDOR
        int Generic(object pDataIN, out object pDataOUT);

        DateTime BuscarFechaServidor();

        void ActualizarSalidas(string pStCodProg);

        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);

        int GenerarRMT(object pDataIN);

        void AsignaEmpresa(object pDataIN);

        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);

    }
}
