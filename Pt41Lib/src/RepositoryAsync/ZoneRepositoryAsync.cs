/*
 * Async repository for zone records that adds one query: loading the day data rows whose
 * ProgramModelId matches a zone id. All other storage operations come from the shared async base.
 */
using Pt41Lib.AppSpecificClases;
using SharedProjectQuamemex.QuamemexModels;
using SharedProjectQuamemex.RepositoriesAsync;
using SQLite;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pt41Lib.RepositoryAsync
{
    public class ZoneRepositoryAsync : RepositoryAsyncBase<ZoneModel>
    {
        public Task<List<DayDataModel>> GetDayDatas(int zoneId)
        {
            return Connection.Table<DayDataModel>().Where((x) => (x.ProgramModelId == zoneId)).ToListAsync();
        }

        public ZoneRepositoryAsync(SQLiteAsyncConnection connection) : base(connection)
        {
        }
    }
}
