namespace com.lordazo.shaqfu.Managers.SimpleEvents
{
}
