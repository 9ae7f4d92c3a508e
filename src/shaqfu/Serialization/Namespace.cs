namespace com.lordazo.shaqfu.Serialization
{
}
