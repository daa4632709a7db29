/*
 * Only calls InitData with the config; it adds no queries of its own.
 */
using LANVAFEN.Service.Common.ReadXML;
using LANVAFEN.Service.Model.Dao;

namespace LANVAFEN.Service.Dao
{
    public class TemplateDataManager : DataManagerImp
    {
        public TemplateDataManager(ReadConfigUtil config)
        {
            InitData(config);
        }
    }
}
