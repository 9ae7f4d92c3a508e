namespace com.lordazo.DRAROLOR.CES.Entities
{
}
