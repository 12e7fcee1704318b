/*
 * Empty Init override, so this handler subscribes to no events.
 */
using SharedProjectQuamemex.Data;

namespace Pt41Lib.Data
{
    public class AppPropertyChangedHandlerNotGeneric : AppPropertyChangedNotGenericBase
    {
        public override void Init()
        {

        }
    }
}
