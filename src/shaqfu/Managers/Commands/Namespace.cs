namespace com.lordazo.shaqfu.Managers.Commands
{
}
