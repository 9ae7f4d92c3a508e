namespace com.lordazo.shaqfu.CES.Interfaces
{
}
