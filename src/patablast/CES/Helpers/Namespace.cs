namespace com.lordazo.patablast.CES.Helpers
{
}
