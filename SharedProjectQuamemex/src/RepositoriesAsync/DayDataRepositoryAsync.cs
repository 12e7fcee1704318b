/*
 * Cached repository of day rows; ProgramModel.DayDatas reads through it via its static
 * DayDataRepository.
 */
using SharedProjectQuamemex.QuamemexModels;
using SQLite;

namespace SharedProjectQuamemex.RepositoriesAsync
{
    public class DayDataRepositoryAsync : RepositoryAsyncBase<DayDataModel>
    {
        public DayDataRepositoryAsync(SQLiteAsyncConnection connection) : base(connection)
        {
        }
    }
}
