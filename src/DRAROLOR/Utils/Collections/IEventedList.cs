/*
 * A non-generic IList that adds SetElementDeprecated taking an untyped object.
 */
using System.Collections;

namespace com.lordazo.DRAROLOR.Utils.Collections
{
    public interface IEventedList : IList
    {
        void SetElementDeprecated (int index, object element);
    }
}
