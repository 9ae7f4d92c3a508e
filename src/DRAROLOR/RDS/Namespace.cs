namespace com.lordazo.DRAROLOR.RDS
{
}
