/*
 * Stores and reads zone records through an async SQLite connection and also serves them through
 * the program-repository interface, so code written against generic programs can fetch and save
 * zones. Day data rows belong to a zone when their ProgramModelId equals the zone id.
 */
using Pt41Lib.AppSpecificClases;
using Pt41Lib.Data;
using SharedProjectQuamemex.ComProtocolBase.Crc;
using SharedProjectQuamemex.QuamemexModels;
using SharedProjectQuamemex.Repositories;
using SharedProjectQuamemex.RepositoriesAsync;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pt41Lib.Repository
{
    public class ZoneRepository : RepositoryAsyncBase<ZoneModel>, IProgramRepository
    {
        /// <summary>
        /// SQLite-net turns this filter into a SQL query. It returns an empty list when no day row
        /// carries the given id.
        /// </summary>
        public Task<List<DayDataModel>> GetDayDatas(int zoneId)
        {
            return Connection.Table<DayDataModel>().Where((x) => (x.ProgramModelId == zoneId)).ToListAsync();
        }

        public ZoneRepository(SQLiteAsyncConnection connection) : base(connection)
        {
        }

        public async Task<List<ZoneModel>> GetAllAsync()
        {
            return await Connection.Table<ZoneModel>().ToListAsync();
        }

        /// <summary>
        /// Passes the id straight to the base lookup and hands the zone it finds back as a
        /// ProgramModel.
        /// </summary>
        public ProgramModel GetProgramById(int id)
        {
            return GetById(id);
        }

        public Func<ProgramModel, Task> SaveProgramFunc
        {
            get
            {
                // A new delegate is built on every get. The cast throws InvalidCastException for a
                // ProgramModel that is not a ZoneModel, so only zones can be saved through it.
                return (model) =>
                {
                    return SaveItemAsync((ZoneModel)model);
                };
            }
        }
    }
}
