/*
 * Cached repository of time/temperature entries that can list the entries belonging to one day.
 */
using System.Collections.Generic;
using System.Linq;
using SharedProjectQuamemex.QuamemexModels;
using SQLite;

namespace SharedProjectQuamemex.RepositoriesAsync
{
    public class TimeTempRepositoryAsync : RepositoryAsyncBase<TimeTemperatureEntryModel>
    {
        public TimeTempRepositoryAsync(SQLiteAsyncConnection connection) : base(connection)
        {
        }

        public List<TimeTemperatureEntryModel> GetFromParentId(int dayDataId)
        {
            // Filters the cache by parent Id; an unknown Id gives an empty list, never null.
            return GetAll().Where(x => x.DayDataModelId == dayDataId).ToList();
        }
    }
}
