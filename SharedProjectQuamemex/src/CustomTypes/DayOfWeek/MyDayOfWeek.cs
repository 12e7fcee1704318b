/*
 * Days of the week numbered from Monday as 0 to Sunday as 6.
 */
namespace SharedProjectQuamemex.CustomTypes.DayOfWeek
{
    public enum MyDayOfWeek
    {
        Monday,
        Tuesday,
        Wednesday,
        Thursday,
        Friday,
        Saturday,
        Sunday
    }
}
