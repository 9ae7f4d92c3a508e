/*
 * Resist entry holding a name, a float chance and a Mecanim trigger string.
 */
namespace com.lordazo.shaqfu.CES.Components.Mods
{
    public struct ModResist
    {
        public string Name;
        public float Chance;
        public string MecanimTrigger;
    } 
}
