/*
 * Empty base type for containers of the new protocol's messages.
 */
namespace SharedProjectQuamemex.NewComProtocol.Messages.AbstractClassesInterfaces
{
    public abstract class MessagesContainerBase
    {
    }
}
