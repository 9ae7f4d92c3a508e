/*
 * Pairs a group key with an optional type parameter, which stays null when the constructor gets
 * only a group key.
 */
namespace com.lordazo.shaqfu.CES.Components
{
    public class ResourceDirtyFlag
    {
        public ResourceDirtyFlag(string groupKey, string typeParam = null)
        {
            GroupKey = groupKey;
            TypeParam = typeParam;
        }

        public string GroupKey { get; set; }
        public string TypeParam { get; set; }
    }
}
