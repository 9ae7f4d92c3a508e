namespace com.lordazo.shaqfu.CES.Entities
{
}
