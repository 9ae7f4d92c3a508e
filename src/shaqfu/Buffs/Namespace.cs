namespace com.lordazo.shaqfu.Buffs
{
}
