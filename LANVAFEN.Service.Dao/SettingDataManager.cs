/*
 * Loads stored wave keys through the Db client that the constructor prepares from the config.
 */
using LANVAFEN.Service.Common.ReadXML;
using LANVAFEN.Service.Model.Dao;
using SqlSugar;
using System.Collections.Generic;
using System.Linq;

namespace LANVAFEN.Service.Dao
{
    public class SettingDataManager : DataManagerImp
    {
        public SettingDataManager(ReadConfigUtil config)
        {
            InitData(config);
        }

        public List<Wavekey> GetWavekeys()
        {
            // Descending by WaveKey, largest first; no rows gives an empty list.
            return Db.Queryable<Wavekey>().OrderBy(item=>item.WaveKey,OrderByType.Desc).ToList();
        }
    }
}
