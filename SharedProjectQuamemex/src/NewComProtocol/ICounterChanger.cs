namespace SharedProjectQuamemex.NewComProtocol
{
    // Marks a message that changes the device's data, so the app's stored counter is reset before it is sent.
    public interface ICounterChanger
    {
    }
}
