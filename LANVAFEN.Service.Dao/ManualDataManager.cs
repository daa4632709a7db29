/*
 * Reports whether any Doing or Pendding task exists and reads the Preheat PID row. Both use the
 * client that InitData sets up in the constructor.
 */
using LANVAFEN.Service.Common.ReadXML;
using LANVAFEN.Service.Model.Dao;
using System;
using System.Linq;

namespace LANVAFEN.Service.Dao
{
    public class ManualDataManager : DataManagerImp
    {
        public ManualDataManager(ReadConfigUtil config)
        {
            InitData(config);
        }


        public bool GetDoingTask()
        {
            TaskState[] taskStates = { TaskState.Doing, TaskState.Pendding };
            return Db.Queryable<EquipmentTask>().Where(item => taskStates.Contains(item.Status)).Any();
        }


        public PID GetPreheatPid()
        {
            // A fixed lookup of the row whose type is Preheat.
            return Db.Queryable<PID>().First(item => item.TypeName.Equals("Preheat"));
        }
    }
}
