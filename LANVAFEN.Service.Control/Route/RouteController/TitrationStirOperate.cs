/*
 * Runs the titration stirrer for the lifetime of a using block. The constructor starts it and
 * records the result in StartStir, and Dispose stops it, even when the block throws.
 */
using System;

namespace LANVAFEN.Service.Control.Route.RouteController
{
    public class TitrationStirOperate : IDisposable
    {
        public bool StartStir
        {
            get;
            set;
        }

        public TitrationStirOperate()
        {
             
            StartStir = DataCentre.GetStorageContent.Factory(OpName).Start();
        }

        public void Dispose()
        {
            DataCentre.GetStorageContent.Factory(OpName).Stop();
        }

        private const string OpName = "TitrationStir";
    }

}
