/*
 * Component data naming a decal by a single type string.
 */
namespace com.lordazo.shaqfu.CES.Components
{
    public struct DecalComponent
    {
        public string type;
    }
}
