/*
 * Lets callers look up a program by Id and get the delegate that saves one.
 */
using System;
using System.Threading.Tasks;
using SharedProjectQuamemex.QuamemexModels;

namespace SharedProjectQuamemex.Repositories
{
    public interface IProgramRepository
    {
        ProgramModel GetProgramById(int id);

        Func<ProgramModel, Task> SaveProgramFunc { get; }
    }
}
