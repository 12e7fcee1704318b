/*
 * A message carrying one zone's weekly program, fixed at construction and exposed read-only as
 * Zone.
 */
using SharedProjectQuamemex.NewComProtocol.Messages.AbstractClassesInterfaces;
using SharedProjectQuamemex.QuamemexModels;

namespace SharedProjectQuamemex.NewComProtocol.Messages
{
    public class SendProgramMessage : MessageBase
    {
        public SendProgramMessage(ProgramModel zone)
        {
            Zone = zone;
        }

        public ProgramModel Zone { get; }
    }
}
